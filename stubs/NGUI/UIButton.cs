// Stand-in for NGUI's buttons (not NGUI's code). A button runs its onClick list on OnClick only
// while isEnabled, and colours its target widget: pressed while held, disabledColor while
// disabled, and its default colour (the widget's own, taken when first needed) otherwise.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    GameObject mTarget;
    Color? mDefault;
    bool mEnabled = true;

    public Color hover { get; set; } = new Color(225 / 255f, 200 / 255f, 150 / 255f, 1f);
    public Color pressed { get; set; } = new Color(183 / 255f, 163 / 255f, 123 / 255f, 1f);
    public Color disabledColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);

    public GameObject tweenTarget
    {
        get { return mTarget != null ? mTarget : gameObject; }
        set { mTarget = value; }
    }

    UIWidget Widget
    {
        get { return tweenTarget.GetComponent<UIWidget>(); }
    }

    public Color defaultColor
    {
        get
        {
            if (mDefault == null) mDefault = Widget != null ? Widget.color : new Color(1, 1, 1, 1);
            return mDefault.Value;
        }
        set { mDefault = value; }
    }

    public bool isEnabled
    {
        get { return mEnabled; }
        set
        {
            mEnabled = value;
            Paint(value ? defaultColor : disabledColor);
        }
    }

    void Paint(Color c)
    {
        if (Widget != null) Widget.color = c;
    }

    void OnPress(bool isPressed)
    {
        if (mEnabled) Paint(isPressed ? pressed : defaultColor);
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIButtonScale : MonoBehaviour
{
    Vector3? mScale;

    public Vector3 hover { get; set; } = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed { get; set; } = new Vector3(1.05f, 1.05f, 1.05f);

    void OnPress(bool isPressed)
    {
        if (mScale == null) mScale = transform.localScale;
        transform.localScale = isPressed ? Vector3.Scale(mScale.Value, pressed) : mScale.Value;
    }
}

public class UIImageButton : MonoBehaviour
{
    string normalSprite;

    public string hoverSprite { get; set; }
    public string pressedSprite { get; set; }
    public string disabledSprite { get; set; }

    void OnPress(bool isPressed)
    {
        UISprite target = GetComponent<UISprite>();
        if (normalSprite == null) normalSprite = target.spriteName;
        target.spriteName = isPressed ? pressedSprite : normalSprite;
    }
}

public class UIPlaySound : MonoBehaviour
{
}
