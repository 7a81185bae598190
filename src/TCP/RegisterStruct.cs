/*
 * Holds a game-pack registration and serializes it into a fixed 5645-byte record. The layout is
 * the game count (1 byte), version (2 bytes, big-endian), name (10 bytes), then 256 game slots of
 * 22 bytes each: 13 + 256×22 = 5645.
 */
using System;

namespace Assets.Scripts.TCP
{
    public class RegisterStruct
    {
        #region - Constructors -

        public RegisterStruct()
        {
            // Always allocates 256 empty slots, which matches the fixed slot count written by
            // ToBytesArray.
            Games = new GameStruct[256];
        }

        #endregion

        #region - Properties -

        public byte NumberOfGames { get; set; }
        public string GamePackName { get; set; }
        public Int16 VersionNumber { get; set; }
        public GameStruct[] Games { get; set; }

        #endregion

        #region - Methods -

        public byte[] ToBytesArray()
        {
            var result = new byte[5645];
            var pos = 0;
            result[pos++] = NumberOfGames;
            DataConverters.Int16ToBytes(ref result, VersionNumber, pos);
            pos += 2;
            // The name's UTF-8 bytes start at offset 3; a name shorter than 10 bytes leaves the
            // remaining bytes zero.
            if (GamePackName != null)
                System.Array.Copy(DataConverters.StringToByteArray(GamePackName), 0, result, pos,
                    DataConverters.StringToByteArray(GamePackName).Length);
            pos += 10;
            if (Games != null)
                for (var i = 0; i < 256; i++)
                {
                    // A null slot stays all zero, but the offset still advances by 22, so game i
                    // always starts at 13+22i.
                    if (Games[i] != null)
                        System.Array.Copy(Games[i].ToBytesArray(), 0, result, pos, Games[i].ToBytesArray().Length);
                    pos += 22;
                }
            return result;
        }

        public int GetRegisterStructSize()
        {
            // Matches the length of the array built in ToBytesArray.
            return 5645;
        }

        #endregion
    }
}
