/*
 * Base for timed effects: Update advances curTime until IsTimeOut, while isEnd becomes true only
 * when End is called.
 */
using UnityEngine;

public abstract class Effect
{
	
  protected WeldeniaObject shanobj;
  protected GameObject gameObject;

  protected string objName;
  
  protected float effectTime;
  protected float curTime;
  
  protected bool isEnd;

  public bool IsTimeOut()
  {
    return curTime>=effectTime;
  }

  public bool IsEnd
  {
    get { return isEnd; }
  }

  public abstract void Update();
  public abstract void End();
}
