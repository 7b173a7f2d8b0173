using System;

namespace Crypto
{
    /// <summary>
    /// XTEA block cipher (64-bit blocks, 128-bit key, 32 cycles); every 32-bit word is read and
    /// written little-endian, as the fan board's controller reads them.
    /// </summary>
    public class XTEA
    {
        private const uint Delta = 0x9E3779B9;
        private const int Cycles = 32;

        /// <summary>
        /// Encrypts the first 48 bytes of data as six 8-byte blocks, one after another.
        /// </summary>
        public byte[] xtea_encrypt_48(byte[] data, byte[] key)
        {
            var k = new uint[4];
            for (int i = 0; i < 4; i++)
                k[i] = BitConverter.ToUInt32(key, i * 4);

            var result = new byte[48];
            for (int block = 0; block < 48; block += 8)
            {
                uint v0 = BitConverter.ToUInt32(data, block);
                uint v1 = BitConverter.ToUInt32(data, block + 4);
                uint sum = 0;
                for (int i = 0; i < Cycles; i++)
                {
                    v0 += (((v1 << 4) ^ (v1 >> 5)) + v1) ^ (sum + k[sum & 3]);
                    sum += Delta;
                    v1 += (((v0 << 4) ^ (v0 >> 5)) + v0) ^ (sum + k[(sum >> 11) & 3]);
                }
                Buffer.BlockCopy(BitConverter.GetBytes(v0), 0, result, block, 4);
                Buffer.BlockCopy(BitConverter.GetBytes(v1), 0, result, block + 4, 4);
            }
            return result;
        }
    }
}
