/*
 * Holds four popup background textures as public fields of a component.
 */
using UnityEngine;

public class ChangePopupBackground : MonoBehaviour
{
    public Texture2D JustBonus;
    public Texture2D JustScatter;
    public Texture2D ScaterAndBonus;
    public Texture2D BonusInBonus;
}
