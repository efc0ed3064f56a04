using System;
using System.IO;
using System.Windows.Forms;

namespace QuasaliaUtil
{
    /// <summary>
    /// The program's log: lines go to the TextBox that shows the log and, when FilePath is set,
    /// are appended to that file. A line starts with its time stamp and the current indent.
    /// </summary>
    public class Log
    {
        static readonly object sync = new object();
        static bool atLineStart = true;

        /// <summary>The TextBox that shows the log; written on its own UI thread.</summary>
        public static TextBoxBase Destination { get; set; }

        /// <summary>Every write is also appended to this file; empty or null means none.</summary>
        public static string FilePath { get; set; } = "";

        /// <summary>Time stamps in UTC rather than local time.</summary>
        public static bool LogTimeUtc { get; set; }

        /// <summary>Indent level of new lines.</summary>
        public static int Indent { get; set; }

        /// <summary>Set when the program closes: nothing more is written to Destination.</summary>
        public static bool ClosingFlag { get; set; }

        /// <summary>
        /// Starts a new line: time stamp, indent, then the text (formatted only when arguments
        /// are given). Returns the line's time of day.
        /// </summary>
        public static TimeSpan New(string fmt, params object[] args)
        {
            DateTime now = LogTimeUtc ? DateTime.UtcNow : DateTime.Now;
            lock (sync)
            {
                string text = (atLineStart ? "" : "\r\n") + now.ToString("HH:mm:ss.fff") + " "
                    + new string(' ', 2 * Math.Max(0, Indent)) + Format(fmt, args);
                Write(text);
            }
            return now.TimeOfDay;
        }

        /// <summary>Appends text (formatted only when arguments are given) to the current line.</summary>
        public static void Add(string fmt, params object[] args)
        {
            lock (sync)
            {
                Write(Format(fmt, args));
            }
        }

        /// <summary>True when the file can be opened for appending.</summary>
        public static bool IsLogFileAccessible(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) { }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static string Format(string fmt, object[] args)
        {
            fmt = fmt ?? "";
            return args == null || args.Length == 0 ? fmt : string.Format(fmt, args);
        }

        static void Write(string text)
        {
            if (text.Length == 0) return;
            atLineStart = text.EndsWith("\r\n");

            if (!string.IsNullOrEmpty(FilePath))
            {
                try { File.AppendAllText(FilePath, text); }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }

            TextBoxBase box = Destination;
            if (box == null || ClosingFlag || box.IsDisposed) return;
            if (box.InvokeRequired)
            {
                if (box.IsHandleCreated) box.BeginInvoke((Action)(() => { if (!ClosingFlag) box.AppendText(text); }));
            }
            else
            {
                box.AppendText(text);
            }
        }
    }
}
