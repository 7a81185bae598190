/*
 * Byte helpers that read a reversed integer from a buffer and split a byte into its high and low
 * nibbles.
 */
using System;

namespace Assets.Scripts.Helpers
{
    public static class TCPHelper
    {
        public static int InvertBytesForInt(byte[] data,int startIndex, int count)
        {
            var array = new byte[count];

            for (int index = 0; index < count; index++)
            {
                // Reverses the slice, so bytes 00 00 01 02 become 02 01 00 00, read as 258 on a
                // little-endian machine. ToInt32 needs count to be at least 4.
                array[index] = data[startIndex + count - 1 - index];
            }

            return System.BitConverter.ToInt32(array, 0);
        }

        public static void GetLowerAndHigherBytePortion(byte data, ref byte higherPortion,
            ref byte lowerPortion)
        {
            // For example, 0xA7 gives 0x0A and 0x07.
            higherPortion = (byte) (data >> 4);
            lowerPortion = (byte) (data & 0x0F);
        }
    }
}
