using UnityEngine;

public class BtnMapInfo : MonoBehaviour
{

	public DetectiveScene scene;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// The map is not usable yet, so the click only shows an OK message box.
	/// </summary>
	void OnClick ()
	{
		MessageBox.Create ("현재는 사용할 수 없습니다.", MessageBox.TYPE.OK);
	}
}
