using UnityEngine;

/// <summary>
/// Catches clicks on the full-screen backdrop.
/// </summary>
public class BtnMenuBack : MonoBehaviour {

	/// <summary>
	/// Set by Menu.Awake right after this component is added.
	/// </summary>
	public Menu menu;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClick(){
		menu.Click();
	}
}
