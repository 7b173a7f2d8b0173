/*
 * Converts values to and from the int arrays the lifecycle calls exchange with the host. Scalars
 * become one int (a long becomes two), floating values are scaled by a power of ten and truncated,
 * and strings are packed four ASCII bytes per int, big-endian. Pelrotra_ToString and
 * Pelrotra_ToAll unpack such arrays, and ResultAll joins several results into one array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PelroTra
{
    public static class Pelrotra_Helper
    {
        /// <summary>
        /// true becomes { 1 }, false becomes { 0 }.
        /// </summary>
        public static int[] Pelrotra_ConvertResult(this bool data)
        {
            return new[] { data ? 1 : 0 };
        }

        public static int[] Pelrotra_ConvertResult(this byte data)
        {
            return new int[] { data };
        }

        public static int[] Pelrotra_ConvertResult(this short data)
        {
            return new int[] { data };
        }

        public static int[] Pelrotra_ConvertResult(this int data)
        {
            return new[] { data };
        }

        public static int[] Pelrotra_ConvertResult(this long data)
        {
            // High half first, then low half; 0x100000002 gives { 1, 2 }.
            return new[] { (int)(data >> 32), (int)data };
        }

        /// <summary>
        /// Scales by 10 to the power given and truncates toward zero: 1.237f with power 2 gives
        /// 123. p stays within int only for a power up to 9.
        /// </summary>
        public static int[] Pelrotra_ConvertResult(this float data, byte power)
        {
            var p = 1;
            for (byte i = 0; i < power; i++)
            {
                p *= 10;
            }
            return new[] { (int)(data * p) };
        }

        public static int[] Pelrotra_ConvertResult(this double data, byte power)
        {
            var p = 1;
            for (byte i = 0; i < power; i++)
            {
                p *= 10;
            }
            return new[] { (int)(data * p) };
        }

        /// <summary>
        /// Packs up to lenght characters, four per int, the first character in the top byte. A null
        /// string or a length of 0 gives null, and an empty string gives { 0 }. For example,
        /// "ABCDE" with length 8 gives two ints, the second holding 'E' in its top byte and zeros
        /// below.
        /// </summary>
        public static int[] Pelrotra_ConvertResult(this string data, int lenght)
        {
            if (data == null || lenght == 0)
                return null;
            int len = data.Length < lenght ? data.Length : lenght;
            byte[] buffer = System.Text.Encoding.ASCII.GetBytes(data.Substring(0, len));
            var count = len / 4;
            if (count == 0)
            {
                int value = 0;
                for (int i = 0; i < len; i++)
                {
                    // Partial groups are left-aligned, so the zero low bytes are what
                    // Pelrotra_ToString trims when it reads the value back.
                    value += buffer[i] << ((3 - i) * 8);
                }
                return new[] { value };
            }
            int[] result;
            int remainder = len % 4;
            if (remainder == 0)
            {
                result = new int[count];
                for (int i = 0; i < len; i += 4)
                {
                    result[i / 4] = (buffer[i] << 24) + (buffer[i + 1] << 16) + (buffer[i + 2] << 8) + (buffer[i + 3]);
                }
            }
            else
            {
                result = new int[count + 1];
                var fullLength = count * 4;
                for (int i = 0; i < fullLength; i += 4)
                {
                    result[i / 4] = (buffer[i] << 24) + (buffer[i + 1] << 16) + (buffer[i + 2] << 8) + (buffer[i + 3]);
                }
                int value = 0;
                for (int i = 0; i < remainder; i++)
                {
                    value += buffer[fullLength + i] << ((3 - i) * 8);
                }
                result[count] = value;
            }

            return result;
        }

        /// <summary>
        /// Each byte is widened to an int; null stays null.
        /// </summary>
        public static int[] Pelrotra_ConvertResult(this byte[] data)
        {
            if (data == null)
                return null;
            int count = data.Length;
            int[] result = new int[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = data[i];
            }
            return result;
        }

        public static int[] Pelrotra_ConvertResult(this short[] data)
        {
            if (data == null)
                return null;
            int count = data.Length;
            int[] result = new int[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = data[i];
            }
            return result;
        }

        public static int[] Pelrotra_ConvertResult(this float[] data, byte power)
        {
            if (data == null)
                return null;
            int count = data.Length;
            int[] result = new int[count];
            int p = 1;
            for (byte i = 0; i < power; i++)
            {
                p *= 10;
            }
            for (int i = 0; i < count; i++)
            {
                result[i] = (int)(data[i] * p);
            }
            return result;
        }

        public static int[] Pelrotra_ConvertResult(this double[] data, byte power)
        {
            if (data == null)
                return null;
            int count = data.Length;
            int[] result = new int[count];
            int p = 1;
            for (byte i = 0; i < power; i++)
            {
                p *= 10;
            }
            for (int i = 0; i < count; i++)
            {
                result[i] = (int)(data[i] * p);
            }
            return result;
        }

        /// <summary>
        /// Reverses the string packing: count ints from startIndex are split into four bytes each,
        /// high byte first, decoded as ASCII, and trailing zero characters are trimmed.
        /// </summary>
        public static string Pelrotra_ToString(this int[] data, int startIndex, int count)
        {
            byte[] buffer = new byte[count * 4];
            for (int i = 0, value; i < count; i++)
            {
                value = data[i + startIndex];
                buffer[i * 4] = (byte)(value >> 24);
                buffer[i * 4 + 1] = (byte)(value >> 16);
                buffer[i * 4 + 2] = (byte)(value >> 8);
                buffer[i * 4 + 3] = (byte)(value);
            }
            return System.Text.Encoding.ASCII.GetString(buffer).TrimEnd(new char[1]);
        }

        /// <summary>
        /// Copies every int from startIndex to the end; a startIndex equal to the length gives an
        /// empty array.
        /// </summary>
        public static int[] Pelrotra_ToInts(this int[] data, int startIndex)
        {
            var count = data.Length - startIndex;
            int[] result = new int[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = data[startIndex + i];
            }
            return result;
        }

        /// <summary>
        /// Type 0 reads an int, two 64-int strings and a final int at index 129, so it needs at
        /// least 130 ints. Type 1 reads a 64-int string and, when more ints follow, the rest as an
        /// array; otherwise res[1] stays null. Any other type gives null.
        /// </summary>
        public static object[] Pelrotra_ToAll(this int[] data, byte type)
        {
            switch (type)
            {
                case 0:
                    return new object[] { data[0], Pelrotra_ToString(data, 1, 64), Pelrotra_ToString(data, 1 + 64, 64), data[1 + 64 + 64] };
                case 1:
                    var res = new object[2];
                    res[0] = Pelrotra_ToString(data, 0, 64);
                    if (data.Length > 64)
                    {
                        res[1] = Pelrotra_ToInts(data, 64);
                    }
                    return res;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Concatenates the arrays in order, e.g. { 4 } and { 1, 2 } give { 4, 1, 2 }; a null
        /// params array gives null, while a null element makes AddRange throw.
        /// </summary>
        public static int[] ResultAll(params int[][] results)
        {
            if (results == null)
            {
                return null;
            }
            List<int> all = new List<int>();
            foreach (var value in results)
            {
                all.AddRange(value);
            }

            return all.ToArray();
        }
    }
}
