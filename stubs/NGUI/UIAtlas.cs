// Stand-in for the NGUI toolkit's UIAtlas (not NGUI's code): blank art, as the atlases' pictures
// are not in the repo.
using UnityEngine;

public class UIAtlas : Object
{
    public Texture texture { get; } = new Texture2D();
}
