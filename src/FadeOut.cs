/*
 * Fades an object from its current alpha down to 0 over a time in milliseconds; End sets the alpha
 * to exactly 0.
 */
using System;
using UnityEngine;

public class FadeOut : Effect
{
  private float firstAlpha = 1;

  public FadeOut()
  {
  }
	
	public static FadeOut Create(WeldeniaObject obj, int time)
	{
		FadeOut inst = new FadeOut();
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
    // The frame that passes effectTime writes nothing, so the last value stays slightly above 0
    // until End runs.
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
  }
}
