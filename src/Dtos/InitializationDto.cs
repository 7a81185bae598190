/*
 * Holds the start-up settings for a game session as plain properties with no logic; other code
 * fills it and reads it directly.
 */
using Assets.Scripts.Enums;
using System;


namespace Assets.Scripts.Dtos
{
    public class InitializationDto
    {
        public string WebSocketUrl { get; set; }

        public Guid UserUid { get; set; }

        public int GameId { get; set; }

        public int JackpotPeriod { get; set; }

        public int NumberOfLines { get; set; }

        public int NumberOfReels { get; set; }

        public int PortalId { get; set; }

        public string CurrentBrowserInfo { get; set; }

        public int BonusMultiplier { get; set; }

        public int PlayerGroupId { get; set; }

		public bool BlockReelsInBonus { get; set; }

        public bool ShowCreditButton { get; set; }

        public bool MaxLines { get; set; }

        public LanguageEnum Language { get; set; }

        /// <summary>
        /// The setter is internal, so only code in the same assembly can set this flag, while the
        /// other properties are public.
        /// </summary>
        public bool StartJackpot { get; internal set; }
    }
}
