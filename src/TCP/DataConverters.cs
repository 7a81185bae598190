/*
 * Static helpers that move integers, strings and BCD numbers into and out of byte buffers, with
 * integer fields in big-endian order. Writes go through ToBuffer, which reverses BitConverter
 * output on little-endian hosts. Reads go through GetIntegerBytes, which copies a sub-range and
 * reverses it back. The BCD helpers pack two decimal digits per byte. The remaining helpers copy,
 * compare or decode byte ranges without reordering.
 */
using System;
using System.Text;

namespace Assets.Scripts.TCP
{ /// <summary>Convert data from and to a buffer</summary>
    public static class DataConverters
    {
        #region Public methods

        /// <summary>
        /// Writes the value most significant byte first at buffer[position..position+1]; the buffer
        /// must have room there or indexing throws.
        /// </summary>
        public static void Int16ToBytes(ref byte[] buffer, Int16 element, int position)
        {
            var bytes = BitConverter.GetBytes(element);
            ToBuffer(bytes, ref buffer, position);
        }

        public static void UInt32ToBytes(ref byte[] buffer, UInt32 element, int position)
        {
            var bytes = BitConverter.GetBytes(element);
            ToBuffer(bytes, ref buffer, position);
        }

        /// <summary>
        /// Writes eight bytes, most significant first, starting at position; CreditStruct and
        /// RegisterStruct build their records this way.
        /// </summary>
        public static void UInt64ToBytes(ref byte[] buffer, UInt64 element, int position)
        {
            var bytes = BitConverter.GetBytes(element);
            ToBuffer(bytes, ref buffer, position);
        }

        public static void UInt16ToBytes(ref byte[] buffer, UInt16 element, int position)
        {
            var bytes = BitConverter.GetBytes(element);
            ToBuffer(bytes, ref buffer, position);
        }

        /// <summary>
        /// Non-ASCII characters take more than one byte each, so the result can be longer than
        /// text.Length.
        /// </summary>
        public static byte[] StringToByteArray(string text)
        {
            var encoding = new UTF8Encoding();
            return encoding.GetBytes(text);
        }

        /// <summary>
        /// Big-endian read: bytes {0x01, 0x02} at position give 258.
        /// </summary>
        public static UInt16 ArrayToUInt16(byte[] buffer, int position)
        {
            return BitConverter.ToUInt16(GetIntegerBytes(buffer, position, 2), 0);
        }

        public static UInt32 ArrayToUInt32(byte[] buffer, int position)
        {
            return BitConverter.ToUInt32(GetIntegerBytes(buffer, position, 4), 0);
        }

        /// <summary>
        /// Reads eight bytes as a big-endian signed value; the ordering is the reverse of
        /// UInt64ToBytes.
        /// </summary>
        public static Int64 ArrayToInt64(byte[] buffer, int position)
        {
            return BitConverter.ToInt64(GetIntegerBytes(buffer, position, 8), 0);
        }

        #region - Private methods -

        /// <summary>Copy data from an array</summary>
        /// <param name="buffer">Byte array to extract</param>
        /// <param name="position">Start position</param>
        /// <param name="size">Bytes length</param>
        /// <returns>The data in host byte order</returns>
        private static byte[] GetIntegerBytes(byte[] buffer, int position, int size)
        {
            //Get Integer bytes
            var copyBuffer = ArraySubRange(buffer, position, size);

            //Convert from Big-Endian
            if (BitConverter.IsLittleEndian)
                Array.Reverse(copyBuffer);

            // Returns a new array, so the caller's buffer is never reordered in place.
            return copyBuffer;
        }

        /// <summary>
        /// Copies the range without reversing; used for byte strings, where order must be kept.
        /// </summary>
        private static byte[] GetIntBytes(byte[] buffer, int position, int size)
        {
            //Get Integer bytes
            return ArraySubRange(buffer, position, size);
        }

