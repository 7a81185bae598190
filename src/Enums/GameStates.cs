/*
 * Names the game's states, from Initialization through regular, bonus and spread wins, cashing and
 * the poker hands; values run 0 to 31 in declaration order.
 */
namespace Assets.Scripts.Enums
{
    public enum GameStates
    {
        Initialization,
        EmptyState,
        NoPlay,
        CanPlay,
        CanPlayWithCreditInsufficientForTotalBet,
        NotEnoughCreditToPlay,
        PlayingRegularGame,
        ShowRegularWin,
        ShowBonus,
        ShowBonusInBonus,
        ShowWinWithBonus,
        ShowWinWithBonusInBonus,
        ShowWinWithScatter,
        ShowWinWithScatterInBonus,
        ShowWinWithScatterAndBonus,
        ShowWinWithScatterAndBonusInBonus,
        ShowWinInBonus,
        ShowWinBeforeSpread,
        ShowSpreadWin,
        ShowSpreadWinWithBonus,
        BonusFinished,
        BonusFinishedWithWin,
        BonusFinishedWithScatterWin,
        BonusFinishedWithSpreadWin,
        BonusFinishedWithSpreadWinAndBonus,
        Cashing,
        BonusWinCashing,
        FirstHandNoWin,
        FirstHandAllWin,
        FirstHandWin,
        SecondHandWin,
        SecondHandNoWin,
        // PokerParser's names for the poker outcomes CardUIMediator shows
        WaitingForHolds = FirstHandNoWin,
        WaitingForInput = SecondHandNoWin,
        ShowingPlayerWinPartialCards = FirstHandWin,
        ShowingPlayerWinAllCards = SecondHandWin,
        ShowingPlayerWinAllCardsWaitForFixingChoice = FirstHandAllWin
    }
}
