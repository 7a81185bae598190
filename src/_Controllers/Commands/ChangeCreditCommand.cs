using Assets.Scripts.Enums;
using Assets.Scripts.Helpers;
using Assets.Scripts.Utilities;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts._Models;
using strange.extensions.command.impl;
using System;
using UnityEngine;

namespace Assets.Scripts._Controllers.Commands
{
    public class ChangeCreditCommand : Command
    {
        #region Members and Properties

        /// <summary>
        /// Gets or sets the instance of the model.
        /// </summary>
        [Inject]
        public CreditAndWinModel CreditAndWinModel { get; set; }

        /// <summary>
        /// Gets or sets the instance of the credit changed signal.
        /// </summary>
        [Inject]
        public CreditChangedSignal CreditChangedSignal { get; set; }

        /// <summary>
        /// Gets or sets the instance of the unity logger.
        /// </summary>
        [Inject]
        public IUnityLogger UnityLogger { get; set; }

        #endregion

        #region Other Methods

        public override void Execute()
        {
            try
            {
                // Flips BetType between the enum values 0 and 1 (0 → 1, 1 → 0). Any value of 2 or
                // more also lands in that range.
                CreditAndWinModel.BetType = (BetTypes)((((int)CreditAndWinModel.BetType) + 1) % 2);

                // The signal has no payload, so listeners read the new BetType from the model.
                CreditChangedSignal.Dispatch();
            }
            catch (Exception exception)
            {
                UnityLogger.LogGameError(LoggingLevels.Command, exception.ToString());
            }
        }

        #endregion
    }
}
