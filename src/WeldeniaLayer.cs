/*
 * Creates a named UIPanel that groups one layer's drawables and stores the layer's depth relative
 * to the current scene's depth.
 */
using UnityEngine;
using LitJson;

public class WeldeniaLayer : WeldeniaObject
{
	private UIPanel panel;

	public static WeldeniaLayer Create(string name, int depth, GameObject parentObj)
	{
		WeldeniaLayer obj = NGUITools.AddChild<WeldeniaLayer>(parentObj);
		if(!obj.Init(name, depth)) obj = null;

		return obj;
	}

	bool Init(string name, int depth)
	{
		panel = this.gameObject.AddComponent<UIPanel>();
		this.name = name;
		// Set after the panel is added, because SetDepth ignores the value while panel is null.
		this.depth = depth;


		return true;
	}

	// Use this for initialization
	void Awake () {
	}

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	protected override void SetDepth(int depth)
	{
		if(null != panel)
		{
			// Stored as an offset from the current scene: with scene depth 100, depth 3 gives
			// panel depth 103, and GetDepth subtracts 100 to return 3 while the same scene is
			// current.
			panel.depth = depth + SceneMgr.Instance.CurScene.Depth;
		}
	}
	
	protected override int GetDepth()
	{
		if(null != panel)
		{
			return panel.depth - SceneMgr.Instance.CurScene.Depth;
		}
		return 0;
	}
	
	protected override void SetColor(Color color)
	{

	}
	
	protected override Color GetColor()
	{
		return new Color();
	}
}
