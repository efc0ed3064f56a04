/*
 * Builds the binary payloads for the Configure and Playbook boot-loader messages from the values
 * typed into this user control. Every payload getter first runs GetMsgParameters, which checks the
 * text boxes and copies them into private fields, and then writes a plain header followed by
 * InfoRecord blocks, which are encrypted when the AblStatus control asks for it. The passcode hash
 * is kept on the shared AblStatus control as RescueKey and is recomputed only when the passcode
 * changes. Settings are read from the ini file when the control is entered and written back after
 * it validates. A failed validation sets a flag so the next Enter does not reload the ini file
 * over the user's edits.
 */
namespace IxmeLix
{
	using CydaVan;
	using QuasaliaUtil;
	using ServerEmulator2;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Windows.Forms;

	public partial class AblMsgConfigure : UserControl
	{
		/// <summary>
		/// Shared with the owning form: supplies the selected message type, the encryption settings
		/// and the key, and receives RescueKey and RawPayload.
		/// </summary>
		AblStatus AblStatusControl;
		IniFile iniFile = new IniFile();
		/// <summary>
		/// Set when Validating cancels, so the next Enter keeps the user's edits instead of
		/// reloading them from the ini file.
		/// </summary>
		bool ValidationFailed = false;
		/// <summary>
		/// Found again on every Enter; Validated reads its DialogResult to decide whether to save.
		/// </summary>
		SecMsgConfigForm parentForm = null;
		const string ConfigureErrMsgWindowTitle = "QuasaliaBtlConfigure Command";

		/// <summary>
		/// These fields are filled by GetMsgParameters and then serialized by the payload getters,
		/// so they hold valid values only after a successful parse.
		/// </summary>
		UInt16 HotKeyScanCode = 0;
		UInt16 HotKeyUnicodeChar = 0;
		UInt32 HotKeyTimeout = 1;
		UInt32 PasscodeTimeout = 60;
		UInt32 PasscodeAttempts = 10;
		string PreviousPasscode = null;
		string Passcode = null;
		UInt32 Iterations = 0;
		byte[] Salt = null;
		/// <summary>
		/// The default is 32 bytes of 0xff, which lasts until GetMsgParameters parses the SHA256
		/// box.
		/// </summary>
		byte[] ImageHash = Enumerable.Repeat<byte>(0xff, 32).ToArray();

		public byte[] ManualRescueKey = null;

		#region UBG Settings
		/// <summary>
		/// Returns 0 when the text does not parse, because TryParse sets its out value to 0 on
		/// failure.
		/// </summary>
		UInt16 UbgReboots
		{
			get
			{
				UInt16 ret = 0;
				ValidNumberParse(txtUbgReboots.Text, out ret);
				return ret;
			}
		}

		/// <summary>
		/// An empty selection has SelectedIndex -1, which the cast turns into 0xFFFF.
		/// </summary>
		UInt16 UbgAction
		{
			get
			{
				return (UInt16)cmbUbgAction.SelectedIndex;
			}
		}
		#endregion

		#region Properites
		/// <summary>
		/// The text box is read-only and only the setter writes to it, so the text should always be
		/// a Guid string; new Guid throws FormatException if it is not.
		/// </summary>
		Guid ActionUid
		{
			get
			{
				return new Guid(txtActionUid.Text);
			}
			set
			{
				txtActionUid.Text = value.ToString();
			}
		}

