using System.Runtime.InteropServices;

namespace DrasaNia
{
    /// <summary>
    /// Matches the UEFI EFI_TIME layout, which is 16 bytes with Pack = 1.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct EfiTime
    {
        public ushort Year;
        public byte Month;
        public byte Day;
        public byte Hour;
        public byte Minute;
        public byte Second;
        public byte Pad1;
        public uint Nanosecond;
        public ushort TimeZone;
        public byte Daylight;
        public byte Pad2;
    }
}
