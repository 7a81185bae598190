/*
 * Lists screen ratios and keeps the current one in a static field shared by all code.
 */
using UnityEngine;

public class PositionMainInterface : MonoBehaviour
{
    public enum Ratio
    {
        _9_16,
        _16_10,
        _10_16,
        _9_15,
        _10_15,
        _3_4
    }

    public static Ratio myRatio;
}
