/*
 * Command that, when executed, writes a single Unity debug line marking that a red/black
 * continuation was requested; any exception is passed to the injected logger at the Command level.
 */
using System;
using Assets.Scripts.Enums;
using Assets.Scripts.Utilities;
using strange.extensions.command.impl;
using UnityEngine;

#region

#endregion

namespace Assets.Slot_Assets.Scripts._Controllers.Commands
{
    public class ContinueRedBlackCommand : Command
    {
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        public override void Execute()
        {
            try
            {
                Debug.Log("ContinueRedBlackCommand");
            }
            catch (Exception ex)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, ex.ToString());
            }
        }
    }
}
