using System.IO;

namespace CydaVan
{
    /// <summary>
    /// The boot loader's QuasaliaBtlState variable: [u32 State] (0 not provisioned, 1 provisioned,
    /// 2 deprovisioned), then info records.
    /// </summary>
    public class QuasaliaBtlStateVariable
    {
        static readonly string[] States = { "Not provisioned", "Provisioned", "Deprovisioned" };

        /// <summary>Readable text; null when there is no variable.</summary>
        public string Parse(byte[] data)
        {
            if (data == null) return null;
            if (data.Length < 4) return "Variable is too short: " + data.Length + " bytes";
            var r = new BinaryReader(new MemoryStream(data));
            uint state = r.ReadUInt32();
            return string.Format("State: {0} [{1}]\r\n\r\n{2}", state, state < States.Length ? States[state] : "Unknown",
                InfoRecord.Parse(InfoRecord.GetRecords(r), new StringWriter(), true));
        }
    }
}
