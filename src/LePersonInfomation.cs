/*
 * Person record that extends the shared information base with an ordered list of testimony names.
 * The list is serialized after the base fields as a count and then each name. AddTestify keeps
 * names unique, and GetTestify resolves a name to its testimony record through the testimony save
 * helper.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LePersonInfomation : LeAbstractInfomation
{
	private List<string> testifyNameList = new List<string>();
	
	
	public LePersonInfomation(string id) : base(id)
	{
	}
	
	/// <summary>
	/// Base fields are read first, so this layout must match Save exactly, count included.
	/// </summary>
	public LePersonInfomation(BinaryReader reader) : base(reader)
	{
		int testifyCount = reader.ReadInt32();
		for (int n = 0; n < testifyCount; n++)
		{
			string str = reader.ReadString();
			this.testifyNameList.Add(str);
		}
	}
	
	public override void Save(BinaryWriter writer)
	{
		base.Save(writer);
		// The count goes first so the reading constructor knows how many strings follow.
		writer.Write(this.TestifyCount);
		foreach (string str in this.testifyNameList)
		{
			writer.Write(str);
		}
	}
	
	public MaterialObject GetMaterialObject()
	{
		return new MaterialObject(CATEGORY, base.Name);
	}
	
	public int TestifyCount
	{
		get
		{
			return this.testifyNameList.Count;
		}
	}
public bool HasTestify(string testifyName)
	{
		return this.testifyNameList.Contains(testifyName);
	}

public LeTestifyInfomation GetTestify(int index)
	{
		// An index outside 0 to TestifyCount - 1 throws ArgumentOutOfRangeException.
		string id = this.testifyNameList[index];
		return LeTestifyInfomationSaveHelper.Instance.GetTestifyInfomation(id);
	}

public void AddTestify(string testifyName)
	{
		if (!this.testifyNameList.Contains(testifyName))
		{
			this.testifyNameList.Add(testifyName);
		}
	}

public void RemoveTestify(string testifyName)
	{
		if (this.testifyNameList.Contains(testifyName))
		{
			this.testifyNameList.Remove(testifyName);
		}
	}

public void ClearTestify()
	{
		this.testifyNameList.Clear();
	}
	
	public static readonly string CATEGORY = "인물";
}
