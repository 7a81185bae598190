/*
 * Holds poker hand state: cards to hold, hold suggestions, current cards and signs, the win and
 * its type.
 */
namespace Assets.Scripts._Models
{
    using System.Collections.Generic;

    using Assets.Scripts.Enums;

    public class PokerModel
    {
        public PokerModel()
        {
            // Five slots of 255; AutoButtonUIMediator enables its button in poker only while at
            // least one slot still holds 255.
            CardsToHold = new List<byte>() { 255, 255, 255, 255, 255 };
            CardsSuggestedToHold = new[] { true, true, true, true, true };
            PrevCardsSuggestedToHold = new [] { false, false, false, false, false };
            Win = 0;
            PokerWinType = PokerWinTypes.None;
            // -1 lies below any valid array index; Cards and CardSigns are left null until
            // assigned.
            PrevBetIndex = -1;
        }
        public List<byte> CardsToHold { get; set; }
        public bool[] CardsSuggestedToHold { get; set; }
        public bool[] PrevCardsSuggestedToHold { get; set; }
        public uint Win { get; set; }
        public PokerWinTypes PokerWinType { get; set; }
        public bool IsFixingAllowed { get; set; }
        public int[] Cards { get; set; }
        public int[] CardSigns { get; set; }
        public int PrevBetIndex { get; set; }
    }
}
