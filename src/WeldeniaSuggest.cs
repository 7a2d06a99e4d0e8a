/*
 * Builds a modal NGUI overlay that shows a question and lets the player pick a person or a clue,
 * then reports the pick through one of two callbacks. Create adds the component under a parent and
 * calls an Init overload, which stores either a suggest handler (with an optional skip flag) or a
 * point-out handler before the shared Init builds the backdrop, question box, window and info
 * layers. The handler that was set decides the mode: in suggest mode two tab buttons switch
 * between a clue layer and a person layer through Select, and otherwise only a person layer is
 * built. The static type field keeps the last chosen tab, so the next window opens on it. Suggest
 * and Skip call the handler, then GameModule.Instance.Action, then Close, which destroys the whole
 * hierarchy.
 */
using UnityEngine;

public class WeldeniaSuggest : WeldeniaUI
{
    private UIPanel _panel;

    private UIButton btnClue;
    private UIButton btnPerson;
    /// <summary>
    /// Static, so every instance shares it. Select writes it and the shared Init reads it to pick
    /// the opening tab.
    /// </summary>
    public static StateType type = StateType.UnSelected;

    /// <summary>
    /// Only one of the two handlers is set on each instance. Init, Suggest and Skip all test
    /// suggestHandler against null to tell the two modes apart.
    /// </summary>
    private LeActionSuggest.SuggestHandler suggestHandler;
    private LeActionPointOut.PointOutHandler pointoutHandler;
    /// <summary>
    /// Set only by the suggest overload of Create, and read from outside through CanSkip.
    /// </summary>
    private bool canSkip = false;
    public bool CanSkip
    {
        get
        {
            return canSkip;
        }
    }


    /// <summary>
    /// clueLayer is created only in suggest mode. personLayer is created in both modes.
    /// </summary>
    private SuggestInfoLayer clueLayer;
    private SuggestInfoLayer personLayer;


    /// <summary>
    /// Suggest-mode factory. AddChild creates a new child GameObject that carries this component,
    /// and the method returns null if Init reports failure.
    /// </summary>
    public static WeldeniaSuggest Create(GameObject parent, LeActionSuggest.SuggestHandler handler, string question, string[] ignorePerson, bool canSkip = false)
    {
        WeldeniaSuggest obj = NGUITools.AddChild<WeldeniaSuggest>(parent);

        if (!obj.Init(handler, question, ignorePerson, canSkip))
        {
            obj = null;
        }

        return obj;
    }

    /// <summary>
    /// Point-out factory. It takes no skip argument, so canSkip keeps its default of false.
    /// </summary>
    public static WeldeniaSuggest Create(GameObject parent, LeActionPointOut.PointOutHandler handler, string question, string[] ignorePerson)
    {
        WeldeniaSuggest obj = NGUITools.AddChild<WeldeniaSuggest>(parent);

        if (!obj.Init(handler, question, ignorePerson))
        {
            obj = null;
        }

        return obj;
    }

