/*
 * Builds the clue list screen. Create adds the layer under a parent object, Init fills the shared
 * list with every clue whose visibility is not GONE, and the base class then draws the grid. End
 * removes the layer and everything under it.
 */
using UnityEngine;

using LitJson;

public class ClueLayer : DetectiveLayer {
    private ClueLayer() {
    }

    public static ClueLayer Create(GameObject gobj, DetectiveScene scene) {
        ClueLayer layer = NGUITools.AddChild<ClueLayer>(gobj);
        if (layer.Init(gobj, scene) == false) {
            layer = null;
        }

        return layer;
    }

    protected override bool Init(GameObject gobj, DetectiveScene _scene) {
        base.Init(gobj, _scene);

        // Clues marked GONE are skipped, so a grid position and button index count only the clues
        // that remain.
        string[] ids = LeClueInfomationSaveHelper.Instance.GetClueIdList();
        for (int i = 0; i < ids.Length; ++i) {
            LeClueInfomation info = LeClueInfomationSaveHelper.Instance.GetClueInfomation(ids[i]);
            if (info.Visibility == LeVisibility.GONE) continue;
            listInfo.Add(info);
        }
        MakeMoreUI();

        return true;
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Each child is destroyed before the layer's own object.
    /// </summary>
    public override void End() {	// Destroy all children
        Transform[] childList = GetComponentsInChildren<Transform>();
        foreach (Transform child in childList) {
            if (child == gameObject.transform) continue;
            Destroy(child.gameObject);
        }
        Destroy(gameObject);
    }
}
