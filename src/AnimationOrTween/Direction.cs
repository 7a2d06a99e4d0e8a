namespace AnimationOrTween
{
	/// <summary>
	/// Direction to play the animation in.
	/// </summary>

public enum Direction
{
    /// <summary>
    /// Reverse and Forward are negatives of each other, and Toggle is 0.
    /// </summary>
    Reverse = -1,
    Toggle = 0,
    Forward = 1,
}
}
