using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PelroTraClient.Models.Systems.WinApis.Handle
{
    /// <summary>
    /// Presses keys for the foreground program through the Windows keyboard input API.
    /// </summary>
    public static class KeyHandle
    {
        private const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);

        /// <summary>
        /// Key down, then key up.
        /// </summary>
        public static void Press(Keys key)
        {
            keybd_event((byte)key, 0, 0, UIntPtr.Zero);
            keybd_event((byte)key, 0, KEYEVENTF_KEYUP, UIntPtr.Zero);
        }
    }
}
