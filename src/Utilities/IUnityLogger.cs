/*
 * Logging contract with separate calls for game errors, data and communication, each taking a
 * level. Logging can also be paused and resumed.
 */
using Assets.Scripts.Enums;

namespace Assets.Scripts.Utilities
{
    public interface IUnityLogger
    {
        void Initialize();
        void LogGameError(LoggingLevels loggingLevel, string logMessage);
        void LogData(LoggingLevels loggingLevel, string logMessage);
        void LogCommunication(LoggingLevels loggingLevel, string logMessage);
        void StopLogging();
        void ContinueLogging();
    }
}
