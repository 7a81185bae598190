/*
 * Packs one game's description into a fixed 22-byte record for the wire. The layout is the active
 * flag, the enable flag, the game id and the game type at one byte each. The version follows as
 * one major and one minor byte, split at the first dot of VersionNumber. The game name fills the
 * last 16 bytes. Fields that are missing or short leave their bytes at zero, because a new byte
 * array starts zeroed.
 */
using System;

namespace Assets.Scripts.TCP
{
    public class GameStruct
    {
        public GameStruct(bool active, bool enable, byte gameId, GameTypeEnum gameType, string versionNumber, string gameName)
        {
            Active = active;
            Enable = enable;
            GameId = gameId;
            GameType = gameType;
            VersionNumber = versionNumber;
            GameName = gameName;
        }

        public GameStruct()
        {
        }

        public bool Active { get; set; }
        public bool Enable { get; set; }
        public byte GameId { get; set; }
        public GameTypeEnum GameType { get; set; }
        public string VersionNumber { get; set; }
        public string GameName { get; set; }

        /// <summary>
        /// Offsets are 0 active, 1 enable, 2 id, 3 type, 4 major, 5 minor and 6 to 21 name; the
        /// record length never varies.
        /// </summary>
        public byte[] ToBytesArray() //22
        {
            var gamebytes = new byte[22]; //22
            var index = 0;
            gamebytes[index++] = Active ? (byte)0x01 : (byte)0x00;
            gamebytes[index++] = Enable ? (byte)0x01 : (byte)0x00;
            gamebytes[index++] = GameId;
            gamebytes[index++] = (byte)GameType;
            // A null version or one without a dot leaves bytes 4 and 5 at zero.
            if (VersionNumber != null && VersionNumber.IndexOf(@".", StringComparison.Ordinal) != -1)
            {
                var i = (VersionNumber.IndexOf(@".", StringComparison.Ordinal));
                var major = VersionNumber.Substring(0, i);
                // Only the first byte returned by DataConverters.StringToByteArray is kept for
                // each version part, and an empty result copies nothing.
                Array.Copy(DataConverters.StringToByteArray(major), 0, gamebytes, index,
                    Math.Min(DataConverters.StringToByteArray(major).Length, 1));
                var minor = VersionNumber.Substring(i + 1);
                Array.Copy(DataConverters.StringToByteArray(minor), 0, gamebytes, index + 1,
                    Math.Min(DataConverters.StringToByteArray(minor).Length, 1));
            }
            // The index skips both version bytes whether or not a version was written, so the name
            // always starts at offset 6.
            index = index + 2;
            if (GameName != null)
            {
                // The copy is capped at 22 - 6 = 16 bytes; a longer name is truncated and a
                // shorter one leaves zero padding.
                Array.Copy(DataConverters.StringToByteArray(GameName), 0, gamebytes, index,
                    Math.Min(DataConverters.StringToByteArray(GameName).Length, gamebytes.Length - index));
            }
            return gamebytes;
        }
    }
}
