/*
 * Holds one set of meter values and serializes them into a fixed 41-byte big-endian record through
 * DataConverters.
 */
using System;

namespace Assets.Scripts.TCP
{
    public class CreditStruct
    {
        #region - Constructors -

        public CreditStruct(Int64 creditMeter, Int64 clubMeter, byte superGame, Int64 maxWinBankValue,
            Int64 totalGameWin, Int64 totalSuperGameWin)
        {
            CreditMeter = creditMeter;
            ClubMeter = clubMeter;
            SuperGame = superGame;
            MaxWinBankValue = maxWinBankValue;
            TotalGameWin = totalGameWin;
            TotalSuperGameWin = totalSuperGameWin;
        }

        #endregion

        #region - Properties -

        public Int64 CreditMeter { get; set; }
        public Int64 ClubMeter { get; set; }
        public byte SuperGame { get; set; }
        public Int64 MaxWinBankValue { get; set; }
        public Int64 TotalGameWin { get; set; }
        public Int64 TotalSuperGameWin { get; set; }

        #endregion

        #region - Methods -

        public byte[] ToBytesArray()
        {
            // Layout: CreditMeter 0-7, ClubMeter 8-15, SuperGame 16, MaxWinBankValue 17-24,
            // TotalGameWin 25-32, TotalSuperGameWin 33-40, which is 5×8+1 = 41 bytes. The UInt64
            // casts keep the bit pattern of negative values.
            var result = new byte[41];
            var pos = 0;
            DataConverters.UInt64ToBytes(ref result, (UInt64) CreditMeter, pos);
            pos += 8;
            DataConverters.UInt64ToBytes(ref result, (UInt64) ClubMeter, pos);
            pos += 8;
            result[pos++] = SuperGame;
            DataConverters.UInt64ToBytes(ref result, (UInt64) MaxWinBankValue, pos);
            pos += 8;
            DataConverters.UInt64ToBytes(ref result, (UInt64) TotalGameWin, pos);
            pos += 8;
            DataConverters.UInt64ToBytes(ref result, (UInt64) TotalSuperGameWin, pos);
            return result;
        }

        #endregion
    }
}
