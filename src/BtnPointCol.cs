using UnityEngine;

/**
 * @file 	BtnPointCol.cs
 * @date	2014/02/01
 * @brief	WeldeniaPointer가 가장 중앙에 있는 경우에 클릭 처리 
 */

public class BtnPointCol : MonoBehaviour
{
    /// <summary>
    /// Set by PointLayer.Init when the card is built.
    /// </summary>
    public PointLayer PointLayer; //!< 자신을 보유하는 PointLayer 개체
    public int idx; //!< PointLayer의 arrItem의 idx

	void Start ()
    {
	}
	
	void Update ()
    {
	}

    /// <summary>
    /// Sent by NGUI on a tap, and also by PointLayer.Update when it restores a card. The layer
    /// ignores it unless idx is the centred card.
    /// </summary>
    private void OnClick()
    {
        PointLayer.Click(idx);
    }
}
