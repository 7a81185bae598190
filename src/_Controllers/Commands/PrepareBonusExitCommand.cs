/*
 * Leaves the free-games bonus. It copies the bonus win into SumWin and shows it, clears the bonus
 * flags in both models, then cleans up and starts the exit transition. It also asks for the total
 * free-games win. The game-end signal fires only when the next state is BonusFinished and the
 * current state is not one of three finishing states.
 */
using System;

using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;

using strange.extensions.command.impl;

using UnityEngine;

namespace Assets.Scripts._Controllers.Commands
{
    using GameStates = Assets.Scripts.Enums.GameStates;

    // ReSharper disable once InconsistentNaming
    public class PrepareBonusExitCommand : Command
    {
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        [Inject]
        public WinUpdatedSignal WinUpdatedSignal { get; set; }

        [Inject]
        public CleanupSignal CleanupSignal { get; set; }

        [Inject]
        public ExitBonusTransitionSignal ExitBonusTransitionSignal { get; set; }

        [Inject]
        public StopAutoPlaySignal StopAutoPlaySignal { get; set; }

        [Inject]
        public GetTotalFreeGamesWinSignal GetTotalFreeGamesWinSignal { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public EndGameSignal EndGameSignal { get; set; }

        public override void Execute()
        {
            try
            {
                StopAutoPlaySignal.Dispatch();
                // The displayed win becomes the free-games win; the total requested below may
                // later replace it.
                CreditAndWinModel.SumWin = CreditAndWinModel.FreeGameWin;
                WinUpdatedSignal.Dispatch(CreditAndWinModel.SumWin);
                // Both bonus flags are cleared before cleanup and the exit transition, so anything
                // they trigger already sees the game outside the bonus.
                GameModel.IsInBonus = false;
                CreditAndWinModel.IsBonus = false;
                CleanupSignal.Dispatch();
                ExitBonusTransitionSignal.Dispatch();
                GetTotalFreeGamesWinSignal.Dispatch();

                Debug.Log("********prev state " + GameModel.PreviousGameState);
                Debug.Log("********curr state " + GameModel.CurrentGameState);
                Debug.Log("********next state " + GameModel.NextGameState);
                // For example, next state BonusFinished with current state ShowRegularWin skips
                // EndGame. The same next state with any current state other than the three listed
                // dispatches it.
                if (GameModel.NextGameState == GameStates.BonusFinished && GameModel.CurrentGameState != GameStates.ShowRegularWin
                                                                        && GameModel.CurrentGameState != GameStates.BonusFinished
                                                                        && GameModel.CurrentGameState != GameStates.BonusFinishedWithScatterWin)
                {
                    EndGameSignal.Dispatch();
                }
            }
            catch (Exception e)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, e.ToString());
            }
        }
    }
}
