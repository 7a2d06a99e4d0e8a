/*
 * Bridges the Unity game to the Android activity through JNI. On start it fetches the current
 * activity once, then forwards purchase, purchase-refresh and text-input requests to it as Java
 * method calls. Results come back as string messages to the callback methods. These route each
 * result to the receiver registered beforehand: a GameObject method for purchases, or a handler
 * keyed by an integer code for text input. Each registration is used up by the first matching
 * callback, so callers must register before they request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using LitJson;

public class NativeBridge : MonoBehaviour
{
	int _count;

	private AndroidJavaObject AndroidPlugin;
	
	
	/// <summary>
	/// Pending text-input handlers keyed by request code; an entry stays until its result or cancel
	/// callback removes it.
	/// </summary>
	private Dictionary<int, LeActionInputString.InputStringHandler>	dicInputHandler = new Dictionary<int, LeActionInputString.InputStringHandler>();
	
	private GameObject	objPurchaseReceive;
	private string		methodPurchaseReceive	= string.Empty;


	static NativeBridge instance = null;

	public static NativeBridge Instance
	{
		// 인스턴스 프로퍼티
		get
		{
			// Found lazily by searching the scene, not assigned in Awake; stays null (with a log)
			// when no NativeBridge exists, and is cleared on quit.
			if( null == instance )
			{
				// 씬에 있는 NativeBridge 타입 인스턴스를 찾아봅니다.
				instance = FindObjectOfType( typeof( NativeBridge ) ) as NativeBridge;
				if( null == instance )
				{
					Debug.Log( "Fail to get Instance" );
				}
			}
			
			return instance;
		}
	}

	void OnApplicationQuit()
	{
		instance = null;
	}
	
	public void Foo()
	{
		Debug.Log("Foo " + _count + " times");
		_count ++;
	}
	
	void Awake()
	{
		// Keeps the bridge, and with it the registered purchase receiver and input handlers, alive
		// across scene loads.
		DontDestroyOnLoad( this );
	}
	
	void CallbackInputStringCancel( string strCode )
	{
		int nstrCode = int.Parse(strCode);
		// Only code 1 has a cancel path; a cancel for any other code leaves its handler
		// registered.
		if( nstrCode == 1)
		{
			dicInputHandler [nstrCode].Invoke ("cancel");
			
			dicInputHandler.Remove (nstrCode);			
		}
	}

	void CallbackErrorMsg( string msg )
	{
		// Replaces an open loading box with an OK box showing the message; if no loading box is
		// up, the message is dropped.
		if( MessageBox.Instance != null &&
		   MessageBox.Instance.Type == MessageBox.TYPE.LOADING )
		{
			MessageBox.Remove();
			MessageBox.Create( 40, msg, MessageBox.TYPE.OK );
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Attaching first lets the JNI calls that follow run on this thread.
		AndroidJNI.AttachCurrentThread();
	
		Initiate();
		
		RefreshPurchase();
	}
	
	void Destroy()
	{
		if (AndroidPlugin != null) AndroidPlugin.Dispose();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	int Initiate()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			if (jc != null)
			{
				AndroidPlugin = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jc.Dispose();
			
				// Returns 0 on success and -1 off Android or without an activity; Start ignores
				// the result, and every bridge call then does nothing while AndroidPlugin is null.
				if (AndroidPlugin == null) return -1; else return 0;
			}
		}

		return -1;
	}
	
	public void PurchaseChapter( int index )
	{
		if (AndroidPlugin != null) AndroidPlugin.Call("purchaseChapter", index);
	}
	
	public void RefreshPurchase()
	{
		if( AndroidPlugin != null ) AndroidPlugin.Call( "refreshPurchase" );
	}
	
	public void SetPurchaseReceive( GameObject gobj, string method )
	{
		objPurchaseReceive		= gobj;
		methodPurchaseReceive	= method;
	}
	
	void CallbackResult( string result )
	{
		if( objPurchaseReceive != null )
		{
			// One-shot delivery: the receiver is cleared afterwards, so each purchase needs a
			// fresh SetPurchaseReceive.
			objPurchaseReceive.SendMessage( methodPurchaseReceive, result );
			
			objPurchaseReceive		= null;
			methodPurchaseReceive	= string.Empty;
		}
	}

	public bool[] GetPurchaseItemState()
	{
		if( AndroidPlugin != null )
		{
			string text = AndroidPlugin.Call<string>( "getStateString" );
			if( text == null ) return null;

			// For example "true;false;True" gives {true,false,true}; bool.Parse ignores case and
			// throws on any other token, including the empty one a trailing semicolon leaves.
			string [] ary = text.Split(';');
			
			int count = ary.Length;
			bool [] bool_ary = new bool[count];
			for( int i = 0; i < count; ++i )
			{
				bool_ary[i] = bool.Parse( ary[i] );
			}

			return bool_ary;
		}
		
		return null;
	}

	public bool HasPermission( int chapterIndex )
	{    
		if( AndroidPlugin != null )
		{
			string text = AndroidPlugin.Call<string>( "getStateString" );
			if( text == null ) return false;

			string [] ary = text.Split(';');
			
			int count = ary.Length;
			bool [] bool_ary = new bool[count];
			for( int i = 0; i < count; ++i )
			{
				bool_ary[i] = bool.Parse( ary[i] );
			}
            
            // chapterIndex == 0  // 프롤로그           // (  X)
            // chapterIndex == 1  // 1장 증거의 방       // (  X)
            // chapterIndex == 2  // 2장 시체의 방       //  0
            // chapterIndex == 3  // 3장 통신의 방       //  1
            // chapterIndex == 4  // 4장 실종의 방       //  2
            // chapterIndex == 5  // 5장 붕괴의 방       //  2
            // chapterIndex == 6  // 6장 고독의 방       // (  X)
            // chapterIndex == 7  // 7장 실험의 방       // (  X)
            // chapterIndex == 8  // 8장 어두운 방       // (  X)
            // chapterIndex == 9  // 9장 시계의 방       // (  X)
            // chapterIndex == 10 // 에필로그             // (  X)
            // chapterIndex == 11 // 증거의 방 이어보기   //  4
            
            if( chapterIndex == 2 )  return bool_ary[0] || bool_ary[3];
            // Slot 3 unlocks chapters 2 to 5 together; e.g. state "false;false;false;true;false"
            // grants chapter 4 through bool_ary[3].
            if( chapterIndex == 3 )  return bool_ary[1] || bool_ary[3];
            if( chapterIndex == 4 )  return bool_ary[2] || bool_ary[3];
            if( chapterIndex == 5 )  return bool_ary[2] || bool_ary[3];
            if( chapterIndex == 11 ) return bool_ary[4];
		}
            
        return false;
	}


	void CallbackInputString( string str )
	{
		// Expects "code;value", e.g. "0; abc " gives code 0 and value "abc"; without a semicolon i
		// is -1 and Substring throws.
		int i = str.IndexOf(';');
		int code = int.Parse( str.Substring( 0, i ) );
		string value = str.Substring( i+1 );
		value = value.Trim();
		
		if( dicInputHandler.ContainsKey( code ) )
		{
			// An empty answer to request code 0 is replaced with a fixed default string.
			if( code == 0 && 
				value.Equals( string.Empty ) )
			{
				value = "서태혁";
			}
			
			dicInputHandler [code].Invoke( value );
			
			dicInputHandler.Remove (code);		
		}
	}
	
	public void SetInputHandler( int code, LeActionInputString.InputStringHandler handler )
	{	
		// First registration wins; a second handler for a code that is still pending is ignored.
		if( dicInputHandler.ContainsKey( code ) ) return;
		
		dicInputHandler.Add( code, handler );
	}
	
	public void RequestInputString( int code, string title, string msg, string hint, int linitSize, bool cancelable = false )
	{
		// Without an activity no request is made, so a handler set for this code stays registered.
		if (AndroidPlugin != null) AndroidPlugin.Call("RequestInputString", code, title, msg, hint, linitSize, cancelable);
	}
}
