/*
 * Click handler: plays a button sound, then shows the scene's clue layer.
 */
using UnityEngine;

public class BtnClue : MonoBehaviour
{

	public DetectiveScene scene;

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	void OnClick ()
	{
		SoundModule.Instance.PlayEffect ("button01");
		scene.ChangeLayer (DetectiveScene.LAYER_TYPE.LAYER_CLUE);
	}
}
