/*
 * Drives a motion seat and a wind effect through the host's lifecycle calls: Init, Ready, Start or
 * Play, Stop, Reset and Close. Init enables control only when config.txt sits in the dllPath
 * folder; it then opens the USB board, creates the seat setter, resets it and lowers it. Ready
 * rebuilds the motion track from the host's int array, the wind cues from Effects.hex and the
 * timing from velbedex.cfg, all in the game folder, and prepares audio.mp3. Start or Play then
 * runs StartGame on a thread-pool thread, which polls a stopwatch, sends each due record to the
 * setter and each due wind cue over USB, and ends on the last record, the time limit or a Stop
 * call. All state is static and shared between the host's calls and that thread, notably through
 * _isStop and the one-shot start flag.
 */
using Crypto; 
using System; 
using System.Collections.Generic; 
using System.IO; 
using System.Security.Cryptography; 
using System.Xml; 
using System.Diagnostics; 
using System.Threading.Tasks; using System.Windows.Forms;
using PelroTraClient.Models.Systems.WinApis.Handle;

namespace PelroTra
{
    public static class Pelrotra_Controler
    {
        /// <summary>
        /// Reported to the host by Pelrotra_GetInfo as a one-element result.
        /// </summary>
        private const int EquipmentId = 4;  
        /// <summary>
        /// Set by Init from the dllPath attribute; config.txt is looked for in this folder.
        /// </summary>
        internal static string DllPath;
        /// <summary>
        /// Motion track, rebuilt by each Ready call and read in order by StartGame.
        /// </summary>
        private static readonly List<Pelrotra_Data> DataList = new List<Pelrotra_Data>();

        /// <summary>
        /// Created only when Init finds control enabled, so it stays null otherwise; Reset checks
        /// for that.
        /// </summary>
        private static Pelrotra_Setter _mySetter;

        /// <summary>
        /// Index of the record that follows _currData, the record waiting for its time to come.
        /// </summary>
        private static int _index;
        private static Pelrotra_Data _currData;

        /// <summary>
        /// Times playback in milliseconds from the moment StartGame starts the audio.
        /// </summary>
        private static readonly Stopwatch Sw = new Stopwatch();

        /// <summary>
        /// Fills the random bytes of each wind frame.
        /// </summary>
        private static RNGCryptoServiceProvider _csp = null;
        private static USB.USBDevice _usb = null;
        /// <summary>
        /// Encrypts each 48-byte payload in UsbWrite with _xteaKey, which Init sets once.
        /// </summary>
        private static XTEA _xtea      = null;
        private static CRC.CRC16Utility _crc = new CRC.CRC16Utility();
        private static readonly byte[] _usbData = new byte[64];
        private static byte[] _xteaKey;

        private static bool _canControl = false;  // 是否可控制动作设备
        /// <summary>
        /// Milliseconds, read from the cfg in seconds; a positive value waits before playback, a
        /// negative value skips the start of the track.
        /// </summary>
        private static int _actionDelay = 0;
        /// <summary>
        /// Milliseconds of playback after which StartGame stops; 0 means no limit.
        /// </summary>
        private static int _actionTimeLength = 0;
        /// <summary>
        /// Chooses whether Pelrotra_Start or Pelrotra_Play launches StartGame.
        /// </summary>
        private static bool _isUseStart = false;
        /// <summary>
        /// Passed as read from the cfg to AudioHandler.Ready.
        /// </summary>
        private static double _audioDelay = 0;
        private static bool _canAudio = false;


        // 风效---------------
        private static readonly List<SixChair_Sdk.WindData> _windDataList = new List<SixChair_Sdk.WindData>();
        /// <summary>
        /// Next wind cue waiting for its time; null means no cue is left.
        /// </summary>
        private static SixChair_Sdk.WindData _currWindData = null;
        /// <summary>
        /// Index of the cue after _currWindData; it starts at 1 because cue 0 becomes current
        /// first.
        /// </summary>
        private static int _indexWindData = 0;
        /// <summary>
        /// Milliseconds subtracted from every cue time, taken from the first line of Effects.hex.
        /// </summary>
        private static int _delayTimeWind = 0;
        // 风效---------------



