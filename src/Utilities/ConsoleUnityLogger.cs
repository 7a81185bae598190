/*
 * Keeps a rolling text log of game errors and data messages, folds back-to-back repeats into a
 * count, and sends the whole log as one string through LogErrorSignal after each message.
 * Initialize must run first, since it creates the queue and builder. StopLogging makes
 * LogToConsole return early until ContinueLogging is called. Communication messages are dropped.
 */
#region using directives

using System.Collections.Generic;
using System.Text;
using Assets.Scripts._Controllers.Signals;
using Assets.Scripts.Enums;

#endregion

namespace Assets.Scripts.Utilities
{
    public class ConsoleUnityLogger : IUnityLogger
    {
        #region Methods

        /// <summary>
        /// Resets the log, and turns logging back on if it was stopped.
        /// </summary>
        public void Initialize()
        {
            _lockLogger = new object();
            _isLogging = true;
            _messages = new Queue<string>();
            DebugText = new StringBuilder();
        }

        public void LogGameError(LoggingLevels loggingLevel, string logMessage)
        {
            LogToConsole(logMessage);
        }

        public void LogData(LoggingLevels loggingLevel, string logMessage)
        {
            LogToConsole(logMessage);
        }

        public void LogCommunication(LoggingLevels loggingLevel, string logMessage)
        {
        }

        public void StopLogging()
        {
            _isLogging = false;
        }

        public void ContinueLogging()
        {
            _isLogging = true;
        }

        private void LogToConsole(string logMessage)
        {
            if (!_isLogging)
                return;
            // Example for "A","A","A","B": the first A is queued; the second and third show a
            // trailing "A 1", then "A 2", which is not queued; B queues "A 2" then "B" and resets
            // the count.
            if (logMessage != _lastMessage)
            {
                if (_appendLastMessage)
                {
                    _messages.Enqueue(_lastMessage + " " + _messageRepeat);
                    _appendLastMessage = false;
                }
                _messages.Enqueue(logMessage);
                _messageRepeat = 0;
            }
            else
            {
                _messageRepeat++;
            }
            // Drops the oldest entry once the queue passes 40, so the text stays bounded.
            if (_messages.Count > 40)
            {
                _messages.Dequeue();
            }
            // Rebuilt on each call, so the trailing repeat line from the last call does not pile
            // up.
            DebugText = new StringBuilder();
            foreach (string message in _messages)
            {
                DebugText.AppendLine(message);
            }
            if (logMessage == _lastMessage)
            {
                DebugText.AppendLine(_lastMessage + " " + _messageRepeat);
                _appendLastMessage = true;
            }
            LogErrorSignal.Dispatch(DebugText.ToString());
            // Set only after dispatch, because the checks above compare against the previous
            // message.
            _lastMessage = logMessage;
        }

        #endregion

        #region Fields

        private bool _isLogging;
        private Queue<string> _messages;
        private object _lockLogger;
        private string _lastMessage;
        private int _messageRepeat;
        private bool _appendLastMessage;

        #endregion

        #region Properties

        public int DebugTextLines { get; set; }
        public StringBuilder DebugText { get; set; }

        [Inject]
        public LogErrorSignal LogErrorSignal { get; set; }

        #endregion
    }
}
