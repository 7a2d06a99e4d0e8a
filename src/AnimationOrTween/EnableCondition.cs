namespace AnimationOrTween
{
	/// <summary>
	/// What happens when the OnEnable event finds the tween already in the specified place.
	/// </summary>

public enum EnableCondition
{
    /// <summary>
    /// Chooses between leaving the tween as is and enabling then playing it.
    /// </summary>
    DoNothing,
    EnableThenPlay,
}
}
