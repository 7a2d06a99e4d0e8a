/*
 * Drag handle that confirms an interrupt. If it is held and dragged left until its x reaches
 * interruptPositionX, it marks itself gone, springs off to GonePosition and plays a sound. Once it
 * sits exactly at GonePosition, it calls TextWindow.Interrupt. Released while still right of that
 * x, it springs back to FixedPosition, and InterAni pulses beside it.
 */
using UnityEngine;

public class BtnInterrupt : MonoBehaviour
{
    public WeldeniaTextWindow TextWindow;
    public SpringPosition Spring;
    public UISprite InterAni;

    private bool isPressed = false;
    private bool isGone = false;

	public bool IsGone { get { return isGone; } }

    /// <summary>
    /// Same x as the start position WeldeniaTextWindow gives the handle, so a short drag that is
    /// released springs back to where it began.
    /// </summary>
    public Vector3 FixedPosition = new Vector3(GameModule.Instance.width / 2f + 200f, 0, 0);
    public Vector3 GonePosition = new Vector3(-2000, 0, 0);

    public int interruptPositionX = 320;


    private bool increaseInterAni = true;
    private float aniSpeed = 1f;

    void Start()
    {

    }
	
    public void OnPress(bool val)
    {
        isPressed = val;

        if (!val && Spring != null)
        {
            if (transform.localPosition.x > interruptPositionX)
            {
                Spring.target = FixedPosition;
                Spring.enabled = true;
            }
        }

    }

    void Update()
    {
        if (isPressed && !isGone)
        {
            if (transform.localPosition.x <= interruptPositionX)
            {
                isGone = true;

                Spring.target = GonePosition;
                Spring.enabled = true;

                InterAni.transform.localPosition = new Vector3(0f, transform.localPosition.y - 2f);
                aniSpeed = 20f;
				SoundModule.Instance.PlayEffect("interrupt0");
            }
        }

		if (InterAni != null)
		{
			if(!isGone)
				InterAni.transform.localPosition = new Vector3(transform.localPosition.x - 340, transform.localPosition.y - 2);

			if (increaseInterAni)
				InterAni.transform.localScale = InterAni.transform.localScale + InterAni.transform.localScale * Time.deltaTime * aniSpeed;
			else
				InterAni.transform.localScale = InterAni.transform.localScale - InterAni.transform.localScale * Time.deltaTime * aniSpeed;

			// Scale bounces between about 0.5 and 0.8, but once gone the 0.8 bound no longer flips
			// it, so the effect keeps growing at speed 20.
			if (InterAni.transform.localScale.x > 0.8f && !isGone)
				increaseInterAni = false;
			else if (0.5f > InterAni.transform.localScale.x)
				increaseInterAni = true;
		}


        // Exact vector equality, so this fires on every frame the handle sits at GonePosition.
        if (transform.localPosition.Equals(GonePosition) && TextWindow != null)
            TextWindow.Interrupt();
    }
}
