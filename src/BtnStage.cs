/*
 * Stage button: clicking opens an OK/Cancel prompt that names this object's Move method; Move
 * resets the camera, loads the script at ScriptIndex, closes the popup scene and resumes play.
 */
using UnityEngine;

public class BtnStage : MonoBehaviour
{
    public string curFloor;

    public int ScriptIndex;

    void Start()
    {
    }

    void Update()
    {

    }

    public void OnClick()
    {
        MessageBox.Create("이동하시겠습니까?", MessageBox.TYPE.OK_CANCEL, this, "Move", 0f);
    }

    public void Move()
    {
        GameModule.Instance.Camera.transform.localPosition = new Vector2();
        GameModule.Instance.LoadScript(LeScriptContainer.Instance[ScriptIndex]);
        SceneMgr.Instance.EndPopScene();
        GameModule.Instance.Pause = false;
        GameModule.Instance.Action();
    }
}
