using System;
using HidSharp;

namespace USB
{
    /// <summary>
    /// A USB HID board found by its vendor and product ids; each write is one 64-byte output report.
    /// </summary>
    public class USBDevice
    {
        private readonly int _vendorId;
        private readonly int _productId;
        private HidStream _stream;

        public USBDevice(int vendorId, int productId)
        {
            _vendorId = vendorId;
            _productId = productId;
        }

        public bool IsOpen
        {
            get { return _stream != null; }
        }

        /// <summary>
        /// Leaves IsOpen false when no such device is found or it cannot be opened.
        /// </summary>
        public void Open()
        {
            var device = DeviceList.Local.GetHidDeviceOrNull(_vendorId, _productId);
            HidStream stream;
            if (device != null && device.TryOpen(out stream))
                _stream = stream;
        }

        /// <summary>
        /// Sends the packet as one output report, with report id 0 in front.
        /// </summary>
        public void Write(byte[] data)
        {
            var report = new byte[data.Length + 1];
            Buffer.BlockCopy(data, 0, report, 1, data.Length);
            _stream.Write(report);
        }

        public void Close()
        {
            if (_stream != null)
                _stream.Close();
            _stream = null;
        }
    }
}
