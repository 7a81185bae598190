using UnityEngine;

public class DesaturateEffect : MonoBehaviour
{
    // how grey the picture is (0: full colour, 1: grey); ReelUI animates it
    public static float desaturateAmount;
}
