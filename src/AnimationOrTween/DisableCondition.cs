namespace AnimationOrTween
{
	/// <summary>
	/// Condition used to determine whether to disable the target when the tween animation is over.
	/// </summary>

public enum DisableCondition
{
    /// <summary>
    /// Signs match Direction, so -1 pairs with Reverse and 1 with Forward.
    /// </summary>
    DisableAfterReverse = -1,
    DoNotDisable = 0,
    DisableAfterForward = 1,
}
}
