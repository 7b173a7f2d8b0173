// Stand-in for MDBOX_Sdk.dll, the platform SDK whose server commands the seat's controllers over
// the network. It commands no seat: each call prints one line naming itself and its values, so a
// run shows what reached the seat.
using System;
using System.Globalization;

namespace PelroTra
{
    public class Pelrotra_Setter
    {
        public static bool Start(int port)
        {
            Console.WriteLine("MDBOX_Sdk Start port={0}", port);
            return true;
        }

        public static void Stop()
        {
            Console.WriteLine("MDBOX_Sdk Stop");
        }

        public Pelrotra_Setter(byte type, string config, byte[] ips)
        {
            Console.WriteLine("MDBOX_Sdk Pelrotra_Setter type={0} config={1} ips={2}", type, config, string.Join(".", ips));
        }

        public bool Pos_Abs(uint time, double x, double y, double z, double u, double v, double w)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "MDBOX_Sdk Pos_Abs {0} {1:F3} {2:F3} {3:F3} {4:F3} {5:F3} {6:F3}", time, x, y, z, u, v, w));
            return true;
        }

        public bool Reset()
        {
            Console.WriteLine("MDBOX_Sdk Reset");
            return true;
        }

        public bool PosLowest()
        {
            Console.WriteLine("MDBOX_Sdk PosLowest");
            return true;
        }
    }
}
