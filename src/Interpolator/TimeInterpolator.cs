namespace Interpolator
{
	/// <summary>
	/// input(時間比) -> output(変化割合)なadaptor
	/// アニメーションの基本
	/// </summary>
	
public interface TimeInterpolator
{
    /// <summary>
    /// Takes elapsed time as a ratio and returns the change ratio, so a linear version gives 0.5
    /// for 0.5 and an ease-in gives less.
    /// </summary>
    float getInterpolation(float input);
}
}
