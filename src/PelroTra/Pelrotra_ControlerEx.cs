/*
 * Offers a second set of lifecycle hooks, each split into before, main and after stages. Apart
 * from Pelrotra_GetInfo, which reports the same equipment id as Pelrotra_Controler, each hook
 * ignores its argument and returns null, so calling them changes no state.
 */
namespace PelroTra
{
    /// <summary>
    /// Extended lifecycle hooks with before, after and main stages; every stage returns null and
    /// only Pelrotra_GetInfo returns data.
    /// </summary>
    public static class Pelrotra_ControlerEx
    {

        /// <summary>
        /// Must match the equipment id reported by Pelrotra_Controler.
        /// </summary>
        private static int EquipmentId = 4;

        /// <summary>
        /// ResultAll of a single array returns it flattened, so the host gets { 4 }; the data
        /// argument is not read.
        /// </summary>
        public static int[] Pelrotra_GetInfo(int[] data)
        {
            return Pelrotra_Helper.ResultAll(Pelrotra_Helper.Pelrotra_ConvertResult(EquipmentId));
        }
        public static int[] Pelrotra_Init_Before(int[] data)
        {
            return null;
        }

        public static int[] Pelrotra_Init(int[] data)
        {
            return null;
        }

        public static int[] Pelrotra_Init_After(int[] data)
        {
            return null;
        }

        public static int[] Pelrotra_Ready_Before(int[] data)
        {
            return null;
        }

        public static int[] Pelrotra_Ready(int[] data)
        {
            return null;
        }

        public static int[] Pelrotra_Ready_After(int[] data)
        {
            return null;
        }

        public static int[] Pelrotra_Start_Before(int[] data)
        {
            return null;
        }

        public static int[] Pelrotra_Start(int[] data)
        {
            return null;
        }

        /// <summary>
        /// From this hook through the Reboot stages, hooks take a single int rather than an array;
        /// the value is not read.
        /// </summary>
        public static int[] Pelrotra_Start_After(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Update_Before(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Update(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Update_After(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Stop_Before(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Stop(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Stop_After(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Reset_Before(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Reset(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Reset_After(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Close_Before(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Close(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Close_After(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Reboot_Before(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Reboot(int data)
        {
            return null;
        }

        public static int[] Pelrotra_Reboot_After(int data)
        {
            return null;
        }

        /// <summary>
        /// The GetLog stages take an array again, like the early hooks, and also return null.
        /// </summary>
        public static int[] Pelrotra_GetLog_Before(int[] data)
        {
            return null;
        }

        public static int[] Pelrotra_GetLog(int[] data)
        {
            return null;
        }

        public static int[] Pelrotra_GetLog_After(int[] data)
        {
            return null;
        }


    }
}
