/*
 * Waits for a number of milliseconds without touching any object; time 1500 gives effectTime 1.5
 * seconds, and End jumps straight to completion.
 */
using UnityEngine;

public class Delay : Effect
{
  public Delay()
  {
  }
	
	public static Delay Create(int time)
	{
		Delay inst = new Delay();
		if(!inst.Init(time))
		{
			inst = null;
		}
		return inst;
	}

	bool Init(int time)
	{
		effectTime = time / 1000f;
		curTime = 0;
		return true;
	}

  public override void Update()
  {
    if (IsTimeOut())
    {
      return;
    }
    
    curTime += Time.deltaTime;
  }

	public override void End()
  {
    curTime = effectTime;
    isEnd = true;
  }
}
