/*
 * Builds and validates a firmware lock command from the control's text boxes and radio buttons,
 * and keeps its settings in an INI file. GetMsgParameters parses and range-checks the text into
 * the private fields, and Payload and OfflineLockPayload call it first, then read those fields. On
 * Enter the control registers LoadDefaults with the parent SecMsgConfigForm and loads the
 * "FirmwareLock" section. On Validating it parses again and cancels the focus change if that
 * fails, and on Validated it saves back unless the dialog was cancelled. The ValidationFailed flag
 * links these events so that a rejected edit is not overwritten by the next reload.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace ServerEmulator2
{
	public class SecMsgLock : UserControl
	{
		/// <summary>
		/// Supplies the status label that ValidateMessage writes to and the major product version
		/// checked at the end of GetMsgParameters.
		/// </summary>
		FwStatus FwStatusControl;

		public const string MSG_WINDOW_TITLE = "Firmware Lock Command";

		/// <summary>
		/// These hold the values from the last parse that reached each field. An optional box left
		/// blank keeps whatever an earlier parse stored here.
		/// </summary>
		Guid ActionId;
		uint LockConfigFlags;
		ushort LockTimeout;
		ushort LockMaxAttempts;
		string LockBitmapFile;
		byte[] LockSalt;
		uint LockIterations;

		/// <summary>
		/// Set when Validating rejects the input, so the next Enter skips reloading from the INI
		/// file and keeps the user's edits. It is cleared on that Enter or after a successful
		/// Validated.
		/// </summary>
		bool ValidationFailed;
		SecMsgConfigForm parentForm;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblCurPassLen;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label6;
		public System.Windows.Forms.TextBox txtOfflineLockCode;
		public System.Windows.Forms.TextBox txtMaxAttempts;
		public System.Windows.Forms.TextBox txtTimeout;
		public System.Windows.Forms.TextBox txtConfigFlags;
		public System.Windows.Forms.TextBox txtBitmapFile;
		public System.Windows.Forms.TextBox txtPasscode;
		public System.Windows.Forms.TextBox txtActionId;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox grpPasscodeMechanism;
		private System.Windows.Forms.RadioButton rbKdfSha256;
		private System.Windows.Forms.RadioButton rbSha256Salt;
		private System.Windows.Forms.RadioButton rbSha256;
		public System.Windows.Forms.TextBox txtSalt;
		private System.Windows.Forms.Label lblSalt;
		public System.Windows.Forms.TextBox txtIterations;
		private System.Windows.Forms.Label lblIterations;
		private System.Windows.Forms.CheckBox chkBase64;
		public System.Windows.Forms.TextBox txtLockMessage;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ToolTip toolTip1;

		public SecMsgLock(FwStatus fwStatusControl)
		{
			InitializeComponent();
			FwStatusControl = fwStatusControl;

			// Callers can run ValidateMessage through Tag as a Func<bool>. This replaces the
			// empty-string Tag set in InitializeComponent, which runs first.
			Tag = new Func<bool>(ValidateMessage);

			// Run now, there's no .Enter event in this situation to invoke it automatically
			SecMsgLock_Enter(null, null);

		}

		// String or null
		string PasscodeMechanism
		{
			// Returns the Tag string of the first checked radio button in the group, or null if
			// none is checked. Children that are not radio buttons are skipped by their type name.
			get
			{
				foreach (var ctrl in grpPasscodeMechanism.Controls)
				{
					if (ctrl.GetType().Name != "RadioButton")
					{
						continue;
					}
					var Radio = ctrl as RadioButton;
					if (Radio.Checked)
					{
						return (string)Radio.Tag;
					}
				}
				return null;
			}
			// A null or empty value checks rbSha256. Otherwise the loop checks any button whose
			// Tag equals the value, so an unknown string leaves the selection as it was. For
			// example, "Sha256Salt" checks rbSha256Salt, and its CheckedChanged handler then shows
			// the salt box and hides iterations.
			set
			{
				// Null or empty: check SHA256; otherwise check whatever matches the Tag property
				if (string.IsNullOrEmpty(value))
				{
					rbSha256.Checked = true;
				}
				foreach (var ctrl in grpPasscodeMechanism.Controls)
				{
					if (ctrl.GetType().Name != "RadioButton")
					{
						continue;
					}
					var Radio = ctrl as RadioButton;
					if ((string)Radio.Tag == value)
					{
						Radio.Checked = true;
					}
				}
			}
		}

		/// <summary>
		/// Returns null if parsing fails or Export throws; otherwise it returns the exported bytes.
		/// The config flags, timeout, max attempts, lock message and bitmap records are added only
		/// when their box is non-empty, and salt and iterations are blanked for mechanisms that
		/// don't use them.
		/// </summary>
		public byte[] Payload
		{
			get
			{
				if (!GetMsgParameters())
				{
					return null;
				}

				var Lock = new CydaVan.SecMsg.LockMsg();
				Lock.ActionId = ActionId;
				Lock.Version = 256;
				Lock.Mechanism = 1;  // PassCode

				// Passcode mechanism
				Lock.PassMethod = CydaVan.SecMsg.LockMsg.PasscodeMethod.Sha256NoSalt;
				// The no-salt default is replaced by whichever salted button is checked; the
				// buttons share one group, so at most one of these applies.
				if (rbSha256Salt.Checked)
				{
					Lock.PassMethod = CydaVan.SecMsg.LockMsg.PasscodeMethod.Sha256Salt;
				}
				if (rbKdfSha256.Checked)
				{
					Lock.PassMethod = CydaVan.SecMsg.LockMsg.PasscodeMethod.PbKdf2Sha256;
				}

				// An empty passcode leaves UnlockCode unset; otherwise the passcode is sent as
				// ASCII bytes.
				if (!string.IsNullOrEmpty(txtPasscode.Text))
				{
					Lock.UnlockCode = Encoding.ASCII.GetBytes(txtPasscode.Text);
				}
				if (rbSha256.Checked)
				{
					Lock.Salt = null;  // no salt
				}
				else
				{
					Lock.Salt = LockSalt;
				}  // --- Lock Code ---
				if (!string.IsNullOrEmpty(txtOfflineLockCode.Text))
				{
					Lock.OfflineLockCode = Encoding.ASCII.GetBytes(txtOfflineLockCode.Text);
				}
				// --- Config Flags ---
				if (!string.IsNullOrEmpty(txtConfigFlags.Text))
				{
					Lock.Records.Add(new CydaVan.InfoRecord(CydaVan.InfoType.ConfigFlags, LockConfigFlags));
				}
				else
				{
					// Optional field, not added if not present
				}
				// Timeout
				if (!string.IsNullOrEmpty(txtTimeout.Text))
				{
					Lock.Records.Add(new CydaVan.InfoRecord(CydaVan.InfoType.Timeout, LockTimeout));
				}
				else
				{
					// Optional field, not added if not present
				}
				// Max Attempts
				if (!string.IsNullOrEmpty(txtMaxAttempts.Text))
				{
					Lock.Records.Add(new CydaVan.InfoRecord(CydaVan.InfoType.MaxAttempts, LockMaxAttempts));
				}
				else
				{
					// Optional field, not added if not present
				}
				// Iterations
				if (rbSha256.Checked || rbSha256Salt.Checked)
				{
					// Only PBKDF2 uses LockIterations, and in that mode GetMsgParameters has
					// already required it to be nonzero.
					Lock.Iterations = 0;  // not used
				}
				else
				{
					Lock.Iterations = LockIterations;
				}
				// --- Lock Message ---
				if (!string.IsNullOrEmpty(txtLockMessage.Text))
				{
					// UTF-16 with terminating null character
					byte[] LockMsgBin = Encoding.Unicode.GetBytes(txtLockMessage.Text + "\0");
					// Encoding.Unicode is little-endian UTF-16, so "Hi" plus the terminator gives
					// 6 bytes: 48 00 69 00 00 00.
					Lock.Records.Add(new CydaVan.InfoRecord(CydaVan.InfoType.LockMessage, LockMsgBin));
				}
				else
				{
					// Optional field, not added if not present
				}
				// --- Bitmap ---
				if (!string.IsNullOrEmpty(txtBitmapFile.Text))
				{
					// The path is checked again at build time. If the file is missing, an error is
					// shown but the message is still built, without a bitmap record.
					if (System.IO.File.Exists(LockBitmapFile))
					{
						byte[] LockBitmapBin = System.IO.File.ReadAllBytes(LockBitmapFile);
						Lock.Records.Add(new CydaVan.InfoRecord(CydaVan.InfoType.LockScreenBitmap, LockBitmapBin));
					}
					else
					{
						QuasaliaUtil.Msg.Error("Lock Bitmap file path cannot be found", MSG_WINDOW_TITLE);
					}
				}
				else
				{
					// Optional field, not added if not present
				}

				// Export failures are shown to the user and become a null result instead of an
				// exception.
				try
				{
					return Lock.Export();
				}
				catch (Exception ex)
				{
					QuasaliaUtil.Msg.Error("Cannot create Lock message: " + ex.Message, MSG_WINDOW_TITLE);
				}
				return null;
			}
		}

		/// <summary>
		/// Runs the same full parse as Payload, so any invalid field gives null even though only
		/// the offline lock code is returned. An empty code also gives null.
		/// </summary>
		public byte[] OfflineLockPayload
		{
			get
			{
				if (!GetMsgParameters())
				{
					return null;
				}
				if (!string.IsNullOrEmpty(txtOfflineLockCode.Text))
				{
					return Encoding.ASCII.GetBytes(txtOfflineLockCode.Text);
				}
				return null;
			}
		}

        /// <summary>
        /// Checks only the passcode, writing to the emulator status label rather than a message
        /// box. An empty passcode gives a warning and false; otherwise it shows the passcode and
        /// any offline code and returns true.
        /// </summary>
        bool ValidateMessage()
        {
			if (txtPasscode.Text.Length == 0)
			{
				QuasaliaUtil.Msg.ErrorLabel(FwStatusControl.EmulatorStatus, "WARNING: Lock Passcode is not set in Secure Message tab. The device will lock with an empty Passcode.");
				return false;
			}
			string LockMsg = "Lock Passcode: " + txtPasscode.Text;
			if (!string.IsNullOrEmpty(txtOfflineLockCode.Text))
			{
				LockMsg = LockMsg + "\r\nOffline Lock Code: " + txtOfflineLockCode.Text;
			}
			QuasaliaUtil.Msg.InfoLabel(FwStatusControl.EmulatorStatus, LockMsg);
			return true;
        }

        /// <summary>
        /// Stops at the first invalid field, shows an error and returns false. Fields parsed before
        /// that point stay updated.
        /// </summary>
        bool GetMsgParameters()
		{
			// ActionId: empty if not specified (Offline Lock), otherwise parsed from the text box
			if (!string.IsNullOrEmpty(txtActionId.Text))
			{
				try
				{
					ActionId = new Guid(txtActionId.Text);
				}
				catch
				{
					QuasaliaUtil.Msg.Error("Action ID not valid", MSG_WINDOW_TITLE);
					return false;
				}
			}
			else  // unspecified Action ID (Offline Lock)
			{
				// A blank Action ID becomes Guid.Empty, which marks the offline-lock case.
				ActionId = Guid.Empty;
			}

			if (!string.IsNullOrEmpty(txtConfigFlags.Text) && !QuasaliaUtil.Misc.ParseInt(txtConfigFlags.Text, out LockConfigFlags))
			{
				QuasaliaUtil.Msg.Error("Config Flags must be a 32-bit number", MSG_WINDOW_TITLE);
				return false;
			}
			if (!string.IsNullOrEmpty(txtTimeout.Text))
			{
				uint Timeout32;
				// The value is parsed as 32 bits and then capped so it fits the ushort: 65535 is
				// accepted and 65536 is rejected. Max Attempts below uses the same rule.
				if (!QuasaliaUtil.Misc.ParseInt(txtTimeout.Text, out Timeout32) || Timeout32 > 0xFFFF)
				{
					QuasaliaUtil.Msg.Error("Timeout must be a 16-bit number", MSG_WINDOW_TITLE);
					return false;
				}
				LockTimeout = (ushort)Timeout32;
			}
			if (!string.IsNullOrEmpty(txtMaxAttempts.Text))
			{
				uint MaxAttempts32;
				if (!QuasaliaUtil.Misc.ParseInt(txtMaxAttempts.Text, out MaxAttempts32) || MaxAttempts32 > 0xFFFF)
				{
					QuasaliaUtil.Msg.Error("Max Attempts must be a 16-bit number", MSG_WINDOW_TITLE);
					return false;
				}
				LockMaxAttempts = (ushort)MaxAttempts32;
			}
			if (!string.IsNullOrEmpty(txtBitmapFile.Text))
			{
				if (!System.IO.File.Exists(txtBitmapFile.Text))
				{
					QuasaliaUtil.Msg.Error("Bitmap file path cannot be found", MSG_WINDOW_TITLE);
					return false;
				}
				LockBitmapFile = txtBitmapFile.Text;
			}
			if (!string.IsNullOrEmpty(txtSalt.Text))
			{
				// With Base64 checked the salt text is decoded; otherwise its ASCII bytes are
				// used. Either way at least 8 bytes are required, so the plain text "abcdefg" (7
				// bytes) is rejected.
				if (chkBase64.Checked)
				{
					if (!QuasaliaUtil.Misc.IsBase64String(txtSalt.Text))
					{
						QuasaliaUtil.Msg.Error("Salt does not look like a valid Base64 string", "Error");
						return false;
					}
					LockSalt = Convert.FromBase64String(txtSalt.Text);
				}
				else
				{
					LockSalt = Encoding.ASCII.GetBytes(txtSalt.Text);
				}
				if (LockSalt.Length < 8)
				{
					QuasaliaUtil.Msg.Error("Salt in plain text must be 8 characters of longer", MSG_WINDOW_TITLE);
					return false;
				}
			}
			else if (!rbSha256.Checked) 
			{
				// A blank salt is allowed only with SHA256 without salt.
				QuasaliaUtil.Msg.Error("Salt not specified, it is mandatory", MSG_WINDOW_TITLE);
				return false;
			}

			if (!string.IsNullOrEmpty(txtIterations.Text))
			{
				uint Iterations;
				// Iterations is unsigned, so the "<= 0" test only catches zero. The upper bound
				// keeps the value within the signed 32-bit range, so 2147483648 is rejected.
				if (!QuasaliaUtil.Misc.ParseInt(txtIterations.Text, out Iterations) || Iterations >= 2147483648 || Iterations <= 0)
				{
					QuasaliaUtil.Msg.Error("Iterations must be > 0 and < 2147483647", MSG_WINDOW_TITLE);
					return false;
				}
				LockIterations = Iterations;
			}
			else if (rbKdfSha256.Checked)
			{
				// Kdf-Sha256 requires Iterations be nonzero
				QuasaliaUtil.Msg.Error("Iterations must be > 0 and < 2147483647", MSG_WINDOW_TITLE);
				return false;

			}
			// This only warns. Salted mechanisms still pass validation on older major versions.
			if (FwStatusControl.ProductVersionMaj < 8)
			{
				if (rbKdfSha256.Checked || rbSha256Salt.Checked)
				{
					// Support for Salt was added in Persistence Module version 2.8
					QuasaliaUtil.Msg.Warning("Persistence Module version before 2.8 only supports SHA256 without Salt\n", "Warning");
				}
			}
			return true;
		}

		/// <summary>
		/// Shared by load and save. "FirmwareLock" holds the current settings and
		/// "FirmwareLockDefaults" holds the defaults.
		/// </summary>
		QuasaliaUtil.IniFile iniFile = new QuasaliaUtil.IniFile();

		/// <summary>
		/// Fills the controls from the given section, except Action ID, which gets a fresh GUID on
		/// every load. Setting PasscodeMechanism fires CheckedChanged, which updates which salt and
		/// iteration controls are visible.
		/// </summary>
		void LoadIniSettings(string section)
		{
			txtPasscode.Text = iniFile.GetValue(section, "Passcode");
			txtOfflineLockCode.Text = iniFile.GetValue(section, "OfflineLockCode");
			txtBitmapFile.Text = iniFile.GetValue(section, "BitmapFile");
			txtConfigFlags.Text = iniFile.GetValue(section, "ConfigFlags");
			txtTimeout.Text = iniFile.GetValue(section, "Timeout");
			txtMaxAttempts.Text = iniFile.GetValue(section, "MaxAttempts");

			// Always generate a random one
			txtActionId.Text = Guid.NewGuid().ToString();

			txtSalt.Text = iniFile.GetValue(section, "Salt");
			txtIterations.Text = iniFile.GetValue(section, "Iterations");

			PasscodeMechanism = iniFile.GetValue(section, "PasscodeMechanism");
			// Extra Hash: read but no longer used
			iniFile.GetValue(section, "ExtraHash");

			string LockMessage = iniFile.GetValue(section, "LockMessage");
			// Reverses SaveIniSettings: a stored two-character "\n" becomes CRLF, so
			// "Line1\nLine2" shows as two lines.
			LockMessage = LockMessage.Replace("\\n", "\r\n");
			txtLockMessage.Text = LockMessage;
		}

		/// <summary>
		/// Action ID and ExtraHash are not written, so neither survives a save and load.
		/// </summary>
		void SaveIniSettings(string section)
		{
			iniFile.SetValue(section, "Passcode", String.Format("{0}", txtPasscode.Text));
			iniFile.SetValue(section, "OfflineLockCode", String.Format("{0}", txtOfflineLockCode.Text));
			iniFile.SetValue(section, "BitmapFile", String.Format("{0}", txtBitmapFile.Text));
			iniFile.SetValue(section, "ConfigFlags", String.Format("{0}", txtConfigFlags.Text));
			iniFile.SetValue(section, "Timeout", String.Format("{0}", txtTimeout.Text));
			iniFile.SetValue(section, "MaxAttempts", String.Format("{0}", txtMaxAttempts.Text));

			iniFile.SetValue(section, "Salt", txtSalt.Text);
			iniFile.SetValue(section, "Iterations", txtIterations.Text);

			iniFile.SetValue(section, "PasscodeMechanism", PasscodeMechanism);

			string LockMessage = txtLockMessage.Text;
			// Writes CRLF as a literal backslash-n so that a multi-line message stays on one INI
			// line.
			LockMessage = LockMessage.Replace("\r\n", "\\n");
			iniFile.SetValue(section, "LockMessage", LockMessage);
		}

		// Load (default) message (used by SecMsgConfigForm.cs)
		public void LoadDefaults()
		{
			// Load Defaults
			LoadIniSettings("FirmwareLockDefaults");
			// Copy defaults to current
			SaveIniSettings("FirmwareLock");
		}

		/// <summary>
		/// Setting Cancel keeps focus in this control while its input fails to parse.
		/// </summary>
		private void SecMsgLock_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!GetMsgParameters())
			{  // Do not deactivate parent form if invalid
				e.Cancel = true;  // do not activate next focused control
				ValidationFailed = true;
			}
		}

		/// <summary>
		/// Runs from the constructor and on each Enter, re-registering LoadDefaults each time.
		/// After a failed validation, the returning focus skips the reload so the rejected edits
		/// stay for correction.
		/// </summary>
		private void SecMsgLock_Enter(object sender, EventArgs e)
		{
			// Provide ourselves the means of displaying Defaults
			parentForm = this.ParentForm as SecMsgConfigForm;
			if (parentForm != null)
			{
				parentForm.ActionLoadDefaults = LoadDefaults;
			}

			if (ValidationFailed)
			{
				ValidationFailed = false;  // erase state
				return;
			}
			LoadIniSettings("FirmwareLock");
		}

		/// <summary>
		/// Uses parentForm as captured in Enter. A failed Validating cancels the focus change, so
		/// the save here happens only after input that parsed.
		/// </summary>
		private void SecMsgLock_Validated(object sender, EventArgs e)
		{
			// Ignore changes when closing the form via the Cancel button or [X] button
			if (parentForm.DialogResult == DialogResult.Cancel) return;

			// Action has been confirmed: save (don't save if only tab was changed)
			SaveIniSettings("FirmwareLock");

			ValidationFailed = false;
		}

		/// <summary>
		/// Shows the passcode length, or blank when it is empty. It updates on key release only, so
		/// text set by code does not refresh it.
		/// </summary>
		private void txtPasscode_KeyUp(object sender, KeyEventArgs e)
		{
			if (txtPasscode.Text.Length == 0)
			{
				lblCurPassLen.Text = "";
				return;
			}
			lblCurPassLen.Text = txtPasscode.Text.Length.ToString();
		}

		/// <summary>
		/// Each button raises CheckedChanged both when it is checked and when it is unchecked, and
		/// only the newly checked one acts. The salt box shows for both salted mechanisms;
		/// iterations show only for PBKDF2.
		/// </summary>
		private void rbPassMech_CheckedChanged(object sender, EventArgs e)
		{
			var Radio = sender as RadioButton;
			if (!Radio.Checked)
			{
				return;
			}
			switch (Radio.Name)
			{
				case "rbSha256":
					txtSalt.Hide();
					lblSalt.Hide();
					chkBase64.Hide();
					txtIterations.Hide();
					lblIterations.Hide();
					break;
				case "rbSha256Salt":
					txtSalt.Show();
					lblSalt.Show();
					chkBase64.Show();
					txtIterations.Hide();
					lblIterations.Hide();
					break;
				case "rbKdfSha256":
					txtSalt.Show();
					lblSalt.Show();
					chkBase64.Show();
					txtIterations.Show();
					lblIterations.Show();
					break;
				default:
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initial values set here, such as PBKDF2 being checked and the timeout text "100", are
		/// replaced by what LoadIniSettings reads when the constructor calls the Enter handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SecMsgLock));
			this.lblCurPassLen = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.txtOfflineLockCode = new System.Windows.Forms.TextBox();
			this.txtMaxAttempts = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.txtTimeout = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.txtConfigFlags = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.txtBitmapFile = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.txtPasscode = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.txtActionId = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.grpPasscodeMechanism = new System.Windows.Forms.GroupBox();
			this.rbKdfSha256 = new System.Windows.Forms.RadioButton();
			this.rbSha256Salt = new System.Windows.Forms.RadioButton();
			this.rbSha256 = new System.Windows.Forms.RadioButton();
			this.txtSalt = new System.Windows.Forms.TextBox();
			this.lblSalt = new System.Windows.Forms.Label();
			this.txtIterations = new System.Windows.Forms.TextBox();
			this.lblIterations = new System.Windows.Forms.Label();
			this.chkBase64 = new System.Windows.Forms.CheckBox();
			this.txtLockMessage = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.grpPasscodeMechanism.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblCurPassLen
			// 
			this.lblCurPassLen.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
			this.lblCurPassLen.Location = new System.Drawing.Point(371, 35);
			this.lblCurPassLen.Name = "lblCurPassLen";
			this.lblCurPassLen.Size = new System.Drawing.Size(41, 12);
			this.lblCurPassLen.TabIndex = 85;
			this.lblCurPassLen.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(4, 79);
			this.label14.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(102, 15);
			this.label14.TabIndex = 84;
			this.label14.Text = "Offline Lock Code";
			this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtOfflineLockCode
			// 
			this.txtOfflineLockCode.Location = new System.Drawing.Point(132, 76);
			this.txtOfflineLockCode.Margin = new System.Windows.Forms.Padding(2);
			this.txtOfflineLockCode.MaxLength = 64;
			this.txtOfflineLockCode.Name = "txtOfflineLockCode";
			this.txtOfflineLockCode.Size = new System.Drawing.Size(280, 23);
			this.txtOfflineLockCode.TabIndex = 75;
			// 
			// txtMaxAttempts
			// 
			this.txtMaxAttempts.Location = new System.Drawing.Point(132, 184);
			this.txtMaxAttempts.Margin = new System.Windows.Forms.Padding(2);
			this.txtMaxAttempts.MaxLength = 16;
			this.txtMaxAttempts.Name = "txtMaxAttempts";
			this.txtMaxAttempts.Size = new System.Drawing.Size(117, 23);
			this.txtMaxAttempts.TabIndex = 82;
			this.txtMaxAttempts.Text = "10";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(4, 187);
			this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(81, 15);
			this.label11.TabIndex = 81;
			this.label11.Text = "Max Attempts";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTimeout
			// 
			this.txtTimeout.Location = new System.Drawing.Point(132, 157);
			this.txtTimeout.Margin = new System.Windows.Forms.Padding(2);
			this.txtTimeout.MaxLength = 16;
			this.txtTimeout.Name = "txtTimeout";
			this.txtTimeout.Size = new System.Drawing.Size(117, 23);
			this.txtTimeout.TabIndex = 80;
			this.txtTimeout.Text = "100";
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(4, 160);
			this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(84, 15);
			this.label9.TabIndex = 79;
			this.label9.Text = "Timeout (min)";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtConfigFlags
			// 
			this.txtConfigFlags.Location = new System.Drawing.Point(132, 130);
			this.txtConfigFlags.Margin = new System.Windows.Forms.Padding(2);
			this.txtConfigFlags.MaxLength = 16;
			this.txtConfigFlags.Name = "txtConfigFlags";
			this.txtConfigFlags.Size = new System.Drawing.Size(117, 23);
			this.txtConfigFlags.TabIndex = 78;
			this.txtConfigFlags.Text = "0";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(4, 133);
			this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(73, 15);
			this.label8.TabIndex = 77;
			this.label8.Text = "Config Flags";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtBitmapFile
			// 
			this.txtBitmapFile.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.txtBitmapFile.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.txtBitmapFile.Location = new System.Drawing.Point(132, 103);
			this.txtBitmapFile.Margin = new System.Windows.Forms.Padding(2);
			this.txtBitmapFile.MaxLength = 64;
			this.txtBitmapFile.Name = "txtBitmapFile";
			this.txtBitmapFile.Size = new System.Drawing.Size(280, 23);
			this.txtBitmapFile.TabIndex = 76;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(4, 106);
			this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(66, 15);
			this.label7.TabIndex = 75;
			this.label7.Text = "Bitmap File";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPasscode
			// 
			this.txtPasscode.Location = new System.Drawing.Point(132, 49);
			this.txtPasscode.Margin = new System.Windows.Forms.Padding(2);
			this.txtPasscode.MaxLength = 64;
			this.txtPasscode.Name = "txtPasscode";
			this.txtPasscode.Size = new System.Drawing.Size(280, 23);
			this.txtPasscode.TabIndex = 74;
			this.txtPasscode.Text = "pass";
			this.txtPasscode.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtPasscode_KeyUp);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(4, 52);
			this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 15);
			this.label6.TabIndex = 73;
			this.label6.Text = "Passcode";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtActionId
			// 
			this.txtActionId.Location = new System.Drawing.Point(132, 5);
			this.txtActionId.Margin = new System.Windows.Forms.Padding(2);
			this.txtActionId.MaxLength = 64;
			this.txtActionId.Name = "txtActionId";
			this.txtActionId.Size = new System.Drawing.Size(280, 23);
			this.txtActionId.TabIndex = 70;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 5);
			this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 15);
			this.label1.TabIndex = 123;
			this.label1.Text = "Action ID";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// grpPasscodeMechanism
			// 
			this.grpPasscodeMechanism.Controls.Add(this.rbKdfSha256);
			this.grpPasscodeMechanism.Controls.Add(this.rbSha256Salt);
			this.grpPasscodeMechanism.Controls.Add(this.rbSha256);
			this.grpPasscodeMechanism.Location = new System.Drawing.Point(466, 5);
			this.grpPasscodeMechanism.Name = "grpPasscodeMechanism";
			this.grpPasscodeMechanism.Size = new System.Drawing.Size(187, 98);
			this.grpPasscodeMechanism.TabIndex = 124;
			this.grpPasscodeMechanism.TabStop = false;
			this.grpPasscodeMechanism.Text = "Passcode Mechanism";
			// 
			// rbKdfSha256
			// 
			this.rbKdfSha256.AutoSize = true;
			this.rbKdfSha256.Checked = true;
			this.rbKdfSha256.Location = new System.Drawing.Point(6, 72);
			this.rbKdfSha256.Name = "rbKdfSha256";
			this.rbKdfSha256.Size = new System.Drawing.Size(112, 19);
			this.rbKdfSha256.TabIndex = 106;
			this.rbKdfSha256.TabStop = true;
			this.rbKdfSha256.Tag = "PbKdf2Sha256";
			this.rbKdfSha256.Text = "PBKDF2-SHA256";
			this.rbKdfSha256.UseVisualStyleBackColor = true;
			this.rbKdfSha256.CheckedChanged += new System.EventHandler(this.rbPassMech_CheckedChanged);
			// 
			// rbSha256Salt
			// 
			this.rbSha256Salt.AutoSize = true;
			this.rbSha256Salt.Location = new System.Drawing.Point(6, 47);
			this.rbSha256Salt.Name = "rbSha256Salt";
			this.rbSha256Salt.Size = new System.Drawing.Size(114, 19);
			this.rbSha256Salt.TabIndex = 104;
			this.rbSha256Salt.Tag = "Sha256Salt";
			this.rbSha256Salt.Text = "SHA256 with Salt";
			this.rbSha256Salt.UseVisualStyleBackColor = true;
			this.rbSha256Salt.CheckedChanged += new System.EventHandler(this.rbPassMech_CheckedChanged);
			// 
			// rbSha256
			// 
			this.rbSha256.AutoSize = true;
			this.rbSha256.Location = new System.Drawing.Point(6, 22);
			this.rbSha256.Name = "rbSha256";
			this.rbSha256.Size = new System.Drawing.Size(132, 19);
			this.rbSha256.TabIndex = 102;
			this.rbSha256.Tag = "Sha256NoSalt";
			this.rbSha256.Text = "SHA256 without Salt";
			this.rbSha256.UseVisualStyleBackColor = true;
			this.rbSha256.CheckedChanged += new System.EventHandler(this.rbPassMech_CheckedChanged);
			// 
			// txtSalt
			// 
			this.txtSalt.Location = new System.Drawing.Point(132, 211);
			this.txtSalt.Margin = new System.Windows.Forms.Padding(2);
			this.txtSalt.MaxLength = 256;
			this.txtSalt.Name = "txtSalt";
			this.txtSalt.Size = new System.Drawing.Size(548, 23);
			this.txtSalt.TabIndex = 120;
			// 
			// lblSalt
			// 
			this.lblSalt.AutoSize = true;
			this.lblSalt.Location = new System.Drawing.Point(4, 214);
			this.lblSalt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblSalt.Name = "lblSalt";
			this.lblSalt.Size = new System.Drawing.Size(109, 15);
			this.lblSalt.TabIndex = 125;
			this.lblSalt.Text = "Salt (text or Base64)";
			this.lblSalt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtIterations
			// 
			this.txtIterations.Location = new System.Drawing.Point(132, 239);
			this.txtIterations.Margin = new System.Windows.Forms.Padding(2);
			this.txtIterations.MaxLength = 16;
			this.txtIterations.Name = "txtIterations";
			this.txtIterations.Size = new System.Drawing.Size(117, 23);
			this.txtIterations.TabIndex = 128;
			this.txtIterations.Text = "50000";
			// 
			// lblIterations
			// 
			this.lblIterations.AutoSize = true;
			this.lblIterations.Location = new System.Drawing.Point(5, 242);
			this.lblIterations.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblIterations.Name = "lblIterations";
			this.lblIterations.Size = new System.Drawing.Size(85, 15);
			this.lblIterations.TabIndex = 127;
			this.lblIterations.Text = "Iteration count";
			this.lblIterations.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkBase64
			// 
			this.chkBase64.AutoSize = true;
			this.chkBase64.Location = new System.Drawing.Point(685, 213);
			this.chkBase64.Name = "chkBase64";
			this.chkBase64.Size = new System.Drawing.Size(62, 19);
			this.chkBase64.TabIndex = 129;
			this.chkBase64.Text = "Base64";
			this.chkBase64.UseVisualStyleBackColor = true;
			// 
			// txtLockMessage
			// 
			this.txtLockMessage.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
			this.txtLockMessage.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
			this.txtLockMessage.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtLockMessage.Location = new System.Drawing.Point(132, 275);
			this.txtLockMessage.Margin = new System.Windows.Forms.Padding(2);
			this.txtLockMessage.MaxLength = 2048;
			this.txtLockMessage.Multiline = true;
			this.txtLockMessage.Name = "txtLockMessage";
			this.txtLockMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtLockMessage.Size = new System.Drawing.Size(604, 77);
			this.txtLockMessage.TabIndex = 130;
			this.txtLockMessage.Text = resources.GetString("txtLockMessage.Text");
			this.toolTip1.SetToolTip(this.txtLockMessage, "Lock Message is displayed when Bitmap File is not provided.");
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(5, 278);
			this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(81, 15);
			this.label2.TabIndex = 131;
			this.label2.Text = "Lock Message";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// SecMsgLock
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.label2);
			this.Controls.Add(this.txtLockMessage);
			this.Controls.Add(this.chkBase64);
			this.Controls.Add(this.txtIterations);
			this.Controls.Add(this.lblIterations);
			this.Controls.Add(this.txtSalt);
			this.Controls.Add(this.lblSalt);
			this.Controls.Add(this.grpPasscodeMechanism);
			this.Controls.Add(this.txtActionId);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblCurPassLen);
			this.Controls.Add(this.label14);
			this.Controls.Add(this.txtOfflineLockCode);
			this.Controls.Add(this.txtMaxAttempts);
			this.Controls.Add(this.label11);
			this.Controls.Add(this.txtTimeout);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.txtConfigFlags);
			this.Controls.Add(this.label8);
			this.Controls.Add(this.txtBitmapFile);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.txtPasscode);
			this.Controls.Add(this.label6);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.Name = "SecMsgLock";
			this.Size = new System.Drawing.Size(750, 380);
			this.Tag = "";
			this.Enter += new System.EventHandler(this.SecMsgLock_Enter);
			this.Validating += new System.ComponentModel.CancelEventHandler(this.SecMsgLock_Validating);
			this.Validated += new System.EventHandler(this.SecMsgLock_Validated);
			this.grpPasscodeMechanism.ResumeLayout(false);
			this.grpPasscodeMechanism.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
