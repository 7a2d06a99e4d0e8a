/*
 * Base for NGUI scenes: holds an id and a panel whose depth backs Depth, and tears the scene down.
 */
using UnityEngine;

public abstract class Scene : MonoBehaviour, IScene
{
	protected ID_TYPE id;

	protected UIPanel panel;

	public abstract bool BuildScene();
	protected abstract void ResetScene();


	protected Scene()
	{
	}

	public ID_TYPE ID
	{
		get
		{
			return id;
		}
		
		set
		{
			id = value;
		}
	}

	public int Depth
	{
		get
		{
			return panel.depth;
		}
		
		set
		{
			panel.depth = value;
		}
	}
	
	public GameObject GetObject()
	{
		return gameObject;
	}
	
	public ID_TYPE GetID()
	{
		return ID;
	}
	
	public void Release()
	{
		Destroy(gameObject);
	}
	
	public virtual void End()
	{
		// The child list includes the root, which is skipped here and destroyed last.
		Transform[] tempArray = gameObject.GetComponentsInChildren<Transform>();
		
		for (int i = 0; i < tempArray.Length; i++)
		{
			if (tempArray[i] == gameObject.transform)
			{
				continue;
			}
			
			Destroy(tempArray[i].gameObject);
		}
		
		Destroy(gameObject);
	}
}
