/// <summary>
/// Climax effect passed to LeActionEventHandler listeners; no script action raises one yet.
/// </summary>
public class LeClimaxEffect
{
}
