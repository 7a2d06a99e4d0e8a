/*
 * Every frame, after updates run, fits this camera's viewport to the screen area between two
 * world-space markers as the source camera sees them. Its orthographic size is scaled to the
 * fraction of screen height that the area covers.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour {
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    private Camera mCam;

    // Use this for initialization
    void Start () {
        mCam = camera;
        
        if (sourceCamera == null)
        {
            // Falls back to the main camera when no source camera is assigned.
            sourceCamera = Camera.main;
        }
    }
	
	// Update is called once per frame
	void LateUpdate () {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen points are divided by the screen size to give 0 to 1 viewport units with the
            // origin at bottom-left. On a 1000x500 screen, with the top-left marker at (100,400)
            // and the bottom-right at (300,100), the rect is (0.1, 0.2, 0.2, 0.6).
            var rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
            // With fullSize 1, that example gives an orthographic size of 0.6.
            var size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
