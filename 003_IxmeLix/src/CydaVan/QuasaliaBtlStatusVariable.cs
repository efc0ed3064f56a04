using System.IO;
using DrasaNia;

namespace CydaVan
{
    /// <summary>
    /// The boot loader's QuasaliaBtlStatus variable: [u16 Status][u16 EfiStatus][u8 last message
    /// type][3 reserved bytes], then info records (the Btl status records).
    /// </summary>
    public class QuasaliaBtlStatusVariable
    {
        /// <summary>Readable text; null when there is no variable.</summary>
        public string Parse(byte[] data)
        {
            if (data == null) return null;
            if (data.Length < 8) return "Variable is too short: " + data.Length + " bytes";
            var r = new BinaryReader(new MemoryStream(data));
            ushort status = r.ReadUInt16();
            ushort efiStatus = r.ReadUInt16();
            var type = (QuasaliaBtlMessageType)r.ReadByte();
            r.ReadBytes(3);
            return string.Format("Status: 0x{0:x4} [{1}]\r\nEfiStatus: 0x{2:x4} [{3}]\r\nLast message: {4}\r\n\r\n{5}",
                status, QuasaliaStatus.InterpretStatus(status, false, 0), efiStatus, QuasaliaStatus.InterpretEfiStatus(efiStatus, false), type,
                InfoRecord.Parse(InfoRecord.GetRecords(r), new StringWriter(), true));
        }
    }
}
