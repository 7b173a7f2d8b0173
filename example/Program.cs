using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using PelroTra;

namespace PelroTra.Example
{
    /// <summary>
    /// Does the host's part: calls the plug-in's stages in the host's order on one content.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: PelroTra.Example.exe <dll folder> <game exe path> <track file> [--port N] [--ip A.B.C.D]");
                return 1;
            }
            string port = "7408", ip = "127.0.0.1";
            // Options are read in pairs after the three positional arguments; a trailing option
            // without a value is ignored, and an unknown option skips the word after it.
            for (int i = 3; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                    port = args[i + 1];
                else if (args[i] == "--ip")
                    ip = args[i + 1];
            }
            // The track file holds the host's ints: 7 a record (time in ms, then X Y Z U V W as 0..255).
            int[] track = File.ReadAllText(args[2])
                .Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(int.Parse).ToArray();

            // GetInfo is asked before Init, so it must answer without any plug-in state.
            Console.WriteLine("GetInfo: [" + string.Join(",", Pelrotra_Controler.Pelrotra_GetInfo(null)) + "]");

            string empty = "";
            string init = new XElement("Init", new XAttribute("port", port), new XAttribute("dllPath", Path.GetFullPath(args[0]))).ToString();
            string configs = new XElement("Configs", new XAttribute("IP", ip)).ToString();
            Console.WriteLine("Init: [" + string.Join(",", Pelrotra_Controler.Pelrotra_Init(ref init, ref empty, ref empty, ref empty, ref configs, null)) + "]");

            string ready = new XElement("Ready", new XAttribute("gamePath", Path.GetFullPath(args[1]))).ToString();
            Pelrotra_Controler.Pelrotra_Ready(ref ready, ref empty, ref empty, ref empty, track);
            Pelrotra_Controler.Pelrotra_Start(null);
            Pelrotra_Controler.Pelrotra_Play(null);

            // Sleeps until the last record's time plus 2 s so the run ends before Stop, e.g. 1500
            // ms gives 3500 ms; the track needs at least one record.
            Thread.Sleep(track[track.Length - 7] + 2000);
            Pelrotra_Controler.Pelrotra_Stop(null);
            Pelrotra_Controler.Pelrotra_Reset(null);
            Console.WriteLine("Close: [" + string.Join(",", Pelrotra_Controler.Pelrotra_Close(null)) + "]");
            return 0;
        }
    }
}
