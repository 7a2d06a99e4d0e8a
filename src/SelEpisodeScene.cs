/*
 * Builds an episode-selection screen: five episode cards sit in a horizontally scrolling grid that
 * snaps one card to the center, with left and right arrow buttons above them. BuildScene creates a
 * full-screen drag area, the scroll view, the grid of cards and the arrow panel. Update then reads
 * which card the centering component holds, stores its index in selectedContents and enables or
 * disables the arrows at either end. The arrow handlers center the neighbour of that index, and
 * tapping a card records its index, switches to the game scene and starts that episode. BuildScene
 * must run before Update, which reads the cards, centerChild and buttons it creates.
 */
using UnityEngine;

public class SelEpisodeScene : Scene {
    private UIScrollView scrollView;
    private UICenterOnChild centerChild;
    private UIButton btnPrev;
    private UIButton btnNext;
    private GameObject[] contents;

    /// <summary>
    /// Index, from 0 to 4, of the card currently centered; Update refreshes it each frame and the
    /// arrow handlers step from it.
    /// </summary>
    private int selectedContents;

    SelEpisodeScene() {
        id = ID_TYPE.SCENE_SELEPISODE;
    }

    /// <summary>
    /// Adds the scene under parentObj with its own UIPanel, whose depth BuildScene sets later; the
    /// scene is not built here.
    /// </summary>
    public static SelEpisodeScene Create(GameObject parentObj) {
        SelEpisodeScene scene = NGUITools.AddChild<SelEpisodeScene>(parentObj);
        scene.panel = scene.gameObject.AddComponent<UIPanel>();
        return scene;
    }

    public override bool BuildScene() {
        panel.depth = 1;

        // A screen-sized sprite with a collider, so a drag anywhere on screen, not just on a card,
        // scrolls the view.
        UISprite dragArea = NGUITools.AddChild<UISprite>(gameObject);
        dragArea.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        dragArea.spriteName = "white";
        dragArea.type = UIBasicSprite.Type.Sliced;
        dragArea.width = GameModule.Instance.width;
        dragArea.height = GameModule.Instance.height;
        dragArea.gameObject.AddComponent<BoxCollider>();
        dragArea.ResizeCollider();

        UIDragScrollView dragScroll = dragArea.gameObject.AddComponent<UIDragScrollView>();


        scrollView = NGUITools.AddChild<UIScrollView>(gameObject);
        // Panel depths are 1 for the drag area, 2 for the cards and 3 for the arrows, so the
        // arrows draw over the cards and the cards over the background.
        scrollView.panel.depth = 2;
        
        dragScroll.scrollView = scrollView;

        UIGrid grid = NGUITools.AddChild<UIGrid>(scrollView.gameObject);
        grid.cellWidth = 900.0f;
        // Snaps the scroll view so one card is centered; its centeredObject is what Update reads
        // to find the selection.
        centerChild = grid.gameObject.AddComponent<UICenterOnChild>();

        contents = new GameObject[5];
        Font font = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
        for (int i = 0; i < 5; ++i) {
            UI2DSprite episode = NGUITools.AddChild<UI2DSprite>(grid.gameObject);
            episode.name = i.ToString();

            // Card i loads sprite number i + 1, so card 0 shows "Episode/epi1".
            episode.sprite2D = WeldeniaResources.Instance.Load<Sprite>("Episode/epi" + (i + 1).ToString());
            episode.MakePixelPerfect();
            episode.gameObject.AddComponent<BoxCollider>();
            episode.ResizeCollider();
            // Each card also forwards drags to the scroll view, so dragging on a card still
            // scrolls.
            episode.gameObject.AddComponent<UIDragScrollView>().scrollView = scrollView;
            UIButton button = episode.gameObject.AddComponent<UIButton>();
            // Passes the card's own GameObject to BtnStartEpisode, which uses it to tell which
            // card was tapped.
            EventDelegate.Parameter parameter = new EventDelegate.Parameter();
            parameter.obj = episode.gameObject;
            parameter.expectedType = typeof(GameObject);
            EventDelegate del = new EventDelegate(this, "BtnStartEpisode");
            del.parameters[0] = parameter;
            button.onClick.Add(del);
            button.pressed = new Color(1.0f, 1.0f, 1.0f);
            button.disabledColor = new Color(0.3f, 0.3f, 0.3f);
            episode.gameObject.AddComponent<UICenterOnClick>();

            UILabel epiLabel = NGUITools.AddChild<UILabel>(episode.gameObject);
            epiLabel.trueTypeFont = font;
            epiLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
            epiLabel.fontSize = 55;
            // The format pads to two digits, so i = 0 gives "Episode 01".
            epiLabel.text = "Episode " + string.Format("{0:00}", i + 1);
            epiLabel.depth = episode.depth + 1;
 

            contents[i] = episode.gameObject;
        }

        UIPanel btnPanel = NGUITools.AddChild<UIPanel>(gameObject);
        btnPanel.depth = 3;

        UISprite moveLeft = NGUITools.AddChild<UISprite>(btnPanel.gameObject);
        moveLeft.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        moveLeft.spriteName = "arrow";
        moveLeft.MakePixelPerfect();
        // A negative x scale mirrors the arrow sprite so it points left.
        moveLeft.transform.localScale = new Vector3(-1.0f, 1.0f);
        // One sprite width in from the left edge: with a width of 1280 and a 64-wide arrow, x =
        // -640 + 64 = -576.
        moveLeft.transform.localPosition = new Vector3(-GameModule.Instance.width / 2.0f + (float)moveLeft.width, 0.0f);
        moveLeft.gameObject.AddComponent<BoxCollider>();
        moveLeft.ResizeCollider();
        btnPrev = moveLeft.gameObject.AddComponent<UIButton>();
        btnPrev.pressed = new Color(1.0f, 1.0f, 1.0f);
        btnPrev.disabledColor = new Color(0.3f, 0.3f, 0.3f);
        btnPrev.onClick.Add(new EventDelegate(this.BtnPrevEpisode));
        UIButtonScale btnLeftScale = moveLeft.gameObject.AddComponent<UIButtonScale>();
        btnLeftScale.pressed = new Vector3(1.2f, 1.2f);
        // The first card is centered at start, so there is nothing to go back to.
        btnPrev.isEnabled = false;

        UISprite moveRight = NGUITools.AddChild<UISprite>(btnPanel.gameObject);
        moveRight.atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        moveRight.spriteName = "arrow";
        moveRight.MakePixelPerfect();
        moveRight.transform.localPosition = new Vector3(GameModule.Instance.width / 2.0f - (float)moveRight.width, 0.0f);
        moveRight.gameObject.AddComponent<BoxCollider>();
        moveRight.ResizeCollider();
        btnNext = moveRight.gameObject.AddComponent<UIButton>();
        btnNext.pressed = new Color(1.0f, 1.0f, 1.0f);
        btnNext.disabledColor = new Color(0.3f, 0.3f, 0.3f);
        btnNext.onClick.Add(new EventDelegate(this.BtnNextEpisode));
        UIButtonScale btnRightScale = moveRight.gameObject.AddComponent<UIButtonScale>();
        btnRightScale.pressed = new Vector3(1.2f, 1.2f);

        // Cards are laid out before recentering, so centering works from their final positions.
        grid.Reposition();
        centerChild.Recenter();


        return true;
    }