        private static bool _isFirstStartAction = true;

        /// <summary>
        /// Returned as-is by Pelrotra_UpdateOutput and never filled here, so the host always
        /// receives an empty dictionary.
        /// </summary>
        private static readonly Dictionary<ushort, string> _outputData = new Dictionary<ushort, string>();
        /// <summary>
        /// Ends the playback loop; set by Pelrotra_Stop and by the loop itself, cleared by
        /// Pelrotra_Ready.
        /// </summary>
        private static bool _isStop = false;
        /// <summary>
        /// Time of the first played record when a negative delay skips ahead; subtracted from every
        /// record time so that record plays at 0.
        /// </summary>
        private static uint _realDelay = 0;

        private static readonly long min = long.MaxValue;
        private static readonly long max = 0;
        //  获取应用程序信息    
        //   可以为null 
        //  @return                          错误码
        //                                     - 0x00000000:   成功
        //                                     - other:        失败
        //  @data[out]                       所有相关信息
        //                                     - data[1]:数据的长度(不能为0)
        //                                     - data[0]:数据内容
        public static int[] Pelrotra_GetInfo(int[] data)
        {
            // ResultAll of a single array returns it flattened, so the host gets { 4 }; the data
            // argument is not read.
            return Pelrotra_Helper.ResultAll(Pelrotra_Helper.Pelrotra_ConvertResult(EquipmentId));
        }

        /// <summary>
        /// Set by Ready; its folder holds Effects.hex, velbedex.cfg and audio.mp3.
        /// </summary>
        private static string gamePath;

        private static void PrintLog(string msg)
        {
            // The path is relative, so the file lands in the process's current working directory.
            File.AppendAllLines("wave_log.txt", new string[] { msg });
        }


        //  动捕、电机初始化
        //  @return                          错误码
        //                                     - 0x00000000:   成功
        //                                     - other:        失败
        //      data[0]
        //      - "0000": 成功
        //      - "FFFF": 失败
        //  @argument：                      应用场景约定初始化参数
        //  @equipmentArgument：             设备场景约定初始化参数
        //  @config:                         应用程序使用的配置
        //  @equipmentConfig:                动捕、电机设备配置
        //  @customConfig：                  其他定制输入
        //  @data[in]                        初始化数据
        public static int[] Pelrotra_Init(ref string argument, ref string equipmentArgument, ref string config, ref string equipmentConfig,
            ref string customConfig, int[] data)
        {
            Console.WriteLine("argument：" + argument);
            Console.WriteLine("equipmentArgument：" + equipmentArgument);
            Console.WriteLine("config：" + config);
            Console.WriteLine("equipmentConfig：" + equipmentConfig);
            Console.WriteLine("customConfig：" + customConfig);
            // argument must be XML with an Init root carrying port and dllPath; a missing
            // attribute or a non-numeric port throws out of Init, since nothing here catches it.
            var doc = new XmlDocument();
            doc.LoadXml(argument);
            var init = doc.SelectSingleNode("Init");
            int port = int.Parse(init.Attributes["port"].Value);
            DllPath = init.Attributes["dllPath"].Value;

            // Audio is initialised whether or not the seat can be controlled.
            AudioHandler.Init();

            
            string filepath = Path.Combine(DllPath, "config.txt");
            // Only the presence of config.txt matters; its contents are not read.
            _canControl = File.Exists(filepath);
            Console.WriteLine(string.Format("是否能控制设备：{0}", _canControl));
            if (_canControl)
            { 
                // A USB failure is logged and Init carries on to the setter; if UsbInit throws,
                // _csp and _xtea stay null, and the wind methods swallow the resulting exceptions.
                try
                {
                    UsbInit();
                    if (_csp == null)
                        _csp = new RNGCryptoServiceProvider();
                    if (_xtea == null)
                        _xtea = new XTEA();
                    _xteaKey = new byte[]
                    {
                        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
                    };
                }
                catch (Exception ex)
                {
                    Console.WriteLine(string.Format("USB初始化失败：{0}", ex));
                } 
                XmlDocument customDoc = new XmlDocument();
                // customConfig must be XML with a Configs root and an IP attribute; only the first
                // two dotted parts are kept, each parsed as a byte, so a part above 255 or an IP
                // with fewer than two parts throws.
                customDoc.LoadXml(customConfig);
                var ips = customDoc.SelectSingleNode("Configs").Attributes["IP"].Value.Split('.');
                var ipBytes = new byte[2] { byte.Parse(ips[0]), byte.Parse(ips[1]) };
                Console.WriteLine("ips : " + BitConverter.ToString(ipBytes));
                // Pelrotra_Setter.Start runs with the port before any setter exists, and the
                // setter is built one second later.
                Pelrotra_Setter.Start(port);
                Console.WriteLine("MDBOX Start");
                System.Threading.Thread.Sleep(1000);
                _mySetter = new Pelrotra_Setter(0, ref config, ipBytes);
                Console.WriteLine("MDBOX Setting");
                _mySetter.Reset();
                Console.WriteLine("MDBOX Reset");

                // With the waits above, Init blocks the host for at least 16 seconds on this path.
                System.Threading.Thread.Sleep(15000); 

                _mySetter.PosLowest();
                Console.WriteLine("MDBOX PosLowest"); 
            } 

            // The same result is returned whether or not control was enabled.
            return new[] { 1 };
        }

