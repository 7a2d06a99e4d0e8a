/*
 * Cross-fades a WeldeniaCharacter to a new drawable over a time given in seconds, unlike the
 * millisecond-based sibling effects. Init hands the drawable to the character and starts its next
 * sprite at alpha 0. Each Update lowers the current alpha toward 0 while raising nextSprAlpha
 * toward the starting alpha. End calls ChangeEnd, restores the saved color and leaves the alpha at
 * its starting value. The casts require the object to be a WeldeniaCharacter.
 */
using System;
using UnityEngine;

public class ChangeSprite : Effect
{
  private Color originColor;
  private float firstAlpha = 1;
  private float targetAlpha = 1;

  public ChangeSprite()
  {
  }
	
	public static ChangeSprite Create(WeldeniaObject obj, LeDrawable drawable, float time)
	{
		ChangeSprite inst = new ChangeSprite();
		if(!inst.Init(obj, drawable, time))
		{
			inst = null;
		}
		return inst;
	}

	bool Init(WeldeniaObject obj, LeDrawable drawable, float time)
	{
    objName = obj.name;

    shanobj = obj;

    firstAlpha = shanobj.alpha;
    targetAlpha = firstAlpha;
    originColor = shanobj.color;
    
    effectTime = time;
    curTime = 0f;

    (shanobj as WeldeniaCharacter).ChangeSprite(drawable);

    (shanobj as WeldeniaCharacter).nextSprAlpha = 0;

    return true;
	}

  public override void Update()
  {
    if (IsTimeOut())
    {
      return;
    }

    curTime += Time.deltaTime;
   	
    (shanobj as WeldeniaCharacter).alpha = firstAlpha - firstAlpha * curTime / effectTime;
    (shanobj as WeldeniaCharacter).nextSprAlpha = targetAlpha * curTime/ effectTime;
  }

	public override void End ()
  {
    curTime = effectTime;
    isEnd = true;

    (shanobj as WeldeniaCharacter).ChangeEnd();
	
    shanobj.color = originColor;

    shanobj.alpha = targetAlpha;
  }
}
