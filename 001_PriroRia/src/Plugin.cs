/*
 * Wraps one PriroRia form, created in the constructor, and forwards showing it, setting its status
 * bytes, reading its payload and parsing byte buffers to that same instance.
 */
using System;

namespace PriroRia
{
    public class Plugin
    {
        /// <summary>
        /// Every method uses this one instance, so status set before Show and the payload read
        /// afterwards belong to the same form.
        /// </summary>
        private PriroRia frmPriroRia;
        public Guid    VendorId = new Guid("95580375-4309-47be-9026-cb79d2f0eb71");
        public string   Name = "PriroRia";

        public Plugin()
        {
            frmPriroRia = new PriroRia();
        }

        public void Show()
        {
            // Blocks until the dialog closes.
            frmPriroRia.ShowDialog();
        }

        public void SetExtStatus(byte[] ExtStatus)
        {
            frmPriroRia.ExtStatus = ExtStatus;
        }

        public byte[] GetPayload()
        {
            return frmPriroRia.Payload;
        }

        public string ParsePayload(byte[] buff)
        {
            return frmPriroRia.ParsePayload(buff);
        }

        public string ParseExtStatus(byte[] buff)
        {
            return frmPriroRia.ParseExtStatus(buff);
        }
    }
}
