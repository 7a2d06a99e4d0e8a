/*
 * Builds a modal NGUI dialog at runtime under the UI camera: an OK box, an OK/Cancel box, or a
 * spinning loading indicator. The static Instance lets only one box exist at a time. Create adds
 * the component and calls Init, which dims the screen, builds the widgets and pauses the game
 * while remembering the earlier pause state. Release tears the box down and restores that state.
 * ClickOK can notify a caller by message name. A nonzero closeTime makes Update close the box
 * after that many seconds and show a failure notice in its place.
 */
using UnityEngine;

public class MessageBox : MonoBehaviour
{
    /// <summary>
    /// Non-null while a box is open. Every Create overload returns null without building anything
    /// while it is set, and Release clears it.
    /// </summary>
    public static MessageBox Instance = null;
    UIButton btnOK;
    UIButton btnCancel;

    /// <summary>
    /// After OK is clicked, the method named in the method field is called on this target through
    /// SendMessage.
    /// </summary>
    MonoBehaviour point;

    /// <summary>
    /// The pause flag as it was before this box opened, so Release puts back the caller's state
    /// instead of always unpausing.
    /// </summary>
    bool isPaused;

    string method = string.Empty;
    public TYPE Type;

    public enum TYPE
    {
        OK,
        OK_CANCEL,
        LOADING
    };

    /// <summary>
    /// Font sizes of the shop's purchase boxes.
    /// </summary>
    public static class DEFINE
    {
        /// <summary>
        /// These values are passed as the fontsize argument of Create.
        /// </summary>
        public const int MB_DRAGON_PURCHASE = 45;
        public const int MB_DRAGON_PURCHASE_SUCCEED = 48;
    }

    /// <summary>
    /// Width and height size the back panel, and the text and OK button scale with them. closeTime
    /// is in seconds, and 0 turns off automatic closing.
    /// </summary>
    public static MessageBox Create(int width, int height, int fontsize, string msg, TYPE type, MonoBehaviour point = null, string method = "", float closeTime = 0)
    {
        if (Instance != null)
        {
            return null;
        }

        MessageBox _MessageBox = NGUITools.AddChild<MessageBox>(GameModule.Instance.CameraUI);
        if (!_MessageBox.Init(width, height, fontsize, msg, type, point, method, closeTime))
        {
            _MessageBox.Release();

            _MessageBox = null;
        }
        // Instance is assigned even when the result is null, so a box that fails to set up does
        // not block the next Create.
        Instance = _MessageBox;

        return _MessageBox;
    }

    /// <summary>
    /// Uses a fixed 800 by 400 panel with font size 55.
    /// </summary>
    public static MessageBox Create(string message, TYPE type, MonoBehaviour point = null, string method = "", float closeTime = 0)
    {
        if (Instance != null)
        {
            return null;
        }

        MessageBox _MessageBox = NGUITools.AddChild<MessageBox>(GameModule.Instance.CameraUI);
        if (!_MessageBox.Init(800, 400, 55, message, type, point, method, closeTime))
        {
            _MessageBox.Release();

            _MessageBox = null;
        }
        Instance = _MessageBox;

        return _MessageBox;
    }

    /// <summary>
    /// Same fixed 800 by 400 panel, but the caller picks the font size.
    /// </summary>
    public static MessageBox Create(int fontsize, string message, TYPE type, MonoBehaviour point = null, string method = "", float closeTime = 0)
    {
        if (Instance != null)
        {
            return null;
        }

        MessageBox _MessageBox = NGUITools.AddChild<MessageBox>(GameModule.Instance.CameraUI);
        if (!_MessageBox.Init(800, 400, fontsize, message, type, point, method, closeTime))
        {
            _MessageBox.Release();

            _MessageBox = null;
        }
        Instance = _MessageBox;

        return _MessageBox;
    }

    public static void Remove()
    {
        // Does nothing when no box is open.
        if (Instance != null)
        {
            Instance.Release();
        }
    }

