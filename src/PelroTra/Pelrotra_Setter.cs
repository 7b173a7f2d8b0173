/*
 * Forwards each call to a class of the same name in the SDK assembly loaded from
 * Pelrotra_Controler.DllPath, using reflection. The static constructor finds the constructor and
 * methods once; Start and Stop run static SDK methods, while the instance methods act on the SDK
 * object made in the constructor. Each position call unpacks a struct into separate arguments and
 * converts the SDK's result to bool.
 */
using System;
using System.IO;
using System.Reflection;

namespace PelroTra
{
    internal class Pelrotra_Setter
    {
        private static readonly ConstructorInfo Ci;
        private static readonly MethodInfo MiStart;
        private static readonly MethodInfo MiStop;
        private static readonly MethodInfo MiSolution;
        private static readonly MethodInfo MiPosAbs;
        private static readonly MethodInfo MiPosDelta;
        private static readonly MethodInfo MiPosEAbs;
        private static readonly MethodInfo MiPosEDelta;
        private static readonly MethodInfo MiReset;
        private static readonly MethodInfo MiPosLowest;
        private static readonly MethodInfo MiPosMiddle;

        private readonly object _instance;

        /// <summary>
        /// Runs once, before the class is first used; if this body throws, every later use of the
        /// class fails with a TypeInitializationException.
        /// </summary>
        static Pelrotra_Setter()
        {
            Type type = Assembly.LoadFile(Path.Combine(Pelrotra_Controler.DllPath, "MDBOX_Sdk.dll"))
                .GetType("PelroTra.Pelrotra_Setter");
            // Takes whichever constructor the list gives first, so that constructor must accept
            // the three arguments passed below.
            Ci = type.GetConstructors()[0];
            MiStart = type.GetMethod("Start");
            MiStop = type.GetMethod("Stop");
            MiSolution = type.GetMethod("Solution");
            MiPosAbs = type.GetMethod("Pos_Abs");
            MiPosDelta = type.GetMethod("Pos_Delta");
            MiPosEAbs = type.GetMethod("Pos_E_Abs");
            MiPosEDelta = type.GetMethod("Pos_E_Delta");
            MiReset = type.GetMethod("Reset");
            MiPosLowest = type.GetMethod("PosLowest");
            MiPosMiddle = type.GetMethod("PosMiddle");
        }

        internal static bool Start(int port)
        {
            return Convert.ToBoolean(MiStart.Invoke(null, new object[] {port}));
        }

        internal static void Stop()
        {
            MiStop.Invoke(null, null);
        }

        internal Pelrotra_Setter(byte type, ref string config, byte[] ips)
        {
            // The arguments go in by position as type, config, ips; any change the SDK makes to
            // config stays in the argument array and does not reach the caller's variable.
            _instance = Ci.Invoke(new object[] {type, config, ips});
        }

        internal double[] Solution(ref DOF6_GAME_PARA data)
        {
            // Packs three angles and then three accelerations into one float array, in that order;
            // a result that is not a double array comes back as null.
            return MiSolution.Invoke(_instance, new object[]
                {
                    new float[] {data.F32ReciveAlfaRad, data.F32ReciveBetaRad, data.F32ReciveGammaRad, data.F32ReciveXAcceG, data.F32ReciveYAcceG, data.F32ReciveZAcceG}
                }) as
                double[];
        }

        /// <summary>
        /// Time and six axis values are passed as seven separate arguments, and Convert.ToBoolean
        /// turns a null result into false.
        /// </summary>
        internal bool Pos_Abs(ref Pelrotra_Data data) => Convert.ToBoolean(MiPosAbs.Invoke(_instance, new object[] {data.Time, data.X, data.Y, data.Z, data.U, data.V, data.W}));

        internal bool Pos_Delta(ref Pelrotra_Data data) => Convert.ToBoolean(MiPosDelta.Invoke(_instance, new object[] {data.Time, data.X, data.Y, data.Z, data.U, data.V, data.W}));

        /// <summary>
        /// The extended form adds twelve values, B0 to B11, for nineteen arguments in all.
        /// </summary>
        internal bool Pos_E_Abs(ref Pelrotra_Data_E data) => Convert.ToBoolean(MiPosEAbs.Invoke(_instance, new object[]
        {
            data.Time, data.X, data.Y, data.Z, data.U, data.V, data.W,
            data.B0, data.B1, data.B2, data.B3, data.B4, data.B5, data.B6, data.B7, data.B8, data.B9, data.B10, data.B11
        }));

        internal bool Pos_E_Delta(ref Pelrotra_Data_E data) => Convert.ToBoolean(MiPosEDelta.Invoke(_instance, new object[]
        {
            data.Time, data.X, data.Y, data.Z, data.U, data.V, data.W,
            data.B0, data.B1, data.B2, data.B3, data.B4, data.B5, data.B6, data.B7, data.B8, data.B9, data.B10, data.B11
        }));

        internal bool Reset() => Convert.ToBoolean(MiReset.Invoke(_instance, null));

        internal bool PosLowest() => Convert.ToBoolean(MiPosLowest.Invoke(_instance, null));

        internal bool PosMiddle() => Convert.ToBoolean(MiPosMiddle.Invoke(_instance, null));
    }
}
