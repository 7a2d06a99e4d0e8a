/// <summary>
/// Lists the four outcomes an action step can report: Next, Wait, End, WaitEnd.
/// </summary>
public enum ActionState
{
    Next,
    Wait,
    End,
    WaitEnd,
}
