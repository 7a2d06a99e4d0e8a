/*
 * Serves as the abstract base for the scene's drawables. depth, color and alpha are properties
 * over the subclass's abstract getters and setters. Release tears down the object and all its
 * children, and OnClick runs a drawable's click script and then advances the game.
 */
using UnityEngine;

public abstract class WeldeniaObject : MonoBehaviour
{
	/// <summary>
	/// The sprite subclasses apply this scale to still images' native pixel size; 0.52734375 is
	/// 540/1024.
	/// </summary>
	protected const float scale = 0.52734375f;
	protected LeDrawable leObj;

	public int depth
	{
		get
		{
			return GetDepth();
		}
		set
		{
			SetDepth(value);
		}
	}

	public Color color
	{
		get
		{
			return GetColor();
		}
		set
		{
			SetColor(value);
		}
	}

	public float alpha
	{
		get
		{
			return GetColor().a;
		}
		set
		{
			// Alpha is changed by reading the whole colour and writing it back with a new a, so
			// subclasses whose SetColor does nothing also ignore alpha.
			Color orgColor = GetColor();
			Color changedColor = new Color(orgColor.r, orgColor.g, orgColor.b, value);
			SetColor(changedColor);
		}
	}

	public void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}
	
	public virtual void Release()
	{
		if(this.gameObject == null) return;
		Transform[] tfs = this.gameObject.GetComponentsInChildren<Transform>();

		foreach(Transform tf in tfs)
		{
			// GetComponentsInChildren includes this object's own Transform, which is destroyed
			// last below.
			if(this.gameObject.transform == tf) continue;
			Destroy(tf.gameObject);
		}

		if(this.gameObject != null)
		{
			Destroy(this.gameObject);
		}
	}

	public void OnClick()
	{
		// Acts only when a drawable is set and its click code is above -1; the click event runs
		// before the game advances.
		if(leObj != null && leObj.ClickScriptCode > -1)
		{
			leObj.OnClickEvent();
			GameModule.Instance.Action();
		}
	}

	protected abstract void SetDepth(int depth);
	protected abstract int GetDepth();
	protected abstract void SetColor(Color color);
	protected abstract Color GetColor();
}
