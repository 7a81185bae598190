/*
 * Names the sounds the game plays, valued by declaration order from ReelMove at 0, so inserting a
 * member shifts every later value. Numbered groups such as ReelStop0 to ReelStop9 and WinSymbol0
 * to WinSymbol13 are consecutive, so ReelStop0 + 3 is ReelStop3; the ChangeLine group skips
 * numbers and is not indexed that way.
 */
namespace Assets.Scripts.Enums
{
    public enum SoundTypes
    {
        ReelMove, ReelStop, ToCredit, Win, AutoOn, Bet, RedBlackLose, RedBlackWin, CardsMove, ChangeLineNumber,
        ClickOnStart, ClickOnScatter, ClickOnGambler, Scatter, BonusWin, JackpotWin, RedButtonClick, BlackButtonClick,
        ChangeLine1, ChangeLine3, ChangeLine5, ChangeLine7, ChangeLine9, ChangeLine10, ChangeLine15, ChangeLine20,
        ChangeSound1, ChangeSound2, ChangeSound3, ChangeHelp, BonusSymbolInReel, ScatterSymbolInReel,
        ReelStop0, ReelStop1, ReelStop2, ReelStop3, ReelStop4, ReelStop5, ReelStop6, ReelStop7, ReelStop8, ReelStop9,
        WinSymbol0, WinSymbol1, WinSymbol2, WinSymbol3, WinSymbol4, WinSymbol5, WinSymbol6,
        WinSymbol7, WinSymbol8, WinSymbol9, WinSymbol10, WinSymbol11, WinSymbol12, WinSymbol13,
        FlipCard, HoldCard, PokerWin, SuggestedCards, SpreadSymbolPick, Spread,
        NoSound, BlackCardSelected, RedCardSelected, OpeningSound, PegasusBonus, SelectChip
    }
}