		/// <summary>
		/// Returns null when the parameters fail to parse, or when encryption is enabled and either
		/// the key is missing or encryption fails.
		/// </summary>
		public byte[] PayloadConfigure
		{
			get
			{
				if (!GetMsgParameters(true))
					return null;

				byte[] hdr = null;

				// Attach Action GUID
				MemoryStream ms = new MemoryStream();
				// The plain header is the 16-byte GUID, the Configure message type and the
				// constant 1, each written as a UInt32, which makes 24 bytes in total.
				BinaryWriter bw = new BinaryWriter(ms);
				bw.Write(ActionUid.ToByteArray());
				bw.Write((UInt32)CydaVan.QuasaliaBtlMessageType.Configure);
				bw.Write((UInt32)0x00000001);
				hdr = ms.ToArray();

				// Attach Configure Payload
				ms = new MemoryStream();
				bw = new BinaryWriter(ms);

				// Write timeouts and configure values
				bw.Write(HotKeyTimeout);
				// The fixed part of the auth record is 16 bytes: the UInt32 timeout, two UInt16
				// key values and two UInt32 passcode values.
				bw.Write(HotKeyScanCode);
				bw.Write(HotKeyUnicodeChar);
				bw.Write(PasscodeTimeout);
				bw.Write(PasscodeAttempts);

				// Recalculat the passcode (if passcode changed)
				RecalculatePasscodeHash();
				// BinaryWriter.Write(byte[]) writes raw bytes without a length prefix, so the
				// reader must already know the sizes of the key and the salt; Iterations follows
				// them.
				bw.Write(AblStatusControl.RescueKey);
				bw.Write(Salt);
				bw.Write(Iterations);

				// Generate Info Records
				List<InfoRecord> irs = new List<InfoRecord>();

				// Write passcode/Rescue Key info
				irs.Add(new InfoRecord(InfoType.BtlAuthCode, ms.ToArray()));

				// Write Fw Networking URL
				irs.Add(new InfoRecord(InfoType.BtlFwnetServer, Encoding.Unicode.GetBytes(txtFwNetBaseUrl.Text)));

				// Write Loaded Image
				ms = new MemoryStream();
				bw = new BinaryWriter(ms);

				// Add Flags Image Hash
				UInt32 loadImgflags = 0;
				// The flags are read with Misc.ParseInt and its result is not checked here, so
				// text that does not parse leaves loadImgflags as Misc.ParseInt set it.
				Misc.ParseInt(txtLoadImgFlags.Text, out loadImgflags);
				bw.Write(loadImgflags);

				bw.Write(ImageHash);

				// Exectable, Arguments, Locations
				bw.Write(Encoding.Unicode.GetBytes(txtLoadImgExec.Text));
				// Each string is written as UTF-16LE followed by a 2-byte zero terminator, so "ab"
				// becomes 61 00 62 00 00 00.
				bw.Write((ushort)0);

				bw.Write(Encoding.Unicode.GetBytes(txtLoadImgArgs.Text));
				bw.Write((ushort)0);

				bw.Write(Encoding.Unicode.GetBytes(txtLoadImgLocations.Text));
				bw.Write((ushort)0);

				// Add to Info Records
				irs.Add(new InfoRecord(InfoType.BtlLoadedImage, ms.ToArray()));

				// Add UBG Configure
				ms = new MemoryStream();
				bw = new BinaryWriter(ms);

				// The UBG record is 8 bytes: the reboot threshold, a zero UInt16, the action index
				// and another zero UInt16.
				bw.Write(UbgReboots);
				bw.Write((UInt16)0);
				bw.Write(UbgAction);
				bw.Write((UInt16)0);

				// Add to Info Records
				irs.Add(new InfoRecord(InfoType.BtlUbgConfig, ms.ToArray()));

				// Need to test if manifest should be included
				byte[] featureManifestBytes = null;
				// When the manifest cannot be loaded or serialized, the failure is only logged and
				// the payload is built without that record.
				if (chkIncludeManifest.Checked)
				{
					SecureLocalCommunication.FeatureManifest manifest = new SecureLocalCommunication.FeatureManifest();

					// Attempt to load Feature Manifest from SLC Feature Registry
					if (!manifest.LoadFromRegistry())
					{
						Log.New("Failed to load SLC Feature Manifest from registry");
					}
					else
					{
						try
						{
							featureManifestBytes = manifest.Serialize();
							// Copies of the serialized manifest and of its record are written to
							// files in the current working directory.
							File.WriteAllBytes("ManifestBytes.bin", featureManifestBytes);
							InfoRecord infoRecord = new InfoRecord(InfoType.BtlSlcFeatureManifest, featureManifestBytes);
							File.WriteAllBytes("ManifestInfoRecord.bin", infoRecord.GetBytes());
							irs.Add(infoRecord);
						}
						catch (Exception ex)
						{
							Log.New($"Error serializing manifest: {ex.Message}");
						}
					}
				}

				// All records are joined into one block, and a copy is written to InfoRecords.bin
				// in the working directory before it is optionally encrypted.
				byte[] irsBytes = CydaVan.InfoRecord.GetBytes(irs);
				File.WriteAllBytes("InfoRecords.bin", irsBytes);

				if (AblStatusControl.EncryptPayload)
				{
					if(AblStatusControl.DecryptKey == null)
					{
						Msg.Error("Cannot encrypt payload - Decrypt Key is null", "Error", MessageBoxButtons.OK);
						return null;
					}

					// Only the record block is encrypted; the 24-byte header is prepended
					// afterwards in plain text.
					irsBytes = CydaVan.Crypto.AsymEncrypt(irsBytes, AblStatusControl.DecryptKey);
					if (irsBytes == null)
					{
						Msg.Error("Failed to encrypt payload", "Error", MessageBoxButtons.OK);
						return null;
					}
				}

				// Concat HDR and Info Records into one
				hdr = Misc.ConcatArrays(hdr, irsBytes);

				return hdr;
			}
		}