        //  动捕、电机设备初始化动作，准备就绪。比如调加速度参数，制作运动轨迹
        //  @config:                       应用程序使用的配置
        //  @equipmentConfig:              动捕、电机设备配置
        //  @data[in]                      数据,非结构化,内部自行定义

        public static int[] Pelrotra_Ready(ref string argument, ref string equipmentArgument, ref string contentArgument, ref string contentConfig, int[] data)
        {
            // Both flags are re-armed before the control check, so they reset even when the seat
            // cannot be controlled.
            _isStop = false;
            _isFirstStartAction = true;
            // A machine without a D drive, or where the file cannot be written, only loses this line.
            try { File.AppendAllLines(@"D:\StartGame.txt", new string[] { DateTime.Now.ToString("HH:mm:ss.fff") + " Start Game" }); }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { }

            // Without control nothing below runs, so the track, wind cues and timing keep their
            // previous values.
            if (!_canControl)
                return null;

            // Any running audio is stopped and the seat lowered before a new track is loaded.
            AudioHandler.Stop();
            _mySetter.PosLowest();

            Console.WriteLine("argument：" + argument);
            Console.WriteLine("equipmentArgument：" + equipmentArgument);
            Console.WriteLine("contentArgument：" + contentArgument);
            Console.WriteLine("contentConfig：" + contentConfig);
            var doc = new XmlDocument();
            // argument must be XML with a Ready root carrying gamePath; a missing attribute
            // throws.
            doc.LoadXml(argument);
            var ready = doc.SelectSingleNode("Ready");
            gamePath = ready.Attributes["gamePath"].Value;

            int i;

            if (data == null)
                Console.WriteLine("Data为NULL");
            else
                Console.WriteLine("Data有数据");

            DataList.Clear();
            // The data array is read as records of 7 ints: time, then X, Y, Z, U, V, W, each raw
            // 0..255. For example, 128 becomes about 0.502. Trailing ints that do not make a full
            // record are dropped, and a null array gives an empty track.
            int recordCount = data == null ? 0 : data.Length / 7;
            Console.WriteLine("总共有 {0}条数据  start", recordCount);
            for (i = 0; i < recordCount; i++)
            {
                DataList.Add(new Pelrotra_Data
                {
                    Time = (uint)data[i * 7 + 0],
                    X = data[i * 7 + 1] * 1.0 / 255,
                    Y = data[i * 7 + 2] * 1.0 / 255,
                    Z = data[i * 7 + 3] * 1.0 / 255,
                    U = data[i * 7 + 4] * 1.0 / 255,
                    V = data[i * 7 + 5] * 1.0 / 255,
                    W = data[i * 7 + 6] * 1.0 / 255
                });
            }

            Console.WriteLine("总共有 {0}条数据   end", recordCount);

            // All three per-game files are looked up next to the game executable.
            var dir = Path.GetDirectoryName(gamePath);

            // A malformed line in Effects.hex throws out of Ready from here.
            CalcWindDataList(dir); 
            Console.WriteLine("风效数据初始化完毕");


            // The cfg is XML with a Config root; actionDelay and actionTimeLength are seconds
            // turned into milliseconds, e.g. "1.5" gives 1500 and "-2" gives -2000, truncated
            // toward zero.
            var cfgPath = Path.Combine(dir, "velbedex.cfg");
            if (File.Exists(cfgPath))
            {
                doc = new XmlDocument();

                try
                {
                    doc.Load(cfgPath); 

                    XmlNode configNode = doc.SelectSingleNode("Config");
                    _actionDelay = (int)(double.Parse(configNode.Attributes["actionDelay"].Value) * 1000);
                    _actionTimeLength = (int)(double.Parse(configNode.Attributes["actionTimeLength"].Value) * 1000);

                    // With a cfg present, isUseStart defaults to false, so motion waits for
                    // Pelrotra_Play.
                    var isUseStartAttr = configNode.Attributes["isUseStart"];
                    if (isUseStartAttr == null)
                    {
                        _isUseStart = false;
                    }
                    else
                    {
                        _isUseStart = bool.Parse(isUseStartAttr.Value);
                    }

                    // audioDelay is optional and defaults to 0.
                    var audioDelayAttr = configNode.Attributes["audioDelay"];
                    if (audioDelayAttr == null)
                    {
                        _audioDelay = 0;
                    }
                    else
                    {
                        _audioDelay = double.Parse(audioDelayAttr.Value);
                        Console.WriteLine(string.Format("Audio Delay {0}", _audioDelay));
                    }
                }
                catch (Exception ex)
                {
                    // On a parse error isUseStart becomes false.
                    _actionDelay = 0;
                    // A missing required attribute throws here as well, so any failure leaves
                    // every timing value at its default.
                    _actionTimeLength = 0;
                    _isUseStart = false;
                    _audioDelay = 0;
                    Console.WriteLine("加载leke.cfg文件失败，原因：" + ex);
                }
            }
            else
            {
                _actionDelay = 0;
                _actionTimeLength = 0;
                // With no cfg file, motion starts on Pelrotra_Start rather than on Pelrotra_Play.
                _isUseStart = true;
                _audioDelay = 0;
            }

            var audioPath = Path.Combine(dir, "audio.mp3");
            Console.WriteLine("find audio path=" + audioPath);
            // The result of AudioHandler.Ready is kept; without audio.mp3 the flag is false.
            if (File.Exists(audioPath))
            {
                _canAudio = AudioHandler.Ready(audioPath, (float)_audioDelay);
                Console.WriteLine("audio path=" + audioPath);
                Console.WriteLine(string.Format("audio audioDelay={0}", _audioDelay));
            }
            else
            {
                _canAudio = false;
            }



            Console.WriteLine("ActionDelay={0}", _actionDelay);
            Console.WriteLine("ActionTimeLength={0}", _actionTimeLength);

            return null;
        }


