/*
 * Holds one lazily created, process-wide registry of WeldeniaUI instances keyed by string, which
 * other code fills through DicUIs. It gives typed or untyped array snapshots, and Clear releases
 * and drops every entry.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 0109
public class WeldeniaUIMgr
{
		private static WeldeniaUIMgr instance;
		private Dictionary<string, WeldeniaUI> dicUIs;
		
		private WeldeniaUIMgr ()
		{
				dicUIs = new Dictionary<string, WeldeniaUI> ();
		}
		
		public static WeldeniaUIMgr Instance {
				get {
						if (instance == null) {
								instance = new WeldeniaUIMgr ();
						}
						return instance;
				}
		}
	
		public Dictionary<string, WeldeniaUI> DicUIs {
				get {
						return dicUIs;
				}
		}

		/// <summary>
		/// Tests the runtime type, so subclasses of T are included.
		/// </summary>
		public T[] GetObjectList<T> () where T : WeldeniaUI
		{
				List<T> listBuffer = new List<T> ();
				foreach (KeyValuePair<string, WeldeniaUI> pair in dicUIs) {
						if (pair.Value is T) {
								listBuffer.Add (pair.Value as T);
						}
				}
				return listBuffer.ToArray ();
		}
	
		public WeldeniaUI[] GetObjectList ()
		{
				List<WeldeniaUI> listBuffer = new List<WeldeniaUI> ();
				foreach (KeyValuePair<string, WeldeniaUI> pair in dicUIs) {
						listBuffer.Add (pair.Value);
				}
				return listBuffer.ToArray ();
		}
	
		/// <summary>
		/// 오브젝트 Release()함수 호출 하면서, dic 비움.
		/// </summary>
		public void Clear ()
		{
				// Releasing from a copied array keeps the loop valid if Release changes dicUIs.
				// Only null entries are skipped, and each other entry logs its name before
				// release.
				WeldeniaUI[] objList = GetObjectList ();
				foreach (WeldeniaUI obj in objList) {
						if (obj == null) {
								continue;
						}
						Debug.Log ("Name : " + obj.name);
						obj.Release ();
				}
				dicUIs.Clear ();
		}
}