    protected override void ResetScene() {

    }

    // Use this for initialization
    void Start () {
    
	}
	
	// Update is called once per frame
	void Update () {
        // If no card matches the centered object, the index and arrow states stay as they were.
        for(int i = 0; i < 5; ++i) {
            if(contents[i] == centerChild.centeredObject) {
                selectedContents = i;
                if(selectedContents == 0) {
                    btnPrev.isEnabled = false;
                    btnNext.isEnabled = true;
                } else if(selectedContents == 4) {
                    btnPrev.isEnabled = true;
                    btnNext.isEnabled = false;
                } else {
                    btnPrev.isEnabled = true;
                    btnNext.isEnabled = true;
                }
                break;
            }
        }
	}

    public void BtnPrevEpisode() {
        // Keeps the target inside cards 0 to 4; Update picks up the new index once the centering
        // moves.
        if(selectedContents > 0) {
            btnNext.isEnabled = true;
            centerChild.CenterOn(contents[selectedContents - 1].transform);
        }
    }

    public void BtnNextEpisode() {
        // Card 4 is the last card, so this stops at the right end.
        if(selectedContents < 4) {
            btnPrev.isEnabled = true;
            centerChild.CenterOn(contents[selectedContents + 1].transform);
        }
    }

    public void BtnStartEpisode(GameObject obj) {
        selectedContents = System.Array.IndexOf(contents, obj);
        SceneMgr.Instance.ChangeScene(ID_TYPE.SCENE_GAME);
        Debug.Log("SelectedCon : " + selectedContents);
        // Episodes are numbered from 1, so card index 0 starts episode 1. The episode comes from
        // the tapped card.
        GameModule.Instance.GameStart(selectedContents+1);
    }
}
