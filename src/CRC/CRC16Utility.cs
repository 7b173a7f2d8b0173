namespace CRC
{
    /// <summary>
    /// CRC-16/MODBUS: reflected polynomial 0xA001, initial value 0xFFFF.
    /// </summary>
    public class CRC16Utility
    {
        /// <summary>
        /// Returns the CRC of the first length bytes, low byte first.
        /// </summary>
        public byte[] GetCrc16Value(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 1) != 0)
                        crc = (ushort)((crc >> 1) ^ 0xA001);
                    else
                        crc >>= 1;
                }
            }
            return new[] { (byte)crc, (byte)(crc >> 8) };
        }
    }
}