		/// <summary>
		/// The Playbook header is only the 16-byte action GUID, with no message type or version,
		/// followed by a single loaded-image record.
		/// </summary>
		public byte[] PayloadPlaybook
		{
			get
			{
				if (!GetMsgParameters(true))
					return null;

				// Add Action UID into payload
				MemoryStream ms = new MemoryStream();
				BinaryWriter bw = new BinaryWriter(ms);

				// The header is kept unencrypted so the GUID can be read without the key.
				bw.Write(ActionUid.ToByteArray());
				byte[] unencHeader = ms.ToArray();

				// Add Loaded Image Information to Payload...
				List<InfoRecord> irs = new List<InfoRecord>();
				ms = new MemoryStream();
				bw = new BinaryWriter(ms);

				// Add Flags Image Hash
				UInt32 loadImgflags = 0;
				Misc.ParseInt(txtLoadImgFlags.Text, out loadImgflags);
				bw.Write(loadImgflags);
				bw.Write(ImageHash);

				// Exectable, Arguments, Locations
				bw.Write(Encoding.Unicode.GetBytes(txtLoadImgExec.Text));
				bw.Write((ushort)0);

				bw.Write(Encoding.Unicode.GetBytes(txtLoadImgArgs.Text));
				bw.Write((ushort)0);

				bw.Write(Encoding.Unicode.GetBytes(txtLoadImgLocations.Text));
				bw.Write((ushort)0);

				// Add to Info Records
				irs.Add(new InfoRecord(InfoType.BtlLoadedImage, ms.ToArray()));

				// Convert to array
				byte[] encPayload = InfoRecord.GetBytes(irs);

				// Encrypt Payload
				if (AblStatusControl.EncryptPayload)
					encPayload = Crypto.AsymEncrypt(encPayload, AblStatusControl.DecryptKey);

				// Create the Action Header (plain text)
				var ret = Misc.ConcatArrays(unencHeader, encPayload);
				return ret;
			}
		}
		#endregion

		#region Form Methods
		/// <summary>
		/// The constructor stores the status control before it calls the Enter handler, because
		/// that handler reads SelectedMsgType and AblStatusControl.RescueKey.
		/// </summary>
		public AblMsgConfigure(AblStatus ablStatusControl)
		{
			InitializeComponent();

			// Leave if designmode
			if (this.DesignMode) return;

			// Set the dock of the flow panel so that everything after order sizes correctly
			flowLayoutPanel1.Dock = DockStyle.Fill;

			// Set the AblStatus Control so can tell what message type is selcted
			this.AblStatusControl = ablStatusControl;

			// If control supports test mode...
			//
			// it will contain this delegate which will be called when the tab is deselected..
			this.Tag = new Func<bool>(ValidateMessage);
			// Running the Enter handler here sets the visible groups and loads the saved settings
			// before the control is first shown.
			AblMsgConfigure_Enter(null, null);
		}

		bool ValidateMessage()
		{
			return true;
		}

