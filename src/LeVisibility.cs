/// <summary>
/// Integer visibility states 0 to 3, with NONE, GET and LOST as aliases of GONE, VISIBLE and
/// INVISIBLE.
/// </summary>
public class LeVisibility
{
	public static readonly int GONE = 0;
	public static readonly int MEMORIZED = 3;
	public static readonly int VISIBLE = 2;
	public static readonly int INVISIBLE = 1;
	public static readonly int NONE = GONE;
	public static readonly int GET = VISIBLE;
	public static readonly int LOST = INVISIBLE;
}
