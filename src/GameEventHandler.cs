/*
 * Turns callbacks from the scripted action engine into scene work. It reads saved state through
 * LeSaveManager and the various save-helper singletons, finds or creates view objects in three
 * string-keyed registries, and queues visual changes through GameModule.EffectExcute. The
 * registries are WeldeniaUIMgr.DicUIs for UI pieces, WeldeniaObjMgr.DicObjects for layers, and
 * WeldeniaGameObjMgr.DicObjects for drawn objects and detective point markers. These registries
 * are the state the handlers share: a draw start adds an entry under the drawable's name, a draw
 * change may replace it, and a draw end or layer clear removes it. Text and name updates reach the
 * screen only after a show-text-window event has registered "TextWindow"; logging in every handler
 * is gated by GameModule.ListenerLogOn.
 */
using UnityEngine;

public class GameEventHandler : LeActionEventHandler
{

	#region Time Event
	/// <summary>
	/// At most one WeldeniaTimer is kept through this handler: a timer still registered as Instance
	/// is released before the new one is created, so a new timer event takes the place of the
	/// pending one.
	/// </summary>
	public void OnTimer(int time, LeActionTimer.TimerCall timerCall)
	{
		if (WeldeniaTimer.Instance != null)
			WeldeniaTimer.Instance.Release();
		
		// The engine gives milliseconds and the timer takes seconds, so 1500 becomes 1.5f. The f
		// suffix forces float division; integer division would turn 1500 into 1.
		WeldeniaTimer.Create(time / 1000f, ()=>{
				timerCall();
			} );
	}
	#endregion
	
	#region UI or System Action Event
	public void OnBackLogOptionEvent(bool toggle){
		
	}
	
	
	
