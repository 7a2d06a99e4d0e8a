using UnityEngine;

public class BtnCase : MonoBehaviour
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

	void OnClick ()
	{
		
	}
		
}
