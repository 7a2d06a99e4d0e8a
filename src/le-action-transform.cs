/*
 * Defines two display actions that change a named drawable's rotation or scale and ask the engine
 * handler to animate the change over a duration. Both resolve the target name through
 * LeConversionStringSaveHelper, write the target value straight into the drawable's position,
 * raise the handler event and return WaitEnd. Values are kept as LeValue objects parsed from the
 * outer name argument and from the 시간 line plus either the 각도 or the 값 line. _Save and
 * MakeFromFile round-trip them in a fixed order, and ToString prints them back as script text.
 */
using System.Text;
using System.IO;

/**
 * 애님 이벤트 : 표시물의 [애니메이션]은 다음과 같이 변경할수 있습니다.
 * 
 * 스케일 : 화면에 표시되는 크기를 변경합니다.
 * 회전 : 화면에 표시되는 각도로 회전합니다.

애님 정보가 포함된 액션 예시.
action:스케일 케릭터냥냥
{
	시간 1
	값 1.5 1.5
}
action:회전 배경흰색
{
	시간 1
	각도 180
}
 */

public class LeActionRotation : LeAction
{
    /// <summary>
    /// The name as written in the script; OnAction may replace it through the conversion helper.
    /// </summary>
    LeValue savedName;			// 저장됨.
	LeValue angle;				// 저장됨.
	LeValue duration;			// 저장됨.
	
    static string actionName = "회전";
    protected override string ActionName{ get { return actionName; } }

	/// <summary>
	/// The drawable's rot is set to the final angle before the handler event, so its stored
	/// position already holds the end value while the rotation is animated over duration.Int.
	/// </summary>
	public override ActionState OnAction()
	{
		string name = this.savedName.String;

        // A conversion registered for the name takes its place for both the drawable lookup and
        // the handler event; with no conversion, the name is used as written.
        var convertable = LeConversionStringSaveHelper.Instance.GetConvertableString(name);
        if (convertable != null)
        {
            name = convertable;
        }

		LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
		drawable.position.rot = this.angle.Float;
		
		LEngine.Instance.HANDLER.OnRotateAnimationEvent(name, this.duration.Int);
		
		return ActionState.WaitEnd;
	}

