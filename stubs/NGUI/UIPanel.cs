// Stand-in for NGUI's panel (not NGUI's code): depth, alpha and clipping as the game sets them;
// scroll views move a panel and its clip offset together.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth { get; set; }
    public override float alpha { get; set; } = 1f;
    public UIDrawCall.Clipping clipping { get; set; }
    public Vector4 baseClipRegion { get; set; }
    public Vector2 clipSoftness { get; set; }
    public Vector2 clipOffset { get; set; }
}