        //  动捕、电机设备动作began
        //  @config:                       应用程序使用的配置
        //  @equipmentConfig:              动捕、电机设备配置
        //  @data                          数据,非结构化,内部自行定义
        public static int[] Pelrotra_Start(int[] data)
        {
            // When isUseStart is true, motion begins here; otherwise it begins in Pelrotra_Play.
            // StartGame's one-shot guard keeps it from running twice.
            if (_canControl && _isUseStart)
                Task.Run(StartGame);
            return null;
        }

        /// <summary>
        /// Runs on a thread-pool thread: waits one second, then sends a single O key press through
        /// KeyHandle.
        /// </summary>
        private static void PressO()
        {
            System.Threading.Thread.Sleep(1000);
            KeyHandle.Press(Keys.O);
            Console.WriteLine("按了O键");

        }


        //  动捕、电机设备动作开始    Played
        //  @config:                       应用程序使用的配置
        //  @equipmentConfig:              动捕、电机设备配置
        //  @data                          数据,非结构化,内部自行定义
        public static int[] Pelrotra_Play(int[] data)
        {
            // The key press is sent on every Play call, even when the seat cannot be controlled.
            Task.Run(PressO);
            if (_canControl && ! _isUseStart)
                Task.Run(StartGame);

            return null;
        }

