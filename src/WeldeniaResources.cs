/*
 * Wraps Resources.Load with per-path reference counts, so repeated loads share one asset. Load
 * raises a count and Unload lowers it. At zero most assets are unloaded at once, but UIAtlas and
 * Sprite assets are parked in listCntZeroObj and can still be reused. Their texture sizes are
 * summed in gettingByte, and when a new load pushes the sum over MarginByte, parked entries are
 * evicted oldest first until it drops below. With IsOn false both methods pass straight through to
 * Unity.
 */
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 0109
public class WeldeniaResources : MonoBehaviour
{
		public bool LogOn = false;
		public bool IsOn = true;

		public int gettingByte = 0;
		public int MarginByte = 0;
		
		/// <summary>
		/// Count is the number of Load calls not yet matched by Unload; the path argument is not
		/// stored.
		/// </summary>
		private class CountReference
		{
				private string path;
				public int Count;
				public Object Value;
				public CountReference ()
				{
						Count = 0;
						Value = null;
				}
				public CountReference (string _path, Object _value)
				{
						Count = 1;
						Value = _value;
				}

		}

		private Dictionary<string, CountReference> dicObjects = new Dictionary<string, CountReference> ();
		/// <summary>
		/// Reverse map from loaded asset to path, so Unload can find the entry from the object
		/// alone.
		/// </summary>
		private Dictionary<Object, string> dicFindPath = new Dictionary<Object, string> ();
		
		/// <summary>
		/// Atlases and sprites whose count reached 0, in the order they got there; Load takes an
		/// entry out when it is requested again.
		/// </summary>
		private List<CountReference> listCntZeroObj = new List<CountReference> ();
	
		
		private static WeldeniaResources instance = null;
		
		public static WeldeniaResources Instance {
				get {
						if (null == instance) {
								instance = FindObjectOfType (typeof(WeldeniaResources)) as WeldeniaResources;
								if (null == instance) {
										Debug.Log ("Fail to get Instance");
								}
						}
						return instance;
				}
		}
		
		private int _count;

		void OnApplicationQuit ()
		{
				instance = null;
		}
		
		public void Foo ()
		{
				Debug.Log ("Foo " + _count + " times");
				_count++;
		}
		
		void Awake ()
		{
				DontDestroyOnLoad (this);
				
				// 메모리 여유가능 사이즈 설정 ( 시스템 2기가 = 유닛이미지 3장, 백그라운드 이미지에 따라 다가 1장)
				MarginByte = (int)System.Math.Min ((long)SystemInfo.systemMemorySize * 209715, 300000000L);
				if (MarginByte > 300000000) {
						MarginByte = 300000000;
				}
		}
		
		public T Load<T>(string path) where T:Object
		{
				if (IsOn == false) { 
						return Resources.Load (path, typeof(T)) as T;
				}
		
				if (LogOn) {
						Debug.Log ("Load : " + path + "=====================================");
				}
				// 변수에 담아 둔 다음에 리턴해야 함수 내에 unload or release시 삭제가 되버린 리턴변수 문제 해결됨. 어쩔수 없음.
				T result = null;
				// A cached entry is returned only if its asset is a T; otherwise the error is
				// logged and null is returned without touching the count.
				if (dicObjects.ContainsKey (path)) {
						if (dicObjects [path].Value is T) {
								if (dicObjects [path].Count == 0) {
										if (listCntZeroObj.Contains (dicObjects [path])) {
												listCntZeroObj.Remove (dicObjects [path]);
										} else {
												Debug.LogError ("WeldeniaResources.Load : " + path + " Count가 0인데 listCntZeroObj에 없다고?");
										}
								}
								dicObjects [path].Count++;
								result = dicObjects [path].Value as T;
						} else {
								Debug.LogError ("WeldeniaResources.Load : " + path + " 파일은 " + typeof(T) + " 타입이 아닐텐데?");
						}
				} else {
						// A load that returns null is not cached, so a missing path is tried again
						// on every call.
						result = Resources.Load (path, typeof(T)) as T;

						if (result != null) {
								// The same asset loaded under another path string: its old reverse
								// mapping is replaced by this path.
								if (dicFindPath.ContainsKey (result)) {
										Debug.Log ("remove key's path : " + path);
										dicFindPath.Remove (result);								
								}
								CountReference cr = new CountReference (path, result);
								dicObjects.Add (path, cr);
								dicFindPath.Add (result, path);
								
								if (result is UIAtlas) {
										UIAtlas atlas = result as UIAtlas;
										// Estimate at 4 bytes per pixel: a 1024x1024 texture adds
										// 4,194,304.
										int byteSize = atlas.texture.width * atlas.texture.height * 4;
										gettingByte += byteSize;
										if (LogOn) {
												Debug.Log ("Plused Mem Size : " + byteSize);
										}
								} else if (result is Sprite) {
										Sprite sprite = result as Sprite;
										int byteSize = sprite.texture.width * sprite.texture.height * 4;
										gettingByte += byteSize;
										if (LogOn) {
												Debug.Log ("Plused Mem Size : " + byteSize);
										}
								}
								// 해제 처리
								if (gettingByte > MarginByte) {
										// The new asset has count 1, so it is never among the
										// candidates; only parked entries are evicted.
										if (listCntZeroObj.Count > 0) {
												// 순서대로 해제 메모리에 넣어놈. 일단 바로 해제.
												// 리소스가 담긴 리스트 루프돌림.
												for (int i = 0; i < listCntZeroObj.Count; i++) {
														// FindPath에는 path가 담기고, 이건 path로 해제하는 방식이므로, dicFindPath에서 path가 있는지 스크리닝을 시킨다.
														if (dicFindPath.ContainsKey (listCntZeroObj [i].Value)) {
																// path로 path를 접근하는게 이상하니까 temp변수 넣음.
																string findPath = dicFindPath [listCntZeroObj [i].Value];
																// 리소스 변수 넣음, 추후에 리소스의 해상도를 확인하기 위함임.
																Object obj = listCntZeroObj [i].Value;
																// 삭제 우선 처리
																listCntZeroObj.RemoveAt (i);
																dicObjects.Remove (findPath);
																dicFindPath.Remove (obj);
																
																int size = 0;
																if (obj is UIAtlas) {
																		UIAtlas atlas = obj as UIAtlas;
																		size = atlas.texture.width * atlas.texture.height * 4;
																} else if (obj is Sprite) {
																		Sprite sprite = obj as Sprite;
																		size = sprite.texture.width * sprite.texture.height * 4;
																}
																
																gettingByte -= size;
																if (LogOn) {
																		Debug.Log ("Try to Release : " + findPath);
																}
																// Resource들의 해상도를 이용한 메모리합을 모니터링 할때 사용.
																if (LogOn) {
																		Debug.Log ("Minused Mem Size : " + size);
																}
																// Steps back after RemoveAt so the entry that moved
																// into slot i is not skipped.
																i--;
														} else {
																Debug.LogError ("WeldeniaResources.Load : " + path + " 파일명은 왜 없는데?");
														}
														// Resources.UnloadUnusedAssets runs only once the
														// sum falls under the margin; if the list runs out
														// first, the loop ends without that call.
														if (gettingByte < MarginByte) {
																// 루프중지, 미사용 에셋 삭제.
																Resources.UnloadUnusedAssets ();
																break;
														}
												}
										} else {
												Debug.Log ("WeldeniaResources.Load : 분하다. 꽉찼는데 해제할게 없다.");
										}
								}
								//여유가능 사이즈와 현재 사이즈 차이 모니터링 할때 사용.
								if (LogOn) {
										Debug.Log ("Cur Mem Size : " + gettingByte);
								}
						}
				}
		
				return result;
		}
		
