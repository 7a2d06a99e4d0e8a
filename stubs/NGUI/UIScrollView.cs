// Stand-in for NGUI's scroll views, bars, sliders, grids and springs (not NGUI's code). A drag on a
// UIDragScrollView moves its scroll view's panel along the allowed axis, the clip offset following;
// a UIScrollView brings its UIPanel; a grid lays its children out by cellWidth; centring moves the
// panel so a child sits at the clip centre; a bar holds a value and raises onChange; a slider's
// value follows a drag of its thumb or bar; a spring moves to its target and lands on it exactly.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    Vector3 startPosition;
    Vector2 startOffset;

    public Movement movement { get; set; }
    public bool disableDragIfFits { get; set; }
    public float momentumAmount { get; set; } = 35f;
    public UIWidget.Pivot contentPivot { get; set; }
    public UIProgressBar verticalScrollBar { get; set; }

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    void Awake()
    {
        startPosition = transform.localPosition;
        startOffset = panel.clipOffset;
    }

    internal void MoveBy(Vector3 delta)
    {
        if (movement == Movement.Horizontal) delta.y = 0;
        if (movement == Movement.Vertical) delta.x = 0;
        transform.localPosition += delta;
        panel.clipOffset = panel.clipOffset - (Vector2)delta;
    }

    public void ResetPosition()
    {
        transform.localPosition = startPosition;
        panel.clipOffset = startOffset;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView { get; set; }

    void OnDrag(Vector2 delta)
    {
        if (scrollView != null) scrollView.MoveBy(delta);
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement { get; set; }
    public float cellWidth { get; set; } = 200f;
    float cellHeight = 200f;
    public UIWidget.Pivot pivot { get; set; }

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform.Children.Where(c => c.gameObject.activeSelf))
        {
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * i, 0, child.localPosition.z)
                : new Vector3(0, -cellHeight * i, child.localPosition.z);
            i++;
        }
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    UIScrollView ScrollView
    {
        get { return NGUITools.FindInParents<UIScrollView>(gameObject); }
    }

    Vector3 Offset(Transform target)
    {
        UIPanel panel = ScrollView.panel;
        Vector3 fromPanel = target.position - panel.transform.position;
        float x = panel.clipOffset.x + panel.baseClipRegion.x, y = panel.clipOffset.y + panel.baseClipRegion.y;
        return new Vector3(x - fromPanel.x, y - fromPanel.y, 0);
    }

    public void Recenter()
    {
        Transform closest = transform.Children.Where(c => c.gameObject.activeInHierarchy)
            .OrderBy(c => Vector3.Distance(Offset(c), new Vector3())).FirstOrDefault();
        if (closest != null) CenterOn(closest);
    }

    public void CenterOn(Transform target)
    {
        if (ScrollView == null) return;
        ScrollView.MoveBy(Offset(target));
        centeredObject = target.gameObject;
    }
}

public class UICenterOnClick : MonoBehaviour
{
    void OnClick()
    {
        UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(gameObject);
        if (center != null) center.CenterOn(transform);
    }
}

public class UIProgressBar : MonoBehaviour
{
    public enum FillDirection
    {
        LeftToRight,
        RightToLeft,
        BottomToTop,
        TopToBottom,
    }

    float mValue = 1f;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public FillDirection fillDirection { get; set; }
    public UIWidget foregroundWidget { get; set; }
    public UIWidget backgroundWidget { get; set; }
    public Transform thumb { get; set; }

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Math.Clamp(value, 0f, 1f);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }

    bool Horizontal
    {
        get { return fillDirection == FillDirection.LeftToRight || fillDirection == FillDirection.RightToLeft; }
    }

    internal void DragBy(Vector2 delta)
    {
        if (backgroundWidget == null) return;
        float along = Horizontal ? delta.x / backgroundWidget.width : -delta.y / backgroundWidget.height;
        bool reversed = fillDirection == FillDirection.RightToLeft || fillDirection == FillDirection.BottomToTop;
        value += reversed ? -along : along;
    }

    void Start()
    {
        foreach (Component part in new Component[] { backgroundWidget, thumb, foregroundWidget })
            if (part != null && part.gameObject != gameObject && part.GetComponent<UIProgressBarPart>() == null)
                part.gameObject.AddComponent<UIProgressBarPart>().bar = this;
    }

    void OnDrag(Vector2 delta)
    {
        DragBy(delta);
    }
}

/// <summary>
/// Passes a drag on a bar's thumb or background to the bar, as NGUI's event listeners do.
/// </summary>
class UIProgressBarPart : MonoBehaviour
{
    internal UIProgressBar bar;

    void OnDrag(Vector2 delta)
    {
        if (bar) bar.DragBy(delta);
    }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}

public class UIDragObject : MonoBehaviour
{
    public Transform target { get; set; }
    public Vector3 dragMovement { get; set; } = new Vector3(1, 1, 1);
    public float momentumAmount { get; set; } = 35f;

    void OnDrag(Vector2 delta)
    {
        if (target != null) target.localPosition += Vector3.Scale(delta, dragMovement);
    }
}

public class SpringPosition : MonoBehaviour
{
    public Vector3 target { get; set; }

    void Update()
    {
        Vector3 next = transform.localPosition + (target - transform.localPosition) * 0.25f;
        if (Vector3.Distance(next, target) < 1f)
        {
            next = target;
            enabled = false;
        }
        transform.localPosition = next;
    }
}
