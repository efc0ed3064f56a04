/*
 * A tabbed panel of read-only text boxes that shows inventory, computer-system, OS and BIOS
 * details. UpdateAll refreshes inventory, then system and OS, then BIOS, and each update returns
 * at once while the control is hidden. WMI classes are read through GetManagementInfo on tasks,
 * but each text box is written on the calling thread after the matching task has been waited on.
 * Secure Boot comes from the registry and BitLocker from a shell property of drive C:, and both go
 * into the computer-system text.
 */
using ServerEmulator2;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CydaVan
{
	public partial class SystemInfo : UserControl
	{
		private FwStatus FwStatusControl;

		public SystemInfo(FwStatus fwStatusControl)
		{
			this.InitializeComponent();

			// In the designer the constructor stops once the layout is built, so the status
			// control reference is not kept.
			if (this.DesignMode)
				return;

			this.FwStatusControl = fwStatusControl;
		}

		public void UpdateAll()
		{
			this.UpdateMakeModel();
			this.UpdateSystemInfo();
			this.UpdateBiosInfo();
		}

		/// <summary>
		/// Update System information
		/// </summary>
		public void UpdateSystemInfo()
		{
			if (!this.Visible)
				return;

			string stb = "";
			string sos = "";

			this.txtSysInfo.Text = "";
			this.txtOsInfo.Text = "";

			// Lets the cleared text boxes repaint before the blocking reads below.
			Application.DoEvents();

			// Each task appends to its own captured string, so the OS and computer-system queries
			// can run in parallel.
			Task t1 = new Task(() =>
			{
				SortedList<string, string> list = GetManagementInfo("Win32_OperatingSystem");
				foreach (string name in list.Keys)
				{
					// Padding the label to 33 characters lines the values up in a column in the
					// Consolas boxes; for example, "Caption: " gets 24 trailing spaces.
					sos += (name + ": ").PadRight(33) + list[name] + "\r\n";
				}
			});
			t1.Start();

			Task t3 = new Task(() =>
			{
				SortedList<string, string> list = GetManagementInfo("Win32_ComputerSystem");
				foreach (string name in list.Keys)
				{
					stb += (name + ": ").PadRight(33) + list[name] + "\r\n";
				}
			});
			t3.Start();


			// Check Secure Boot via Registry
			string secureBoot;
			// A missing value gives null and "Not supported"; otherwise the value is cast to int,
			// and only 1 counts as enabled.
			object val = RegKey.GetValue("HKLM", @"SYSTEM\CurrentControlSet\Control\SecureBoot\State", "UEFISecureBootEnabled");

			if (val == null)
			{
				secureBoot = "Not supported";
			}
			else if ((int)val == 1)
			{
				secureBoot = "Enabled";
			}
			else
			{
				secureBoot = "Disabled";
			}


			Microsoft.WindowsAPICodePack.Shell.PropertySystem.IShellProperty prop;
			using (Microsoft.WindowsAPICodePack.Shell.ShellObject so = Microsoft.WindowsAPICodePack.Shell.ShellObject.FromParsingName("C:"))
			{
				prop = so.Properties.GetProperty("System.Volume.BitLockerProtection");
			}

			// A null value and any code outside the switch both show "OFF (Unknown)".
			var bitlockerOn = (prop as Microsoft.WindowsAPICodePack.Shell.PropertySystem.ShellProperty<int?>).Value;

			string status = bitlockerOn switch
			{
				1 => "ON (Encrypted)",
				2 => "OFF (Decrypted)",
				3 => "ON (Encrypting)",
				4 => "OFF (Decrypting)",
				5 => "OFF (Suspended)",
				6 => "ON (Locked)",
				8 => "Waiting for activation",
				_ => "OFF (Unknown)",
			};

			stb = "Secure Boot: ".PadRight(33) + secureBoot + "\r\n" + stb;
			stb = "Bitlocker: ".PadRight(33) + status + "\r\n" + stb;

			// Waiting before each assignment ensures that the task's string is complete, and it
			// keeps the text boxes touched only on this thread.
			t3.Wait();
			this.txtSysInfo.Text = stb;

			t1.Wait();
			this.txtOsInfo.Text = sos;

		}

		/// <summary>
		/// Update BIOS information
		/// </summary>
		public void UpdateBiosInfo()
		{
			if (!this.Visible)
				return;

			string stb = "";

			Task t = new Task(() =>
			{
				SortedList<string, string> list = GetManagementInfo("Win32_BIOS");
				foreach (string name in list.Keys)
				{
					stb += (name + ": ").PadRight(33) + list[name] + "\r\n";
				}
			});
			t.Start();
			// The task is waited on immediately, so the call blocks just as a synchronous read
			// would.
			t.Wait();
			this.txtBiosInfo.Text = stb;
		}

		/// <summary>
		/// Update make and model type
		/// </summary>
		public void UpdateMakeModel()
		{
			if (!this.Visible)
				return;

			string stb = "";

			// With no inventory dictionary, the tab is cleared to empty text.
			if (WelveTor.AgentApi.InventoryDict != null)
			{
				foreach (string s in WelveTor.AgentApi.InventoryDict.Keys)
				{
					stb += (s + ":").PadRight(33) + WelveTor.AgentApi.InventoryDict[s] + "\r\n";
				}
			}

			this.txtInventory.Text = stb;
		}

		/// <summary>
		/// Every property of every instance is keyed by name in a SortedList, so the output is
		/// alphabetical. Add throws on a repeated name, so a class with two instances throws on the
		/// second instance's first property. Null values are stored as null and print as empty
		/// text.
		/// </summary>
		private SortedList<string, string> GetManagementInfo(string managementClass)
		{
			ManagementClass mgmtClass = new ManagementClass(managementClass);
			SortedList<string, string> mainlist = new SortedList<string, string>();

			var instances = mgmtClass.GetInstances();
			var properties = mgmtClass.Properties;

			foreach (ManagementObject obj in instances)
			{
				foreach (PropertyData property in properties)
				{
					var value = obj.Properties[property.Name].Value;

					if (value != null)
					{
						mainlist.Add(property.Name, value.ToString());
					}
					else
					{
						mainlist.Add(property.Name, null);
					}
				}
			}

			return mainlist;
		}

		/// <summary>
		/// The tabs are owner-drawn, so each label is painted here: the tab whose state is exactly
		/// Selected gets black on white, and the others get the item's fore colour on WhiteSmoke.
		/// The text is left-aligned and vertically centred in the tab rectangle.
		/// </summary>
		private void tabControl1_DrawItem(object sender, DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			Brush textBrush;

			TabPage tabPage = this.tabSystemInfo.TabPages[e.Index];
			Rectangle tabRect = this.tabSystemInfo.GetTabRect(e.Index);

			if (e.State == DrawItemState.Selected) 
			{
				textBrush = new SolidBrush(Color.Black);
				g.FillRectangle(Brushes.White, e.Bounds);
			}
			else
			{
				textBrush = new SolidBrush(e.ForeColor);
				g.FillRectangle(Brushes.WhiteSmoke, e.Bounds);
			}

			Font TabFont = new Font("Segoe UI", 9, FontStyle.Regular);
			StringFormat stringFlags = new StringFormat();
			stringFlags.Alignment = StringAlignment.Near;
			stringFlags.LineAlignment = StringAlignment.Center;
			g.DrawString(tabPage.Text, TabFont, textBrush, tabRect, new StringFormat(stringFlags));
		}
	}
}