        /// <summary>
        /// Copies the first four bytes after reordering into the low half of an eight-byte array
        /// and zeroes the rest. A size below four makes Array.Copy throw.
        /// </summary>
        private static byte[] GetIntegerBytesAndConvert4To8Bytes(byte[] buffer, int position, int size)
        {
            var result = new byte[8];
            var intBytes = new byte[4];
            intBytes = GetIntegerBytes(buffer, position, size);
            Array.Copy(intBytes, 0, result, 0, 4);
            for (var i = 4; i < 8; i++)
            {
                result[i] = 0;
            }
            return result;
        }

        /// <summary>Add bytes to buffer</summary>
        /// <param name="bytes">Data to add</param>
        /// <param name="buffer">The buffer</param>
        /// <param name="position">Start position</param>

        private static void ToBuffer(byte[] bytes, ref byte[] buffer, int position)
        {
            //Convert to Big Endian
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);

            //Copy bytes to buffer
            for (var i = 0; i < bytes.GetLength(0); i++)
                buffer[position + i] = bytes[i];
        }

        /// <summary>
        /// Each byte's high nibble is the tens digit and its low nibble the units, and the running
        /// result is multiplied by 100 per byte. Example: {0x12, 0x34} gives 12, then 1234.
        /// </summary>
        public static long BCDToInt(int bcdSize, byte[] data, int startPosition)
        {
            long result = 0;
            for (int i = 0; i < bcdSize; i++)
            {
                result *= 100;
                long value = (data[startPosition + i]/16)*10 + (data[startPosition + i]%16);
                result += value;
            }
            return result;
        }

        /// <summary>
        /// Fills from the last byte backward, two digits per byte. Example: 1234 with bcdSize 3
        /// writes 0x34 at start+2 and 0x12 at start+1 and returns 2; the leading byte is left
        /// untouched. Digits that need more than bcdSize bytes are dropped. Zero or a negative
        /// number writes a single 0 in the last byte and returns 1.
        /// </summary>
        public static int IntToBCD(long number, int bcdSize, ref byte[] buffer, int startPosition)
        {
            int numOfValidBytes = 0;

            for (int i = 0; number > 0 && i < bcdSize; i++)
            {
                var value = (byte) (number%100);
                number /= 100;
                buffer[startPosition + bcdSize - i - 1] = (byte) ((value/10)*16 + value%10);
                ++numOfValidBytes;
            }

            if (numOfValidBytes == 0)
            {
                numOfValidBytes = 1;
                buffer[startPosition + bcdSize - 1] = 0;
            }

            return numOfValidBytes;
        }

        #endregion

        #endregion

        #region Misc Methods

        /// <summary>
        /// Always returns a new array; Array.Copy throws if the range runs past the source.
        /// </summary>
        public static T[] ArraySubRange<T>(T[] sourceArray, int startPosition, int length)
        {
            var copyArray = new T[length];
            Array.Copy(sourceArray, startPosition, copyArray, 0, length);
            return copyArray;
        }

        /// <summary>
        /// Only the first length elements are compared; if either array is shorter than length, the
        /// result is false.
        /// </summary>
        public static bool AreArraysEqual<T>(T[] array1, T[] array2, int length)
        {
            if (array1.Length < length || array2.Length < length)
                return false;

            for (int i = 0; i < length; ++i)
            {
                if (!array1[i].Equals(array2[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Decodes the range as UTF-8 in its stored order, with no byte reversal.
        /// </summary>
        public static string ArrayToString(byte[] buffer, int position, int length)
        {
            return Encoding.UTF8.GetString(GetIntBytes(buffer, position, length));
        }

        public static UInt64 ArrayToUInt64(byte[] buffer, int position)
        {
            return BitConverter.ToUInt64(GetIntegerBytes(buffer, position, 8), 0);
        }

        #endregion

        #region GetDataFromByteArray

        /// <summary>
        /// Each byte becomes one char of the same code value; the loop also stops at the end of the
        /// array, so an overlong length is cut off, and a start past the end gives an empty string.
        /// </summary>
        public static string GetStringFromByteArray(byte[] sourceArray, uint startPosition, int length)
        {
            var resultString = string.Empty;
            int i;
            for (i = (int) startPosition;
                (i < startPosition + length) && (i < sourceArray.Length);
                i++)
                resultString += (char) sourceArray[i];

            return resultString;
        }

        #endregion
    }
}
