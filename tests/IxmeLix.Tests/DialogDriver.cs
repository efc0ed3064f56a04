using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace IxmeLix.Tests
{
    /// <summary>
    /// Answers the modal dialogs a menu handler opens: a file dialog gets the given file name and
    /// its accept button, a message box its first button.
    /// </summary>
    static class DialogDriver
    {
        public static void Run(Action handler, string fileName)
        {
            // Mono's file dialogs open on the desktop folder and stop with a message box when it
            // is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (top == null) return;
                var combo = Find<ComboBox>(top).FirstOrDefault(c => c.Name == "fileNameComboBox" || c.DropDownStyle == ComboBoxStyle.DropDown);
                var buttons = Find<Button>(top).ToList();
                if (combo != null && fileName != null)
                {
                    combo.Text = fileName;
                    buttons.First(b => b.Text.Replace("&", "") == "Open" || b.Text.Replace("&", "") == "Save").PerformClick();
                }
                else
                {
                    buttons.First().PerformClick();
                }
            };
            timer.Start();
            try { handler(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        static System.Collections.Generic.IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t) yield return t;
                foreach (var inner in Find<T>(c)) yield return inner;
            }
        }

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        public static void Invoke(object o, string method, params object[] args)
        {
            o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).Invoke(o, args);
        }
    }
}
