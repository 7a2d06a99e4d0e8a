using UnityEngine;

public class BtnStaff : MonoBehaviour {
	public StaffRollScene scene = null;

	// Use this for initialization
	void Start() {
	}

	// Update is called once per frame
	void Update() {
	}

	/// <summary>
	/// Every press toggles fast-forward on or off.
	/// </summary>
	void OnPress() {
		Debug.Log("Press");
		
		if (null == scene) {
			return;
		}

		scene.Skip(!scene.IsSkip);
	}

	void OnClick() {
		if (null == scene) {
			return;
		}

		scene.Click();
	}
}
