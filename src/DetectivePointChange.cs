/*
 * Describes changes that can be applied to a DetectivePoint and saved in binary form: a change
 * either sets the point's target variable or moves its position. Save writes the subclass's Index
 * and then calls _Save. CreateChage reads that index back, picks the matching subclass and lets
 * its reader constructor read the rest, so write and read order must agree. ToString(depth) gives
 * the change's one-line script form.
 */
using System.Text;
using System.IO;

public abstract class DetectivePointChange
{
    public abstract void OnChange(DetectivePoint detectivePoint);
    //이 두 함수는 save load할때 해당 인덱스를 가장 먼저 체크한다.
    protected abstract void _Save(BinaryWriter writer);
    public abstract void Load(BinaryReader reader);
    public abstract int Index
	{
		get;
	}
    public abstract string ToString(int depth);
    public void Save(BinaryWriter writer)
    {
        writer.Write(Index);
        _Save(writer);
    }
    /// <summary>
    /// Reads the leading type index and builds the matching change, whose constructor reads the
    /// fields. 1 gives a target change and 2 a position change; any other index throws
    /// LeParseError, so a new subclass needs both a case here and an unused Index.
    /// </summary>
    public static DetectivePointChange CreateChage(BinaryReader reader)
    {
        int index = reader.ReadInt32();
        DetectivePointChange change = null;
        switch(index)
        {
            case 1: change = new DetectivePointTargetChange(reader); break;
            case 2: change = new DetectivePointPositionChange(reader); break;
        }
        if(change == null)
        {
            throw new LeParseError("어딘가 꼬였습니다.");
        }
        return change;
    }

    /// <summary>
    /// Builds a string of depth tab characters, so depth 2 gives two tabs and depth 0 or less gives
    /// an empty string.
    /// </summary>
    protected string GetDepthTab(int depth)
    {
        StringBuilder builder = new StringBuilder();
        for(int i = 0; i < depth; ++i)
        {
            builder.Append('\t');
        }
        return builder.ToString();
    }
}

public class DetectivePointPositionChange : DetectivePointChange
{
	private LeValue standName;
	private LeValue x;
	private LeValue y;
	public override int Index
	{
		get
		{
			return 2;
		}
	}
	public DetectivePointPositionChange(LeValue standName, LeValue x, LeValue y)
    {
        this.standName = standName;
        this.x = x;
        this.y = y;
    }
    /// <summary>
    /// Without a stand name the change applies to the point's default position rather than to one
    /// stand.
    /// </summary>
    public DetectivePointPositionChange(LeValue x, LeValue y)
    {
        standName = new LeValue((string)null);
        this.x = x;
        this.y = y;
    }

    public DetectivePointPositionChange(BinaryReader reader)
    {
        Load(reader);
    }

    /// <summary>
    /// A null stand-name string writes x and y into defaultPosition; otherwise the pair is stored
    /// for that stand through SetPosition.
    /// </summary>
    public override void OnChange(DetectivePoint detectivePoint)
    {
        if (standName.String == null)
        {
            detectivePoint.defaultPosition.x = x.Float;
            detectivePoint.defaultPosition.y = y.Float;
        }
        else
        {
            UnityEngine.Vector2 position = new UnityEngine.Vector2(x.Float, y.Float);
            detectivePoint.SetPosition(standName.String, position);
        }
    }

    /// <summary>
    /// Reads the stand name, x and y in the same order that _Save writes them.
    /// </summary>
    public override void Load(BinaryReader reader)
    {
        standName = new LeValue(reader);
        x = new LeValue(reader);
        y = new LeValue(reader);
    }
    protected override void _Save(BinaryWriter writer)
    {
        standName.Save(writer);
        x.Save(writer);
        y.Save(writer);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("위치").Append(' ').Append(x.RawString).Append(' ').Append(y.RawString);
        // The stand name is appended only when it has raw text, so the two-argument form prints
        // just x and y.
        if(standName.RawString != null)
        {
            builder.Append(' ').Append(standName.RawString);
        }
        return builder.ToString();
    }
}

public class DetectivePointTargetChange : DetectivePointChange
{
    private LeValue targetVarable;
    public override int Index
	{
		get
		{
			return 1;
		}
	}

    public DetectivePointTargetChange(LeValue targetVarable)
    {
        this.targetVarable = targetVarable;
    }

    public DetectivePointTargetChange(BinaryReader reader)
    {
        Load(reader);
    }

    public override void OnChange(DetectivePoint detectivePoint)
    {
        // Stores the value's evaluated string; ToString prints the raw text instead.
        detectivePoint.targetVariable = targetVarable.String;
    }
    
    public override void Load(BinaryReader reader)
    {
        targetVarable = new LeValue(reader);
    }
    protected override void _Save(BinaryWriter writer)
    {
        targetVarable.Save(writer);
    }

    public override string ToString(int depth)
    {
        StringBuilder builder = new StringBuilder();
        builder.Append("변수이름").Append(' ').Append(targetVarable.RawString);
        return builder.ToString();
    }
}
