using UnityEngine;

public class BtnMenu : MonoBehaviour
{
  public Menu menu;
  
  // Use this for initialization
	void Awake ()
	{
	}

  void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

  /// <summary>
  /// Skip is turned off and play paused before the menu appears, and the menu's skip button is
  /// reset to match.
  /// </summary>
  void OnClick()
  {   
    SoundModule.Instance.PlayEffect("button01");
    if(WeldeniaTimer.Instance != null)
      WeldeniaTimer.Instance.Release();

    GameModule.Instance.Skip = false;
    GameModule.Instance.Pause = true;
    menu.gameObject.SetActive(true);
    menu.SkipBtnReset();
  }
}
