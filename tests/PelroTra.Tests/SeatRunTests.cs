using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace PelroTra.Tests
{
    /// <summary>
    /// Init waits 16 s and its state is static, so it runs once for every test here, on the
    /// stand-ins built by stubs/build.sh; the console output shows what reached them.
    /// </summary>
    public class SeatFixture
    {
        private readonly Capture _output = new Capture();

        public SeatFixture()
        {
            Console.SetOut(_output);
            Init(Stubs());
        }

        /// <summary>
        /// Copies the stand-ins, config.txt included, into a new dll folder.
        /// </summary>
        internal static string Stubs()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries to the folder holding stubs/bin.
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "stubs", "bin", "MDBOX_Sdk.dll")))
                dir = dir.Parent;
            if (dir == null)
                throw new InvalidOperationException("stubs/bin not found: run bash stubs/build.sh first");
            var dllPath = NewFolder();
            // Overwrite is not needed: the folder from NewFolder is always new.
            foreach (var file in Directory.GetFiles(Path.Combine(dir.FullName, "stubs", "bin")))
                File.Copy(file, Path.Combine(dllPath, Path.GetFileName(file)));
            return dllPath;
        }

        internal static void Init(string dllPath)
        {
            string init = "<Init port=\"7408\" dllPath=\"" + dllPath + "\"/>", empty = "", configs = "<Configs IP=\"127.0.0.1\"/>";
            // Init answers {1} on success.
            Assert.Equal(new[] { 1 }, Pelrotra_Controler.Pelrotra_Init(ref init, ref empty, ref empty, ref empty, ref configs, null));
        }

        internal static string NewFolder()
        {
            // A new GUID per call keeps copies and game folders from colliding; nothing removes
            // them.
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pelrotra-" + Guid.NewGuid())).FullName;
        }

        /// <summary>
        /// Readies a game folder holding Effects.hex (fan on at 0 s, off at 1 s), audio.mp3 and, where
        /// given, velbedex.cfg; returns the output position after Ready.
        /// </summary>
        internal int Ready(string cfg, params int[] track)
        {
            var game = NewFolder();
            File.WriteAllLines(Path.Combine(game, "Effects.hex"), new[] { "0", "00:00 1", "00:01 0" });
            File.WriteAllText(Path.Combine(game, "audio.mp3"), "");
            if (cfg != null)
                File.WriteAllText(Path.Combine(game, "velbedex.cfg"), cfg);
            string ready = "<Ready gamePath=\"" + Path.Combine(game, "game.exe") + "\"/>", empty = "";
            Pelrotra_Controler.Pelrotra_Ready(ref ready, ref empty, ref empty, ref empty, track);
            // Callers pass this offset to WaitFor so lines from earlier runs on the shared output
            // never match.
            return Output.Length;
        }

        internal string Output
        {
            get { return _output.Text; }
        }

        /// <summary>
        /// Waits up to 10 s for text to appear after position from; returns the output after from.
        /// </summary>
        internal string WaitFor(string text, int from)
        {
            // 1000 waits of 10 ms give the 10 s cap; the Assert then fails showing the output.
            for (int i = 0; i < 1000 && Output.IndexOf(text, from, StringComparison.Ordinal) < 0; i++)
                Thread.Sleep(10);
            Assert.Contains(text, Output.Substring(from));
            return Output.Substring(from);
        }

        internal static string[] PosAbs(string output)
        {
            // "MDBOX_Sdk Pos_Abs " is 18 characters, so the rest is the time and six values.
            return output.Split('\n').Where(l => l.StartsWith("MDBOX_Sdk Pos_Abs ")).Select(l => l.Substring(18).Trim()).ToArray();
        }

        internal static uint[] Times(string output)
        {
            // The first field is the record's time in ms.
            return PosAbs(output).Select(l => uint.Parse(l.Split(' ')[0])).ToArray();
        }

        private class Capture : TextWriter
        {
            private readonly StringBuilder _text = new StringBuilder();

            public override Encoding Encoding
            {
                get { return Encoding.UTF8; }
            }

            public override void Write(char value)
            {
                // Locked because plug-in threads write while the test reads Text.
                lock (_text) _text.Append(value);
            }

            public override void Write(string value)
            {
                lock (_text) _text.Append(value);
            }

            internal string Text
            {
                get { lock (_text) return _text.ToString(); }
            }
        }
    }

    public class SeatRunTests : IClassFixture<SeatFixture>
    {
        private const string PosLowest = "MDBOX_Sdk PosLowest";
        private readonly SeatFixture _seat;

        public SeatRunTests(SeatFixture seat)
        {
            _seat = seat;
        }

        [Fact]
        public void RunSendsEveryRecordSwitchesTheFanPlaysAudioAndLowersTheSeatThenResetAndClose()
        {
            var track = new[]
            {
                0, 0, 51, 102, 128, 204, 255,
                500, 255, 204, 128, 102, 51, 0,
                1000, 10, 20, 30, 40, 50, 60,
                1500, 128, 128, 128, 128, 128, 128,
            };
            // audioDelay 1.5 is checked below as playback "from 1.500 s".
            int from = _seat.Ready("<Config actionDelay=\"0\" actionTimeLength=\"0\" isUseStart=\"true\" audioDelay=\"1.5\"/>", track);
            Pelrotra_Controler.Pelrotra_Start(null);
            var run = _seat.WaitFor(PosLowest, from);

            var expected = new List<string>();
            for (int i = 0; i < track.Length; i += 7)
                expected.Add(track[i] + string.Concat(track.Skip(i + 1).Take(6).Select(v => " " + (v / 255.0).ToString("F3", System.Globalization.CultureInfo.InvariantCulture))));
            Assert.Equal(expected, SeatFixture.PosAbs(run));
            Assert.Contains("from 1.500 s", run);
            int windOn = run.IndexOf("Wind On", StringComparison.Ordinal);
            int windOff = run.IndexOf("Wind Off", StringComparison.Ordinal);
            // Asserts that Wind On was found and comes before Wind Off.
            Assert.InRange(windOn, 0, windOff);
            Assert.True(windOff < run.IndexOf("Pos_Abs 1500", StringComparison.Ordinal));
            // The seat is lowered only after the last position.
            Assert.True(run.LastIndexOf("Pos_Abs", StringComparison.Ordinal) < run.LastIndexOf(PosLowest, StringComparison.Ordinal));

            from = _seat.Output.Length;
            Pelrotra_Controler.Pelrotra_Reset(null);
            Assert.Contains("MDBOX_Sdk Reset", _seat.Output.Substring(from));

            from = _seat.Output.Length;
            Assert.Equal(new[] { 1 }, Pelrotra_Controler.Pelrotra_Close(null));
            var close = _seat.Output.Substring(from);
            // Close resets and stops the seat even right after a Reset.
            Assert.Contains("MDBOX_Sdk Reset", close);
            Assert.Contains("MDBOX_Sdk Stop", close);
        }

        [Fact]
        public void RunFollowsTheCfgAndStop()
        {
            int[] track = { 0, 1, 1, 1, 1, 1, 1, 400, 2, 2, 2, 2, 2, 2, 800, 3, 3, 3, 3, 3, 3, 1200, 4, 4, 4, 4, 4, 4 };

            // isUseStart false: motion waits for Play.
            int from = _seat.Ready("<Config actionDelay=\"0\" actionTimeLength=\"0\" isUseStart=\"false\"/>", track);
            Pelrotra_Controler.Pelrotra_Start(null);
            // 300 ms without positions shows that Start alone does not move the seat.
            Thread.Sleep(300);
            Assert.Empty(SeatFixture.PosAbs(_seat.Output.Substring(from)));
            Pelrotra_Controler.Pelrotra_Play(null);
            Assert.Equal(new uint[] { 0, 400, 800, 1200 }, SeatFixture.Times(_seat.WaitFor(PosLowest, from)));

            // A negative actionDelay starts at the first record at or past it, shifted to now.
            from = _seat.Ready("<Config actionDelay=\"-0.3\" actionTimeLength=\"0\" isUseStart=\"true\"/>", track);
            Pelrotra_Controler.Pelrotra_Start(null);
            // With -0.3 s the first record at or past 300 ms is 400, so 0 is skipped.
            Assert.Equal(new uint[] { 400, 800, 1200 }, SeatFixture.Times(_seat.WaitFor(PosLowest, from)));

            // actionTimeLength ends the run early.
            from = _seat.Ready("<Config actionDelay=\"0\" actionTimeLength=\"0.6\" isUseStart=\"true\"/>", track);
            Pelrotra_Controler.Pelrotra_Start(null);
            // 0.6 s covers the records at 0 and 400; 800 lies past it.
            Assert.Equal(new uint[] { 0, 400 }, SeatFixture.Times(_seat.WaitFor(PosLowest, from)));

            // Pelrotra_Stop ends a run and stops the audio.
            from = _seat.Ready(null, 0, 1, 1, 1, 1, 1, 1, 400, 2, 2, 2, 2, 2, 2, 20000, 3, 3, 3, 3, 3, 3);
            Pelrotra_Controler.Pelrotra_Start(null);
            _seat.WaitFor("Pos_Abs 400", from);
            Pelrotra_Controler.Pelrotra_Stop(null);
            var run = _seat.WaitFor(PosLowest, from);
            Assert.Equal(new uint[] { 0, 400 }, SeatFixture.Times(run));
            Assert.Contains("Bass stop", run);
        }

        [Fact]
        public void ReadyAndRunGetPastNullDataAndAnUnwritableLog()
        {
            // The host may hand Ready no data: the rest of the content is still readied.
            int from = _seat.Output.Length;
            // The second null binds to track itself, giving a null array, not an array holding
            // null.
            _seat.Ready(null, null);
            // Without velbedex.cfg the config falls back to defaults.
            Assert.Contains("ActionDelay=0", _seat.Output.Substring(from));

            // The start log's path cannot be written (here a folder stands in its place).
            const string log = @"D:\StartGame.txt";
            File.Delete(log);
            Directory.CreateDirectory(log);
            try
            {
                from = _seat.Ready(null, 0, 1, 1, 1, 1, 1, 1, 300, 2, 2, 2, 2, 2, 2);
                Pelrotra_Controler.Pelrotra_Start(null);
                Assert.Equal(new uint[] { 0, 300 }, SeatFixture.Times(_seat.WaitFor(PosLowest, from)));
            }
            finally
            {
                // Removes the folder so later runs can write the log.
                Directory.Delete(log);
            }
        }

        [Fact]
        public void WithoutConfigTxtResetAndCloseTouchNoSeat()
        {
            // The plug-in's state is static, so Init without config.txt runs in a domain of its own.
            var domain = AppDomain.CreateDomain("no-config", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.DoCallBack(InitResetAndCloseWithoutConfigTxt);
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void InitResetAndCloseWithoutConfigTxt()
        {
            var dllPath = SeatFixture.Stubs();
            File.Delete(Path.Combine(dllPath, "config.txt"));
            SeatFixture.Init(dllPath);
            // Without a seat configured, Reset answers null.
            Assert.Null(Pelrotra_Controler.Pelrotra_Reset(null));
            Assert.Equal(new[] { 1 }, Pelrotra_Controler.Pelrotra_Close(null));
        }
    }
}