	public void OnDetectiveNoteToggleEvent(bool toggle)
	{		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnDetectiveNoteToggleEvent : " + toggle);
		
		// The toggle reaches the button bar only if it is registered under "BtnUI"; otherwise the
		// event does nothing beyond the optional log.
		if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("BtnUI"))
		{
			(WeldeniaUIMgr.Instance.DicUIs["BtnUI"] as WeldeniaBtnsUI).SetDetective(toggle);
		}
	}
	public void OnDetectivePointSettingEvent(string name)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnDetectivePointSettingEvent : " + name);
	}
	public void OnDetectivePointChangeEvent(string name)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnDetectivePointChangeEvent : " + name);
		// The saved detective point is the source of the value. The on-screen marker is looked up
		// under the same name in WeldeniaGameObjMgr, and a marker not yet drawn is left alone.
		// Draw events set dp.Point from the drawable when the marker is created or updated.
		DetectivePoint dp = LeSaveManager.Instance.DetectivePointSaveHelper.GetDetectivePoint(name);

		int p = dp.Point;
		if(WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(name))
		{
			(WeldeniaGameObjMgr.Instance.DicObjects[name] as WeldeniaDetectivePt).Point = p;
		}
	}
	public void OnDetectivePointShowEvent(string name, bool shown)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnDetectivePointShowEvent : " + name + ", " + shown);
		// Showing or hiding works by activating or deactivating the marker's GameObject; names
		// with no registered marker are ignored.
		if(WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(name))
		{
			(WeldeniaGameObjMgr.Instance.DicObjects[name] as WeldeniaDetectivePt).gameObject.SetActive(shown);
		}
	}
	
	public void OnCameraRotateEvent(float rotate, int duration)
    {
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnCameraRotateEvent : " + rotate + ", " + duration);
		// The three camera handlers build an effect on the camera's GameObject and queue it
		// through EffectExcute, passing duration through unchanged.
		GameModule.Instance.EffectExcute(Rotate.Create(GameModule.Instance.Camera.gameObject, rotate, duration));
	}
	public void OnCameraScaleEvent(float x, float y, int duration)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnCameraScaleEvent : " + x + ", " + y + ", " + duration);
		// The scale's z is fixed at 1, so only x and y change. For example, (2, 0.5) stretches the
		// view horizontally and squashes it vertically.
		GameModule.Instance.EffectExcute(Scale.Create(GameModule.Instance.Camera.gameObject, new Vector3(x,y,1), duration));
	}
	public void OnCameraMoveEvent(float x, float y, int duration, Interpolator.TimeInterpolator interpolator)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnCameraMoveEvent : " + x + ", " + y + ", " + duration);
		// The two-argument Vector3 constructor leaves z at 0, so the camera move target always has
		// z = 0.
		GameModule.Instance.EffectExcute(Move.Create(GameModule.Instance.Camera.gameObject, new Vector3(x,y),duration, interpolator));
	}

	public void SendMessage(string msg)
	{
		// The message box gets only an OK button, no callback and an empty extra string.
		MessageBox.Create(msg, MessageBox.TYPE.OK, null, string.Empty, 0f);
	}

	public void OnClickDelayEvent()
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnClickDelayEvent ");
		GameModule.Instance.LineCount();
	}

	public void OnFocusChangeEvent(){
		// Focus is driven by the saved drawable's Visibility. For each name in the scene's showing
		// list, a character whose drawable is VISIBLE gets OnFocus(true), and one that is
		// INVISIBLE gets OnFocus(false). Any other visibility value, any non-character drawable
		// and any name without a registered object are skipped.
		string[]showingList = LeSceneSaveHelper.Instance.GetShowingList();
		foreach(string name in showingList){
			LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
			if(drawable.Visibility == LeVisibility.VISIBLE){
				if (GameModule.Instance.ListenerLogOn)
					Debug.Log("OnFocusChangeEvent : "+true + ", Name : " + name);
				if(WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(name)){

					var instance = WeldeniaGameObjMgr.Instance.DicObjects[name];
					// The type test is on the saved drawable, not on the registered instance, so
					// the as-cast below assumes characters were registered as WeldeniaCharacter,
					// as OnDrawStartEvent does.
					if(drawable.obj is LeCharacter){
						
						var item = instance as WeldeniaCharacter;
						item.OnFocus(true);
						
					
					} 
				} 
			} else if(drawable.Visibility == LeVisibility.INVISIBLE){
					if (GameModule.Instance.ListenerLogOn)
						Debug.Log("OnFocusChangeEvent : "+false + ", Name : " + name);
					if(WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(name)){
						
							var instance = WeldeniaGameObjMgr.Instance.DicObjects[name];
							if(drawable.obj is LeCharacter){
							var item = instance as WeldeniaCharacter;
							item.OnFocus(false);
							
						
						} 
					} 
					
				}
		}
	}







	public void OnAreaRenewalEvent(string areaName, int v)
	{

		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnAreaRenewalEvent : " + areaName + ", v : " + v);
	}
	public void OnStageRenewalEvent(string stageName, int v)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnStageRenewalEvent : " + stageName);
		// The stage's descriptions are read from index 0 up to DescriptionCount - 1 and only
		// logged; nothing on screen changes and v is not used.
		LeStageInfomation dicInfo = LeStageInfomationSaveHelper.Instance.GetStageInfomation(stageName);
		int descriptionCount = dicInfo.DescriptionCount;
	
		for (int i = 0; i < descriptionCount; i++)
		{
			LeDescription desc = dicInfo.GetDescription(i);
			if (GameModule.Instance.ListenerLogOn)
				Debug.Log("Desc " + i + " : " + desc.Description);
			if (GameModule.Instance.ListenerLogOn)
				Debug.Log("Desc Visible " + i + " : " + desc.Visibility);
	
		}
		
		
	}
	public void OnClueRenewalEvent(string clueName, int v)
	{
		
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnClueRenewalEvent " + clueName + ", " + v);
		LeClueInfomation cInfo = LeClueInfomationSaveHelper.Instance.GetClueInfomation(clueName);
		// A change notice appears only when two conditions hold. The system-message flag saved
		// under LeActionSystemMsgToggle.DICTIONARY_KEY must be true, and no "Noticer" may be
		// registered. While one notice is in DicUIs, later renewal events show none.
		if(LeDictionarySaveHelper.Instance.GetBoolValue(LeActionSystemMsgToggle.DICTIONARY_KEY)&&!WeldeniaUIMgr.Instance.DicUIs.ContainsKey("Noticer")){
			
			var noticer = InfoChangeNoticer.Create(cInfo, GameModule.Instance.CameraUI, v);
			// Depth 99 puts the notice well above the ScreenBtn set to 51 in OnCommunicationEvent.
			noticer.depth = 99;
			// Registering under "Noticer" is what makes the guard above block further notices
			// until that entry is removed from DicUIs.
			WeldeniaUIMgr.Instance.DicUIs.Add("Noticer", noticer);
	
		}



	}
	public void OnPersonRenewalEvent(string personName, int v)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnPersonRenewalEvent : " + personName);
		LePersonInfomation dicInfo = LePersonInfomationSaveHelper.Instance.GetPersonInfomation(personName);
		int descriptionCount = dicInfo.DescriptionCount;
		
		// Same one-notice rule as OnClueRenewalEvent; the description count read above is not used
		// for anything else here.
		if(LeDictionarySaveHelper.Instance.GetBoolValue(LeActionSystemMsgToggle.DICTIONARY_KEY) &&!WeldeniaUIMgr.Instance.DicUIs.ContainsKey("Noticer")){
	
			var noticer = InfoChangeNoticer.Create(dicInfo, GameModule.Instance.CameraUI, v);
			noticer.depth = 99;
			WeldeniaUIMgr.Instance.DicUIs.Add("Noticer", noticer);
			
		}
	}
	public void OnTestifyRenewalEvent(string testifyName)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnTestifyRenewalEvent : " + testifyName);
		// Testimony changes are only logged, description by description; unlike clue, person and
		// case renewals, no notice is shown.
		LeTestifyInfomation tInfo = LeTestifyInfomationSaveHelper.Instance.GetTestifyInfomation(testifyName);
		int descriptionCount = tInfo.DescriptionCount;
	
		for (int i = 0; i < descriptionCount; i++)
		{
			LeDescription desc = tInfo.GetDescription(i);
			if (GameModule.Instance.ListenerLogOn)
				Debug.Log("Desc " + i + " : " + desc.Description);
			if (GameModule.Instance.ListenerLogOn)
				Debug.Log("Desc Visible " + i + " : " + desc.Visibility);
		
		}
		
	}
	public void OnCaseRenewalEvent(string caseName, int v)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnCaseRenewalEvent : "+caseName);
		// Case details and every description are logged first, then the same single-notice rule as
		// clue and person renewals applies.
		LeCaseInfomation cInfo = LeCaseInfomationSaveHelper.Instance.GetCaseInfomation(caseName);
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("Name : "+cInfo.Name);
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("case num : "+cInfo.CaseNumber);
		int descriptionCount = cInfo.DescriptionCount;
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("count : "+descriptionCount);
		for (int i = 0; i < descriptionCount; i++)
		{
			LeDescription desc = cInfo.GetDescription(i);
			if (GameModule.Instance.ListenerLogOn)
				Debug.Log("Desc " + i + " : " + desc.Description);
			if (GameModule.Instance.ListenerLogOn)
				Debug.Log("Desc Visible " + i + " : " + desc.Visibility);
		}
		
		if(LeDictionarySaveHelper.Instance.GetBoolValue(LeActionSystemMsgToggle.DICTIONARY_KEY)&&!WeldeniaUIMgr.Instance.DicUIs.ContainsKey("Noticer")){
		
			var noticer = InfoChangeNoticer.Create(cInfo, GameModule.Instance.CameraUI, v);
			noticer.depth = 99;
			WeldeniaUIMgr.Instance.DicUIs.Add("Noticer", noticer);
			
		}
		
	}
	public void OnSpeechTargetChangeEvent(string targetName)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnSpeechTargetChangeEvent : " + targetName);
		// With no text window registered, the speaker name is dropped, not stored, so it does not
		// carry over to a window created later.
		if (!WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
		return;
		var txt = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
		
		txt.NameText = targetName;

		

	}

	public void OnInterruptPhaseStart(LeActionInterrupt.InterruptHandler interruptHandler, LeActionInterrupt.NextAction nextAction, LeActionInterrupt.PrevAction prevAction, bool hasNext, bool hasPrev)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnInterruptPhase");
		// Skip is turned off on entering an interrupt, as it is in the suggest and point-out
		// handlers.
		GameModule.Instance.Skip = false;
		// The next, previous and interrupt handlers are passed on only if a text window exists;
		// otherwise this handler keeps no reference to them.
		if(WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
		{
			var txt = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
			txt.SetInterrupt(interruptHandler, nextAction, prevAction, hasNext, hasPrev);
		}
	}

	public void OnInterruptPhaseEnd()
	{
		if(WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
		{
			var txt = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
			txt.EndInterrupt();
		}
	}
	#endregion
	
	#region UI Event
	public void OnLineEvent(string line)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnLineEvent : " + line);
		if(WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
		{
			var txt = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
			// A window left at alpha 0 by OnTextVisibilityEvent or a fade-out is made fully opaque
			// again before the line is handed to AddText, so incoming text is visible.
			if(txt.alpha < 1)
				txt.alpha = 1;
			txt.AddText = line;
		}
		
	}
	public void OnNewLineEvent(string line)
	{   if (GameModule.Instance.ListenerLogOn)
		Debug.Log("OnNewLineEvent : " + line);
		if(WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
		{
			var txt = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
			// Unlike OnLineEvent, the window's alpha is left as it is here.
			txt.AddText = line;
		}
		
	}
	public void OnWindowClearEvent()
	{
	if (GameModule.Instance.ListenerLogOn)
		Debug.Log("OnWindowClearEvent");
	if(WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
		{
			var txt = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
			// Only the dialogue text is cleared; the speaker name is kept, unlike in
			// OnHideTextWindowEvent.
			txt.SerifText = string.Empty;
		}
	}
	public void OnShowTextWindowEvent(string name)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnShowTextWindowEvent: " + name);
		// The window's layer is found or created by the drawable's layer ID. Here it is always
		// parented to the UI camera, whereas OnDrawStartEvent parents only the layer whose ID
		// equals "UI" there.
		LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
		WeldeniaLayer layer = null; 
		// Layers are registered in WeldeniaObjMgr by ID, so later drawables on the same layer
		// share this object.
		if (!WeldeniaObjMgr.Instance.DicObjects.ContainsKey(drawable.Layer.ID))
		{
			
			layer = WeldeniaLayer.Create(drawable.Layer.ID, drawable.Layer.Depth, GameModule.Instance.CameraUI);
			WeldeniaObjMgr.Instance.DicObjects.Add(drawable.Layer.ID, layer);
		}	
		else
		{
			layer = (WeldeniaObjMgr.Instance.DicObjects[drawable.Layer.ID] as WeldeniaLayer);
		}
			
		WeldeniaTextWindow txtWindow;
		if(WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
		{
			txtWindow = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
			// Per the comment in OnTextVisibilityEvent, FadeIn rises to the window's current
			// alpha, so setting 1 here makes the fade below end fully opaque.
			txtWindow.alpha = 1;
		}
		else
		{	txtWindow = WeldeniaTextWindow.Create("TextWindow", drawable, layer.gameObject);
			WeldeniaUIMgr.Instance.DicUIs.Add("TextWindow", txtWindow);
			// PrintSpeed is copied only when the window is first created; a reused window keeps
			// the speed it got then.
			txtWindow.PrintSpeed = GameModule.Instance.PrintSpeed;
		
		}

		// Old dialogue is cleared on every show, so the fade-in starts with an empty text area.
		txtWindow.SerifText = string.Empty;

		
		// The fade length comes from the saved drawable's fadeIn value, not from the event.
		GameModule.Instance.EffectExcute(FadeIn.Create(txtWindow, drawable.fadeIn));

	}

	public void OnHideTextWindowEvent(string name)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnHideTextWindowEvent : " + name);
		LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
		// This indexes "TextWindow" directly, so a show event must have run first; without one,
		// Dictionary throws KeyNotFoundException. The window stays registered after the fade, and
		// the next show reuses it.
		var win = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
		win.SerifText = string.Empty;
		win.NameText = string.Empty;
		// Text and name are cleared before the fade-out starts, so the window fades out empty.
		GameModule.Instance.EffectExcute(FadeOut.Create(win, drawable.fadeOut));
	}
	
	public void OnTextVisibilityEvent(bool toggle)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnTextVisibilityEvent : " + toggle);
		if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("TextWindow"))
		{
			var win = WeldeniaUIMgr.Instance.DicUIs["TextWindow"] as WeldeniaTextWindow;
			// FadeIn fades up to the alpha the window has, which the hide left at zero.
			if (toggle)
			{
				win.alpha = 1;
				// Both toggles use a duration of 0.
				GameModule.Instance.EffectExcute(FadeIn.Create(win, 0));
			}
			else
				GameModule.Instance.EffectExcute(FadeOut.Create(win, 0));
		}
	}

	
	public void OnCommunicationEvent(bool toggle)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnCommunicationEvent : " + toggle);

		
		// Turning on replaces the map button with a full-screen button at depth 51. If "ScreenBtn"
		// already exists, the handler returns at once and the map button stays as it is.
		if (toggle)
		{
			if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("ScreenBtn"))
				return;

			ScreenBtn screenBtn = ScreenBtn.Create("ScreenBtn", GameModule.Instance.CameraUI);
			WeldeniaUIMgr.Instance.DicUIs.Add("ScreenBtn", screenBtn);
			screenBtn.depth = 51;

			if(WeldeniaUIMgr.Instance.DicUIs.ContainsKey("MapBtn"))
			{
				// Each registered UI object is released before its key is removed, the same order
				// used throughout this class.
				WeldeniaUIMgr.Instance.DicUIs["MapBtn"].Release();
				WeldeniaUIMgr.Instance.DicUIs.Remove("MapBtn");
			}
		}
		else
		{
		

			// Turning off removes the screen button, then may bring the map button back under the
			// BtnUI object.
			if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("ScreenBtn"))
			{
				var screenBtn = (WeldeniaUIMgr.Instance.DicUIs["ScreenBtn"] as ScreenBtn);
				screenBtn.Release();
				WeldeniaUIMgr.Instance.DicUIs.Remove("ScreenBtn");

	
			
				
			}



			// The literal sits on the left of Equals, so a null area name from GetStringValue
			// compares as not equal and does not throw. The map button is restored only when the
			// area differs from this fixed name, no map button is registered, and "BtnUI" exists.
			if( !"외부".Equals(LeSaveManager.Instance.DictionarySaveHelper.GetStringValue(LeActionAreaSetting.AREA_NAME))
			   && !WeldeniaUIMgr.Instance.DicUIs.ContainsKey("MapBtn") && WeldeniaUIMgr.Instance.DicUIs.ContainsKey("BtnUI"))
			{

				if (GameModule.Instance.ListenerLogOn)
					Debug.Log("Com Add Map Btn");
				WeldeniaUIBtnMap ubtnMap = WeldeniaUIBtnMap.Create(WeldeniaUIMgr.Instance.DicUIs["BtnUI"].gameObject);
				WeldeniaUIMgr.Instance.DicUIs.Add("MapBtn", ubtnMap);
			}
		
				// Skip is reset only when communication ends, not when it starts.
				GameModule.Instance.Skip = false;

		
		}
	}




	public void OnBGMPlayEvent(string name)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnBGMPlayEvent : " + name);
		// The BGM path is set before PlayBGM is called. fadeIn is saved in milliseconds and is
		// cast to float before dividing, so 500 becomes 0.5f rather than 0.
		LeSavedSoundObject soundObj = LeSaveManager.Instance.SoundSaveHelper.GetSoundObject(name);
		SoundModule.Instance.SetBGM(soundObj.path);


		SoundModule.Instance.PlayBGM((float)soundObj.fadeIn/1000f, true);
	}
	public void OnSoundPlayEvent(string name)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnSoundPlayEvent : " + name);
		LeSavedSoundObject soundObj = LeSaveManager.Instance.SoundSaveHelper.GetSoundObject(name);
		
		SoundModule.Instance.PlayEffect(soundObj.path);
	}
	public void OnBGMPauseEvent(string name)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnBGMPauseEvent : " + name);
		// The name is only logged; pause and stop act on the single BGM that SoundModule holds.
		SoundModule.Instance.PauseBGM();
	}
	public void OnSoundPauseEvent(string name)
	{
		// Pausing an effect by name only logs; SoundModule is not called.
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnSoundPauseEvent : " + name);
		
	}
	public void OnBGMStopEvent(string name)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnBGMStopEvent : " + name);
		SoundModule.Instance.StopBGM(0);
	}
	public void OnSoundStopEvent(string name)
	{
		// Stopping an effect by name only logs; SoundModule is not called.
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnSoundStopEvent : " + name);
		
	}
	public void OnSelectEvent(string[] textList, LeActionSelect.SelectHandler selectHandler)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnSelectEvent : " + textList);
		// Any previous selector is released and removed first, because Dictionary.Add throws
		// ArgumentException when "Selector" is already present.
		if (WeldeniaUIMgr.Instance.DicUIs.ContainsKey("Selector"))
		{
			WeldeniaUIMgr.Instance.DicUIs["Selector"].Release();
			WeldeniaUIMgr.Instance.DicUIs.Remove("Selector");
		}
		
		WeldeniaUIMgr.Instance.DicUIs.Add("Selector", WeldeniaSelector.Create("Selector", GameModule.Instance.CameraUI, textList, selectHandler));
		
	}
	public void OnDelayEvent(int delay)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnDelayEvent : " + delay);
		// The delay is passed as given, without the division by 1000 that OnTimer applies.
		GameModule.Instance.EffectExcute(Delay.Create(delay));
	}
	public void OnRotateAnimationEvent(string name, int duration)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnRotateAnimationEvent : " + name + ", " + duration);
		// Only objects in WeldeniaGameObjMgr can rotate; the target angle comes from the
		// drawable's saved position, so the event itself carries only the name and the duration.
		if(!WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(name))
			return;
		var obj = WeldeniaGameObjMgr.Instance.DicObjects[name];
		var drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
		GameModule.Instance.EffectExcute(Rotate.Create(obj.gameObject, drawable.position.rot, duration));
	}

	
	public void OnLayerTranslateAnimationEvent(string name, int duration, Interpolator.TimeInterpolator interpolator)
	{
		// A zero duration is raised to 1, so an instant layer move still reaches Move with a
		// positive duration: 0 becomes 1, and 300 stays 300.
		if(duration == 0)
			duration = 1;
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnLayerTranslateAnimationEvent : " + name + ", " + duration);
		// Layers live in WeldeniaObjMgr, not WeldeniaGameObjMgr. The target is the saved layer
		// information's x and y, with z fixed at 0 by the two-argument Vector3.
		if(!WeldeniaObjMgr.Instance.DicObjects.ContainsKey(name))
			return;
		var obj = WeldeniaObjMgr.Instance.DicObjects[name];
		var info = LeSaveManager.Instance.LayerInfomationSaveHelper.GetLayerInfomation(name);
		GameModule.Instance.EffectExcute(Move.Create(obj.gameObject, new Vector3(info.x, info.y),duration, interpolator));
	}
	
	public void OnTranslateAnimationEvent(string name, int duration, Interpolator.TimeInterpolator interpolator)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnTranslateAnimationEvent : " + name + ", " + duration + ", interpolator : " + interpolator);
		if(!WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(name))
			return;
		var obj = WeldeniaGameObjMgr.Instance.DicObjects[name];
		var drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);


		// The target position is read from the saved drawable, so this event has to come after the
		// drawable's position is stored.
		GameModule.Instance.EffectExcute(Move.Create(obj.gameObject, drawable.position.pos, duration, interpolator));
	}
	public void OnScaleAnimationEvent(string name, int duration)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnScaleAnimationEvent : " + name + ", " + duration);
		if(!WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(name))
			return;
		var obj = WeldeniaGameObjMgr.Instance.DicObjects[name];
		var drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);


		// The target scale comes from the drawable's saved position, as with rotate and translate.
		GameModule.Instance.EffectExcute(Scale.Create(obj.gameObject, drawable.position.scale, duration));
	}
	public void OnInputStringEvent(LeActionInputString.InputStringHandler stringHandler)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnInputStringEvent");
		
		// On Android and iOS, the name is requested through the native bridge under handler slot
		// 0, with a maximum length of 6. On every other platform, the handler is called at once
		// with the same default string the native prompt offers.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			NativeBridge.Instance.SetInputHandler(0, stringHandler);
			NativeBridge.Instance.RequestInputString(0, "주인공의 이름을 입력해주세요.", "한글 6자 이내로 입력 바랍니다.", "서태혁", 6, false);
		}
		else
		{
			stringHandler("서태혁");
		}
	}
	public void OnSuggestEvent(LeActionSuggest.SuggestHandler suggestHandler, string question, bool canSkip, string[] ignorePersonList)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnSuggestEvent : " + canSkip);
		// The suggest view is created without being registered in DicUIs, so no registry lookup or
		// clear here releases it.
		GameModule.Instance.Skip = false;
		WeldeniaSuggest.Create(GameModule.Instance.CameraUI, suggestHandler, question, ignorePersonList, canSkip);
	}

	public void OnPointOutEvent(LeActionPointOut.PointOutHandler pointOutHandler, string pointOutQuestion, string[] ignorePersonList)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnPointOutEvent");
		GameModule.Instance.Skip = false;
		// The point-out prompt uses the overload without canSkip.
		WeldeniaSuggest.Create(GameModule.Instance.CameraUI, pointOutHandler, pointOutQuestion, ignorePersonList);
	}

	public void OnFontSettingChangeEvent()
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnFontSettingChangeEvent");
		
	}

	public void OnMultiActionEvent(bool onOff)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnMultiActionEvent : " + onOff);
	}
	public void OnProgressActionEvent(bool onOff)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnProgressActionEvent : " + onOff);
	}

	public void OnEndingEvent(int index)
	{
		if(GameModule.Instance.ListenerLogOn)
			Debug.Log("OnEndingEvent : " + index);
		
		// Indexes of 1000 or more are moved to chapter 1001 and reduced by modulo. For example,
		// 1003 opens chapter 1001, ending 3, while 42 opens ending 42 in the current chapter.
		int realChapIndex = LEngine.Instance.CurrentChapterIndex;
		int realIndex = index;
		if(index>= 1000){
			realIndex = index % 1000;
			realChapIndex = 1001;
			
		} 
		
		LeEnvironment.Instance.OpenEnding(realChapIndex, realIndex);
		// SetEnding gets the raw index (1003 in the example above), not realIndex. The cast
		// assumes ChangeScene has already made the ending scene CurScene when it returns.
		SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_ENDING);
		(SceneMgr.Instance.CurScene as EndingScene).SetEnding(index);
	}


