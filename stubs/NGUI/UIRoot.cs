// Stand-in for NGUI's root and cameras (not NGUI's code). UICamera's delivery of taps and drags is
// done by the start from typed commands; a drag on a UIDragCamera pans its UIDraggableCamera,
// which keeps the camera inside the widgets under rootForBounds.
using System;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public int manualHeight { get; set; } = 720;
}

public class UICamera : MonoBehaviour
{
}

public class UIDraggableCamera : MonoBehaviour
{
    public Transform rootForBounds { get; set; }

    internal void Drag(Vector2 delta)
    {
        Vector3 pos = transform.localPosition - (Vector3)delta;
        if (rootForBounds != null)
        {
            float minX = 0, maxX = 0, minY = 0, maxY = 0;
            foreach (UIWidget w in rootForBounds.gameObject.GetComponentsInChildren<UIWidget>())
            {
                Vector3 p = w.transform.position - rootForBounds.position;
                minX = Math.Min(minX, p.x - w.width / 2f);
                maxX = Math.Max(maxX, p.x + w.width / 2f);
                minY = Math.Min(minY, p.y - w.height / 2f);
                maxY = Math.Max(maxY, p.y + w.height / 2f);
            }
            float halfW = GameModule.Instance.width / 2f, halfH = GameModule.Instance.height / 2f;
            pos.x = Math.Clamp(pos.x, Math.Min(0, minX + halfW), Math.Max(0, maxX - halfW));
            pos.y = Math.Clamp(pos.y, Math.Min(0, minY + halfH), Math.Max(0, maxY - halfH));
        }
        transform.localPosition = pos;
    }
}

public class UIDragCamera : MonoBehaviour
{
    public UIDraggableCamera draggableCamera { get; set; }

    void OnDrag(Vector2 delta)
    {
        if (draggableCamera != null) draggableCamera.Drag(delta);
    }
}
