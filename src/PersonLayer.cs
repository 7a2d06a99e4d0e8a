/*
 * Builds the person list screen. Create adds the layer under a parent object, Init fills the
 * shared list with every person whose visibility is not GONE, and the base class then draws the
 * grid and handles the description window. End removes the layer and all its children.
 */
using UnityEngine;

using LitJson;

public class PersonLayer : DetectiveLayer {
    private PersonLayer() {
    }

    public static PersonLayer Create(GameObject gobj, DetectiveScene scene) {
        PersonLayer layer = NGUITools.AddChild<PersonLayer>(gobj);
        if (layer.Init(gobj, scene) == false) {
            layer = null;
        }

        return layer;
    }

    protected override bool Init(GameObject gobj, DetectiveScene _scene) {
        base.Init(gobj, _scene);

        // People marked GONE are skipped, so each grid index and button name counts only the
        // people shown.
        string[] ids = LePersonInfomationSaveHelper.Instance.GetPersonIDList();
        for (int i = 0; i < ids.Length; ++i) {
            LePersonInfomation info = LePersonInfomationSaveHelper.Instance.GetPersonInfomation(ids[i]);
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
    /// Children are destroyed first, then the layer's own object.
    /// </summary>
    public override void End() {    // destroy all children
        Transform[] childList = GetComponentsInChildren<Transform>();
        foreach (Transform child in childList) {
            if (child == gameObject.transform) continue;
            Destroy(child.gameObject);
        }
        Destroy(gameObject);
    }
}
