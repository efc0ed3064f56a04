using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuasaliaUtil
{
    /// <summary>
    /// Message boxes, whose text is also handed to a callback (the program logs it), and status
    /// labels.
    /// </summary>
    public static class Msg
    {
        public static Action<string> ErrorCallback { get; set; }
        public static Action<string> InfoCallback { get; set; }
        public static Action<string> WarningCallback { get; set; }

        public static DialogResult Error(string text, string caption = "Error", MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return Show(ErrorCallback, text, caption, buttons, MessageBoxIcon.Error);
        }

        public static DialogResult Info(string text, string caption = "Information", MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return Show(InfoCallback, text, caption, buttons, MessageBoxIcon.Information);
        }

        public static DialogResult Warning(string text, string caption = "Warning", MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return Show(WarningCallback, text, caption, buttons, MessageBoxIcon.Warning);
        }

        /// <summary>Shows the text in red.</summary>
        public static void ErrorLabel(Label label, string text)
        {
            SetLabel(label, text, Color.Red);
        }

        /// <summary>Shows the text in the label's normal colour.</summary>
        public static void InfoLabel(Label label, string text)
        {
            SetLabel(label, text, SystemColors.ControlText);
        }

        static DialogResult Show(Action<string> callback, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            callback?.Invoke(text);
            return MessageBox.Show(text, caption, buttons, icon);
        }

        static void SetLabel(Label label, string text, Color color)
        {
            if (label == null) return;
            label.ForeColor = color;
            label.Text = text;
        }
    }
}
