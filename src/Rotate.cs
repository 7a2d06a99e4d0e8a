/*
 * Rotates an object's Z euler angle to arriveRot over a time in milliseconds, keeping X and Y. It
 * takes the shorter way around the circle, and a time of 0 jumps to the end.
 */
using System;
using UnityEngine;

public class Rotate : Effect
{
  private float originRot;
  private float arriveRot;

  public Rotate()
  {
  }
	
	public static Rotate Create(GameObject obj, float arriveRot, int time)
	{
		Rotate inst = new Rotate();
		if(!inst.Init(obj, arriveRot, time))
		{
			inst = null;
		}
		return inst;
	}

	bool Init(GameObject obj, float arriveRot, int time)
	{
    objName = obj.name;

    gameObject = obj;

    originRot = gameObject.transform.eulerAngles.z;
		this.arriveRot = arriveRot;

    // Shifts one end by 360 so the turn is at most 180 degrees. From 10 to 350 the start becomes
    // 370, so it turns back 20 degrees; from 350 to 10 the target becomes 370, so it turns forward
    // 20.
    if (this.arriveRot - originRot > 180)
    {
      originRot = originRot + 360;
    }
    else if (this.arriveRot - originRot < -180)
    {
      this.arriveRot = this.arriveRot + 360;
    }
    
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

    float rot = percent * arriveRot + (1.0f - percent) * originRot;
    // Snaps to the exact target once time passes the end.
    if (curTime > effectTime)
    {
      rot = arriveRot;
    }
    gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, rot);
  }
  
	public override void End ()
  {
    curTime = effectTime;
    isEnd = true;
    gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x, gameObject.transform.eulerAngles.y, arriveRot);
  }
}
