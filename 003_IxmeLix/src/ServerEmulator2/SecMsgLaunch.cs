/*
 * Lets the user choose one launch application from a LaunchApplications store and shows its UUID
 * and load options, then writes the choice to the ini file when focus leaves. Entering the control
 * binds the name combo box to an Id-to-name dictionary and restores the stored selection; the
 * constructor also runs this step by calling the Enter handler directly. Changing the selection
 * looks the entry up by name and copies its fields into the two text boxes. On Leave, unless the
 * parent form was cancelled, the validator in Tag must pass before anything is saved under the
 * LaunchApp section.
 */
#undef UPDATE_DEFAULT_IMAGE

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using QuasaliaUtil;

namespace ServerEmulator2
{
    /// <summary>
    /// This control shows a SecMsgLaunch message parameters to be sent to QuasaliaAuth module
    /// The control supports custom validation.
    /// </summary>
    public partial class SecMsgLaunch : UserControl
    {
        #region Local Attributes

        /// <summary>
        /// Reference to the main emulator status strip
        /// </summary>
        FwStatus FwStatusControl;

        /// <summary>
        /// Reference to base's parent (if available)
        /// </summary>
        Form parentForm;

        /// <summary>
        ///  IniFile handler
        /// </summary>
        IniFile iniFile = new IniFile();
        #endregion

        #region Public Members
        public string SecMsgAppName { get => cbxAppName.Text; set { cbxAppName.Text = value; } }
        public string SecMsgAppGUID { get => txtAppGUID.Text;  set { txtAppGUID.Text = value; } }
        public string SecMsgLoadOption { get => txtLoadOption.Text;  set { txtLoadOption.Text = value; } }

        #endregion

        /// <summary>
        /// Holds the application list and the selected entry, which binding, validation and the
        /// selection handler all read.
        /// </summary>
        LaunchApplications LaunchApplications = new LaunchApplications();
        public SecMsgLaunch(FwStatus fwStatusControl)
        {
            InitializeComponent();
            FwStatusControl = fwStatusControl;
            // Tag carries the validator as a Func<bool>; it checks
            // LaunchApplications.SelectedLaunchApp, not the combo box, and reports to the shared
            // status strip.
            this.Tag = new Func<bool>(ValidateMessage);

            // Binds the combo box at construction, before the control first gains focus.
            SecMsgLaunch_Enter(null, null);
        }

        private bool ValidateMessage()
        {
            if (LaunchApplications.SelectedLaunchApp == null)
            {
                Msg.ErrorLabel(FwStatusControl.EmulatorStatus, "Launch Secure Message is not configured in Secure Message tab.\r\nAn empty message will be sent.");
                return false;
            }
             Msg.InfoLabel(FwStatusControl.EmulatorStatus, string.Format("Application Name: {0} \nGUID: {1} \nLoad Option: {2}", LaunchApplications.SelectedLaunchApp.AppName, LaunchApplications.SelectedLaunchApp.AppGuid, LaunchApplications.SelectedLaunchApp.LoadOptions));
            return true;
        }

        private void BindingAppName()
        {
            // Keys are entry Ids and values are the names shown; Dictionary.Add throws if two
            // entries share an Id.
            Dictionary<string, string> AppNameBinding = new Dictionary<string, string>();
            if(LaunchApplications.LaunchAppList != null && LaunchApplications.LaunchAppList.Count > 0)
            {
                foreach (var item in LaunchApplications.LaunchAppList)
                {
                    AppNameBinding.Add(item.Id, item.AppName);
                }

                cbxAppName.DisplayMember = "Value";
                cbxAppName.ValueMember = "Key";
                // With DisplayMember "Value" and ValueMember "Key", the list shows names while
                // SelectedValue returns the Id.
                cbxAppName.DataSource = new BindingSource(AppNameBinding, null);

                if (LaunchApplications.SelectedLaunchApp != null)
                {
                    cbxAppName.SelectedValue = LaunchApplications.SelectedLaunchApp.Id;
                }
            } else
            {
                // DataSource has to be cleared before Items.Clear, because a bound ComboBox does
                // not allow its Items to be changed directly.
                cbxAppName.DataSource = null;
                cbxAppName.Items.Clear();

                this.txtAppGUID.Text = "00000000-0000-0000-0000-000000000000";
                this.txtLoadOption.Text = "";
            }

        }
        private void cbxAppName_SelectedIndexChanged(object sender, EventArgs e)
        {
            string GUID = "";
            string Option = "";
            if (LaunchApplications.LaunchAppList != null)
            {
                // Matches by displayed name, not by Id; SingleOrDefault throws if two entries
                // share the name and yields null if none does.
                var getLaunchAppObject = LaunchApplications.LaunchAppList.Where(item => item.AppName.Equals(this.cbxAppName.Text)).SingleOrDefault();
                if (getLaunchAppObject != null)
                {
                    GUID = getLaunchAppObject.AppGuid;
                    Option = getLaunchAppObject.LoadOptions;
                }
                else
                {
                    this.txtAppGUID.Text = "00000000-0000-0000-0000-000000000000";
                    this.txtLoadOption.Text = "";
                }
            }

            // These writes decide the final text. A matched entry shows its GUID and options;
            // otherwise both boxes end up empty, including when the list is null.
            this.txtAppGUID.Text = GUID;
            this.txtLoadOption.Text = Option;
           
        }

        private void SecMsgLaunch_Enter(object sender, EventArgs e)
        {
            // Leave later reads this form's DialogResult.
            parentForm = ParentForm;
            this.BindingAppName();
        }

        private void SecMsgLaunch_Leave(object sender, EventArgs e)
        {
            if (parentForm.DialogResult == DialogResult.Cancel) return;//User pressed on Cancel
            if (!ValidateMessage()) return; //If an error, it has already been shown in ValidateMessage


            if(this.cbxAppName.SelectedValue != null)
            {
                // Stores the Id from character 9 onward, so Substring throws for Ids shorter than
                // nine characters. The second entry is keyed by the full Id and holds name, GUID
                // and load options joined by semicolons.
                iniFile.SetValue("LaunchApp", "ChoosenAppId", this.cbxAppName.SelectedValue.ToString().Substring(9));
                iniFile.SetValue("LaunchApp", this.cbxAppName.SelectedValue.ToString(), String.Format("{0};{1};{2}",
                    this.cbxAppName.Text, this.txtAppGUID.Text, this.txtLoadOption.Text));
            }
        }
    }
}
