/*
 * Holds one lazily created, process-wide registry of WeldeniaGameObject instances keyed by string,
 * which other code fills through DicObjects. The list methods copy the values into arrays,
 * optionally filtered by runtime type, and Clear releases every registered object and empties the
 * registry.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 0109
public class WeldeniaGameObjMgr
{
		private static WeldeniaGameObjMgr instance;
		private Dictionary<string, WeldeniaGameObject> dicObjects;

		private WeldeniaGameObjMgr ()
		{
				dicObjects = new Dictionary<string, WeldeniaGameObject> ();
		}

		public static WeldeniaGameObjMgr Instance {
				get {
						if (instance == null) {
								instance = new WeldeniaGameObjMgr ();
						}
						return instance;
				}
		}
	
		public Dictionary<string, WeldeniaGameObject> DicObjects {
				get {
						return dicObjects;
				}
		}

		/// <summary>
		/// Keeps values whose runtime type is T or derives from it; the order follows the
		/// dictionary's enumeration.
		/// </summary>
		public T[] GetObjectList<T> () where T : WeldeniaGameObject
		{
				List<T> listBuffer = new List<T> ();
				foreach (KeyValuePair<string, WeldeniaGameObject> pair in dicObjects) {
						if (pair.Value is T) {
								listBuffer.Add (pair.Value as T);
						}
				}
				return listBuffer.ToArray ();
		}
	
		public WeldeniaGameObject[] GetObjectList ()
		{
				List<WeldeniaGameObject> listBuffer = new List<WeldeniaGameObject> ();
				foreach (KeyValuePair<string, WeldeniaGameObject> pair in dicObjects) {
						listBuffer.Add (pair.Value);
				}
				return listBuffer.ToArray ();
		}
		
	
		/// <summary>
		/// Works on a copied array, so changes Release makes to the dictionary don't disturb the
		/// loop. Entries skipped for a null object or gameObject are still removed by the final
		/// Clear.
		/// </summary>
		public void Clear ()
		{
				WeldeniaGameObject[] objList = GetObjectList ();
				foreach (WeldeniaGameObject obj in objList) {
						if (obj == null) {
								continue;
						}
                        if(obj.gameObject == null)
                        {
                                continue;
                        }
						obj.Release ();
				}
				
				dicObjects.Clear ();
		}
}
