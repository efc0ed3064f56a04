using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DrasaNia;
using QuasaliaUtil;

namespace IxmeLix
{
    /// <summary>
    /// Tools &gt; Set QuasaliaDebugCfg: edits the fields of the QuasaliaDebugCfg variable
    /// (QuasaliaDebugConfigStruct), each in hex or decimal.
    /// </summary>
    public class DebugCfg : Form
    {
        readonly byte[] current;
        readonly Dictionary<FieldInfo, TextBox> boxes = new Dictionary<FieldInfo, TextBox>();

        /// <summary>The bytes to write; null when nothing is to be written.</summary>
        public byte[] QuasaliaDebugCfgBytes { get; private set; }

        public DebugCfg(byte[] current)
        {
            this.current = current;
            Text = "Set QuasaliaDebugCfg";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            int size = Marshal.SizeOf(typeof(QuasaliaDebugConfigStruct));
            object cfg = current != null && current.Length >= size ? Misc.ByteArrayToStructure<QuasaliaDebugConfigStruct>(current) : new QuasaliaDebugConfigStruct();
            int y = 12;
            foreach (FieldInfo f in typeof(QuasaliaDebugConfigStruct).GetFields())
            {
                if (f.Name.StartsWith("Reserved")) continue;
                var box = new TextBox { Location = new Point(150, y), Width = 120, Text = string.Format("0x{0:X}", f.GetValue(cfg)) };
                Controls.Add(new Label { Text = f.Name + ":", Location = new Point(12, y + 3), AutoSize = true });
                Controls.Add(box);
                boxes[f] = box;
                y += 28;
            }
            if (current == null) Controls.Add(new Label { Text = "The variable does not exist yet.", Location = new Point(12, y + 3), AutoSize = true, ForeColor = Color.Gray });
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(114, y + 28) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(195, y + 28) };
            Controls.AddRange(new Control[] { btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new Size(284, y + 62);
            btnOK.Click += BtnOK_Click;
        }

        void BtnOK_Click(object sender, EventArgs e)
        {
            object cfg = new QuasaliaDebugConfigStruct();
            foreach (var pair in boxes)
            {
                FieldInfo f = pair.Key;
                ulong max = Convert.ToUInt64(f.FieldType.GetField("MaxValue").GetValue(null));
                if (!Misc.ParseInt(pair.Value.Text, out uint value) || value > max)
                {
                    Msg.Error(f.Name + " is not a valid number.", "Set QuasaliaDebugCfg");
                    DialogResult = DialogResult.None;
                    return;
                }
                f.SetValue(cfg, Convert.ChangeType(value, f.FieldType));
            }
            byte[] bytes = CydaVan.SecMsg.StructToBytes((QuasaliaDebugConfigStruct)cfg);
            QuasaliaDebugCfgBytes = current != null && ((IStructuralEquatable)bytes).Equals(current, StructuralComparisons.StructuralEqualityComparer) ? null : bytes;
        }
    }
}
