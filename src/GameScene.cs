/*
 * Hosts the main game scene. Create adds a panel and leaves the object inactive. BuildScene
 * activates it and calls ResetScene, which creates the button UI on the UI camera and registers it
 * under "BtnUI". ResetScene also resets Pause, Skip and the WeldeniaSuggest state, then adds a
 * full-screen black backdrop with a collider. End clears the three object managers and destroys
 * everything under the UI camera. It then runs the base End and stops the BGM.
 */
using UnityEngine;

public class GameScene : Scene
{
	
  private GameScene()
  {
    id = ID_TYPE.SCENE_GAME;
  }

  public static GameScene Create(GameObject parentObj)
  {
    GameScene scene = NGUITools.AddChild<GameScene>(parentObj);
    scene.panel = scene.gameObject.AddComponent<UIPanel>();
    scene.gameObject.SetActive(false);
    return scene;
  }
  
	void Awake ()
  {

  }
	
	// Use this for initialization
	void Start () {
    
	}
	
	// Update is called once per frame
	void Update ()
  {

	}

  public override bool BuildScene()
  {
  	gameObject.SetActive(true);
    ResetScene();
    
    return true;
  }

	public override void End()
  {
    WeldeniaGameObjMgr.Instance.Clear();
    WeldeniaUIMgr.Instance.Clear();
    WeldeniaObjMgr.Instance.Clear();

    Transform[] children = GameModule.Instance.CameraUI.GetComponentsInChildren<Transform>();
    foreach (Transform child in children)
    {
      // GetComponentsInChildren includes the camera's own Transform, which is skipped so the
      // camera object itself is not destroyed.
      if (child == GameModule.Instance.CameraUI.transform)
        continue;
      Destroy(child.gameObject);
    }

    base.End();
    SoundModule.Instance.StopBGM(0);
  }

  protected override void ResetScene()
  {
    WeldeniaBtnsUI btnsUI = WeldeniaBtnsUI.Create(GameModule.Instance.CameraUI);

    WeldeniaUIMgr.Instance.DicUIs.Add("BtnUI", btnsUI);

    btnsUI.SetDetective(true);
    btnsUI.depth = 100;

    WeldeniaSuggest.type = WeldeniaSuggest.StateType.UnSelected;
    
    GameModule.Instance.Pause = false;
    GameModule.Instance.Skip = false;

    UISprite bSprite = NGUITools.AddChild<UISprite>(gameObject);
    bSprite.type = UIBasicSprite.Type.Sliced;
    bSprite.atlas = WeldeniaResources.Instance.Load<UIAtlas>("imgs/atlas0");
    bSprite.spriteName = "black";
    bSprite.height = GameModule.Instance.Root.manualHeight;
    bSprite.width = GameModule.Instance.width;
    bSprite.depth = 0;
    
    bSprite.gameObject.AddComponent<BoxCollider>();
    bSprite.ResizeCollider();
  }
}