        //  获取动捕、电机待输出数据     
        //  可以为null
        //  @return                        动捕、电机有事件送给应用程序
        //  @data[out]                     取得的输出数据
        public static Dictionary<ushort, string> Pelrotra_UpdateOutput()
        {
            return _outputData;
        }

        //  更新动捕、电机的输入数据
        //  可以为null
        //  @data[in]                      应用程序更新过来的数据
        public static void Pelrotra_UpdateInput(Dictionary<ushort, string> data)
        {
        }

        //  动捕、电机设备动作stop
        //  @config:                       应用程序使用的配置
        //  @equipmentConfig:              动捕、电机设备配置
        //  @data                          数据,非结构化,内部自行定义
        public static int[] Pelrotra_Stop(int[] data)
        {
            // The loop in StartGame sees this within about a millisecond, then turns the wind off
            // and lowers the seat.
            _isStop = true;
            AudioHandler.Stop();
            return null;
        }

        //  动捕、电机设备动作stop
        //  @config:                       应用程序使用的配置
        //  @equipmentConfig:              动捕、电机设备配置
        //  @data                          数据,非结构化,内部自行定义
        public static int[] Pelrotra_Reset(int[] data)
        {
            // Without control Init never built a setter, so nothing is reset.
            if (_mySetter != null)
                _mySetter.Reset();
            return null;
        }

        //  动捕、电机设备关闭连接
        //  @data[in]                      数据,非结构化,内部自行定义
        //  可以为null
        public static int[] Pelrotra_Close(int[] data)
        {
            if (_usb != null)
            {
                // Close blocks for just over a second in total across its waits.
                System.Threading.Thread.Sleep(500);

                _usb.Close();
            }

            System.Threading.Thread.Sleep(500);
            _usb = null;
            // Resets the seat where Init built the setter; the server is stopped either way.
            Pelrotra_Reset(data);
            System.Threading.Thread.Sleep(20);
            Pelrotra_Setter.Stop();
            return new[] { 1 };
        }

        //  动捕、电机设备关闭连接
        //  @data[in]                      数据,非结构化,内部自行定义
        //  可以为null
        public static int[] Pelrotra_Reboot(int[] data)
        {
            return null;
        }

        //  获取动捕、电机设备日志
        //  @data[out]                     数据(格式不定)
        //                                     - data[1]:数据的长度(不能为0)
        //                                     - data[0]:数据内容
        //                                     可以为null
        public static int[] Pelrotra_GetLog(int[] data)
        {
            return null;
        }

        /// <summary>
        /// Runs on a thread-pool thread and plays the track and wind cues against a stopwatch until
        /// the end, the time limit or a stop.
        /// </summary>
        static void StartGame()
        {
            // One-shot guard, re-armed by Pelrotra_Ready. The check and the set are not atomic.
            if (!_isFirstStartAction)
                return;
            _isFirstStartAction = false;

            try { File.AppendAllLines(@"D:\StartGame.txt", new string[] { DateTime.Now.ToString("HH:mm:ss.fff") + " Start Action" }); }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException) { }

