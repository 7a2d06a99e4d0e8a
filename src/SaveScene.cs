/*
 * Turns the shared slot browser into a save screen. After the base view is built, slot taps go to
 * BtnClick. BtnClick refuses the autosave slot, remembers the chosen slot and asks for
 * confirmation: a native memo prompt on phones, a plain OK/Cancel box elsewhere. SaveByIdx then
 * writes the save and redraws only that slot's labels. BtnSaveByIdx is a separate component that
 * saves to its own idx after a confirmation box.
 */
using UnityEngine;
using System;

public class SaveScene : SaveLoadView
{
	private SaveScene()
	{
		// This fixes the id that the base builder reads to pick the save title.
		id = ID_TYPE.SCENE_SAVE;
	}
	
	public static SaveScene Create(GameObject parentObj)
	{
		SaveScene scene = NGUITools.AddChild<SaveScene>(parentObj);
		// The panel backs the base Scene's Depth; the object stays inactive until BuildScene turns
		// it on.
		scene.panel = scene.gameObject.AddComponent<UIPanel>();
		scene.gameObject.SetActive(false);

		return scene;
	}
	
	public override bool BuildScene()
	{
		// The base builder fills btnSlot; WireSlots below depends on all 46 entries being set.
		base.BuildScene();

		WireSlots();
		
		return true;
	}

	protected override void ResetScene()
	{
		End();
		
		BuildScene();
	}

	private void BtnClick(GameObject obj)
	{
		SoundModule.Instance.PlayEffect("etc01");

		// obj is the slot row, whose name holds its slot number.
		TrySaveByIdx(int.Parse(obj.name));
	}

