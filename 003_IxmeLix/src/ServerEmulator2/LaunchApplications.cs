using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuasaliaUtil;

namespace ServerEmulator2
{
    /// <summary>
    /// Settings &gt; Launch Applications: the applications a Launch message can start, kept in
    /// settings.ini section "LaunchApp" as "LaunchApp&lt;N&gt;" = "name;guid;options", with
    /// "ChoosenAppId" = the chosen N.
    /// </summary>
    public class LaunchApplications : UserControl
    {
        const string Section = "LaunchApp";
        const string Prefix = "LaunchApp";
        const string Chosen = "ChoosenAppId";

        public class App
        {
            public string Id { get; set; }
            public string AppName { get; set; }
            public string AppGuid { get; set; }
            public string LoadOptions { get; set; }
        }

        static readonly IniFile iniFile = new IniFile();

        public event EventHandler OnClose;

        /// <summary>The applications in settings.ini.</summary>
        public static List<App> LaunchAppList
        {
            get
            {
                var list = new List<App>();
                foreach (string entry in iniFile.GetKeys(Section))
                {
                    int eq = entry.IndexOf('=');
                    string key = entry.Substring(0, eq);
                    if (!key.StartsWith(Prefix) || !int.TryParse(key.Substring(Prefix.Length), out _)) continue;
                    string[] parts = entry.Substring(eq + 1).Split(';');
                    list.Add(new App { Id = key, AppName = parts[0], AppGuid = parts.ElementAtOrDefault(1) ?? "", LoadOptions = parts.ElementAtOrDefault(2) ?? "" });
                }
                return list;
            }
        }

        /// <summary>The chosen application; null when none is chosen.</summary>
        public static App SelectedLaunchApp
        {
            get
            {
                string id = Prefix + iniFile.GetValue(Section, Chosen);
                return LaunchAppList.FirstOrDefault(a => a.Id == id);
            }
        }

        readonly ListView lvApps = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Location = new Point(12, 12), Size = new Size(620, 240), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
        readonly TextBox txtName = new TextBox { Location = new Point(110, 264), Width = 300 };
        readonly TextBox txtGuid = new TextBox { Location = new Point(110, 292), Width = 300 };
        readonly TextBox txtOptions = new TextBox { Location = new Point(110, 320), Width = 300 };
        readonly Label lblError = new Label { Location = new Point(12, 386), AutoSize = true };

        public LaunchApplications()
        {
            lvApps.Columns.Add("Name", 160);
            lvApps.Columns.Add("GUID", 260);
            lvApps.Columns.Add("Load options", 180);
            var btnAdd = new Button { Text = "Add", Location = new Point(12, 352) };
            var btnEdit = new Button { Text = "Update", Location = new Point(94, 352) };
            var btnDelete = new Button { Text = "Delete", Location = new Point(176, 352) };
            var btnChoose = new Button { Text = "Choose", Location = new Point(258, 352) };
            var btnClose = new Button { Text = "Close", Location = new Point(340, 352) };
            Controls.AddRange(new Control[] { lvApps, txtName, txtGuid, txtOptions, lblError, btnAdd, btnEdit, btnDelete, btnChoose, btnClose,
                new Label { Text = "Name:", Location = new Point(12, 267), AutoSize = true },
                new Label { Text = "GUID:", Location = new Point(12, 295), AutoSize = true },
                new Label { Text = "Load options:", Location = new Point(12, 323), AutoSize = true } });

            lvApps.SelectedIndexChanged += (s, e) =>
            {
                if (!(Selected() is App a)) return;
                txtName.Text = a.AppName;
                txtGuid.Text = a.AppGuid;
                txtOptions.Text = a.LoadOptions;
            };
            btnAdd.Click += (s, e) =>
            {
                int n = LaunchAppList.Select(a => int.Parse(a.Id.Substring(Prefix.Length))).DefaultIfEmpty(0).Max() + 1;
                Save(Prefix + n);
            };
            btnEdit.Click += (s, e) => { if (Selected() is App a) Save(a.Id); };
            btnDelete.Click += (s, e) =>
            {
                if (!(Selected() is App a)) return;
                iniFile.SetValue(Section, a.Id, null);
                if (SelectedLaunchApp == null) iniFile.SetValue(Section, Chosen, null);
                Reload();
            };
            btnChoose.Click += (s, e) => { if (Selected() is App a) { iniFile.SetValue(Section, Chosen, a.Id.Substring(Prefix.Length)); Reload(); } };
            btnClose.Click += (s, e) => OnClose?.Invoke(this, EventArgs.Empty);
            VisibleChanged += (s, e) => { if (Visible) Reload(); };
        }

        App Selected()
        {
            return lvApps.SelectedItems.Count == 0 ? null : (App)lvApps.SelectedItems[0].Tag;
        }

        /// <summary>Stores the fields under the id; the first application becomes the chosen one.</summary>
        void Save(string id)
        {
            string name = txtName.Text.Trim();
            if (name.Length == 0 || name.Contains(";") || txtOptions.Text.Contains(";") || !Guid.TryParse(txtGuid.Text, out Guid guid))
            {
                Msg.ErrorLabel(lblError, "A name, a valid GUID, and no ';' in the name or options are needed.");
                return;
            }
            if (LaunchAppList.Any(a => a.AppName == name && a.Id != id))
            {
                Msg.ErrorLabel(lblError, "An application with that name exists.");
                return;
            }
            iniFile.SetValue(Section, id, string.Format("{0};{1};{2}", name, guid, txtOptions.Text));
            if (SelectedLaunchApp == null) iniFile.SetValue(Section, Chosen, id.Substring(Prefix.Length));
            Msg.InfoLabel(lblError, "Saved.");
            Reload();
        }

        void Reload()
        {
            lvApps.Items.Clear();
            string chosen = SelectedLaunchApp?.Id;
            foreach (App a in LaunchAppList)
            {
                var item = new ListViewItem(new[] { a.AppName, a.AppGuid, a.LoadOptions }) { Tag = a };
                if (a.Id == chosen) item.Font = new Font(lvApps.Font, FontStyle.Bold);
                lvApps.Items.Add(item);
            }
        }
    }
}