    /// <summary>
    /// The binary order is name, angle, duration, and MakeFromFile must read it in that order;
    /// ToString prints 시간 before 각도, which has no bearing on this order.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        this.savedName.Save(writer);
        this.angle.Save(writer);
        this.duration.Save(writer);
    }

    /// <summary>
    /// Prints the raw forms of the values, so text such as 시간 1 / 각도 180 comes back as it was
    /// written.
    /// </summary>
    public override string ToString(int depth)
    {
        string indent = GetDepthTab(depth);
        string indentActionArg = GetDepthTab(depth + 1);

        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(indent);
        stringBuilder.Append('/');
        stringBuilder.Append(actionName);
		stringBuilder.Append(' ');
		stringBuilder.Append(this.savedName.RawString);
        stringBuilder.AppendLine();
		
        stringBuilder.Append(indent + "{"); // begin action
        stringBuilder.AppendLine();
		
		stringBuilder.Append(indentActionArg);
		stringBuilder.Append("액션번호 ");
		stringBuilder.Append(this.actionCode);
		stringBuilder.AppendLine();
		
		if(this.IsDeletedAction)
		{
			stringBuilder.Append(indentActionArg);
			stringBuilder.Append("액션삭제 ");
			stringBuilder.Append(this.JumpActionCode);
			if(this.JumpScriptCode != -1)
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(this.JumpScriptCode);
			}
			stringBuilder.AppendLine();
			
			if(this.RecoverScriptCode != -1)
			{
				stringBuilder.Append(indentActionArg + "{"); // begin recover
				stringBuilder.AppendLine();
                stringBuilder.Append(LeScriptContainer.Instance[this.RecoverScriptCode].ToString(depth + 2));
                stringBuilder.AppendLine();
                stringBuilder.Append(indentActionArg + "}"); // end recover
                stringBuilder.AppendLine();
			}
		}
			
		stringBuilder.Append(indentActionArg);
        stringBuilder.Append("시간");
        stringBuilder.Append(' ');
        stringBuilder.Append(this.duration.RawString);
		stringBuilder.AppendLine();

		stringBuilder.Append(indentActionArg);
        stringBuilder.Append("각도");
        stringBuilder.Append(' ');
		stringBuilder.Append(this.angle.RawString);
		stringBuilder.AppendLine();
		
        stringBuilder.Append(indent + "}"); // end action
        stringBuilder.AppendLine();
		
        return stringBuilder.ToString();
    }

	
    // 액션 생성기를 맵에 등록.
    public static void AddMaker()
    {
        // Registers the rotation parser in the shared maker map under actionName.
        makerDict.Add(actionName, new ActionMaker());
    }
    
    class ActionMaker : LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            return new LeActionRotation
            {
                savedName = new LeValue(reader),
                angle = new LeValue(reader),
                duration = new LeValue(reader)
            };
        }

        /// <summary>
        /// The first outer argument names the target drawable; without one, savedName stays null.
        /// </summary>
        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionRotation action = new LeActionRotation();
			
			if (actionStruct.outerArgList.Count > 0)
			{
				action.savedName = new LeValue(actionStruct.outerArgList[0]);
			}
			
            foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
			{
				if(argStruct.tokens == null || argStruct.tokens.Count <= 0) continue;
				string key = argStruct.tokens[0];

                if (key == "시간")
				{
					// A key without a value makes tokens[1] throw; a missing 각도 line leaves
					// that field null, with no default.
					action.duration = new LeValue(argStruct.tokens[1]);
				}
                else if (key == "각도")
				{
					// The angle is the second token; for example, 각도 180 stores 180, which
					// OnAction reads through angle.Float.
					action.angle = new LeValue(argStruct.tokens[1]);
				}
			}
			// Time is optional, as for scale: a missing 시간 line means duration 0.
			if(action.duration == null)
			{
				action.duration = new LeValue("0");
			}
			return action;
        }
    }
}

/// <summary>
/// Scale counterpart of LeActionRotation, with the same name resolution and WaitEnd flow but
/// separate x and y factors instead of a single angle.
/// </summary>
public class LeActionScale : LeAction
{
    LeValue savedName;			// 저장됨.
	LeValue duration;			// 저장됨.
	LeValue x;					// 저장됨.
	LeValue y;					// 저장됨.
	
    static string actionName = "스케일";
    protected override string ActionName{ get { return actionName; } }

	public override ActionState OnAction()
	{
		string name = this.savedName.String;

        var convertable = LeConversionStringSaveHelper.Instance.GetConvertableString(name);
        if (convertable != null)
        {
            name = convertable;
        }

		LeDrawable drawable = LeSaveManager.Instance.DrawableSaveHelper.GetLeDrawable(name);
		
		// Both axes are set before the handler event; for example, 값 1.5 1.5 stores 1.5 for both x
		// and y.
		drawable.position.scale.x = this.x.Float;
		drawable.position.scale.y = this.y.Float;
		
		LEngine.Instance.HANDLER.OnScaleAnimationEvent(name, this.duration.Int);
		
		return ActionState.WaitEnd;
	}

    /// <summary>
    /// The binary order is name, x, y, duration, unlike the text order of 시간 then 값; MakeFromFile
    /// reads it in this order.
    /// </summary>
    protected override void _Save(BinaryWriter writer)
    {
        this.savedName.Save(writer);
        this.x.Save(writer);
        this.y.Save(writer);
        this.duration.Save(writer);
    }