	private void TrySaveByIdx(int idx)
	{
		if (idx == 0)
		{
			// Slot 0 is the autosave row and cannot take a manual save.
			MessageBox.Create("저장할 수 없는 슬롯입니다.", MessageBox.TYPE.OK);
		}
		else
		{
			// Stored before any prompt, because the save runs later from a callback that receives
			// only the memo text.
			curSelectedIdx = idx;
			
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
			{
				CallDialogForSubject();
			}
			else
			{
				// On OK the box calls SaveEmpthMsgByIdx by name, which saves with an empty memo.
				MessageBox.Create(48, "이 기록을 저장하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "SaveEmpthMsgByIdx");
			}
		}
	}
	
	private void CallDialogForSubject()
	{
		// Registers SaveByIdx for input request 1, the same id passed to RequestInputString below.
		NativeBridge.Instance.SetInputHandler(1, SaveByIdx);
		
		string defaultString = string.Empty;

		// The memo prompt is pre-filled with the title for the chapter being played; any other
		// chapter leaves it empty.
		switch(LEngine.Instance.CurrentChapterIndex)
		{
		case 1:
			defaultString = "서막          탐정의 장";
			break;
		case 2:
			defaultString = "상편          탐정의 장";
			break;
		case 3:
			defaultString = "중편          절망의 장";
			break;
		case 4:
			defaultString = "하편          각성의 장";
			break;
		case 5:
			defaultString = "하편          각성의 장";
			break;
		case 101:
			defaultString = "빵 통조림 도난사건";
			break;
		case 102:
			defaultString = "탐정 실격";
			break;
		case 103:
			defaultString = "나의 작은 악어";
			break;
		case 104:
			defaultString = "잠자는 한울님이여";
			break;
		}

		// The memo is limited to 50 characters.
		NativeBridge.Instance.RequestInputString(1, "이 기록을 저장하시겠습니까?", "메모를 남겨주세요.", defaultString, 50, true);
	}
	
	private void SaveEmpthMsgByIdx()
	{
		SaveByIdx(string.Empty);
	}
	
	private void SaveByIdx(string str)
	{
		// The reply cancel stops here without saving.
		if (str.Equals("cancel"))
		{
			return;
		}
		
		// The save name is save followed by the slot number, for example save14.
		LeSaveManager.Instance.Save(curSelectedIdx, "save" + curSelectedIdx, str);

		// Re-reads the list and refreshes only the chosen slot's labels with the same rules
		// BuildScene uses.
		LeSaveManager.SaveInfomation[] saveInfos = LeSaveManager.Instance.GetSaveInfomationList();

		if (saveInfos[curSelectedIdx] == null)
		{
			labelMemoSlot[curSelectedIdx].text = "EMPTY";
		}
		else
		{
			labelTimeSlot[curSelectedIdx].text = saveInfos[curSelectedIdx].time.Year % 100 + "년 " + String.Format("{0:00}", saveInfos[curSelectedIdx].time.Month) + "월 " + String.Format("{0:00}", saveInfos[curSelectedIdx].time.Day) + "일\n" + 
				String.Format("{0:00}", saveInfos[curSelectedIdx].time.Hour) + "시 " + String.Format("{0:00}", saveInfos[curSelectedIdx].time.Minute) + "분 " + String.Format("{0:00}", saveInfos[curSelectedIdx].time.Second) + "초";

			if (saveInfos[curSelectedIdx].thumbPath == null || saveInfos[curSelectedIdx].thumbPath.Equals(string.Empty))
			{
				labelMemoSlot[curSelectedIdx].alignment = NGUIText.Alignment.Center;
				switch (saveInfos[curSelectedIdx].chapterIndex)
				{
				case 1:
					labelMemoSlot[curSelectedIdx].text = "서막          탐정의 장";
					break;
				case 2:
					labelMemoSlot[curSelectedIdx].text = "상편          탐정의 장";
					break;
				case 3:
					labelMemoSlot[curSelectedIdx].text = "중편          절망의 장";
					break;
				case 4:
					labelMemoSlot[curSelectedIdx].text = "하편          각성의 장";
					break;
				case 5:
					labelMemoSlot[curSelectedIdx].text = "하편          각성의 장";
					break;
				case 101:
					labelMemoSlot[curSelectedIdx].text = "빵 통조림 도난사건";
					break;
				case 102:
					labelMemoSlot[curSelectedIdx].text = "탐정 실격";
					break;
				case 103:
					labelMemoSlot[curSelectedIdx].text = "나의 작은 악어";
					break;
				case 104:
					labelMemoSlot[curSelectedIdx].text = "잠자는 한울님이여";
					break;
				}
			}
			else
			{
				// A stored memo is left-aligned, matching the label's setting in BuildScene.
				labelMemoSlot[curSelectedIdx].alignment = NGUIText.Alignment.Left;
				labelMemoSlot[curSelectedIdx].text = saveInfos[curSelectedIdx].thumbPath;
			}
			
			switch (saveInfos[curSelectedIdx].chapterIndex)
			{
			case 1:
				labelChapterSlot[curSelectedIdx].text = "chapter1";
				break;
			case 2:
				labelChapterSlot[curSelectedIdx].text = "chapter2";
				break;
			case 3:
				labelChapterSlot[curSelectedIdx].text = "chapter3";
				break;
			case 4:
				labelChapterSlot[curSelectedIdx].text = "chapter4";
				break;
			case 5:
				labelChapterSlot[curSelectedIdx].text = "chapter5";
				break;
			case 101:
				labelChapterSlot[curSelectedIdx].text = "Case1";
				break;
			case 102:
				labelChapterSlot[curSelectedIdx].text = "Case2";
				break;
			case 103:
				labelChapterSlot[curSelectedIdx].text = "Case3";
				break;
			case 104:
				labelChapterSlot[curSelectedIdx].text = "Case4";
				break;
			}
		}
		
		MessageBox.Create("저장되었습니다.", MessageBox.TYPE.OK);
	}

	void Update()
	{
	}

	/// <summary>
	/// Writes a 12-hour stamp into every time label that has a save: hour 0 shows as 12 in the
	/// morning form, 12 as 12 and 13 as 1 in the afternoon form; fields are not zero-padded and the
	/// year is shown in full.
	/// </summary>
	private void RefreshList()
	{
		LeSaveManager.SaveInfomation[] files = LeSaveManager.Instance.GetSaveInfomationList();
		for (int i = 0; i < labelTimeSlot.Length; i++)
		{
			if (labelTimeSlot[i] == null)
			{
				continue;
			}

			if (files[i] == null)
			{
				continue;
			}
			
			string pm; int hour;
			if (files[i].time.Hour < 12)
			{
				pm = "오전 ";
				hour = files[i].time.Hour;
			}
			else
			{
				pm = "오후 ";
				hour = files[i].time.Hour - 12;
			}
			
			if (hour == 0)
			{
				hour = 12;
			}
			
			labelTimeSlot[i].text = files[i].time.Year + "년 " + files[i].time.Month + "월 " + files[i].time.Day + "일 " + pm + hour + "시 " + files[i].time.Minute + "분 " + files[i].time.Second + "초";
		}
	}
}

public class BtnSaveByIdx : MonoBehaviour
{
	/// <summary>
	/// Slot index passed to LeSaveManager.Save.
	/// </summary>
	public int idx;
	public SaveScene scene;
	
	void Start()
	{
	}

	void Update()
	{
	}

	void OnClick()
	{
		// Called by NGUI's click message; on OK the message box calls Click by name.
		SoundModule.Instance.PlayEffect("etc01");

		MessageBox.Create("정말 저장하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Click");
	}

	void Click()
	{
		// Saves with an empty memo under the name save followed by idx.
		LeSaveManager.Instance.Save(idx, "save" + idx, string.Empty);

		MessageBox.Create("저장되었습니다.", MessageBox.TYPE.OK);
	}
}
