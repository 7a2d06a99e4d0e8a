/*
 * Abstract base for items identified by a category and an id, plus a singleton LeItemManager that
 * keeps them in a dictionary keyed by LeItemKey. An item gets its id only through AddItem, which
 * also registers it. Save writes a version, a count, and then key and item pairs. Load reads the
 * same layout, building an item for each key's category or throwing LeParseError.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public abstract class LeItem
{
	/// <summary>
	/// Null until AddItem registers the item; GetLeItemKey returns null while it is.
	/// </summary>
	LeValue id;
	
	public LeItem ()
	{
	}
	
	public LeItem (BinaryReader reader)
	{
	}
	
	public abstract string Category{ get; }
	
	public LeItemKey GetLeItemKey{
		get{
			if (id == null)
				return null;
		
			// A new key is built on each call from Category and the id's string.
			return new LeItemKey (Category, id.String);
		}
	}
	
	public abstract void Save (BinaryWriter writer);

	public class LeItemManager
	{
		// 파일 버전 - _Save에 필요한 내용이 변경될시 상승
		static readonly int LastVersion = 1;

		int currentVersion;
		Dictionary<LeItemKey, LeItem> itemDict = new Dictionary<LeItemKey, LeItem> ();
		
		/// <summary>
		/// Double-checked locking: volatile makes a finished instance visible to other threads, and
		/// the second null test inside the lock stops two threads from both constructing one.
		/// </summary>
		static volatile LeItem.LeItemManager instance;
		static object syncObj = new object ();
		
		LeItemManager ()
		{
		}
		
		public static LeItem.LeItemManager Instance{
			get{
				if (instance == null) {
					lock (syncObj) {
						if (instance == null)
							instance = new LeItem.LeItemManager ();
					}
				}
		
				return instance;
			}
		}

		public void Reset ()
		{
			itemDict.Clear ();
		}

		public void Load (BinaryReader reader)
		{
			currentVersion = reader.ReadInt32 ();
			int leItemCount = reader.ReadInt32 ();
			for (int i = 0; i < leItemCount; i++) {
				LeItemKey leItemKey = new LeItemKey (reader);
				LeItem leItem = null;
				switch (leItemKey.Category) {
				
				}
			
				if (leItem == null) {
					throw new LeParseError ("알려지지 않은 아이템");
				}
				
				// Dictionary.Add throws on a key already present, so call Reset before loading
				// into a filled manager.
				itemDict.Add (leItemKey, leItem);
			}
		}

		public void Save (BinaryWriter writer)
		{
			// Always writes LastVersion, whatever version was last loaded.
			writer.Write (LeItem.LeItemManager.LastVersion);
			
			int itemCounnt = itemDict.Count;
			writer.Write (itemCounnt);
			
			foreach (LeItemKey leItemKey in itemDict.Keys) {
				leItemKey.Save (writer);
				
				itemDict [leItemKey].Save (writer);
			}
		}

		public void AddItem (LeValue id, LeItem item)
		{
			// An item that already has an id, or whose key is taken, is ignored without error; the
			// id is set only after insertion succeeds.
			if (item.GetLeItemKey == null) {
				LeItemKey leItemKey = new LeItemKey (item.Category, id.String);
				if (!itemDict.ContainsKey (leItemKey)) {
					itemDict.Add (leItemKey, item);
					item.id = id;
				}
			}
		}

	}
}
