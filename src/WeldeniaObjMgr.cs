/*
 * Holds one lazily created, process-wide registry of WeldeniaObject instances keyed by string,
 * which other code fills through DicObjects. It gives array snapshots of all values or of one
 * type, and Clear to release and drop them all.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 0109
public class WeldeniaObjMgr
{
		private static WeldeniaObjMgr instance;
		private Dictionary<string, WeldeniaObject> dicObjects;
		
		private WeldeniaObjMgr ()
		{
				dicObjects = new Dictionary<string, WeldeniaObject> ();
		}
		
		public static WeldeniaObjMgr Instance {
				get {
						if (instance == null) {
								instance = new WeldeniaObjMgr ();
						}
						return instance;
				}
		}
	
		public Dictionary<string, WeldeniaObject> DicObjects {
				get {
						return dicObjects;
				}
		}

		/// <summary>
		/// Tests the runtime type, so subclasses of T are included.
		/// </summary>
		public T[] GetObjectList<T> () where T : WeldeniaObject
		{
				List<T> listBuffer = new List<T> ();
				foreach (KeyValuePair<string, WeldeniaObject> pair in dicObjects) {
						if (pair.Value is T) {
								listBuffer.Add (pair.Value as T);
						}
				}
				return listBuffer.ToArray ();
		}
	
		public WeldeniaObject[] GetObjectList ()
		{
				List<WeldeniaObject> listBuffer = new List<WeldeniaObject> ();
				foreach (KeyValuePair<string, WeldeniaObject> pair in dicObjects) {
						listBuffer.Add (pair.Value);
				}
				return listBuffer.ToArray ();
		}
	
		/// <summary>
		/// 오브젝트 Release()함수 호출 하면서, dic 비움.
		/// </summary>
		public void Clear ()
		{
				// The snapshot keeps the loop valid even if Release changes the dictionary; null
				// entries, or ones with a null gameObject, are skipped but still removed.
				WeldeniaObject[] objList = GetObjectList ();
				foreach (WeldeniaObject obj in objList) {
						if (obj == null || obj.gameObject == null) {
								continue;
						}
						obj.Release ();
				}
				dicObjects.Clear ();
		}
}
