/*
 * Builds the animated title backdrop from one atlas: a tiled full-screen background and a logo
 * group holding a medal, a decorative medal, the title text and a light sprite. Awake creates the
 * hierarchy and keeps references to the decorative medal and the light. Update then spins the
 * decorative medal and pulses the light on every frame. SpeedReset puts the speeds and the medal
 * offset back to their defaults, and Release unloads the shared atlas.
 */
using UnityEngine;

public class BackMedalLayer : MonoBehaviour
{
	private GameObject deco;
	private float curMedalTime = 0;
	public float medalBackSpeed = 0.2f;
	public float medalDownSpeed = 0.0f;
	public float medalLeftSpeed = 0.0f;

	public float ligthSpeed = 1.0f;

	private GameObject gobjLight;
	private float curLightTime = 0;

	UISprite sprStage;
	UISprite sprMedal0;
	UISprite sprMedal1;
	UISprite sprText;
	UISprite sprLight;


	void Awake()
	{
		UIAtlas atlas = WeldeniaResources.Instance.Load<UIAtlas>("UI/title");
		
		//배경 이미지
		sprStage = NGUITools.AddChild<UISprite>(this.gameObject);
		sprStage.name = "Back";
		sprStage.depth = 1;
		sprStage.atlas = atlas;
		sprStage.spriteName = "title00.jpg";
		sprStage.type = UIBasicSprite.Type.Tiled;
		sprStage.width = GameModule.Instance.width;
		sprStage.height = GameModule.Instance.height;

		GameObject EmblemObject = NGUITools.AddChild(this.gameObject);
		EmblemObject.name = "Logo";
		// The logo group sits 200 units left of centre; the medal, text and light are its
		// children, so they move with it.
		EmblemObject.transform.localPosition = new Vector3(-200, 0);

		//코인 이미지
		sprMedal0 = NGUITools.AddChild<UISprite>(EmblemObject.gameObject);
		sprMedal0.depth = 2;
		sprMedal0.atlas = atlas;
		sprMedal0.spriteName = "title01";
		sprMedal0.MakePixelPerfect();
		sprMedal0.name = "Medal";
		// Doubling the medal's scale also doubles its child, the decorative medal created next.
		sprMedal0.transform.localScale = new Vector3(2, 2);

		sprMedal1 = NGUITools.AddChild<UISprite>(sprMedal0.gameObject);
		sprMedal1.depth = 3;
		sprMedal1.atlas = atlas;
		sprMedal1.spriteName = "title02";
		sprMedal1.MakePixelPerfect();
		sprMedal1.name = "DecoMedal";

		deco = sprMedal1.gameObject;
		// Moves the decorative medal 6 units below the origin that AddChild gives it; SpeedReset
		// writes the same (0,-6,0) offset.
		Vector3 pos = new Vector3(deco.transform.localPosition.x, deco.transform.localPosition.y - 6, deco.transform.localPosition.z);
		deco.transform.localPosition = pos;

		sprText = NGUITools.AddChild<UISprite>(EmblemObject.gameObject);
		sprText.name = "Title";
		sprText.depth = 4;
		sprText.atlas = atlas;
		sprText.spriteName = "title03";
		sprText.MakePixelPerfect();

		sprLight = NGUITools.AddChild<UISprite>(EmblemObject.gameObject);
		sprLight.name = "Light";
		sprLight.depth = 5;
		sprLight.atlas = atlas;
		sprLight.spriteName = "title04";
		sprLight.MakePixelPerfect();
		// The light starts at twice its pixel size, and Update's 0.7–0.9 scale is applied on top
		// of that.
		sprLight.width *= 2;
		sprLight.height *= 2;
		gobjLight = sprLight.gameObject;
	}

	void Start()
	{

	}

	//이것만 호출하심 됩니다.
	public void SpeedReset()
	{
		// Only the offset and speeds are restored; any rotation already applied to the medal
		// stays, and the light's timer keeps running.
		Vector3 pos = new Vector3(0,-6,0);
		deco.transform.localPosition = pos;
		medalBackSpeed = 0.2f;
		medalLeftSpeed = 0.0f;
		medalDownSpeed = 0.0f;
		ligthSpeed = 1.0f;
	}

	void Update()
	{
		if (deco != null)
		{
			curMedalTime += Time.deltaTime;
			// Each axis turns by the square of its speed on every frame, with no deltaTime factor,
			// so a negative speed spins the same way as a positive one; the default 0.2 gives 0.04
			// degrees per frame.
			deco.transform.Rotate(Vector3.back * medalBackSpeed * medalBackSpeed);
			deco.transform.Rotate(Vector3.down * medalDownSpeed * medalDownSpeed);
			deco.transform.Rotate(Vector3.right * medalLeftSpeed * medalLeftSpeed);
		}

		if (gobjLight != null)
		{
			curLightTime += Time.deltaTime;
			// The scale is 0.8 + 0.1·sin(t·ligthSpeed), so it swings between 0.7 and 0.9, and one
			// full cycle takes 2π/ligthSpeed seconds (about 6.3 s at 1.0); z is set to 0.
			gobjLight.transform.localScale = new Vector3(0.1f * Mathf.Sin(curLightTime * ligthSpeed) + 0.8f, 0.1f * Mathf.Sin(curLightTime * ligthSpeed) + 0.8f);
		}
	}

	public void Release()
	{
		// Every sprite here uses the atlas loaded in Awake, so unloading it through sprStage
		// releases it for the whole layer.
		WeldeniaResources.Instance.Unload(sprStage.atlas);
	}
}