    bool Init(int width, int heigth, int fontsize, string message, TYPE type, MonoBehaviour point = null, string method = "", float closeTime = 0)
    {
        Type = type;
        UIAtlas a = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");

        // The current pause state is saved before it is forced on, and Release restores the saved
        // value.
        isPaused = GameModule.Instance.Pause;
        GameModule.Instance.Pause = true;

        _closeTime = closeTime;

        UIPanel p = gameObject.AddComponent<UIPanel>();
        // NGUI draws panels with higher depth above lower ones, so this box renders over ordinary
        // UI.
        p.depth = 300;

        UISprite base_sprite = NGUITools.AddChild<UISprite>(gameObject);
        base_sprite.atlas = a;
        base_sprite.spriteName = "white";
        base_sprite.type = UIBasicSprite.Type.Sliced;
        base_sprite.width = GameModule.Instance.width;
        base_sprite.height = GameModule.Instance.height;
        // A half-transparent black sprite covers the whole screen. Its collider catches touches so
        // they do not reach widgets behind the box.
        base_sprite.color = new Color(0, 0, 0, 0.5f);
        base_sprite.gameObject.AddComponent<BoxCollider>();
        base_sprite.ResizeCollider();
        base_sprite.depth = 0;

        if (type == TYPE.OK || type == TYPE.OK_CANCEL)
        {
            UISprite sprite = NGUITools.AddChild<UISprite>(gameObject);

            sprite.atlas = a;
            sprite.spriteName = "back2";
            sprite.type = UIBasicSprite.Type.Sliced;
            sprite.border = new Vector4(150, 150, 150, 150);
            sprite.width = width;
            sprite.height = heigth;
            sprite.depth = 1;

            WeldeniaLabel text = NGUITools.AddChild<WeldeniaLabel>(sprite.gameObject);
            text.font = WeldeniaLabel.WeldeniaFont.GOTHIC;
            text.spacingX = 6;
            text.spacingY = 10;
            text.fontSize = fontsize;
            text.width = width - 50;
            text.height = (int)(heigth * 0.7f) - 50;
            text.transform.localPosition = new Vector3(0, (int)(heigth * 0.2f));
            text.depth = 2;
            text.multiLine = true;
            text.overflowMethod = WeldeniaLabel.Overflow.ClampContent;
            text.maxLineCount = text.height / (fontsize + 10);
            text.text = message;

            UISprite okButton = NGUITools.AddChild<UISprite>(sprite.gameObject);
            // For 400 high and 800 wide, the button sits at y = -100 and is 200 by 120.
            okButton.transform.localPosition = new Vector3(0, -(int)(heigth * 0.25f));
            okButton.atlas = a;
            okButton.spriteName = "scrollbar";
            okButton.type = UIBasicSprite.Type.Sliced;
            okButton.border = new Vector4(7, 7, 7, 7);
            okButton.width = (int)(width * 0.25f);
            okButton.height = (int)(heigth * 0.3f);
            okButton.depth = 3;
            okButton.gameObject.AddComponent<BoxCollider>();
            okButton.ResizeCollider();
            btnOK = okButton.gameObject.AddComponent<UIButton>();
            okButton.gameObject.AddComponent<UIPlaySound>();
            btnOK.hover = new Color(1f, 1f, 1f);
            btnOK.pressed = new Color(1f, 1f, 1f);
            btnOK.onClick.Add(new EventDelegate(new EventDelegate.Callback(ClickOK)));
            UIButtonScale okButtonAnim = okButton.gameObject.AddComponent<UIButtonScale>();
            okButtonAnim.pressed = new Vector3(1.2f, 1.2f);

            WeldeniaLabel okText = NGUITools.AddChild<WeldeniaLabel>(okButton.gameObject);
            okText.font = WeldeniaLabel.WeldeniaFont.MYEONGJO;
            okText.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
            okText.fontSize = 50;
            okText.depth = 4;
            okText.text = "확인";

            if (type == TYPE.OK_CANCEL)
            {
                // In OK_CANCEL mode, both buttons use fixed positions and the cancel button has a
                // fixed 200 by 125 size, whatever the panel size. The OK button keeps its scaled
                // size.
                okButton.transform.localPosition = new Vector3(-125, -75);

                UISprite cancelButton = NGUITools.AddChild<UISprite>(sprite.gameObject);
                cancelButton.transform.localPosition = new Vector3(125, -75);
                cancelButton.atlas = a;
                cancelButton.spriteName = "scrollbar";
                cancelButton.type = UIBasicSprite.Type.Sliced;
                cancelButton.border = new Vector4(7, 7, 7, 7);
                cancelButton.width = 200;
                cancelButton.height = 125;
                cancelButton.depth = 3;
                cancelButton.gameObject.AddComponent<BoxCollider>();
                cancelButton.ResizeCollider();
                btnCancel = cancelButton.gameObject.AddComponent<UIButton>();
                cancelButton.gameObject.AddComponent<UIPlaySound>();
                btnCancel.hover = new Color(1f, 1f, 1f);
                btnCancel.pressed = new Color(1f, 1f, 1f);
                btnCancel.onClick.Add(new EventDelegate(new EventDelegate.Callback(ClickCancel)));
                UIButtonScale cancelButtonAnim = cancelButton.gameObject.AddComponent<UIButtonScale>();
                cancelButtonAnim.pressed = new Vector3(1.2f, 1.2f);

                WeldeniaLabel cancelText = NGUITools.AddChild<WeldeniaLabel>(cancelButton.gameObject);
                cancelText.font = WeldeniaLabel.WeldeniaFont.MYEONGJO;
                cancelText.overflowMethod = WeldeniaLabel.Overflow.ResizeFreely;
                cancelText.fontSize = 50;
                cancelText.depth = 4;
                cancelText.text = "취소";
            }
        }
        else if (type == TYPE.LOADING)
        {
            // Loading mode builds only the backdrop and this sprite, with no buttons. A non-null
            // indicator is what makes Update spin it.
            indicator = NGUITools.AddChild<UISprite>(gameObject);
            indicator.atlas = Resources.Load<UIAtlas>("UI/shop");
            indicator.spriteName = "ui_loading";
            indicator.MakePixelPerfect();
            indicator.depth = 1;
        }

        this.point = point;
        this.method = method;

        return true;
    }