		/// <summary>
		/// Counts down only assets that Load registered; any other object is just logged.
		/// </summary>
		public void Unload (Object _value)
		{
				if (IsOn == false) {
						Resources.UnloadAsset (_value);
						return;
				}
				
				// 삭제 처리해야함.
				if (dicFindPath.ContainsKey (_value)) {
						string key = dicFindPath [_value];
						if (dicObjects.ContainsKey (key)) {
								dicObjects [key].Count--;
								// Below 0 the error is logged but the entry stays, and from there
								// it is neither parked nor unloaded.
								if (dicObjects [key].Count < 0) {
										Debug.LogError ("WeldeniaResources.Unload : " + key + " 파일은 로딩한것보다 릴리즈 숫자가 더 많다..");
								} 
								if (dicObjects [key].Count == 0) {
										// Other asset types are unloaded and forgotten as soon as
										// their count hits 0; atlases and sprites are parked for
										// reuse or later eviction.
										if ((_value is UIAtlas) == false && (_value is Sprite) == false) {
												Object value = dicObjects [key].Value;
												dicFindPath.Remove (dicObjects [key].Value);
												dicObjects.Remove (key);
												Resources.UnloadAsset (value);
										} else {
												// 친구가 몇개 되는지 모르니 나중에 한꺼번에 지웁니다!
												if (listCntZeroObj.Contains (dicObjects [key]) == false) {
														listCntZeroObj.Add (dicObjects [key]);
												}
										}
								}
						} else {
								Debug.LogError ("WeldeniaResources.Unload : " + key + " 파일명은 관리 하면서 왜 리소스는 관리 안하는건데..?");								
								//필요없을때 지워준다.
								Resources.UnloadAsset (_value);
								dicFindPath.Remove (_value);
						}
				} else {
						Debug.Log ("이 녀석은 현재 관리하지 않는 녀석이다");
				}
		}
		//테스트용..
		public float curTime = 0;
		public float effectTime = 10f;
		
		public List<string> listPath = new List<string>();
		public List<int> listCount = new List<int>();
		public List<string> FindPath = new List<string>();
		/// <summary>
		/// Every effectTime seconds, copies the paths, counts and parked paths into public lists
		/// that Unity shows in the inspector; subtracting effectTime keeps the leftover time.
		/// </summary>
		void Update()
		{
		if(IsOn)
		{
				curTime += Time.deltaTime;
				
				if(curTime> effectTime)
				{
						
						curTime -= effectTime;
						
						listPath.Clear();
						listCount.Clear();
						FindPath.Clear();
						
						foreach(KeyValuePair<string, CountReference> pair in dicObjects)
						{
								listPath.Add(pair.Key);
								listCount.Add(pair.Value.Count);
						}
						foreach(CountReference item in listCntZeroObj)
						{
										FindPath.Add(dicFindPath[item.Value]);
											
						}
			}
		}		
		}
		
		/// <summary>
		/// Drops all bookkeeping and the byte sum without unloading each asset;
		/// Resources.UnloadUnusedAssets then frees only what nothing else references.
		/// </summary>
		public void Clear ()
		{
				Debug.Log ("Clear");
		
				dicObjects.Clear ();
				dicFindPath.Clear ();
				listCntZeroObj.Clear ();
				listPath.Clear ();
				listCount.Clear ();
				FindPath.Clear ();
			
				gettingByte = 0;
				Resources.UnloadUnusedAssets ();
		}
}
