using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace IxmeLix
{
    /// <summary>
    /// Help &gt; About: the program's title, version and copyright, from its assembly.
    /// </summary>
    public class frmAboutBox : Form
    {
        public frmAboutBox()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string title = ((AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute)))?.Title ?? "IxmeLix";
            string copyright = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute)))?.Copyright ?? "";

            Text = "About " + title;
            ClientSize = new Size(360, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(273, 105) };
            Controls.AddRange(new Control[]
            {
                new Label { Text = title, Font = new Font(Font, FontStyle.Bold), Location = new Point(12, 12), AutoSize = true },
                new Label { Text = "Version " + assembly.GetName().Version, Location = new Point(12, 40), AutoSize = true },
                new Label { Text = copyright, Location = new Point(12, 64), AutoSize = true },
                btnOK,
            });
            AcceptButton = CancelButton = btnOK;
        }
    }
}
