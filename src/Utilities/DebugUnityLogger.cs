/*
 * Sends game errors to the Unity console with Debug.Log. Data and communication messages are
 * dropped. Initialize, StopLogging and ContinueLogging do nothing, so this logger cannot be
 * paused.
 */
#region using directives

using Assets.Scripts.Enums;
using UnityEngine;

#endregion

namespace Assets.Scripts.Utilities
{
    public class DebugUnityLogger : IUnityLogger
    {
        #region Methods

        public void Initialize()
        {
        }

        public void LogGameError(LoggingLevels loggingLevel, string logMessage)
        {
            Debug.Log(logMessage);
        }

        public void LogData(LoggingLevels loggingLevel, string logMessage)
        {
        }

        public void LogCommunication(LoggingLevels loggingLevel, string logMessage)
        {
        }

        public void StopLogging()
        {
        }

        public void ContinueLogging()
        {
        }

        #endregion
    }
}
