/*
 * Base for the floor maps: it holds the floor tag and the UIPanel each subclass creates, and
 * exposes that panel's draw depth so the map can be layered.
 */
using UnityEngine;

public abstract class Map : MonoBehaviour
{
    public enum FLOOR { B1F = 0, G1F, G2F, G3F }

    #region PROTECTED_MEMBER_VARIABLES
    protected FLOOR floorType;
    protected UIPanel panel;
    protected UISprite sprMapBack;
    #endregion

    #region CONSTRUCTORS
    protected Map()
    {

    }
    #endregion

    #region PROPERTIES
    public FLOOR FloorType { get { return floorType; } }
    public int Depth { get { return panel.depth; } set { panel.depth = value; } }
    #endregion
}
