/*
 * Holds logging and API settings whose defaults Initialize overwrites in one call.
 */
using System;

namespace Assets.Scripts._Models
{
    public class SettingsModel
    {
        public SettingsModel()
        {
            EnableLog = true;
            LoggingRoot = "C:\\";
            ApiUrl = string.Empty;
        }
        public bool EnableLog { get; set; }
        public string LoggingRoot { get; set; }
        public string ApiUrl { get; set; }
        public Guid UserGuid { get; set; }

        /// <summary>
        /// Replaces all four values at once without checks; a null loggingRoot or apiUrl is stored
        /// as given.
        /// </summary>
        public void Initialize(bool log, string loggingRoot, string apiUrl, Guid userGuid)
        {
            EnableLog = log;
            LoggingRoot = loggingRoot;
            ApiUrl = apiUrl;
            UserGuid = userGuid;
        }
    }
}
