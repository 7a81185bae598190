/*
 * Leaves the current game for the scene named in the injected StartLevelDto. When a regular win is
 * on show, it keeps itself alive, starts the cashout and disables the buttons. It then waits 2.3
 * seconds on a coroutine hosted by Communication.kom before the exit cleanup and scene load.
 * Otherwise it does the cleanup and load at once.
 */
using System;
using System.Collections;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using Assets.Scripts._Views.Signals;
using Assets.Scripts.Dtos;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts._Controllers.Commands
{
    public class StartTransitionCommand : Command
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        [Inject]
        public StartLevelDto StartLevelDto { get; set; }

        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public StartCashoutSignal StartCashoutSignal { get; set; }

        [Inject]
        public ButtonEnableSignal ButtonEnableSignal { get; set; }

        [Inject]
        public CleanUpOnExitSignal CleanUpOnExitSignal { get; set; }

        // Leaves the game as GameCoreUIMediator does before loading the first scene: a shown win is collected, then the channel disconnects.
        public override void Execute()
        {
            try
            {
                if (GameModel.CurrentGameState == Enums.GameStates.ShowRegularWin)
                {
                    // Retain keeps the command alive after Execute returns; DelayedTransition
                    // calls Release once the scene load has been requested.
                    Retain();
                    StartCashoutSignal.Dispatch();
                    ButtonEnableSignal.Dispatch(false);
                    Communication.kom.StartCoroutine(DelayedTransition(2.3f));
                }
                else
                {
                    Transition();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged rather than rethrown. This covers only Execute itself, not the
                // later coroutine steps.
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }

        IEnumerator DelayedTransition(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            Transition();
            Release();
        }

        private void Transition()
        {
            // Cleanup is dispatched first so its listeners run before the new scene replaces the
            // current one.
            CleanUpOnExitSignal.Dispatch();
            SceneManager.LoadScene(StartLevelDto.LevelName);
        }
    }
}