            // Position, offset and stopwatch are reset on each run so a second game starts from
            // the top.
            _index = 0;
            _realDelay = 0;
            Sw.Reset();
            // An empty track, as from a null data array, has nothing to play.
            if (DataList.Count == 0)
                return;


            if (_actionDelay < 0)
            {
                // A negative delay skips the start of the track. Playback begins at the first
                // record whose time is at least the delay, and record times are shifted back by
                // that record's time. For example, a delay of -2000 with records at 0, 1000 and
                // 2500 starts at 2500 with an offset of 2500. If no record qualifies, there is
                // nothing to play.
                _index = DataList.FindIndex(z => z.Time >= -_actionDelay);
                if (_index < 0)
                    return;

                // The chosen record plays at once, since its time minus _realDelay is 0.
                _currData = DataList[_index++];
                _realDelay = _currData.Time;
            }
            else if (_actionDelay > 0)
            {
                // A positive delay blocks before the stopwatch and audio start, so record times
                // still count from the audio start.
                System.Threading.Thread.Sleep(_actionDelay);
                _currData = DataList[_index++];
            }
            else
            {
                _currData = DataList[_index++];
            }



            Console.WriteLine("dataList count :{0}", DataList.Count);
            Console.WriteLine("_realDelay：{0}", _realDelay);

            Console.WriteLine("开始动作");
            // A stop that arrives during the delay ends playback here, before audio starts and
            // without lowering the seat.
            if (_isStop)
                return;
            // Stopwatch and audio start together, so record and cue times are measured from the
            // audio start.
            Sw.Start();
            AudioHandler.Start();
            Console.WriteLine("Start Audio");
            // Each pass sends at most one record and one wind cue, so records that fall behind go
            // out on the following passes, about a millisecond apart.
            while (!_isStop)
            {
                var now = Sw.ElapsedMilliseconds;
                // For example, a length of 60000 stops after one minute even if records remain.
                if (_actionTimeLength != 0 && _actionTimeLength <= now)
                {
                    _isStop = true;
                    break;
                }

                // A record is due once its shifted time has passed; with _realDelay 2500, a record
                // at 3000 goes out at 500 ms.
                if (_currData.Time - _realDelay <= now)
                {
                    _mySetter.Pos_Abs(ref _currData);
                    // The loop stops once the final record has been sent.
                    if (_index == DataList.Count)
                    {
                        _isStop = true;
                        break;
                    }
                    _currData = DataList[_index++];
                }

                // A cue is due at its time minus the wind delay; with a delay line of 3 and a cue
                // at 1:10, that is 70000 - 3000 = 67000 ms.
                if (_currWindData != null && _currWindData.Time - _delayTimeWind <= now)
                {
                    if (_currWindData.OnOff)
                        WindOpen();
                    else
                        WindClose();

                    // When every cue has been used, _currWindData becomes null and this block is
                    // skipped from then on.
                    if (_indexWindData == _windDataList.Count)
                    {
                        _currWindData = null;
                    }
                    else
                    {
                        _currWindData = _windDataList[_indexWindData++];
                    }
                }

                System.Threading.Thread.Sleep(1);
            }
            // However the loop ends, the wind is switched off and the seat lowered after a short
            // pause.
            WindClose();
            Sw.Stop();
            System.Threading.Thread.Sleep(100);
            _mySetter.PosLowest();
        }


        /// <summary>
        /// Builds a 64-byte frame: fixed header bytes at 0, 1, 2 and 9, the encrypted 48-byte
        /// payload at 13 to 60, and a CRC16 over the first 62 bytes in the last two. Frames are
        /// dropped silently when the device is missing or not open.
        /// </summary>
        private static void UsbWrite(byte[] userData)
        {
            if (_usb != null)
            {
                if (_usb.IsOpen)
                {

                    byte[] sendData = new byte[64];
                    Buffer.BlockCopy(_xtea.xtea_encrypt_48(userData, _xteaKey), 0, sendData, 13, 48);

                    sendData[0] = 0x7E;
                    sendData[1] = 0x5A;
                    sendData[2] = 0x40;
                    sendData[9] = 0x02;

                    // The CRC covers the header and payload, so it must be computed after they are
                    // written.
                    var crc16 = _crc.GetCrc16Value(sendData, 62);
                    sendData[62] = crc16[0];
                    sendData[63] = crc16[1];

                    _usb.Write(sendData);
                }
            }
        }