    public override string ToString(int depth)
    {
        string indent = GetDepthTab(depth);
        string indentActionArg = GetDepthTab(depth + 1);

        StringBuilder stringBuilder = new StringBuilder();

        stringBuilder.Append(indent);
        stringBuilder.Append('/');
        stringBuilder.Append(actionName);
		stringBuilder.Append(' ');
		stringBuilder.Append(this.savedName.RawString);
        stringBuilder.AppendLine();
		
        stringBuilder.Append(indent + "{"); // begin action
        stringBuilder.AppendLine();
		
		stringBuilder.Append(indentActionArg);
		stringBuilder.Append("액션번호 ");
		stringBuilder.Append(this.actionCode);
		stringBuilder.AppendLine();
		
		if(this.IsDeletedAction)
		{
			stringBuilder.Append(indentActionArg);
			stringBuilder.Append("액션삭제 ");
			stringBuilder.Append(this.JumpActionCode);
			if(this.JumpScriptCode != -1)
			{
				stringBuilder.Append(' ');
				stringBuilder.Append(this.JumpScriptCode);
			}
			stringBuilder.AppendLine();
			
			if(this.RecoverScriptCode != -1)
			{
				stringBuilder.Append(indentActionArg + "{"); // begin recover
				stringBuilder.AppendLine();
                stringBuilder.Append(LeScriptContainer.Instance[this.RecoverScriptCode].ToString(depth + 2));
                stringBuilder.AppendLine();
                stringBuilder.Append(indentActionArg + "}"); // end recover
                stringBuilder.AppendLine();
			}
		}
			
		stringBuilder.Append(indentActionArg);
        stringBuilder.Append("시간");
        stringBuilder.Append(' ');
        stringBuilder.Append(this.duration.RawString);
		stringBuilder.AppendLine();

		stringBuilder.Append(indentActionArg);
        // x and y share a single 값 line, separated by a space, which matches the parser's use of
        // tokens[1] and tokens[2].
        stringBuilder.Append("값");
        stringBuilder.Append(' ');
		stringBuilder.Append(this.x.RawString);
		stringBuilder.Append(' ');
		stringBuilder.Append(this.y.RawString);
		stringBuilder.AppendLine();
		
        stringBuilder.Append(indent + "}"); // end action
        stringBuilder.AppendLine();
		
        return stringBuilder.ToString();
    }

	
    // 액션 생성기를 맵에 등록.
    public static void AddMaker()
    {
        // Registers the scale parser in the shared maker map under actionName.
        makerDict.Add(actionName, new ActionMaker());
    }
    
    class ActionMaker : LeActionMaker
    {
        public override LeAction MakeFromFile(BinaryReader reader)
        {
            return new LeActionScale
            {
                savedName = new LeValue(reader),
                x = new LeValue(reader),
                y = new LeValue(reader),
                duration = new LeValue(reader)
            };
        }

        protected override LeAction _MakeFromRawFile(ActionStruct actionStruct, LeScriptCompressor indexer, bool needRaw)
        {
            LeActionScale action = new LeActionScale();
			
			if (actionStruct.outerArgList.Count > 0)
			{
				action.savedName = new LeValue(actionStruct.outerArgList[0]);
			}
			
            foreach (ArgumentStruct argStruct in actionStruct.innerArgList)
			{
				if(argStruct.tokens == null || argStruct.tokens.Count <= 0) continue;
				string key = argStruct.tokens[0];

                if (key == "시간")
				{
					action.duration = new LeValue(argStruct.tokens[1]);
				}
                else if (key == "값")
				{
					// 값 needs both factors: a line with only one value throws on tokens[2].
					action.x = new LeValue(argStruct.tokens[1]);
					action.y = new LeValue(argStruct.tokens[2]);
				}
			}
			// As for rotation, a missing 시간 line becomes a duration of 0, which is what
			// OnScaleAnimationEvent then receives.
			if(action.duration == null)
			{
				action.duration = new LeValue("0");
			}
			return action;
        }
    }
}
