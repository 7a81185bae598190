namespace Assets.Scripts.Enums
{
    // Game ids (GameModel.GameId; scene names Game_<id>_<name>): 10, 17, 18 and 3 are fixed by the code, the
    // others are chosen to match the id checks (8: like 10, 9: spread win, 14: no scatter pick) or to trigger none.
    public static class GameIds
    {
        public const int FruitsAndStars = 3;
        public const int HotStars = 4;
        public const int MagicJocker = 5;
        public const int NevadaHot = 8;
        public const int RingsMagic = 9;
        public const int Tripple7Hot = 10;
        public const int Pyramid = 11;
        public const int RegularGame = 13;
        public const int WildWest = 14;
        public const int RollinDices = 16;
        public const int Poker = 17;
        public const int Alpinist = 18;
    }
}
