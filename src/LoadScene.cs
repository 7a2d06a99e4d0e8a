using UnityEngine;

/// <summary>
/// Load variant of the slot screen: clicking a used slot, the autosave included, asks for
/// confirmation, then closes the popup and loads that slot into the game screen (GameLoad). An
/// empty slot is refused, since LeSaveManager.Load can't read one.
/// </summary>
public class LoadScene : SaveLoadView
{
	private LoadScene()
	{
		id = ID_TYPE.SCENE_LOAD;
	}

	public static LoadScene Create(GameObject parentObj)
	{
		LoadScene scene = NGUITools.AddChild<LoadScene>(parentObj);
		scene.panel = scene.gameObject.AddComponent<UIPanel>();
		scene.gameObject.SetActive(false);

		return scene;
	}

	public override bool BuildScene()
	{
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

		int idx = int.Parse(obj.name);
		if (LeSaveManager.Instance.GetSaveInfomationList()[idx] == null)
		{
			MessageBox.Create("불러올 기록이 없습니다.", MessageBox.TYPE.OK);
			return;
		}

		curSelectedIdx = idx;
		MessageBox.Create(48, "이 기록을 불러오시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "LoadBySelectedIdx");
	}

	private void LoadBySelectedIdx()
	{
		PopThisScene();
		GameModule.Instance.GameLoad(curSelectedIdx);
	}
}
