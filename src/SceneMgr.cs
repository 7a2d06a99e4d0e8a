/*
 * Keeps one current Scene and a stack of suspended ones, all built by CreateScene from an ID_TYPE.
 * ChangeScene ends the current scene and replaces it, leaving the stack alone. PopScene pushes the
 * current scene and lays a new one over it. EndPopScene ends that overlay and restores the last
 * pushed scene. Clear ends the current scene and every stacked one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LitJson;

#pragma warning disable 0109
public class SceneMgr : MonoBehaviour
{
	/// <summary>
	/// Scenes suspended by PopScene, most recent on top; only EndPopScene and Clear take them off.
	/// </summary>
	private Stack<Scene>			stack;
	private Scene					curScene;

	private int						_count;

	private SceneMgr()
	{
		stack = new Stack<Scene>();
		curScene = null;
	}
	private static SceneMgr instance = null;

	public Scene CurScene { get { return curScene; } }

	public ID_TYPE ID { get { return curScene.GetID(); } }

	/// <summary>
	/// Found with FindObjectOfType and then cached; if there is no SceneMgr it logs and returns
	/// null, and the lookup runs again on the next access.
	/// </summary>
	public static SceneMgr Instance
	{
		get
		{
			if(null == instance)
			{
				instance = FindObjectOfType(typeof(SceneMgr)) as SceneMgr;
				if(null == instance)
				{
					Debug.Log("Fail to get Instance");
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
		_count++;
	}
	
	/// <summary>
	/// Keeps this object alive across Unity scene loads, so the stack and current scene survive
	/// them.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void Start()
	{
	}
	void Update()
	{
	}

	/// <summary>
	/// Ends the current scene first, then pops and ends stacked scenes from top to bottom until the
	/// stack is empty; with nothing loaded it does nothing.
	/// </summary>
	public void Clear() 
	{
		if(curScene != null)
		{
			curScene.End();
		}
		curScene = null;

		Scene temp = stack.Count > 0 ? stack.Pop() : null;
		while(temp != null)
		{
			temp.End();
			temp = stack.Count > 0 ? stack.Pop() : null;
		} 
		stack.Clear();
	}

	/// <summary>
	/// Each case passes either the GameModule camera's GameObject or its root's GameObject to that
	/// scene type's Create; an id with no case returns null.
	/// </summary>
	public Scene CreateScene(ID_TYPE id)
	{
		Scene resultScene = null;
		switch(id)
		{
		case ID_TYPE.SCENE_LOGO:
			resultScene = LogoScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_TITLE:
			resultScene = TitleScene.Create(GameModule.Instance.Root.gameObject);
			break;
		case ID_TYPE.SCENE_GAME:
			resultScene = GameScene.Create(GameModule.Instance.Root.gameObject);
			break;
		case ID_TYPE.SCENE_DETECTIVE:
			resultScene = DetectiveScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_MAP:
			resultScene = MapScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_QUIT:
			resultScene = QuitScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_LOAD:
			resultScene = LoadScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_SAVE:
			resultScene = SaveScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_SELEPISODE:
			resultScene = SelEpisodeScene.Create(GameModule.Instance.Root.gameObject);
			break;
		case ID_TYPE.SCENE_STAFFROLL:
			resultScene = StaffRollScene.Create(GameModule.Instance.Root.gameObject);
			break;
		case ID_TYPE.SCENE_CONFIG:
			resultScene = ConfigScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_OP:
			resultScene = OpeningScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_INTERMISSION:
			resultScene = IntermissionScene.Create(GameModule.Instance.Root.gameObject);
			break;
		case ID_TYPE.SCENE_SHOP:
			resultScene = ShopScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_ENDING:
			resultScene = EndingScene.Create(GameModule.Instance.Root.gameObject);
			break;
		case ID_TYPE.SCENE_CHTITLE:
			resultScene = ChTitleScene.Create(GameModule.Instance.Root.gameObject);
			break;	
		case ID_TYPE.SCENE_ENDINGCOL:
			resultScene = EndingColScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_CGCOL:
			resultScene = CGColScene.Create(GameModule.Instance.Camera.gameObject);
			break;
		case ID_TYPE.SCENE_SOUNDCOL:
			resultScene = SoundColScene.Create(GameModule.Instance.Camera.gameObject);
			break;			
		}
		
		
		return resultScene;
	}

	/// <summary>
	/// Builds the new scene only after the old one has ended; stacked scenes stay, so a later
	/// EndPopScene can still restore one.
	/// </summary>
	public void ChangeScene(ID_TYPE id)
	{
		if(curScene != null)
		{
			curScene.End();
		}
		
		Scene newScene = CreateScene(id);
		
		newScene.BuildScene();
		
		// Points the UIDraggableCamera's bounds root at the new scene, so its drag bounds follow
		// the scene change.
		GameModule.Instance.Camera.gameObject.GetComponent<UIDraggableCamera>().rootForBounds = newScene.transform;
		curScene = newScene;
	}

	/// <summary>
	/// The current scene is pushed without End and the new one goes over it at Depth 200; unlike
	/// ChangeScene, the camera bounds are left as they were.
	/// </summary>
	public void PopScene(ID_TYPE id)
	{
		if(curScene != null)
		{
			stack.Push(curScene);
		}
		
		Scene newScene = CreateScene(id);
		newScene.Depth = 200;
		
		newScene.BuildScene();
		
		curScene = newScene;
	}

	/// <summary>
	/// Makes the most recently pushed scene current again without rebuilding it; with an empty
	/// stack no scene is current afterwards.
	/// </summary>
	public void EndPopScene() 
	{
		curScene.End();
		
		curScene = stack.Count > 0 ? stack.Pop() : null;
	}
}
