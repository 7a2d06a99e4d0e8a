/*
 * Fades an object in from alpha 0 up to the alpha it had at creation, over a time in milliseconds.
 * A time of 0 ends at once and leaves the alpha unchanged. Otherwise Init zeroes the alpha and
 * each Update raises it linearly.
 */
using System;
using UnityEngine;

public class FadeIn : Effect
{
  private float targetAlpha = 1;

  public FadeIn()
  {
  }
	
	public static FadeIn Create(WeldeniaObject obj, int time)
	{
		FadeIn inst = new FadeIn();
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

    targetAlpha = shanobj.alpha;
    effectTime = time/1000f;
    curTime = 0f;

    if (effectTime == 0)
    {
      End();
    }
    else
    {
      shanobj.alpha = 0;
    }
    return true;
	}

  public override void Update()
  {
    if(IsTimeOut())
    {
      return;
    }

    curTime += Time.deltaTime;
    // Clamped so the last frame writes exactly targetAlpha; with time 500, at 0.25 seconds the
    // alpha is half the target.
    if(curTime >= effectTime)
    {
      curTime = effectTime;
    }

    shanobj.alpha = targetAlpha * curTime / effectTime;
  }

	public override void End ()
  {
    curTime = effectTime;
    isEnd = true;
    shanobj.alpha = targetAlpha;
  }
}
