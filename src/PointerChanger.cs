/*
 * Builds two category buttons under a WeldeniaPointer, people on the left at x -250 and clues on
 * the right at x 250, and switches the pointer between those two categories. Pressing either one
 * rebuilds the pointer's layer, disables the pressed button, enables the other and plays a sound.
 * Because disabledColor is white and defaultColor is grey, the current category shows bright.
 * Create must run Init before ChangePerson or ChangeClue, which use both button fields.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * @file 	PointerChanger.cs
 * @date	2014/02/01
 * @brief	카테고리 변경 버튼
 */

public class PointerChanger : MonoBehaviour
{
    private WeldeniaPointer pointer; //!< WeldeniaPointer 개체

    /// <summary>
    /// Label text for the two buttons. Init adds both keys, so a second Init on the same component
    /// would throw on the duplicate key.
    /// </summary>
    private Dictionary<WeldeniaPointer.ID_TYPE, string> dicTitleName = new Dictionary<WeldeniaPointer.ID_TYPE, string>(); //!< 카테고리에서 쓰일 글자를 저장

    private UISprite sprClue;   //!< 증거 버튼의 배경
    private UISprite sprPerson; //!< 인물 버튼의 배경

    private UIButton btnClue;  //!< 증거 버튼의 기능
    private UIButton btnPerson; //!< 인물 버튼의 기능

    public static PointerChanger Create(WeldeniaPointer pointer)
    {
        // Init always returns true, so Create returns the new changer in the shown code.
        PointerChanger changer = NGUITools.AddChild<PointerChanger>(pointer.gameObject);
        if (!changer.Init(pointer))
        {
            changer = null;
        }
        return changer;
    }

    private bool Init(WeldeniaPointer pointer)
    {
        dicTitleName.Add(WeldeniaPointer.ID_TYPE.ID_CLUE, "증거");
        dicTitleName.Add(WeldeniaPointer.ID_TYPE.ID_PERSON, "인물");

        this.pointer = pointer;

        UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/atlas0");
        sprClue = NGUITools.AddChild<UISprite>(this.gameObject);
        sprClue.atlas = atlas;
        sprClue.spriteName = "button1";
        sprClue.type = UIBasicSprite.Type.Sliced;
        sprClue.width = 400;
        sprClue.height = 150;
        sprClue.gameObject.AddComponent<BoxCollider>();
        btnClue = sprClue.gameObject.AddComponent<UIButton>();
        // Clicks call ChangeClue. The grey default colour against white for pressed and disabled
        // makes the active, disabled button stand out.
        btnClue.onClick.Add(new EventDelegate(ChangeClue));
        btnClue.defaultColor = new Color(0.5f, 0.5f, 0.5f);
        btnClue.pressed = new Color(1f, 1f, 1f);
        btnClue.disabledColor = new Color(1f, 1f, 1f);
        // Hovering or pressing enlarges the button to 1.2 times.
        UIButtonScale btnScaleClue = sprClue.gameObject.AddComponent<UIButtonScale>();
        btnScaleClue.hover = new Vector3(1.2f, 1.2f, 1f);
        btnScaleClue.pressed = new Vector3(1.2f, 1.2f, 1f);
        // The collider is fitted after the 400 by 150 size is set, so it matches the sprite.
        sprClue.ResizeCollider();
        sprClue.transform.localPosition = new Vector3(250, 0);
        sprClue.depth = 1;
        UILabel clueLabel = NGUITools.AddChild<UILabel>(sprClue.gameObject);
        clueLabel.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
        clueLabel.text = dicTitleName[WeldeniaPointer.ID_TYPE.ID_CLUE];
        clueLabel.width = sprClue.width;
        clueLabel.height = sprClue.height;
        clueLabel.fontSize = 50;
        // Depth 2 draws the label above the button background at depth 1.
        clueLabel.depth = 2;

        sprPerson = NGUITools.AddChild<UISprite>(this.gameObject);
        sprPerson.atlas = atlas;
        sprPerson.spriteName = "button1";
        sprPerson.type = UIBasicSprite.Type.Sliced;
        sprPerson.width = 400;
        sprPerson.height = 150;
        sprPerson.gameObject.AddComponent<BoxCollider>();
        this.btnPerson = sprPerson.gameObject.AddComponent<UIButton>();
        btnPerson.onClick.Add(new EventDelegate(ChangePerson));
        btnPerson.defaultColor = new Color(0.5f, 0.5f, 0.5f);
        btnPerson.pressed = new Color(1f, 1f, 1f);
        btnPerson.disabledColor = new Color(1f, 1f, 1f);
        UIButtonScale btnScalePerson = sprPerson.gameObject.AddComponent<UIButtonScale>();
        btnScalePerson.hover = new Vector3(1.2f, 1.2f, 1f);
        btnScalePerson.pressed = new Vector3(1.2f, 1.2f, 1f);
        sprPerson.ResizeCollider();
        sprPerson.transform.localPosition = new Vector3(-250, 0);
        sprPerson.depth = 1;
        UILabel personLabel = NGUITools.AddChild<UILabel>(sprPerson.gameObject);
        personLabel.trueTypeFont = Fonts.Instance.Get(Fonts.Type.NANUM_GOTHIC_BOLD);
        personLabel.text = dicTitleName[WeldeniaPointer.ID_TYPE.ID_PERSON];
        personLabel.width = sprPerson.width;
        personLabel.height = sprPerson.height;
        personLabel.fontSize = 50;
        personLabel.depth = 2;

        return true;
    }

	void Start ()
    {
	}
	
	void Update ()
    {
	}

    public void ChangePerson()
    {
        // Rebuilds the pointer's layer first; the button states then mark people as current.
        this.pointer.SelectCategory(WeldeniaPointer.ID_TYPE.ID_PERSON);
        this.btnPerson.isEnabled = false;
        this.btnClue.isEnabled = true;
        SoundModule.Instance.PlayEffect("button01");
    }

    public void ChangeClue()
    {
        this.pointer.SelectCategory(WeldeniaPointer.ID_TYPE.ID_CLUE);
        this.btnPerson.isEnabled = true;
        this.btnClue.isEnabled = false;
        SoundModule.Instance.PlayEffect("button01");
    }
}