    public void ClickOK()
    {
        // Release runs before the callback, so Instance is already null and the callback can open
        // a new box.
        Release();

        if (null != point)
        {
            point.SendMessage(method);
        }
    }

    public void ClickCancel()
    {

        Release();
    }

    UISprite indicator;
    public void Release()
    {
        // Cleared first so that Create can be called right after Release, which LoadingFail relies
        // on.
        Instance = null;
        // Plays on every release, including automatic timeouts.
        SoundModule.Instance.PlayEffect("button01");
        Transform[] childList = base.GetComponentsInChildren<Transform>();
        foreach (Transform child in childList)
        {
            if (child.gameObject == gameObject)
                break;

            Destroy(child.gameObject);
        }

        // Destroying the root also destroys everything under it. Unity defers the destruction to
        // the end of the frame.
        Destroy(gameObject);

        GameModule.Instance.Pause = isPaused;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (indicator != null)
        {
            // Adds 100 degrees per second around z, about 1.67 degrees per frame at 60 fps.
            indicator.transform.localEulerAngles = new Vector3(0, 0, indicator.transform.localEulerAngles.z + Time.deltaTime * 100);
        }

        // Only exactly zero turns the timer off. A negative closeTime closes the box on the first
        // Update, because curTime plus deltaTime already exceeds it.
        if (_closeTime == 0)
        {
            return;
        }
        else
        {
            curTime += Time.deltaTime;
            // With closeTime 10, the box closes on the first frame where the summed frame times
            // pass 10 seconds.
            if (curTime > _closeTime)
            {
                LoadingFail();
            }
        }
    }

    private float _closeTime;
    private float curTime = 0;

    void LoadingFail()
    {
        Release();
        // This works because Release has already cleared Instance. The new OK box has font size
        // 45, no callback and no timer, so it stays open until the player closes it. It also saves
        // and reapplies the pause state.
        Create(45, "정상적으로 처리되지 못했습니다.", TYPE.OK);
    }
}
