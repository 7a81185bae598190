/*
 * Marks the current game as aborted and, during a regular game or double-up, sends the core UI
 * back to its first scene, unless a propose-result message was already sent.
 */
using System;
using Assets.Scripts._Models;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using Assets.Scripts._Views.Mediators.Core;
using UnityEngine;
using strange.extensions.command.impl;

#region

#endregion

namespace Assets.Scripts._Controllers.Commands
{
    public class DismissAndReturnCommand : Command
    {
        [Inject]
        public GameModel GameModel { get; set; }

        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void Execute()
        {
            try
            {
                // The whole check-and-set runs under GameModel.AccessLock, so other code holding
                // the same lock cannot send a result between the check and the abort flag being
                // set.
                lock (GameModel.AccessLock)
                {
                    // Once a result has been proposed the game is not aborted; IsAborted stays as
                    // it was and no scene change happens.
                    if (GameModel.ProposeResultSent) return;
                    GameModel.IsAborted = true;
                    if (GameModel.CurrentGameState == Enums.GameStates.PlayingRegularGame || GameModel.IsInDoubleUp)
                    {
                        // Looks up the _GameCore object and its mediator, and calls
                        // ForceFirstScene only when the mediator component is present.
                        if (GameObject.Find("_GameCore").GetComponent<GameCoreUIMediator>() != null)
                        {
                            GameObject.Find("_GameCore").GetComponent<GameCoreUIMediator>().ForceFirstScene();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
