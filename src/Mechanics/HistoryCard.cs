/*
 * Holds a card index set on the component; it has no behavior of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Mechanics
{
    public class HistoryCard : MonoBehaviour
    {
			
        public int CardIndex;
    }
}
