#undef UPDATE_DEFAULT_IMAGE

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using QuasaliaUtil;
using static CydaVan.SecMsg.RevokeAuthKeyMsg;

namespace ServerEmulator2
{
    /// <summary>
    /// This control shows a SecMsgLaunch message parameters to be sent to QuasaliaAuth module
    /// The control supports custom validation.
    /// </summary>
    public partial class SecMsgAuthRevoke : UserControl
    {
        #region Local Attributes

        /// <summary>
        /// Reference to the main emulator status strip
        /// </summary>
        FwStatus FwStatusControl;

        /// <summary>
        /// Action ID
        /// </summary>
        Guid ActionId = new Guid();

        /// <summary>
        /// Message Window Title
        /// </summary>
        public const string MSG_WINDOW_TITLE = "AuthKey Revoke Command";

        /// <summary>
        /// Validation Failed indicator
        /// </summary>
        bool ValidationFailed = false;

        /// <summary>
        /// Reference to base's parent (if available)
        /// </summary>
        SecMsgConfigForm parentForm;

        /// <summary>
        ///  IniFile handler
        /// </summary>
        IniFile iniFile = new IniFile();
        #endregion

        #region Public Members
        /// <summary>
        /// This is the revoke list
        /// </summary>
        public List<uint> SecMsgRevokeList;

        public byte[] Payload
        {
            // Each read reparses both boxes, may show an error box and rewrites txtKeyIds, so
            // reading has side effects. Returns null when the parameters are invalid.
            get
            {
                //Parameters validation
                if (!GetMsgParameters())
                    return null;

                return Export(ActionId, SecMsgRevokeList);
            }
        }
        #endregion
        public SecMsgAuthRevoke(FwStatus fwStatusControl)
        {
            InitializeComponent();
            FwStatusControl = fwStatusControl;
            this.Tag = new Func<bool>(ValidateMessage);

            // Runs with no parent form, so ActionLoadDefaults is not registered here. Saved key
            // IDs and a fresh Action ID are still loaded.
            SecMsgAuthRevoke_Enter(null, null);
        }

        #region Private Methods
        private bool ValidateMessage()
        {
            // Reading Payload repeats the full parse and normalisation.
            if (Payload == null)
            {
                Msg.ErrorLabel(FwStatusControl.EmulatorStatus, "Message is not configured properly.");
                return false;
            }
            return true;
        }

        private bool GetMsgParameters()
        {
            // Empty text gives Guid.Empty. Whitespace-only text is not empty, so it reaches the
            // Guid parse and is rejected.
            if (!string.IsNullOrEmpty(txtActionId.Text))
            {
                //validate action id
                try
                {
                    ActionId = new Guid(txtActionId.Text);
                }
                catch
                {
                    //no valid as Action ID
                    Msg.Error("Action ID not valid", "AuthBlob Update Command");
                    return false;
                }
            }
            else
            {
                //if not provided, we leave this field not provisioned
                ActionId = Guid.Empty; //Empty GUID
            }

            //Get the Revoke key list
            if (!string.IsNullOrWhiteSpace(txtKeyIds.Text))
            {
                // A new list is built on every call so that repeated parses do not accumulate IDs.
                // Blank key text leaves the previous list in place, which is null before the first
                // parse.
                SecMsgRevokeList = new List<uint>();
                try
                {
                    // Separators are ';', ',', space and '|', and empty entries are dropped, so
                    // "1A, 2B||3C" gives three IDs. Any entry that fails to parse rejects the
                    // whole list.
                    var keys = txtKeyIds.Text.Split(new char[] { ';', ',',' ','|' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (var item in keys)
                    {
                        var id = Misc.ParseHex(item.Trim());
                        SecMsgRevokeList.Add(id);
                    }
                }
                catch
                {
                    Msg.Error("Key ID format not valid", "Revoked Keys");
                    return false;
                }
                //Fix the key format as single hex strings
                string keyText = "";
                foreach (var k in SecMsgRevokeList)
                {
                    // Each ID becomes eight uppercase hex digits, so a value of 26 is written as
                    // 0000001A.
                    keyText += $"{k:X8};";
                }

                if (keyText.EndsWith(";"))
                {
                    keyText = keyText.Substring(0, keyText.Length - 1);
                }
                // Writing the normalised form back means the saved value and later parses see the
                // same canonical text.
                txtKeyIds.Text = keyText;
            }
            return true;
        }
        #endregion
        private void LoadIniSettings(string section)
        {
            // Only the key IDs are persisted. The Action ID is regenerated on each entry.
            this.txtKeyIds.Text = iniFile.GetValue(section, "RevokeKeys");
        }

        private void SaveIniSettings(string section)
        {
            iniFile.SetValue(section, "RevokeKeys", txtKeyIds.Text);
        }

        /// <summary>
        /// Load default values
        /// </summary>
        public void LoadDefaults()
        {
            //Nothing to be done now
        }
        /// <summary>
        /// Validation Callback
        /// </summary>
        private void SecMsgAuthRevoke_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Validate parameters
            if (!GetMsgParameters())
            {
                // Cancelling keeps focus here. The flag makes the next Enter keep the operator's
                // typed values instead of reloading the saved ones.
                e.Cancel = true;
                ValidationFailed = true;
            }
        }

        private void SecMsgAuthRevoke_Enter(object sender, EventArgs e)
        {
            //Get reference to the parent form
            parentForm = this.ParentForm as SecMsgConfigForm;
            //if it is a SecMsgConfigForm type, then define the default parameter loading method
            if (parentForm != null)
            {
                // The defaults hook is registered only when the host is a SecMsgConfigForm.
                parentForm.ActionLoadDefaults = new Action(LoadDefaults);
            }
            //Do nothing if validation has failed
            if (ValidationFailed)
            {
                // Returning here also keeps the current Action ID rather than generating a new
                // one.
                ValidationFailed = false; //clear validation failed bit
                return;
            }
            //Load saved parameters
            LoadIniSettings("RevokeAuthKey");

            //Initialize action ID
             this.txtActionId.Text = Guid.NewGuid().ToString();
        }

        private void SecMsgAuthRevoke_Validated(object sender, EventArgs e)
        {
            // A Cancel on the host form skips saving.
            if (parentForm.DialogResult == DialogResult.Cancel) return;//User pressed on Cancel
            //Save ini file
            SaveIniSettings("RevokeAuthKey");

            ValidationFailed = false; //jic
        }
    }
}
