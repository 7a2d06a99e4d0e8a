/*
 * Fades an object from its starting alpha to 0 over a time in milliseconds, like FadeOut. End sets
 * the alpha to 0 and then calls Release on the object.
 */
using System;
using UnityEngine;

public class FadeOutAndRelease : Effect
{
  private float firstAlpha = 1;

  public FadeOutAndRelease()
  {
  }
	
	public static FadeOutAndRelease Create(WeldeniaObject obj, int time)
	{
		FadeOutAndRelease inst = new FadeOutAndRelease();
		if(!inst.Init(obj, time))
		{
			inst = null;
		}
		return inst;
	}

	bool Init(WeldeniaObject obj, int time)
	{
    objName = obj.name;

    shanobj = obj;

    firstAlpha = shanobj.alpha;
    effectTime = time / 1000f;
    curTime = 0f;
    return true;
	}

  public override void Update()
  {
    if (IsTimeOut())
    {
      return;
    }

    curTime += Time.deltaTime;
    // Only frames before effectTime write the alpha, so the exact 0 comes from End.
    if (curTime < effectTime)
    {
      shanobj.alpha = firstAlpha - firstAlpha * curTime / effectTime;
    }
  }

	public override void End ()
  {
    curTime = effectTime;
    isEnd = true;
    shanobj.alpha = 0;
    shanobj.Release();
  }
}
