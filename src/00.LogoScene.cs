/*
 * Builds the logo screen as a hidden NGUI child with its own panel, which BuildScene shows and
 * fills with a sprite carrying a large label.
 */
using UnityEngine;

public class LogoScene : Scene {
    private LogoScene() {
        id = ID_TYPE.SCENE_LOGO;
    }
    public static LogoScene Create(GameObject parentObj) {
        // Adds the scene under parentObj and deactivates it, so nothing is drawn until BuildScene
        // runs.
        LogoScene script = NGUITools.AddChild<LogoScene>(parentObj);
        script.panel = script.gameObject.AddComponent<UIPanel>();
        script.gameObject.SetActive(false);
        return script;
    }

    private void Awake() {

    }
    private void Start() {

    }
    private void Update() {

    }

    public override bool BuildScene() {
        gameObject.SetActive(true);
        ResetScene();
        return true;
    }

    protected override void ResetScene() {
        UI2DSprite sprite = NGUITools.AddChild<UI2DSprite>(gameObject);
        sprite.sprite2D = WeldeniaResources.Instance.Load<Sprite>("Textures/blank");
        // Parented to the sprite, so the label moves with it.
        UILabel label = NGUITools.AddChild<UILabel>(sprite.gameObject);
        label.trueTypeFont = WeldeniaResources.Instance.Load<Font>("Fonts/NanumMyeongjoExtraBold");
        label.text = "Logo Scene";
        // Lets the label grow to fit the 100-point text instead of clipping it.
        label.overflowMethod = UILabel.Overflow.ResizeFreely;
        label.fontSize = 100;
    }

}
