using System;
using System.Text;
using Xunit;

namespace PelroTra.Tests
{
    public class FanPacketTests
    {
        [Fact]
        public void XteaEncryptsThePublishedTestVector()
        {
            var cipher = new Crypto.XTEA().xtea_encrypt_48(new byte[48], new byte[16]);
            Assert.Equal(0xDEE9D4D8u, BitConverter.ToUInt32(cipher, 0));
            Assert.Equal(0xF7131ED9u, BitConverter.ToUInt32(cipher, 4));
            // Bytes 40..43 equal bytes 0..3: equal input blocks encrypt alike, with no chaining.
            Assert.Equal(0xDEE9D4D8u, BitConverter.ToUInt32(cipher, 40));
        }

        [Fact]
        public void Crc16GivesTheModbusCheckValueLowByteFirst()
        {
            var data = Encoding.ASCII.GetBytes("123456789?");
            // Length 9 leaves the trailing '?' out of the sum.
            Assert.Equal(new byte[] { 0x37, 0x4B }, new CRC.CRC16Utility().GetCrc16Value(data, 9));
        }
    }
}
