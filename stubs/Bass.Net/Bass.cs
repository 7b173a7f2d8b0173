// Stand-in for Bass.Net.dll, sound playback on the sound card. It plays no sound: it keeps each
// stream's file and position, answers as the library does for files that exist or not and for
// unknown handles, and prints where playback starts and when it stops.
using System;
using System.Collections.Generic;
using System.IO;

namespace Un4seen.Bass
{
    public enum BASSInit
    {
        BASS_DEVICE_CPSPEAKERS = 1 << 10,
    }

    public enum BASSFlag
    {
        BASS_SAMPLE_FLOAT = 1 << 8,
    }

    public enum BASSAttribute
    {
        BASS_ATTRIB_VOL = 2,
    }

    public enum BASSError
    {
        BASS_OK = 0,
        BASS_ERROR_FILEOPEN = 2,
        BASS_ERROR_HANDLE = 5,
    }

    public static class Bass
    {
        // 44100 Hz, two channels, 32-bit float samples.
        private const long BytesPerSecond = 44100 * 2 * 4;

        private class Stream
        {
            internal string File;
            internal long Position;
        }

        private static readonly Dictionary<int, Stream> Streams = new Dictionary<int, Stream>();
        private static int _lastHandle;
        private static BASSError _error;

        public static bool BASS_Init(int device, int freq, BASSInit flags, IntPtr win)
        {
            _error = BASSError.BASS_OK;
            return true;
        }

        public static BASSError BASS_ErrorGetCode()
        {
            return _error;
        }

        public static int BASS_StreamCreateFile(string file, long offset, long length, BASSFlag flags)
        {
            // Only existence is checked, so an empty file gets a handle here; BASS decodes the
            // file and fails on one it cannot read.
            if (!File.Exists(file))
            {
                _error = BASSError.BASS_ERROR_FILEOPEN;
                return 0;
            }
            Streams[++_lastHandle] = new Stream { File = file };
            _error = BASSError.BASS_OK;
            return _lastHandle;
        }

        public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
        {
            return Find(handle) != null;
        }

        public static long BASS_ChannelSeconds2Bytes(int handle, double pos)
        {
            // Every stream counts as 44100 Hz stereo float here; BASS uses the stream's own
            // format.
            return Find(handle) == null ? -1 : (long)(pos * BytesPerSecond);
        }

        public static bool BASS_ChannelSetPosition(int handle, long pos)
        {
            var stream = Find(handle);
            if (stream == null)
                return false;
            stream.Position = pos;
            return true;
        }

        public static bool BASS_ChannelPlay(int handle, bool restart)
        {
            var stream = Find(handle);
            if (stream == null)
                return false;
            if (restart)
                stream.Position = 0;
            Console.WriteLine("Bass play {0} from {1:F3} s", stream.File, (double)stream.Position / BytesPerSecond);
            return true;
        }

        public static bool BASS_ChannelStop(int handle)
        {
            if (Find(handle) == null)
                return false;
            Console.WriteLine("Bass stop {0}", handle);
            return true;
        }

        public static bool BASS_StreamFree(int handle)
        {
            if (Find(handle) == null)
                return false;
            Streams.Remove(handle);
            Console.WriteLine("Bass free {0}", handle);
            return true;
        }

        private static Stream Find(int handle)
        {
            Stream stream;
            _error = Streams.TryGetValue(handle, out stream) ? BASSError.BASS_OK : BASSError.BASS_ERROR_HANDLE;
            return stream;
        }
    }
}
