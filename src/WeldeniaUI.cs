using UnityEngine;

/// <summary>
/// Base for game UI objects built on WeldeniaObject.
/// </summary>
public abstract class WeldeniaUI : WeldeniaObject 
{

}
