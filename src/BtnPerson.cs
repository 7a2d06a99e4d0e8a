using UnityEngine;

/// <summary>
/// Button that plays the click sound and switches the detective scene to the person layer.
/// </summary>
public class BtnPerson : MonoBehaviour {
    public DetectiveScene scene;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    void OnClick() {
        SoundModule.Instance.PlayEffect("button01");

        scene.ChangeLayer(DetectiveScene.LAYER_TYPE.LAYER_PERSON);
    }
}