/// <summary>
/// A name already registered is only faded in again, with a character's marker refreshed. An
/// unregistered name gets a new view object chosen by the drawable's kind: character, stage,
/// nine-patch image or plain image. Any other kind falls back to a plain image, which is registered
/// before its fade-in is queued.
/// </summary>
public void OnDrawStartEvent(string name)
	{

		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnDrawStartEvent : " + name);
		LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);

		WeldeniaLayer layer = null; 
		if (!WeldeniaObjMgr.Instance.DicObjects.ContainsKey(drawable.Layer.ID))
		{
			// Only a layer whose ID is exactly "UI" hangs under the UI camera; every other layer
			// is parented to the current scene's object.
			if (drawable.Layer.ID.Equals("UI")){
				layer = WeldeniaLayer.Create(drawable.Layer.ID, drawable.Layer.Depth, GameModule.Instance.CameraUI);
				}else{
					layer = WeldeniaLayer.Create(drawable.Layer.ID, drawable.Layer.Depth, SceneMgr.Instance.CurScene.GetObject());
				
				}
			WeldeniaObjMgr.Instance.DicObjects.Add(drawable.Layer.ID, layer);
		}	
		else
		{
			layer = (WeldeniaObjMgr.Instance.DicObjects[drawable.Layer.ID] as WeldeniaLayer);
		}
	
		if (WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(name))
		{
			WeldeniaObject obj = WeldeniaGameObjMgr.Instance.DicObjects[name];

			if (drawable.obj is LeCharacter)
			{
				
				WeldeniaCharacter pixObj = (obj as WeldeniaCharacter);
				
				GameModule.Instance.EffectExcute(FadeIn.Create(pixObj, drawable.fadeIn));
				// A marker is created once per DetectivePointID and then reused. Its position
				// comes from the entry for the current stand, or from the default position when
				// that stand has none. Only x and y are copied, so z stays 0; the depth is set 2
				// above the character's objectDepth (10 becomes 12).
				if(drawable.DPoint !=null){
					WeldeniaDetectivePt dp = null;
					if(!WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(drawable.DetectivePointID)){
						
					dp = WeldeniaDetectivePt.Create(drawable.DetectivePointID, pixObj);
					WeldeniaGameObjMgr.Instance.DicObjects.Add(drawable.DetectivePointID, dp);
					}else{
						dp = WeldeniaGameObjMgr.Instance.DicObjects[drawable.DetectivePointID] as WeldeniaDetectivePt;
					}
					
					var standName = drawable.GetStand();
					
					var pos = new Vector3();
					if(drawable.DPoint.HasPosition(standName)){
						var dst = drawable.DPoint.GetPosition(standName);
						pos.x = dst.x;
						pos.y = dst.y;
					} else{
						var dst = drawable.DPoint.defaultPosition;
						pos.x = dst.x;
						pos.y = dst.y;
					}
					dp.transform.localPosition = pos;
					dp.depth = drawable.objectDepth+2;
					dp.Point = drawable.DPoint.Point;
				
				}
			}
			else if ( drawable.obj is LeStage)
			{
				WeldeniaStage pixObj = (obj as WeldeniaStage);
				GameModule.Instance.EffectExcute(FadeIn.Create(pixObj, drawable.fadeIn));			
			}
			else if (drawable.obj is LeImage)
			{
				// The nine-patch test must match the one used when the object was created, or the
				// as-cast yields null.
				if(drawable.ninePatch != null){
					WeldeniaNinePatchImg pixObj = (obj as WeldeniaNinePatchImg);
					GameModule.Instance.EffectExcute(FadeIn.Create(pixObj, drawable.fadeIn));
				} else {
					WeldeniaImage pixObj = (obj as WeldeniaImage);
					GameModule.Instance.EffectExcute(FadeIn.Create(pixObj, drawable.fadeIn));
				
				}
			}
		}
		else
		{
			if (drawable.obj is LeCharacter)
			{
				
				WeldeniaCharacter pixObj =  WeldeniaCharacter.Create(name, drawable, layer.gameObject);
				WeldeniaGameObjMgr.Instance.DicObjects.Add(name,pixObj);
				GameModule.Instance.EffectExcute(FadeIn.Create(pixObj, drawable.fadeIn));
				if(drawable.DPoint !=null){
					WeldeniaDetectivePt dp = null;
					if(!WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(drawable.DetectivePointID)){
						
					dp = WeldeniaDetectivePt.Create(drawable.DetectivePointID, pixObj);
					WeldeniaGameObjMgr.Instance.DicObjects.Add(drawable.DetectivePointID, dp);
					}else{
						dp = WeldeniaGameObjMgr.Instance.DicObjects[drawable.DetectivePointID] as WeldeniaDetectivePt;
					}
					
					var standName = drawable.GetStand();
					
					var pos = new Vector3();
					if(drawable.DPoint.HasPosition(standName)){
						var dst = drawable.DPoint.GetPosition(standName);
						pos.x = dst.x;
						pos.y = dst.y;
					} else{
						var dst = drawable.DPoint.defaultPosition;
						pos.x = dst.x;
						pos.y = dst.y;
					}
					dp.transform.localPosition = pos;
					dp.depth = drawable.objectDepth+2;
					dp.Point = drawable.DPoint.Point;
				
				}

			}
			else if (drawable.obj is LeStage)
			{
				WeldeniaStage pixObj = WeldeniaStage.Create(name, drawable, layer.gameObject);
				WeldeniaGameObjMgr.Instance.DicObjects.Add(name, pixObj);
				GameModule.Instance.EffectExcute(FadeIn.Create(pixObj, drawable.fadeIn));			}
			else if (drawable.obj is LeImage)
			{
				if(drawable.ninePatch != null){
					WeldeniaNinePatchImg pixObj = WeldeniaNinePatchImg.Create(name, drawable, layer.gameObject);
					WeldeniaGameObjMgr.Instance.DicObjects.Add(name, pixObj);
					GameModule.Instance.EffectExcute(FadeIn.Create(pixObj, drawable.fadeIn));			
				}else{
					WeldeniaImage pixObj = WeldeniaImage.Create(name, drawable, layer.gameObject);
					WeldeniaGameObjMgr.Instance.DicObjects.Add(name, pixObj);
					GameModule.Instance.EffectExcute(FadeIn.Create(pixObj, drawable.fadeIn));			
				}
			}
			
			else
			{
				// Any drawable kind not handled above is drawn as a plain image.
				WeldeniaImage pixObj = WeldeniaImage.Create(name, drawable, layer.gameObject);
				WeldeniaGameObjMgr.Instance.DicObjects.Add(name, pixObj);
				GameModule.Instance.EffectExcute(FadeIn.Create(pixObj, drawable.fadeIn));			
			}
		}
	}

	public void OnDrawChangeEvent(string name)
	{
	
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnDrawChangeEvent : " + name);
		LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
			

		// Names with no registered object are ignored; a change never creates an object.
		if (WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(name))
		{
			WeldeniaObject obj = WeldeniaGameObjMgr.Instance.DicObjects[name];

			if (obj is WeldeniaCharacter)
			{
				WeldeniaCharacter pixObj = (obj as WeldeniaCharacter);
				// The sprite swap uses a fixed 0.3 instead of the drawable's fade values.
				GameModule.Instance.EffectExcute(
				ChangeSprite.Create(pixObj, drawable, 0.3f)
				);
				// The marker is created or moved for the new stand exactly as in OnDrawStartEvent.
				if(drawable.DPoint !=null){
					WeldeniaDetectivePt dp = null;
					if(!WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(drawable.DetectivePointID)){
						
					dp = WeldeniaDetectivePt.Create(drawable.DetectivePointID, pixObj);
					WeldeniaGameObjMgr.Instance.DicObjects.Add(drawable.DetectivePointID, dp);
					}else{
						dp = WeldeniaGameObjMgr.Instance.DicObjects[drawable.DetectivePointID] as WeldeniaDetectivePt;
					}
					
					var standName = drawable.GetStand();
					if (GameModule.Instance.ListenerLogOn)
						Debug.Log("WeldeniaDetectivePt standName : " + standName);
					var pos = new Vector3();
					if(drawable.DPoint.HasPosition(standName)){
						var dst = drawable.DPoint.GetPosition(standName);
						pos.x = dst.x;
						pos.y = dst.y;
					} else{
						var dst = drawable.DPoint.defaultPosition;
						pos.x = dst.x;
						pos.y = dst.y;
					}
					dp.transform.localPosition = pos;
					dp.depth = drawable.objectDepth+2;
					dp.Point = drawable.DPoint.Point;
				
				} else if(pixObj.DP != null){
					// The marker is removed from the registry by its GameObject name, so the entry
					// is found only when that name equals the DetectivePointID it was added under.
					var name2 = pixObj.DP.name;
					pixObj.DP.Release();
					WeldeniaGameObjMgr.Instance.DicObjects.Remove(name2);
					pixObj.DP = null;
				}
			}
			else
			{
				// An image or a stage is drawn afresh with its new picture.
				obj.Release();
				// The entry must be removed before OnDrawStartEvent runs. Otherwise that method
				// would take its already-registered branch and only fade in the released object.
				WeldeniaGameObjMgr.Instance.DicObjects.Remove(name);
				OnDrawStartEvent(name);
			}
				
		}
	}

	public void OnDrawEndEvent(string name)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnDrawEndEvent : " + name);	
		LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);

		// Names with no registered object are ignored.
		if (WeldeniaGameObjMgr.Instance.DicObjects.ContainsKey(name))
		{
			WeldeniaObject obj = WeldeniaGameObjMgr.Instance.DicObjects[name];
			if (obj is WeldeniaCharacter)
			{
				if (GameModule.Instance.ListenerLogOn)
					Debug.Log("char? ");
				
				// When the drawable has a detective point, its marker must be registered, or the
				// indexer below throws. The marker is released at once, without a fade.
				if(drawable.DPoint !=null){
					(WeldeniaGameObjMgr.Instance.DicObjects[drawable.DetectivePointID] as WeldeniaDetectivePt).Release();
					WeldeniaGameObjMgr.Instance.DicObjects.Remove(drawable.DetectivePointID);
				}
				WeldeniaCharacter pixObj = (obj as WeldeniaCharacter);
				GameModule.Instance.EffectExcute(FadeOutAndRelease.Create(
				  pixObj, drawable.fadeOut
				));
			}
			else if (obj is WeldeniaStage)
			{
				if (GameModule.Instance.ListenerLogOn)
					Debug.Log("stage? ");
				WeldeniaStage pixObj = (obj as WeldeniaStage);
				GameModule.Instance.EffectExcute(FadeOutAndRelease.Create(
					pixObj, drawable.fadeOut
					));
			}else if(obj is WeldeniaImage){
					if (GameModule.Instance.ListenerLogOn)
						Debug.Log("img? ");
				WeldeniaImage pixObj = (obj as WeldeniaImage);
				GameModule.Instance.EffectExcute(FadeOutAndRelease.Create(
					pixObj, drawable.fadeOut
					));
					
			}
			else if(obj is WeldeniaNinePatchImg){
					if (GameModule.Instance.ListenerLogOn)
						Debug.Log("nine img? ");
				WeldeniaNinePatchImg pixObj = (obj as WeldeniaNinePatchImg);
				GameModule.Instance.EffectExcute(FadeOutAndRelease.Create(
					pixObj, drawable.fadeOut
					));
					
			} else {
				// An object of any other type is logged and still removed from the registry below,
				// but it is not released.
				if (GameModule.Instance.ListenerLogOn)
					Debug.Log("What ? ");
			}
			// The entry is removed immediately, not when the fade ends, so a new draw start under
			// the same name during the fade builds a fresh object.
			WeldeniaGameObjMgr.Instance.DicObjects.Remove(name);
		}
		

	}

	public void OnClimaxEffectEvent(LeClimaxEffect effect)
	{
		
	}
	
	public void OnLayerClearEvent(int duration, params string[] layerNameList)
	{
		if (GameModule.Instance.ListenerLogOn)
			Debug.Log("OnLayerClearEvent : " + duration + ", " + layerNameList);
		// An empty layer list clears every registered game object; a non-empty list clears those
		// drawn on the named layers.
		if (layerNameList.Length == 0)
		{
			// WeldeniaGameObjMgr.Clear handles the whole registry, including detective point
			// markers.
			WeldeniaGameObjMgr.Instance.Clear();
		}
		else
		{
			// Only the objects drawn on the named layers are released.
			foreach (string name in new System.Collections.Generic.List<string>(WeldeniaGameObjMgr.Instance.DicObjects.Keys))
			{
				// The keys are copied to a list first, because removing from a Dictionary while
				// enumerating its Keys throws InvalidOperationException. Entries whose name has no
				// saved drawable get null here and are kept.
				LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.TryGetLeDrawable(name);
				if (drawable != null && System.Array.IndexOf(layerNameList, drawable.Layer.ID) >= 0)
				{
					WeldeniaGameObjMgr.Instance.DicObjects[name].Release();
					WeldeniaGameObjMgr.Instance.DicObjects.Remove(name);
				}
			}
		}

		// Loaded resources are cleared in both branches, whether all objects or only some layers
		// were released.
		WeldeniaResources.Instance.Clear();
	}
	#endregion
}
