/*
 * Scales an object's localScale linearly from its value at creation to arriveScale over a time in
 * milliseconds. A time of 0 applies the target at once, and End always leaves the exact target.
 */
using System;
using UnityEngine;

public class Scale : Effect
{
  private Vector3 originScale;
  private Vector3 arriveScale;

  public Scale()
  {
  }
	
	public static Scale Create(GameObject obj, Vector3 arriveScale, int time)
	{
		Scale inst = new Scale();
		if(!inst.Init(obj, arriveScale, time))
		{
			inst = null;
		}
		return inst;
	}

	bool Init(GameObject obj, Vector3 arriveScale, int time)
	{
    objName = obj.name;

    gameObject = obj;

    originScale = gameObject.transform.localScale;
		this.arriveScale = arriveScale;
    
    effectTime = time / 1000f;
    curTime = 0;

    if(effectTime == 0)
      End();

    return true;
	}

  public override void Update()
  {
    if (IsTimeOut())
    {
      return;
    }

    curTime += Time.deltaTime;
    float percent = curTime / effectTime;

    // Scaling from 1 to 2 over 1000 ms gives 1.5 at 0.5 seconds; past the end the scale snaps to
    // the target.
    Vector3 curScale = percent * this.arriveScale + (1.0f - percent) * originScale;
    if (curTime > effectTime)
    {
      curScale = this.arriveScale;
    }

    gameObject.transform.localScale = curScale;
  }
  
	public override void End ()
  {
    curTime = effectTime;
    isEnd = true;
    gameObject.transform.localScale = arriveScale;
  }
}
