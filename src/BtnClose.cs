using UnityEngine;

public class BtnClose : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Ends the top pop-up. Only if the scene left current afterwards is a GameScene is the game
	/// unpaused.
	/// </summary>
	void OnClick ()
	{
		SoundModule.Instance.PlayEffect ("button01");
		SceneMgr.Instance.EndPopScene ();
		if (SceneMgr.Instance.CurScene is GameScene) {
			GameModule.Instance.Pause = false;
		}
	}
}
