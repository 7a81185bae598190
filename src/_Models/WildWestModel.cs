/*
 * Holds three int lists, each created empty by the constructor so none is null before first use.
 */
using System.Collections.Generic;

namespace Assets.Scripts._Models
{
    public class WildWestModel
    {
        public WildWestModel()
        {
            FreeGamesSelectedCount = new List<int>();
            FreeGamesUnselectedCount = new List<int>();
            FreeGamesReelPositions = new List<int>();
        }
        public List<int> FreeGamesSelectedCount { get; set; }
        public List<int> FreeGamesUnselectedCount { get; set; }
        public List<int> FreeGamesReelPositions { get; set; }
    }
}
