/*
 * Holds a win value index set on the component; it has no behavior of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class RedBlackWinValue : MonoBehaviour
    {
        public int WinValueIndex;
    }
}
