/*
 * Caches, per Resources path, the keys of the "frames" object in a JSON text asset parsed with
 * LitJson. The component is found lazily through Instance and kept across scene loads.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

#pragma warning disable 0109
public class WeldeniaJsonKeyCashes : MonoBehaviour
{
		private Dictionary<String, List<string>> dicKeys = new Dictionary<String, List<string>> ();
		private static WeldeniaJsonKeyCashes instance = null;
		
		public static WeldeniaJsonKeyCashes Instance {
				get {
					if (null == instance) {
						instance = FindObjectOfType (typeof(WeldeniaJsonKeyCashes)) as WeldeniaJsonKeyCashes;
						if (null == instance) {
								Debug.Log ("Fail to get Instance");
						}
					}
					return instance;
				}
		}
		
		void OnApplicationQuit ()
		{
				instance = null;
		}
		
		int _count;

		public void Foo ()
		{
				Debug.Log ("Foo " + _count + " times");
				_count++;
		}
		
		void Awake()
		{
				DontDestroyOnLoad (this);
		}
	
		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
		}
	
		/// <summary>
		/// The first call for a path loads the TextAsset, copies the frame keys into a new list,
		/// unloads the asset and caches the list. Later calls return that same list instance, so a
		/// caller's changes to it show up for every caller.
		/// </summary>
		public List<string> AtlasKey (string atlasResourcesPath)
		{
				if (dicKeys.ContainsKey (atlasResourcesPath)) {
						return dicKeys [atlasResourcesPath];
				} else {
						TextAsset asset = Resources.Load<TextAsset> (atlasResourcesPath);
						JsonData json = JsonMapper.ToObject (asset.text);
						JsonData frameData = json ["frames"];
						ICollection<String> jSonColl = (ICollection<String>)((IDictionary)frameData).Keys;
						List<string> keys = new List<string> ();
						foreach (string key in jSonColl) {
								keys.Add (key);
						}
			
						Resources.UnloadAsset (asset);
						dicKeys.Add (atlasResourcesPath, keys);
						return keys;
				}
		}
}
