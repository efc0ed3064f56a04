using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace DrasaNia
{
    /// <summary>
    /// Pack = 1 gives 24 bytes. The reserved bytes keep every uint at a 4-byte offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct QuasaliaDebugConfigStruct
    {
        public ushort Version;
        public byte OutputMethods;
        public byte Reserved1;
        public uint ErrorLevel;
        public byte SerialFlags;
        public byte SerialFifoControl;
        public byte SerialLineControl;
        public byte Reserved2;
        public uint SerialRegisterBase;
        public uint SerialBaudRate;
        public uint SerialTxFifoSize;
    }
}