    /// <summary>
    /// The handler has to be stored before the shared Init runs, because that Init checks
    /// suggestHandler to decide whether to build the tabs and the clue layer.
    /// </summary>
    private bool Init(LeActionPointOut.PointOutHandler _handler, string _question, string[] ignorePerson)
    {
        pointoutHandler = _handler;

        if (!Init(_question, ignorePerson))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// The same ordering rule applies here: suggestHandler must be set first, or the shared Init
    /// would build the point-out layout.
    /// </summary>
    private bool Init(LeActionSuggest.SuggestHandler _handler, string _question, string[] ignorePerson, bool _canSkip)
    {
        suggestHandler = _handler;
        canSkip = _canSkip;

        if (!Init(_question, ignorePerson))
        {
            return false;
        }

        return true;
    }

    private bool Init(string _question, string[] ignorePerson)
    {
        // All widgets are drawn under their own panel at depth 60. The sprite depths below (0 to
        // 7) only order widgets within this panel.
        _panel = gameObject.AddComponent<UIPanel>();
        _panel.depth = 60;

        /*
         *  Background 
         *  
         */


        UISprite bck = NGUITools.AddChild<UISprite>(gameObject);
        bck.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        bck.spriteName = "white";
        bck.type = UIBasicSprite.Type.Sliced;
        bck.color = new Color(0, 0, 0, 0.5f);
        bck.width = GameModule.Instance.width;
        bck.height = GameModule.Instance.height;
        // A full-screen, half-transparent black sprite with a box collider, sized from
        // GameModule's width and height. The collider lets the backdrop take touches aimed at
        // whatever lies behind the overlay.
        bck.gameObject.AddComponent<BoxCollider>();
        bck.ResizeCollider();
        bck.depth = 0;
        bck.name = "Back";

        /*
         *  Question
         *  
         */

        UISprite question = NGUITools.AddChild<UISprite>(gameObject);
        question.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        question.spriteName = "back1";
        question.type = UIBasicSprite.Type.Sliced;
        question.width = 840;
        question.height = 160;
        question.depth = 6;
        question.transform.localPosition = new Vector3(-310, 340);

        UILabel ql = NGUITools.AddChild<UILabel>(question.gameObject);
        ql.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
        ql.fontSize = 34;
        ql.text = _question;
        ql.width = 780;
        // The label stays 780 wide and grows in height to fit a long question.
        ql.overflowMethod = UILabel.Overflow.ResizeHeight;
        ql.depth = 7;
        // The same orange that Select gives the label of the active tab.
        ql.color = new Color((float)255 / 255, (float)168 / 255, (float)0 / 255);

        /*
         *  Main
         */

        UISprite window = NGUITools.AddChild<UISprite>(gameObject);
        window.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        window.spriteName = "back0";
        window.type = UIBasicSprite.Type.Sliced;
        window.width = 1600;
        window.height = 800;
        window.depth = 3;
        window.name = "Window";
        window.transform.localPosition = new Vector3(0, -100);

        UISprite linebar = NGUITools.AddChild<UISprite>(window.gameObject);
        linebar.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        linebar.spriteName = "line";
        linebar.type = UIBasicSprite.Type.Sliced;
        linebar.width = 700;
        linebar.height = 2;
        linebar.transform.localPosition = new Vector3(-330, 0);
        linebar.transform.localEulerAngles = new Vector3(linebar.transform.localEulerAngles.x, linebar.transform.localEulerAngles.y, 90);
        linebar.depth = 4;
        linebar.name = "Line";

        /*
         * Suggest Window 일때만 버튼 생성
         */
        if (suggestHandler != null)
        {
            GameObject tapBtnObj = NGUITools.AddChild(window.gameObject);
            // The window is 800 high, so its top edge sits at y = 400. The tab row at y = 420
            // therefore sits just above that edge.
            tapBtnObj.transform.localPosition = new Vector3(0, 420);
            tapBtnObj.name = "TapBtnObj";

            /*
             *  Btn Person
             *  
             */

            UISprite btnPerson0 = NGUITools.AddChild<UISprite>(tapBtnObj);
            btnPerson0.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
            btnPerson0.spriteName = "button0";
            btnPerson0.type = UIBasicSprite.Type.Sliced;
            btnPerson0.width = 286;
            btnPerson0.height = 100;
            // The Person tab is at x = 596 and the Clue tab at x = 304. Both start at y = -20, and
            // Select raises the active tab to y = 0.
            btnPerson0.transform.localPosition = new Vector3(596 , -20);
            btnPerson0.depth = 1;
            btnPerson0.gameObject.AddComponent<BoxCollider>();
            btnPerson0.ResizeCollider();
            btnPerson0.name = "Person";

            btnPerson = btnPerson0.gameObject.AddComponent<UIButton>();
            EventDelegate.Parameter btnPerson0_param = new EventDelegate.Parameter();
            btnPerson0_param.obj = btnPerson0.gameObject;
            btnPerson0_param.expectedType = typeof(GameObject);
            // NGUI calls SelectCategory by name and passes in this button's GameObject.
            // SelectCategory routes on that object's name, so renaming "Person" or "Clue", or the
            // method itself, breaks the tab switching.
            EventDelegate _btnPerson0 = new EventDelegate(this, "SelectCategory");
            _btnPerson0.parameters[0] = btnPerson0_param;
            btnPerson.onClick.Add(_btnPerson0);
            // The grey default and hover colors dim the inactive tab. The white disabledColor
            // makes the selected tab, which Select disables, show at full brightness.
            btnPerson.defaultColor = new Color(0.5f, 0.5f, 0.5f);
            btnPerson.hover = new Color(0.5f, 0.5f, 0.5f);
            btnPerson.pressed = new Color(1, 1, 1);
            btnPerson.disabledColor = new Color(1, 1, 1);

            UILabel btnPerson0label = NGUITools.AddChild<UILabel>(btnPerson0.gameObject);
            btnPerson0label.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
            btnPerson0label.overflowMethod = UILabel.Overflow.ShrinkContent;
            btnPerson0label.width = btnPerson0.width;
            btnPerson0label.height = btnPerson0.height;
            btnPerson0label.fontSize = 38;
            btnPerson0label.spacingX = 8;
            // Select adds and removes a "▶ " prefix on this text to mark the active tab.
            btnPerson0label.text = "인물파일";
            btnPerson0label.depth = btnPerson0.depth + 1;

            /*
             *  Btn Clue
             *  
             */

            UISprite btnClue0 = NGUITools.AddChild<UISprite>(tapBtnObj);
            btnClue0.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
            btnClue0.spriteName = "button0";
            btnClue0.type = UIBasicSprite.Type.Sliced;
            btnClue0.width = 286;
            btnClue0.height = 100;
            btnClue0.transform.localPosition = new Vector3(304, -20);
            btnClue0.depth = 1;
            btnClue0.gameObject.AddComponent<BoxCollider>();
            btnClue0.ResizeCollider();
            btnClue0.name = "Clue";

            btnClue = btnClue0.gameObject.AddComponent<UIButton>();
            EventDelegate.Parameter btnClue0_param = new EventDelegate.Parameter();
            btnClue0_param.obj = btnClue0.gameObject;
            btnClue0_param.expectedType = typeof(GameObject);
            EventDelegate _btnClue0 = new EventDelegate(this, "SelectCategory");
            _btnClue0.parameters[0] = btnClue0_param;
            btnClue.onClick.Add(_btnClue0);
            btnClue.defaultColor = new Color(0.5f, 0.5f, 0.5f);
            btnClue.hover = new Color(0.5f, 0.5f, 0.5f);
            btnClue.pressed = new Color(1, 1, 1);
            btnClue.disabledColor = new Color(1, 1, 1);

            UILabel btnClue0label = NGUITools.AddChild<UILabel>(btnClue0.gameObject);
            btnClue0label.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
            btnClue0label.overflowMethod = UILabel.Overflow.ShrinkContent;
            btnClue0label.width = btnClue0.width;
            btnClue0label.height = btnClue0.height;
            btnClue0label.fontSize = 38;
            btnClue0label.spacingX = 8;
            btnClue0label.text = "증거파일";
            btnClue0label.depth = btnClue0.depth + 1;
        }

        if (suggestHandler != null)
        {
            clueLayer = NGUITools.AddChild<SuggestInfoLayer>(window.gameObject);
            // The clue layer gets no ignore list. Only the person layer filters with ignorePerson.
            // Both layers stay hidden until Select shows one.
            clueLayer.Init(StateType.Suggest_Clue, this, null);
            clueLayer.gameObject.SetActive(false);

            personLayer = NGUITools.AddChild<SuggestInfoLayer>(window.gameObject);
            personLayer.Init(StateType.Suggest_Person, this, ignorePerson);
            personLayer.gameObject.SetActive(false);
        }
        else
        {
            personLayer = NGUITools.AddChild<SuggestInfoLayer>(window.gameObject);
            // In point-out mode the person layer is left active, and no tab selection runs.
            personLayer.Init(StateType.Pointout_Person, this, ignorePerson);
        }

        if (suggestHandler != null)
        {
            // Both UnSelected and Suggest_Clue open on the Clue tab. This has to run after both
            // layers exist, because Select toggles both of them.
            if (type == StateType.UnSelected)
            {
                Select(btnClue.gameObject.name);
            }
            else if (type == StateType.Suggest_Clue)
            {
                Select(btnClue.gameObject.name);
            }
            else if (type == StateType.Suggest_Person)
            {
                Select(btnPerson.gameObject.name);
            }
        }

        return true;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// These overrides do nothing. GetDepth returns 0 and GetColor returns a Color with every
    /// channel at zero.
    /// </summary>
    protected override void SetDepth(int depth)
    {

    }

    protected override int GetDepth()
    {
        return 0;
    }

    protected override void SetColor(Color color)
    {

    }

    protected override Color GetColor()
    {
        return new Color();
    }
    #region UI Function
    /// <summary>
    /// Click handler for both tabs. It plays the tab sound, then selects by the clicked button's
    /// name.
    /// </summary>
    private void SelectCategory(GameObject gobj)
    {
            SoundModule.Instance.PlayEffect("button03");
            Select(gobj.name);
    }


    /// <summary>
    /// Only "Person" and "Clue" do anything; any other string leaves the state unchanged. The
    /// active button is disabled, so it cannot be clicked again and pick up a second prefix.
    /// </summary>
    private void Select(string category)
    {
        if (category == "Person")
        {
            type = StateType.Suggest_Person;
            btnPerson.isEnabled = false;
            btnPerson.transform.localPosition = new Vector3(btnPerson.transform.localPosition.x, 0);
            btnPerson.gameObject.GetComponentInChildren<UILabel>().color = new Color((float)255 / 255, (float)168 / 255, (float)0 / 255);
            UILabel label = btnPerson.gameObject.GetComponentInChildren<UILabel>();
            label.color = new Color((float)255 / 255, (float)168 / 255, (float)0 / 255);
            label.text = "▶ " + label.text;

            btnClue.isEnabled = true;
            btnClue.transform.localPosition = new Vector3(btnClue.transform.localPosition.x, -20);
            UILabel label1 = btnClue.gameObject.GetComponentInChildren<UILabel>();
            label1.color = new Color((float)44 / 255, (float)203 / 255, (float)175 / 255);
            // Strips the marker from the tab that is becoming inactive. For example, "▶ 증거파일" has
            // length 6, and Substring(2, 4) returns "증거파일". The check keeps a label that has no
            // marker from losing two real characters.
            if (label1.text[0].Equals('▶'))
            {
                label1.text = label1.text.Substring(2, label1.text.Length - 2);
            }
            

            personLayer.gameObject.SetActive(true);
            clueLayer.gameObject.SetActive(false);
        }
        else if (category == "Clue")
        {
            // This is the mirror of the Person branch: Person is re-enabled and lowered, Clue is
            // disabled and raised, and the visible layers swap.
            type = StateType.Suggest_Clue;
            btnPerson.isEnabled = true;
            btnPerson.transform.localPosition = new Vector3(btnPerson.transform.localPosition.x, -20);
            UILabel label0 = btnPerson.gameObject.GetComponentInChildren<UILabel>();
            label0.color = new Color((float)44 / 255, (float)203 / 255, (float)175 / 255);
            if (label0.text[0].Equals('▶'))
            {
                label0.text = label0.text.Substring(2, label0.text.Length - 2);
            }

            btnClue.isEnabled = false;
            btnClue.transform.localPosition = new Vector3(btnClue.transform.localPosition.x, 0);
            UILabel label1 = btnClue.gameObject.GetComponentInChildren<UILabel>();
            label1.color = new Color((float)255 / 255, (float)168 / 255, (float)0 / 255);
            label1.text = "▶ " + label1.text;
            
            personLayer.gameObject.SetActive(false);
            clueLayer.gameObject.SetActive(true);
        }
    }
    #endregion 

    /// <summary>
    /// Public entry point for reporting a choice. The suggest handler receives both tag and name,
    /// while the point-out handler receives only name. The overlay is then closed.
    /// </summary>
    public void Suggest(string tag, string name)
    {
        SoundModule.Instance.PlayEffect("button04");

        if (suggestHandler != null)
        {
            suggestHandler(tag, name);
        }
        else
        {
            pointoutHandler(name);
        }

        GameModule.Instance.Action();

        Close();
    }

    /// <summary>
    /// In suggest mode, a skip is signalled by passing null for both tag and name. In point-out
    /// mode the method does nothing.
    /// </summary>
    private void Skip()
    {
        if (suggestHandler != null)
        {
            SoundModule.Instance.PlayEffect("button01");

            suggestHandler(null, null);
            GameModule.Instance.Action();
            Close();
        }
    }

    /// <summary>
    /// Destroys every descendant and then this object. Unity carries out Destroy at the end of the
    /// frame, so the callbacks above have already run before anything disappears.
    /// </summary>
    private void Close()
    {
        Transform[] transforms = gameObject.GetComponentsInChildren<Transform>();

        foreach (Transform t in transforms)
        {
            if (t.gameObject == gameObject)
            {
                continue;
            }

            Destroy(t.gameObject);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Suggest_Person and Suggest_Clue are tab states stored in type. Pointout_Person is passed
    /// only to the person layer in point-out mode.
    /// </summary>
    public enum StateType
    {
        UnSelected = 0,
        Suggest_Person = 1,
        Suggest_Clue = 2,
        Pointout_Person = 3,
    }
}
