/*
 * Shows each game error in the TextMesh of the scene object named "ErrorLabel". The new text
 * replaces the old, so only the latest error is visible. Other messages and the lifecycle methods
 * do nothing.
 */
#region using directives

using Assets.Scripts.Enums;
using UnityEngine;

#endregion

namespace Assets.Scripts.Utilities
{
    public class FakeUnityLogger : IUnityLogger
    {
        #region Methods

        public void Initialize()
        {
        }

        public void LogGameError(LoggingLevels loggingLevel, string logMessage)
        {
            GameObject.Find("ErrorLabel").GetComponent<TextMesh>().text = logMessage;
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
