/*
 * Plays one audio file through the Bass.Net library, reached entirely by reflection, with the
 * assembly loaded at run time from Pelrotra_Controler.DllPath. Init finds the library methods,
 * stores them in static MethodInfo fields and opens the default output device. Ready opens a file
 * into the shared _stream handle and sets its volume and start offset; Start plays that handle,
 * and Stop halts and frees it. Calls must follow that order, because each later method reads
 * _stream and the cached MethodInfo fields. Failures are written to the console instead of being
 * thrown.
 */
using System;
using System.IO;
using System.Reflection;

namespace PelroTra
{
    internal static class AudioHandler
    {
        /// <summary>
        /// Handle of the current stream, written by Ready and read by Start and Stop; each later
        /// Ready overwrites it.
        /// </summary>
        private static int _stream;
        private static MethodInfo _miBASS_Init;
        private static MethodInfo _miBASS_ErrorGetCode;
        private static MethodInfo _miBASS_StreamCreateFile;
        private static MethodInfo _miBASS_ChannelSetAttribute;
        private static MethodInfo _miBASS_ChannelSetPosition;
        private static MethodInfo _miBASS_ChannelSeconds2Bytes;
        private static MethodInfo _miBASS_ChannelPlay;
        private static MethodInfo _miBASS_ChannelStop;
        private static MethodInfo _miBASS_StreamFree;
        /// <summary>
        /// Raw values passed where the library takes its own flag and attribute types: 1 &lt;&lt;
        /// 10 is 1024 and 1 &lt;&lt; 8 is 256.
        /// </summary>
        private const int BASSInit_BASS_DEVICE_CPSPEAKERS = 1 << 10;
        private const int BASSFlag_BASS_SAMPLE_FLOAT = 1 << 8;
        private const int BASSAttribute_BASS_ATTRIB_VOL = 2;

        internal static void Init()
        {
            try
            {
                var assembly = Assembly.LoadFile(Path.Combine(Pelrotra_Controler.DllPath, "Bass.Net.dll"));
                var type_BASSInit = assembly.GetType("Un4seen.Bass.BASSInit");
                var type_BASSFlag = assembly.GetType("Un4seen.Bass.BASSFlag");
                var type_Bass = assembly.GetType("Un4seen.Bass.Bass");
                // The parameter list, which uses the library's own BASSInit type from the loaded
                // assembly, selects one overload by exact types even if the name has several.
                _miBASS_Init = type_Bass.GetMethod("BASS_Init", new[]
                {
                    typeof(int),
                    typeof(int),
                    type_BASSInit,
                    typeof(IntPtr),
                });
                _miBASS_ErrorGetCode = type_Bass.GetMethod("BASS_ErrorGetCode");
                _miBASS_StreamCreateFile = type_Bass.GetMethod("BASS_StreamCreateFile", new[]
                {
                    typeof(string),
                    typeof(long),
                    typeof(long),
                    type_BASSFlag,
                });
                _miBASS_ChannelSetAttribute = type_Bass.GetMethod("BASS_ChannelSetAttribute");
                _miBASS_ChannelSetPosition = type_Bass.GetMethod("BASS_ChannelSetPosition", new[]
                {
                    typeof(int),
                    typeof(long),
                });
                _miBASS_ChannelSeconds2Bytes = type_Bass.GetMethod("BASS_ChannelSeconds2Bytes");
                _miBASS_ChannelPlay = type_Bass.GetMethod("BASS_ChannelPlay");
                _miBASS_ChannelStop = type_Bass.GetMethod("BASS_ChannelStop");
                _miBASS_StreamFree = type_Bass.GetMethod("BASS_StreamFree");
            }
            catch (Exception ex)
            {
                Console.WriteLine($@"Error - Assembly: {ex}");
            }
            // If the lookup above failed, the fields are still null, so the Invoke below throws
            // and this block catches and logs it.
            try
            {
                // -1 selects the default output device and 44100 is the output rate in Hz.
                var retVal = (bool) _miBASS_Init.Invoke(null, new object[] {-1, 44100, BASSInit_BASS_DEVICE_CPSPEAKERS, IntPtr.Zero});
                if (!retVal)
                {
                    // When init fails, the library's error code is read so the log shows the
                    // reason.
                    var code = _miBASS_ErrorGetCode.Invoke(null, null).ToString();
                    Console.WriteLine(@"Error - Bass.BASS_Init: " + code);
                }
                Console.WriteLine(@"Audio Init OK");
            }
            catch (Exception ex)
            {
                Console.WriteLine($@"Error - AudioHandler.Init: {ex}");
            }
        }

        internal static bool Ready(string path, float startPos)
        {
            try
            {
                // Offset 0 and length 0 open the whole file from its start.
                _stream = (int) _miBASS_StreamCreateFile.Invoke(null, new object[] {path, 0L, 0L, BASSFlag_BASS_SAMPLE_FLOAT});
                _miBASS_ChannelSetAttribute.Invoke(null, new object[] {_stream, BASSAttribute_BASS_ATTRIB_VOL, 0.6f});
                // startPos is in seconds and is converted to a byte offset for this particular
                // stream before seeking.
                _miBASS_ChannelSetPosition.Invoke(null, new object[] {_stream, _miBASS_ChannelSeconds2Bytes.Invoke(null, new object[] {_stream, startPos})});
                // true only means no exception was thrown; the returned handle itself is not
                // checked.
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($@"Error - AudioHandler.Ready: {ex}");
                return false;
            }
        }

        internal static void Start()
        {
            try
            {
                // Passing false keeps the position that Ready set instead of restarting from the
                // beginning.
                _miBASS_ChannelPlay.Invoke(null, new object[] {_stream, false});
            }
            catch (Exception ex)
            {
                Console.WriteLine($@"Error - AudioHandler.Start: {ex}");
            }
        }

        internal static void Stop()
        {
            try
            {
                _miBASS_ChannelStop.Invoke(null, new object[] {_stream});
                // After the stream is freed, _stream no longer names a stream, so Ready must run
                // again before the next Start.
                _miBASS_StreamFree.Invoke(null, new object[] {_stream});
            }
            catch (Exception ex)
            {
                Console.WriteLine($@"Error - AudioHandler.Stop: {ex}");
            }
        }
    }
}
