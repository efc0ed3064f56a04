using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CydaVan
{
    /// <summary>
    /// A typed record of the firmware's messages and variables: [u32 Size][u32 Type][data], little
    /// endian, Size counting the 8-byte header.
    /// </summary>
    public class InfoRecord
    {
        public const int HeaderSize = 8;

        /// <summary>Readable text for a record type's data, registered by QuasaliaStatus2.</summary>
        public static readonly Dictionary<InfoType, Func<byte[], string>> Handlers = new Dictionary<InfoType, Func<byte[], string>>();

        public InfoType Type;
        public byte[] Data;

        public InfoRecord(InfoType type, byte[] data)
        {
            Type = type;
            Data = data ?? new byte[0];
        }

        public InfoRecord(InfoType type, uint value) : this(type, BitConverter.GetBytes(value)) { }

        public InfoRecord(InfoType type, ushort value) : this(type, BitConverter.GetBytes(value)) { }

        public byte[] GetBytes()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write((uint)(HeaderSize + Data.Length));
            w.Write((uint)Type);
            w.Write(Data);
            return ms.ToArray();
        }

        public static byte[] GetBytes(List<InfoRecord> records)
        {
            return records.SelectMany(r => r.GetBytes()).ToArray();
        }

        public static List<InfoRecord> GetRecords(byte[] data)
        {
            return GetRecords(new BinaryReader(new MemoryStream(data ?? new byte[0])));
        }

        /// <summary>Reads records to the end of the stream; a truncated record ends the list.</summary>
        public static List<InfoRecord> GetRecords(BinaryReader reader)
        {
            var records = new List<InfoRecord>();
            while (reader.BaseStream.Length - reader.BaseStream.Position >= HeaderSize)
            {
                uint size = reader.ReadUInt32();
                uint type = reader.ReadUInt32();
                if (size < HeaderSize || size - HeaderSize > reader.BaseStream.Length - reader.BaseStream.Position) break;
                records.Add(new InfoRecord((InfoType)type, reader.ReadBytes((int)(size - HeaderSize))));
            }
            return records;
        }

        /// <summary>
        /// A line a record: its type's name, its size and its value (a registered handler's text, a
        /// number for 2 and 4 bytes, else hex; with showData false, longer data is left out).
        /// The text is written to the writer and returned.
        /// </summary>
        public static string Parse(List<InfoRecord> records, TextWriter writer, bool showData)
        {
            var text = new StringWriter();
            foreach (var record in records)
            {
                text.Write("{0} (0x{1:x4}), {2} bytes", Enum.IsDefined(typeof(InfoType), record.Type) ? record.Type.ToString() : "Unknown", (uint)record.Type, record.Data.Length);
                if (Handlers.TryGetValue(record.Type, out var handler)) text.Write(": " + handler(record.Data));
                else if (record.Data.Length == 4) text.Write(": 0x{0:x8}", BitConverter.ToUInt32(record.Data, 0));
                else if (record.Data.Length == 2) text.Write(": 0x{0:x4}", BitConverter.ToUInt16(record.Data, 0));
                else if (showData && record.Data.Length > 0) text.Write(":\r\n" + QuasaliaUtil.Misc.Bin2HexText(record.Data, true, " ", false, 1024));
                text.Write("\r\n");
            }
            writer.Write(text.ToString());
            return text.ToString();
        }
    }
}
