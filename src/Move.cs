/*
 * Moves an object's local position from where it was at creation to arrivePos over a time in
 * milliseconds. An optional Interpolator can reshape the progress, and a time of 0 jumps straight
 * to the end.
 */
using System;
using UnityEngine;

public class Move : Effect
{
  private Vector3 originPos;
  private Vector3 arrivePos;

  private Interpolator.TimeInterpolator interpolator;

  public Move()
  {
  }
	
	public static Move Create(GameObject obj, Vector3 arrivePos, int time, Interpolator.TimeInterpolator interpolator=null)
	{
		Move inst = new Move();
		if(!inst.Init(obj, arrivePos, time, interpolator))
		{
			inst = null;
		}
		return inst;
	}

	bool Init(GameObject obj, Vector3 arrivePos, int time, Interpolator.TimeInterpolator interpolator)
	{
    objName = obj.name;

    gameObject = obj;

    originPos = gameObject.transform.localPosition;
		this.arrivePos = arrivePos;
    this.interpolator = interpolator;
    
    effectTime = time / 1000f;
    curTime = 0;

    if(effectTime == 0)
      End();

    return true;
	}

  public override void Update()
  {
    // The null check covers an object destroyed while the effect was running.
    if (gameObject == null || IsTimeOut())
    {
      return;
    }

    curTime += Time.deltaTime;
    float percent = curTime / effectTime;

    if(interpolator != null)
      percent = interpolator.getInterpolation(percent);

    // Linear blend: moving from (0,0,0) to (100,0,0) over 1000 ms without an interpolator, the
    // object is at (25,0,0) at 0.25 seconds.
    Vector3 curPos = percent * this.arrivePos + (1.0f - percent) * originPos;
    // Once time passes the end, the exact target is used, whatever the interpolator returned.
    if (curTime > effectTime)
    {
      curPos = this.arrivePos;
    }

    if (gameObject != null)
      gameObject.transform.localPosition = curPos;
  }
  
	public override void End ()
  {
    curTime = effectTime;
    isEnd = true;

    if (gameObject != null)
      gameObject.transform.localPosition = arrivePos;
  }
}
