/*
 * Hosts a tab strip docked on the left and drawn by this control, where each page holds one
 * read-only text box and is shown only while it has text. AddTab registers a page in hiddenTabs
 * and takes it off the strip. SetInfo then shows or hides the page depending on whether its text
 * is empty. The selected index is saved under the control's Name on each change and read back on
 * Load, and ShowTab reapplies it when a page returns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxmeLix
{
    public partial class InfoTabs : UserControl
    {
        /// <summary>
        /// Index the strip goes back to after a page is shown again; it is loaded on Load and
        /// updated on each valid selection change.
        /// </summary>
        private int LastSelectedIdx;
        /// <summary>
        /// Static, so subscribers hear tab switches from every InfoTabs instance; the sender passed
        /// on is the inner TabControl.
        /// </summary>
        public static event EventHandler OnSwitchTab;
        /// <summary>
        /// Holds every page created by AddTab, shown or not, so a removed page can be added back;
        /// ShowTab and HideTab ignore names not in it.
        /// </summary>
        private Dictionary<string, TabPage> hiddenTabs = new Dictionary<string, TabPage>();

        public InfoTabs()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Add tab with a textbox.
        /// </summary>
        public void AddTab(string name, out TextBox txtBox)
        {
            // The page is added only so it can be found by key and filled; it is removed again
            // below, so every new tab starts hidden.
            tclInfo.TabPages.Add(name, name);
            TabPage tabPage = tclInfo.TabPages[name];

            txtBox = new TextBox();
            tabPage.Controls.Add(txtBox);
            // Tag keeps the text box so SetInfo can reach it without searching the page's
            // controls.
            tabPage.Tag = txtBox;
            txtBox.Multiline = true;
            txtBox.Dock = DockStyle.Fill;
            txtBox.ReadOnly = true;
            txtBox.Font = new Font("Consolas", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            txtBox.ScrollBars = ScrollBars.Both;

            // A repeated name throws here, because dictionary keys must be unique.
            hiddenTabs.Add(name, tabPage);
            tclInfo.TabPages.Remove(tabPage);
        }

        public void AddTab(string name)
        {
            AddTab(name, out _);
        }

        public void SelectTab(string name)
        {
            if (!tclInfo.TabPages.ContainsKey(name))
                return;

            TabPage tabPage = tclInfo.TabPages[name];
            tclInfo.SelectedTab = tabPage;
        }

        /// <summary>
        /// The name must already have been added with AddTab, or the page lookup below finds
        /// nothing.
        /// </summary>
        public void SetInfo(string name, string info)
        {
            if (string.IsNullOrEmpty(info))
            {
                HideTab(name);
                return;
            }
            else
            {
                ShowTab(name);
            }
            
            TextBox textBox = tclInfo.TabPages[name].Tag as TextBox;
            if (textBox.Text != info)
            {
                // prevent set text change, copy/paste may be disturbed if set same text again
                textBox.Text = info;
            }
        }

        public void ShowTab(string name)
        {
            if (tclInfo.TabPages.ContainsKey(name))
                return;

            if (!hiddenTabs.ContainsKey(name))
                return;

            TabPage tabPage = hiddenTabs[name];
            // Shown pages are appended, so tab order follows show order. For example, with
            // LastSelectedIdx 2 and only two pages shown, the selection is left as it is.
            tclInfo.TabPages.Add(tabPage);
            if (LastSelectedIdx < tclInfo.TabPages.Count)
                tclInfo.SelectedIndex = LastSelectedIdx; // restore last selected idx
        }

        public void HideTab(string name)
        {
            if (!tclInfo.TabPages.ContainsKey(name))
                return;

            if (!hiddenTabs.ContainsKey(name))
                return;

            TabPage tabPage = tclInfo.TabPages[name];
            // The page stays in hiddenTabs, so ShowTab can bring it back.
            tclInfo.TabPages.Remove(tabPage);
        }

        private void tclInfo_DrawItem(object sender, DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;
            Brush brush;
            TabPage tabPage = tclInfo.TabPages[e.Index];

            Rectangle tabRect = tclInfo.GetTabRect(e.Index);

            // The selected tab gets a white background with black text, and the others get
            // WhiteSmoke with the item's fore color.
            if (e.State == DrawItemState.Selected)
            {
                brush = new SolidBrush(Color.Black);
                g.FillRectangle(Brushes.White, e.Bounds);
            }
            else
            {
                brush = new SolidBrush(e.ForeColor);
                g.FillRectangle(Brushes.WhiteSmoke, e.Bounds);
            }

            Font _tabFont = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point);
            StringFormat _stringFlags = new StringFormat();

            _stringFlags.Alignment = StringAlignment.Near;
            _stringFlags.LineAlignment = StringAlignment.Center;
            g.DrawString(tabPage.Text, _tabFont, brush, tabRect, new StringFormat(_stringFlags));
        }

        private void tclInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnSwitchTab?.Invoke(sender, e);

            // An index of -1 means no page is selected, for example when every page is hidden, and
            // it is not saved.
            if (tclInfo.SelectedIndex != -1 && !string.IsNullOrEmpty(Name))
            {
                Microsoft.Win32.RegKey.SaveAppSetting(this.Name, tclInfo.SelectedIndex);
                LastSelectedIdx = tclInfo.SelectedIndex;
            }
        }

        private void InfoTabs_Load(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Name))
            {
                // Falls back to 0 when no setting has been saved for this Name.
                LastSelectedIdx = (int)Microsoft.Win32.RegKey.LoadAppSetting(this.Name, 0);
            }
        }
    }
}
