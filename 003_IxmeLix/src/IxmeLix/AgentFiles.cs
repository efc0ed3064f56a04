using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace IxmeLix
{
    /// <summary>
    /// The Agent Files tab: the agent's files, where each is found and whether it exists.
    /// </summary>
    public class AgentFiles : UserControl
    {
        /// <summary>The agent files that TestEngine.DeleteAgent removes.</summary>
        public static readonly List<string> FileList = new List<string> { "rpcnet.exe", "rpcnetp.exe", "wpbbin.exe" };

        static readonly string[] SystemFolders = { @"C:\Windows\System32", @"C:\Windows\SysWOW64", @"C:\Windows\SysNative" };

        public event EventHandler OnCleanFiles;

        readonly ListView lvFiles = new ListView { View = View.Details, FullRowSelect = true, Dock = DockStyle.Fill };
        readonly Button btnClean = new Button { Text = "Clean Agent", Dock = DockStyle.Bottom, Height = 30 };

        public AgentFiles()
        {
            lvFiles.Columns.Add("File", 140);
            lvFiles.Columns.Add("Path", 360);
            lvFiles.Columns.Add("Exists", 80);
            Controls.Add(lvFiles);
            Controls.Add(btnClean);
            btnClean.Click += (s, e) => OnCleanFiles?.Invoke(this, EventArgs.Empty);
        }

        public bool CleanAgentButton
        {
            get => btnClean.Visible;
            set => btnClean.Visible = value;
        }

        /// <summary>
        /// The file's path: a rooted name as is, a bare name in the first system folder that holds
        /// it (else in System32).
        /// </summary>
        public static string FindFile(string name)
        {
            if (Path.IsPathRooted(name)) return name;
            foreach (string folder in SystemFolders)
            {
                string path = Path.Combine(folder, name);
                if (File.Exists(path)) return path;
            }
            return Path.Combine(SystemFolders[0], name);
        }

        /// <summary>Refreshes the list of the agent's files and whether each exists.</summary>
        public void PollFiles()
        {
            lvFiles.BeginUpdate();
            lvFiles.Items.Clear();
            foreach (string name in FileList)
            {
                string path = FindFile(name);
                bool exists = File.Exists(path);
                lvFiles.Items.Add(new ListViewItem(new[] { name, path, exists ? "Yes" : "No" }) { ForeColor = exists ? Color.Black : Color.Gray });
            }
            lvFiles.EndUpdate();
        }
    }
}
