/*
 * Person change with index 5 that holds a rectangle as four LeValues and replaces the person's
 * bound when it differs. The payload is x, y, width and height in that order, and Load reads them
 * back in the same order.
 */
using System.Text;
using UnityEngine;
using System.IO;

public class PersonBoundChange : PersonChange
{
	public const int INDEX = 5;

	private LeValue x;
private LeValue y;
private LeValue width;
private LeValue height;

public PersonBoundChange(BinaryReader reader)
	{
		Load(reader);
	}

public PersonBoundChange(LeValue x, LeValue y, LeValue width, LeValue height)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}
/// <summary>
/// Built anew on each access from the values' Float forms.
/// </summary>
private LeRect Bound{
		get {
			return new LeRect (x.Float, y.Float, width.Float, height.Float);
		}
	}

public override int Index
	{
		get
		{
			return INDEX;
		}
	}

public override bool OnChange(LePersonInfomation personInfomation)
	{
		// An equal rectangle leaves the person untouched and reports false.
		if (!personInfomation.Bound.Equals(Bound))
		{
			personInfomation.Bound = Bound;
			return true;
		}
		return false;
	}

	protected override void _Save(BinaryWriter writer)
	{
		x.Save(writer);
y.Save(writer);
width.Save(writer);
height.Save(writer);
	}

	public override void Load(BinaryReader reader)
	{
		x = new LeValue(reader);
y = new LeValue(reader);
width = new LeValue(reader);
height = new LeValue(reader);
	}
	
	public override string ToString(int depth)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("영역 ").Append(x.RawString).Append(' ').Append(y.RawString).Append(' ').Append(width.RawString).Append(' ').Append(height.RawString);
		return builder.ToString();
	}
}
