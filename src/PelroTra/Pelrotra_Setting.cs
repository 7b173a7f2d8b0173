/*
 * Holds the setup values for a platform, with a constructor that supplies a default for every
 * value except the address bytes.
 */
namespace PelroTra
{
    internal struct Pelrotra_Setting
    {
        internal byte PlatformType;
        internal byte ResetRps;
        internal float PosAutoSeconds;
        internal bool HasPwd;
        internal ushort CylinderLength;
        internal ushort CylinderLead;
        internal double CylinderGearRatio;
        internal double SafetyRate;
        internal double RotationGearRatio;
        internal byte[] Ips;

        internal Pelrotra_Setting(byte[] ips, byte platform = 2, byte resetRps = 10, float posAutoSeconds = 3.5f, bool hasPwd = false, ushort cylinderLength = 150, ushort cylinderLead = 5,
            double cylinderGearRatio = 1.0, double safetyRate = 0.8, double rotationGearRatio = 1.0)
        {
            PlatformType = platform;
            ResetRps = resetRps;
            PosAutoSeconds = posAutoSeconds;
            HasPwd = hasPwd;
            CylinderLength = cylinderLength;
            CylinderLead = cylinderLead;
            CylinderGearRatio = cylinderGearRatio;
            SafetyRate = safetyRate;
            RotationGearRatio = rotationGearRatio;
            Ips = ips;
            // Ips must hold exactly two bytes; null or any other length is replaced with the fixed
            // pair below. A struct made with the parameterless default skips this check and keeps
            // Ips null.
            if (Ips == null || Ips.Length != 2)
                Ips = new byte[] {15, 201};
        }
    }
}
