/*
 * On click, calls Release on the WeldeniaTimer instance when one exists, pauses the game, calls
 * PopScene for the detective scene and plays a button sound.
 */
using UnityEngine;

public class BtnDetective : MonoBehaviour
{

	void Start () {	}
	
	void Update ()
    {
  	}

  void OnClick()
  {
    if(WeldeniaTimer.Instance != null)
      WeldeniaTimer.Instance.Release();
    GameModule.Instance.Pause = true;
    SceneMgr.Instance.PopScene(ID_TYPE.SCENE_DETECTIVE);

    SoundModule.Instance.PlayEffect("button01");
  }
}
