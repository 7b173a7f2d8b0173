/*
 * Declares the value types that carry seat motion. Pelrotra_Data is one track record built by
 * Pelrotra_Controler's Ready call; Pelrotra_Data_E adds twelve flags to the same fields.
 */
using System;
using System.Runtime.InteropServices;

namespace PelroTra
{
    /// <summary>
    /// Sequential layout keeps the six floats in declared order for native interop.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct DOF6_GAME_PARA
    {
        internal float F32ReciveAlfaRad;
        internal float F32ReciveBetaRad;
        internal float F32ReciveGammaRad;
        internal float F32ReciveXAcceG;
        internal float F32ReciveYAcceG;
        internal float F32ReciveZAcceG;
    }

    internal struct Pelrotra_Data
    {
        /// <summary>
        /// Milliseconds from the start of playback, compared with the playback stopwatch; the six
        /// axes that follow hold 0 to 1.
        /// </summary>
        public UInt32 Time;
        public Double X;
        public Double Y;
        public Double Z;
        public Double U;
        public Double V;
        public Double W;
    }

    internal struct Pelrotra_Data_E
    {
        public UInt32 Time;
        public Double X;
        public Double Y;
        public Double Z;
        public Double U;
        public Double V;
        public Double W;
        public Boolean B0;
        public Boolean B1;
        public Boolean B2;
        public Boolean B3;
        public Boolean B4;
        public Boolean B5;
        public Boolean B6;
        public Boolean B7;
        public Boolean B8;
        public Boolean B9;
        public Boolean B10;
        public Boolean B11;
    }
}
