using UnityEngine;

public class BtnCallMethod : MonoBehaviour
{
  public MonoBehaviour inst;
  public string methodName;
  public string[] parameter;
 
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

  /// <summary>
  /// Forwards the click to methodName on inst, passing the whole string array as one argument.
  /// </summary>
  void OnClick()
  {
    inst.SendMessage(methodName, parameter);
  }
}
