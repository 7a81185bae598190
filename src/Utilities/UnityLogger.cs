/*
 * Sends game errors to the hosting web page by calling its JavaScript function "log" through
 * Application.ExternalCall. Data and communication messages are ignored, and the lifecycle methods
 * do nothing.
 */
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.Utilities
{
    public class UnityLogger : IUnityLogger
    {
        #region Methods

        public void Initialize()
        {
        }

        public void LogGameError(LoggingLevels loggingLevel, string logMessage)
        {
            Application.ExternalCall("log", logMessage);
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