		/// <summary>
		/// Checks the values in a fixed order and stops at the first failure, so fields parsed
		/// before the failing one keep their new values. When showErrors is false it returns the
		/// result without showing any message box.
		/// </summary>
		bool GetMsgParameters(bool showErrors = true)
		{
			// Get the passcode
			if (!string.IsNullOrEmpty(txtPasscode.Text))
				Passcode = txtPasscode.Text;
			else
			{
				if (showErrors)
					Msg.Error("Passcode not specified, it is mandatory", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				return false;
			}

			// Get Iterations count
			if (!string.IsNullOrEmpty(txtIterations.Text))
			{
				UInt32 val;
				// The accepted range is 1 through 0x7FFFFFFF; for a UInt32, the test val <= 0
				// rejects only zero.
				if (!Misc.ParseInt(txtIterations.Text, out val) || val >= 0x80000000 || val <= 0)
				{
					if (showErrors)
					{
						Msg.Error("Iterations must be > 0 and < 2147483647", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
					}
					return false;
				}
				Iterations = val;
			}
			else
			{
				if (showErrors)
				{
					Msg.Error("Iterations must be > 0 and < 2147483647", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				}
				return false;
			}

			// The out target is the field itself, so a failed parse sets it to 0 before this
			// method returns false.
			if (!ValidNumberParse(txtHotkeyTimeout.Text, out HotKeyTimeout))
			{
				if (showErrors)
				{
					Msg.Error("HotkeyTimeout must be a valid hex or decimal uint value", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				}
				return false;
			}

			if (!ValidNumberParse(txtHotkeyScanCode.Text, out HotKeyScanCode))
			{
				if (showErrors)
				{
					Msg.Error("HotKeyScanCode must be a valid hex or decimal ushort value", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				}
				return false;
			}


			if (!ValidNumberParse(txtHotkeyUnicodeChar.Text, out HotKeyUnicodeChar))
			{
				if (showErrors)
				{
					Msg.Error("HotKeyUnicodeChar must be a valid hex or decimal ushort value", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				}
				return false;
			}

			if (!ValidNumberParse(txtPasscodeTimeout.Text, out PasscodeTimeout))
			{
				if (showErrors)
				{
					Msg.Error("PasscodeTimeout must be a valid hex or decimal uint value", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				}
				return false;
			}

			if (!ValidNumberParse(txtPasscodeAttemps.Text, out PasscodeAttempts))
			{
				if (showErrors)
				{
					Msg.Error("PasscodeAttempts must be a valid hex or decimal uint value", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				}
				return false;
			}

			// Grab and convert SHA256 hash value
			string hashString = txtLoadImgHash.Text
				.Replace("0x", "")
				.Replace(" ", "")
				.Replace(",", "")
				.Trim();

			// The SHA256 text has "0x", spaces and commas removed before this check, so "0xAB,
			// 0xCD" becomes "ABCD", which is 2 bytes and then fails the 32-byte check.
			if(hashString.Length %2 != 0)
			{
				if (showErrors)
				{
					Msg.Error("SHA256 Hash must be a multiple of 2", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				}
				return false;
			}

			byte[] hash = Misc.HexText2Bin(hashString);
			if (hash == null)
			{
				if (showErrors)
				{
					Msg.Error("SHA256 Hash contains invalid non-hex characters", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				}
				return false;
			}

			if (hash.Length != 32)
			{
				if (showErrors)
				{
					Msg.Error($"SHA256 Hash must be 256 bits (32 bytes) long (currently {hash.Length})", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				}
				return false;
			}
			ImageHash = hash;

			// Salt
			if (!string.IsNullOrEmpty(txtSalt.Text))
			{
				// In Base64 mode the minimum of 8 bytes is checked on the decoded bytes; otherwise
				// the text is taken as ASCII, one byte per character.
				if (chkBase64.Checked)
				{
					if(!Misc.IsBase64String(txtSalt.Text))
					{
						if (showErrors)
							Msg.Error("Salt does not look like a valid Base64 string", "Error", MessageBoxButtons.OK);
						return false;
					}

					// Validate salt
					Salt = Convert.FromBase64String(txtSalt.Text);
				}
				else
					Salt = Encoding.ASCII.GetBytes(txtSalt.Text);

				if (Salt.Length < 8)
				{
					if (showErrors)
					{
						Msg.Error("Salt in plain text must be 8 characters of longer", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
					}
					return false;
				}
			}
			else
			{
				if (showErrors)
				{
					Msg.Error("Salt not specified, it is mandatory", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
				}
				return false;
			}

			// Parse manual rescue key...
			ManualRescueKey = null;
			// The key is reset to null on every call and is set again only when the checkbox is on
			// and the text is exactly 64 hex digits after the same cleaning as the hash.
			if (chkManualRescueKey.Checked)
			{
				if (!string.IsNullOrEmpty(txtRescueKey.Text))
				{
					// Validate the Rescue Key
					var rkey = Misc.HexText2Bin(
						txtRescueKey.Text
						.Replace("0x", "")
						.Replace(" ", "")
						.Replace(",", "")
						.Trim()
					);

					if (rkey == null)
					{
						if (showErrors)
							Msg.Error("Rescue Key contains invalid non-hex characters", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
						return false;
					}

					if (rkey.Length != 32)
					{
						if (showErrors)
						{
							Msg.Error($"Rescue Key Hash must be 256 bits (32 bytes) long (currently {rkey.Length})", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
						}
						return false;
					}

					ManualRescueKey = rkey;
				}
				else
				{
					if (showErrors)
						Msg.Error("Rescue key must be entered if \"Use Manual Rescue Key\" option is checked", ConfigureErrMsgWindowTitle, MessageBoxButtons.OK);
					return false;
				}
			}

			return true;
		}
		#endregion

		#region Helper Methods
		/// <summary>
		/// Helper method to convert a string to ushort
		/// works with decimal or hex values
		/// </summary>
		/// <param name="text"></param>
		/// <param name="scanOut"></param>
		/// <returns></returns>
		bool ValidNumberParse(string text, out UInt16 scanOut)
		{
			// Decimal is parsed unless the trimmed, lower-cased text starts with "0x" or "#"; for
			// example "0x0005" becomes hex 5, "#ff" becomes 255, and "70000" fails because it
			// overflows a UInt16.
			NumberStyles ns = NumberStyles.Integer;
			text = text.Trim().ToLower();
			if (text.StartsWith("0x") || text.StartsWith("#"))
			{
				// Replace removes every occurrence of these markers, not only the prefix.
				text = text.Replace("#", "").Replace("0x", ""); // advanced: strip the characters '#' and "0x"
				ns = NumberStyles.HexNumber;    // cause hex digits to be accepted
			}

			return UInt16.TryParse(text, ns, CultureInfo.CurrentCulture, out scanOut);
		}

		/// <summary>
		/// Helper method to convert a string to uint
		/// works with decimal or hex values
		/// </summary>
		/// <param name="text"></param>
		/// <param name="scanOut"></param>
		/// <returns></returns>
		bool ValidNumberParse(string text, out UInt32 scanOut)
		{
			NumberStyles ns = NumberStyles.Integer;
			text = text.Trim().ToLower();
			if (text.StartsWith("0x") || text.StartsWith("#"))
			{
				text = text.Replace("#", "").Replace("0x", ""); // advanced: strip the characters '#' and "0x"
				ns = NumberStyles.HexNumber;    // cause hex digits to be accepted
			}

			return UInt32.TryParse(text, ns, CultureInfo.CurrentCulture, out scanOut);
		}

		/// <summary>
		/// Only non-empty ini values overwrite the controls, so missing keys leave the current text
		/// in place. A RescueKey entry turns the manual-key checkbox on, but an empty entry never
		/// turns it off.
		/// </summary>
		void LoadIniSettings(string section)
		{
			string val;

			// Populate Passcode, Salt and Iterations
			if (!string.IsNullOrEmpty(val = iniFile.GetValue(section, "Passcode")))
				txtPasscode.Text = val;

			if (!string.IsNullOrEmpty(val = iniFile.GetValue(section, "Salt")))
				txtSalt.Text = val;

			if (!string.IsNullOrEmpty(val = iniFile.GetValue(section, "Iterations")))
				txtIterations.Text = val;

			if (!string.IsNullOrEmpty(val = iniFile.GetValue(section, "RescueKey")))
			{
				chkManualRescueKey.Checked = true;
				txtRescueKey.Text = val;
			}

			bool b64val;
			if (bool.TryParse(iniFile.GetValue(section, "SaltBase64"), out b64val))
				chkBase64.Checked = b64val;

			// When the ini file has no action, the combo box falls back to index 0.
			if (!string.IsNullOrEmpty(val = iniFile.GetValue(section, "UbgAction")))
				cmbUbgAction.Text = val;
			else
				cmbUbgAction.SelectedIndex = 0;

			// Set the reboot threshold
			if (Misc.ParseInt(iniFile.GetValue(section, "UbgReboots"), out UInt32 rebootThreshold))
				txtUbgReboots.Text = "0x" + rebootThreshold.ToString("x4");
			else
				txtUbgReboots.Text = "";

			// Write out the passcode hash
			RecalculatePasscodeHash();
		}

		/// <summary>
		/// The values are saved as raw text, so invalid input is stored unchanged. An unchecked
		/// manual key is saved as an empty value, which LoadIniSettings skips.
		/// </summary>
		void SaveIniSettings(string section)
		{
			// Save the ini settings
			iniFile.SetValue(section, "Passcode", txtPasscode.Text);
			iniFile.SetValue(section, "Salt", txtSalt.Text);
			iniFile.SetValue(section, "Iterations", txtIterations.Text);

			// Save manual rescue key
			if (chkManualRescueKey.Checked)
				iniFile.SetValue(section, "RescueKey", txtRescueKey.Text);
			else
				iniFile.SetValue(section, "RescueKey", "");

			iniFile.SetValue(section, "SaltBase64", chkBase64.Checked.ToString());
			iniFile.SetValue(section, "UbgAction", cmbUbgAction.Text);
			iniFile.SetValue(section, "UbgReboots", txtUbgReboots.Text);

			// Write out the passcode hash
			RecalculatePasscodeHash();
		}

		/// <summary>
		/// Recomputes the PBKDF2 key only when the passcode differs from the last one hashed or no
		/// key exists yet; any validation failure clears both the key and the cached passcode.
		/// </summary>
		void RecalculatePasscodeHash()
		{
			if (GetMsgParameters(false))
			{
				// Write out the passcode hash
				if (Passcode != PreviousPasscode || AblStatusControl.RescueKey == null)
				{
					AblStatusControl.RescueKey = Crypto.Pbkdf2Sha256PasscodeHash(Passcode, Salt, (int)Iterations);
					PreviousPasscode = Passcode;
				}
			}
			else
			{
				AblStatusControl.RescueKey = null;
				PreviousPasscode = null;
			}
		}
		#endregion

		#region Control Events
		/// <summary>
		/// Copies the defaults section into the working AblConfiguration section so that later
		/// loads start from the defaults.
		/// </summary>
		public void LoadDefaults()
		{
			LoadIniSettings("AblConfigurationDefaults");

			// Because we are loading defaults, we want to also update the defaults with new values incase the user tries to manually enter values
			SaveIniSettings("AblConfiguration");
		}

		/// <summary>
		/// Cancelling here keeps focus in the control and sets ValidationFailed, so the Enter
		/// handler that runs next skips the reload.
		/// </summary>
		private void AblMsgConfigure_Validating(object sender, CancelEventArgs e)
		{
			if (!GetMsgParameters(true))
			{
				e.Cancel = true;
				ValidationFailed = true;
			}
		}

		private void AblMsgConfigure_Enter(object sender, EventArgs e)
		{
			// Every group is hidden first and then only the groups for the selected message type
			// are shown; message types not listed in the switch show none of them.
			parentForm = this.ParentForm as SecMsgConfigForm;

			// Clear controls
			grpConfigure.Visible = false;
			pnlPayloadFile.Visible = false;
			grpAuthCode.Visible = false;
			grpFwNetServer.Visible = false;
			grpLoadedImage.Visible = false;
			grpWriteUefiVars.Visible = false;
			grpRescueKey.Visible = false;
			grpUbgConfig.Visible = false;

			// Enable those that are required
			switch (this.AblStatusControl.SelectedMsgType)
			{
				case CydaVan.QuasaliaBtlMessageType.CustomPayload:
					pnlPayloadFile.Visible = true;
					break;

				case CydaVan.QuasaliaBtlMessageType.Configure:
					{
						grpAuthCode.Visible = true;
						grpFwNetServer.Visible = true;
						grpLoadedImage.Visible = true;
						grpConfigure.Visible = true;
						grpUbgConfig.Visible = true;
					}
					break;
				case CydaVan.QuasaliaBtlMessageType.Playbook:
					{
						grpLoadedImage.Visible = true;
						grpWriteUefiVars.Visible = true;
					}
					break;
				case CydaVan.QuasaliaBtlMessageType.Reconcile:
					{
						grpRescueKey.Visible = true;
					}
					break;
			}

			// Add the load defaults action function
			if (parentForm != null)
				this.parentForm.ActionLoadDefaults = LoadDefaults;

			// After a failed validation, the ini reload and the new UID are both skipped, so the
			// user's entries stay as they were.
			if (ValidationFailed)
			{
				ValidationFailed = false;
				return;
			}

			LoadIniSettings("AblConfiguration");

			// Autogen UID
			if (chkAutoUid.Checked)
				ActionUid = Guid.NewGuid();
		}


		/// <summary>
		/// Settings are saved only after validation succeeds and the parent form was not cancelled.
		/// </summary>
		private void AblMsgConfigure_Validated(object sender, EventArgs e)
		{
			// If cancel button has been pressed don't save out settings
			if (parentForm.DialogResult == DialogResult.Cancel)
				return;

			SaveIniSettings("AblConfiguration");

			// Clear validation flag
			ValidationFailed = false;
		}

		private void btnGenActionUid_Click(object sender, EventArgs e)
		{
			ActionUid = Guid.NewGuid();
		}

		private void btnClearActionUid_Click(object sender, EventArgs e)
		{
			ActionUid = new Guid();
		}

		private void btnSelect_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();

			if (dlg.ShowDialog() != DialogResult.OK)
				return;

			loadFile(dlg.FileName);
		}

		private void txtSelectFile_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				loadFile(txtSelectFile.Text);
		}

		/// <summary>
		/// An empty name clears RawPayload. On success the text box shows the loaded path; any
		/// exception while reading shows a generic error and leaves the text box unchanged.
		/// </summary>
		public void loadFile(string file)
		{
			// If the filename is empty, clear the payload..
			if (string.IsNullOrEmpty(file))
			{
				AblStatusControl.RawPayload = null;
				return;
			}

			// Validate the file
			try
			{
				// Simple validation
				if (!File.Exists(file))
				{
					if (System.IO.Directory.Exists(file))
					{
						Msg.Error($"File \"{file}\" is a directory!", "Error", MessageBoxButtons.OK);
						return;
					}
					else
					{
						Msg.Error($"File \"{file}\" does not exist!", "Error", MessageBoxButtons.OK);
						return;
					}
				}

				// Open the file read into a memory stream
				using (BinaryReader br = new BinaryReader(File.OpenRead(file)))
				{
					// Without a header the whole file becomes the raw payload.
					if (!chkFileHasHeader.Checked)
						AblStatusControl.RawPayload = br.ReadBytes((int)br.BaseStream.Length);
					else
					{
						// Read payload
						if (br.BaseStream.Length > Marshal.SizeOf(typeof(CydaVan.SecMsgStruct)))
							Misc.ByteArrayToStructure<SecMsgStruct>(br.ReadBytes(Marshal.SizeOf(typeof(CydaVan.SecMsgStruct))));
						else
							Msg.Info("Message header too small, processing as raw", "Information", MessageBoxButtons.OK);

						// Read raw data
						AblStatusControl.RawPayload = br.ReadBytes((int)(br.BaseStream.Length - br.BaseStream.Position));
					}

					txtSelectFile.Text = file;
				}
			}
			catch (Exception)
			{
				Msg.Error($"Failed to open file \"{file}\"", "Error", MessageBoxButtons.OK);
			}
		}
		#endregion
	}
}