        private static void UsbInit()
        {
            // The device stays assigned even when Open fails, so UsbWrite's IsOpen check then
            // drops every frame.
            _usb = new USB.USBDevice(0xe22, 193);
            _usb.Open();
            if (_usb.IsOpen)
            {
                Console.WriteLine("USB初始化成功！");
            }
            else 
            {
                Console.WriteLine("错误 - 未找到主控板");
            }
        }

        /// <summary>
        /// Fills a 48-byte payload with random bytes, then fixes bytes 2, 34 and 35; WindOpen and
        /// WindClose differ only in byte 34 (255 here, 0 there). Any exception is swallowed, so a
        /// wind failure never stops playback.
        /// </summary>
        private static void WindOpen()
        {
            try
            {
                var sendData = new byte[48];
                _csp.GetBytes(sendData);

                sendData[2] = 0xA1;
                sendData[34] = 255;
                sendData[35] = 0;

                UsbWrite(sendData);

                Console.WriteLine("Wind On");
            }
            catch
            {
            }
        }

        private static void WindClose()
        {
            try
            {
                var sendData = new byte[48];
                _csp.GetBytes(sendData);

                sendData[2] = 0xA1;
                sendData[34] = 0;
                sendData[35] = 0;

                UsbWrite(sendData);
                Console.WriteLine("Wind Off");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Rebuilds the wind cues from Effects.hex. The first non-blank line is the delay in
        /// seconds; each later line is a time, a space and a flag, where 1 means on and any other
        /// value means off. Only the first two colon parts are used, as minutes and seconds, so
        /// "1:30 1" gives (60 + 30) * 1000 = 90000 ms, on. Cues play in file order and are not
        /// sorted.
        /// </summary>
        private static void CalcWindDataList(string gameDir)
        {
            _windDataList.Clear();
            _currWindData = null;
            // Without the file, the list stays empty and no cue plays, but _delayTimeWind keeps
            // its previous value.
            _indexWindData = 1;
            string file = Path.Combine(gameDir, "Effects.hex");

            if (File.Exists(file))
            {
                Console.WriteLine("发现Effects.hex文件");
                var lines = File.ReadAllLines(file, System.Text.Encoding.UTF8);
                bool isFirst = true;
                foreach (var line in lines)
                {
                    if (!string.IsNullOrWhiteSpace(line))
                    {
                        if (isFirst)
                        {
                            // 第一行，设置延时
                            isFirst = false;
                            _delayTimeWind = int.Parse(line.Trim()) * 1000;
                            Console.WriteLine(string.Format("风效延时为{0}", _delayTimeWind));
                        }
                        else
                        {
                            // 第二行起，每一行设置一个风效信息
                            // 格式：时分秒 是否打开
                            var str = line.Trim();
                            // A line with no space gives -1 here, and the Substring below then
                            // throws.
                            var index = str.IndexOf(' ');
                            var time = str.Substring(0, index).Split(':');
                            _windDataList.Add(new SixChair_Sdk.WindData
                            {
                                Time = (int.Parse(time[0]) * 60 + int.Parse(time[1])) * 1000,
                                OnOff = byte.Parse(str.Substring(index + 1)) == 1
                            });
                        }
                    }
                }

                Console.WriteLine(string.Format("共有{0}个风效数据", _windDataList.Count));
                // A file with only the delay line, or with no lines at all, has no cue.
                _currWindData = _windDataList.Count > 0 ? _windDataList[0] : null;
            }
        }



    }
}
