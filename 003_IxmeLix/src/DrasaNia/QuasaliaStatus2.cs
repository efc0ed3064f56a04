using System;
using System.IO;
using System.Text;
using CydaVan;

namespace DrasaNia
{
    /// <summary>
    /// The firmware's QuasaliaStatus variable: [u16 Status][u16 EfiStatus][u8 Activated]
    /// [u8 AuthKeyReady][u8 SecureInterfaceSupported][u8 reserved][u32 PlatformId][u32 ServerId]
    /// [u16 ProductVersionMaj][u16 ProductVersionMin][16 DeviceUuid][20 ESN, ASCII]
    /// [u32 LastAuthBlobTime, Unix seconds], little endian, 60 bytes. The firmware's variables
    /// (QuasaliaStatus, Nonce, the mailboxes, QuasaliaDebugCfg) live under VariableGuid.
    /// </summary>
    public class QuasaliaStatus2
    {
        public const string VariableGuid = "c7f83eaa-bde5-49aa-af79-853fc054e9ab";
        public const int Size = 60;

        public ushort Status;
        public ushort EfiStatus;
        public bool Activated;
        public bool AuthKeyReady;
        public bool SecureInterfaceSupported;
        public uint PlatformId;
        public uint ServerId;
        public ushort ProductVersionMaj;
        public ushort ProductVersionMin;
        public Guid DeviceUuid;
        public string Esn = "";
        public uint LastAuthBlobTime;

        /// <summary>Null when there is no variable or it is too short.</summary>
        public static QuasaliaStatus2 FromBytes(byte[] data)
        {
            if (data == null || data.Length < Size) return null;
            var r = new BinaryReader(new MemoryStream(data));
            var s = new QuasaliaStatus2
            {
                Status = r.ReadUInt16(),
                EfiStatus = r.ReadUInt16(),
                Activated = r.ReadByte() != 0,
                AuthKeyReady = r.ReadByte() != 0,
                SecureInterfaceSupported = r.ReadByte() != 0,
            };
            r.ReadByte();
            s.PlatformId = r.ReadUInt32();
            s.ServerId = r.ReadUInt32();
            s.ProductVersionMaj = r.ReadUInt16();
            s.ProductVersionMin = r.ReadUInt16();
            s.DeviceUuid = new Guid(r.ReadBytes(16));
            s.Esn = Encoding.ASCII.GetString(r.ReadBytes(20)).TrimEnd('\0');
            s.LastAuthBlobTime = r.ReadUInt32();
            return s;
        }

        public byte[] GetBytes()
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Status);
            w.Write(EfiStatus);
            w.Write((byte)(Activated ? 1 : 0));
            w.Write((byte)(AuthKeyReady ? 1 : 0));
            w.Write((byte)(SecureInterfaceSupported ? 1 : 0));
            w.Write((byte)0);
            w.Write(PlatformId);
            w.Write(ServerId);
            w.Write(ProductVersionMaj);
            w.Write(ProductVersionMin);
            w.Write(DeviceUuid.ToByteArray());
            byte[] esn = new byte[20];
            Encoding.ASCII.GetBytes(Esn ?? "", 0, Math.Min((Esn ?? "").Length, 20), esn, 0);
            w.Write(esn);
            w.Write(LastAuthBlobTime);
            return ms.ToArray();
        }

        /// <summary>
        /// Registers InfoRecord.Parse's text for the status records and the text records.
        /// </summary>
        public static void RegisterInfoHandler()
        {
            Func<byte[], string> status = d => d.Length >= 2 ? QuasaliaStatus.InterpretStatus(BitConverter.ToUInt16(d, 0), true, 0) : "(empty)";
            Func<byte[], string> efiStatus = d => d.Length >= 2 ? QuasaliaStatus.InterpretEfiStatus(BitConverter.ToUInt16(d, 0), true) : "(empty)";
            InfoRecord.Handlers[InfoType.SecMsgStatus] = status;
            InfoRecord.Handlers[InfoType.UnlockStatus] = status;
            InfoRecord.Handlers[InfoType.AfterDxeStatus] = efiStatus;
            InfoRecord.Handlers[InfoType.UefiVarMsgStatus] = efiStatus;
            InfoRecord.Handlers[InfoType.DeviceEsn] = d => Encoding.ASCII.GetString(d).TrimEnd('\0');
            InfoRecord.Handlers[InfoType.LockMessage] = d => Encoding.Unicode.GetString(d).TrimEnd('\0');
            InfoRecord.Handlers[InfoType.BtlFwnetServer] = d => Encoding.Unicode.GetString(d).TrimEnd('\0');
        }
    }
}
