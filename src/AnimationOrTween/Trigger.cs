namespace AnimationOrTween
{
	/// <summary>
	/// When to play the animation.
	/// </summary>

public enum Trigger
{
    /// <summary>
    /// Numbered implicitly from 0, so adding a trigger anywhere but the end changes saved or
    /// serialized values.
    /// </summary>
    OnClick,
    OnHover,
    OnPress,
    OnHoverTrue,
    OnHoverFalse,
    OnPressTrue,
    OnPressFalse,
    OnActivate,
    OnActivateTrue,
    OnActivateFalse,
    OnDoubleClick,
    OnSelect,
    OnSelectTrue,
    OnSelectFalse,
}
}
