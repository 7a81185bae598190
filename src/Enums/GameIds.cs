namespace Assets.Scripts.Enums
{
    // Game ids (GameModel.GameId; scene names Game_<id>_<name>). An id picks the no-win matrix MatrixModel.NoWinMatrices[id]
    // (3 or 5 columns; the Player builds as many reels) and every id check; BackgroundUI's scene names give 0, 1, 2, 6, 7,
    // 18, 19 and 23 to games of the product by name. ReelUIMediator (OnApproved, OnSetUpScatter) offers no scatter pick
    // to 7, 8, 9, 10, 12, 14, 18 and 23.
    public static class GameIds
    {
        public const int FruitsAndStars = 3;    // BonusUIMediator's scene name Game_3_FruitsAndStars; 5 columns (FruitsUI /5, %5)
        public const int MagicJocker = 7;       // no scatter pick (the joker multiplier takes the scatter); 7's only id check is
                                                // that list (BackgroundUI's Game_7_KingOfTheSea matches by name, not by id)
        public const int NevadaHot = 6;         // 5 columns; the generic scatter states (SlotContextNevadaHot) wait for the pick,
                                                // which 8 never offers; no id check (BackgroundUI's Game_6_HotBeach matches by name)
        public const int RingsMagic = 9;        // the spread win (ShowSpreadWin, SpecialSumWin, game end at the bonus end)
        public const int Tripple7Hot = 10;      // StartPlayCommand's Hot777Coins
        public const int Pyramid = 11;          // 3 columns; no id check
        public const int RegularGame = 13;      // 5 columns; no id check
        public const int RollinDices = 14;      // no scatter pick (the roller takes the scatter); 14's only id check is that list
        public const int WildWest = 16;         // 5 columns (WildWestUI); the generic scatter state waits for the pick; no id check
        public const int Poker = 17;            // the poker checks (StartButton, AutoButton, Input, Jackpot)
        public const int Alpinist = 18;         // helicopter and Bernard checks; BackgroundUI's Game_18_Alpinist
        public const int HotStars = 20;         // 5 columns (HotStarsUI /5, %5); the generic scatter pick; no id check
    }
}
