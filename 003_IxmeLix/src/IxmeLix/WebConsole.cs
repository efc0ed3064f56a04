/*
 * Implements a WinForms panel for choosing a web environment and user, managing that user's API
 * token, and showing what the web API reports about the local device. Static events from
 * QuasaliaEnvironment, QuasaliaEnvUser, the agent status and the main form drive refreshes.
 * Selection state lives in the static QuasaliaEnvironment list, and the selected user's token is
 * copied into CydaVan.QuasaliaApi.SecurityToken for every later API call. The InitUsersDataSource
 * flag is raised around every combo rebinding so that the SelectedIndexChanged handlers ignore the
 * events that rebinding fires. Token import and key generation both end in TokenUpdate, then
 * validate the token and refresh the device view and count.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Security.Cryptography;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IxmeLix
{
	public class WebConsole : UserControl
	{
		#region Form Variables

		System.ComponentModel.IContainer					components;
		Label label34;
		TextBox txtConsoleDevice;
		private Label label1;
		private ComboBox cmbQuasaliaEnv;
		private Label label2;
		private ComboBox cmbUsers;
		private Label lblTokenId;
		private Label label4;
		private Label lblTotalDevices;
		private ToolTip toolTip1;
		private Timer tmrDelayedStart;
		private Button btnModEnvironment;
		private Label lblToken;
		private ContextMenuStrip ctxMenu;
		private ToolStripMenuItem newToolStripMenuItem;
		private ToolStripMenuItem deleteToolStripMenuItem;
		private Button btnTestAuthBlob;
		private Button btnTestSign;
		private Button btnAllDevices;
		private Button btnSetESN;
		private Button btnTokenImport;
		private Label lblTokenDescription;
		private Label lblTokenDesc;
		private Button btnNewUser;
		private Button btnDeleteUser;
		private Button btnGenerateKey;
		private Label lblPubApiVer;
		private Button btnExport;
		#endregion

		/// <summary>
		/// Raised while a combo's DataSource or binding list is being reset, so the two
		/// SelectedIndexChanged handlers return at once instead of treating that as a user choice.
		/// </summary>
		private bool InitUsersDataSource;
		/// <summary>
		/// Status control that receives the CC and API host names of the selected environment.
		/// </summary>
		private ServerEmulator2.FwStatus FwStatusControl;
		/// <summary>
		/// Set by the main form's loaded event; OnThisTabSelect does nothing until it is true.
		/// </summary>
		private bool mainLoaded;
		/// <summary>
		/// Set at the end of WebConsole_Load; the device and count refreshes after selection
		/// changes run only once it is true.
		/// </summary>
		private bool controlLoaded;
		/// <summary>
		/// Set after UpdateThisDevice fills the text box; the next OnThisTabSelect consumes it and
		/// skips one refresh.
		/// </summary>
		private bool thisDeviceInfoDisplayed;
		/// <summary>
		/// True for the whole of FindDeviceByEsn; UpdateThisDevice returns early while it is set,
		/// so a second lookup does not start during one in progress.
		/// </summary>
		private bool InsideFindDeviceByEsn;


		/// <summary>
		/// Static events are subscribed only outside design mode, because DesignMode returns first.
		/// The environment list is then bound with the guard flag raised so the initial binding
		/// does not run the selection handler.
		/// </summary>
		public WebConsole(ServerEmulator2.FwStatus fwStatusControl)
		{
			InitializeComponent();
			if (DesignMode)
				return;


			QuasaliaEnvironment.Updated += new EventHandler(QuasaliaEnvironment_Updated);
			QuasaliaEnvUser.Updated += new EventHandler(QuasaliaEnvUser_Updated);
			WelveTor.AgentStatus.OnEsnUpdate += new EventHandler(OnEsnUpdate);
			Main.OnMainRefresh += new EventHandler(Main_OnMainRefresh);
			Main.OnMainLoaded += new EventHandler(Main_OnMainLoaded);
			FwStatusControl = fwStatusControl;



			var env_list = QuasaliaEnvironment.GetList();
			var selected_env = QuasaliaEnvironment.GetSelectedEnv();

			InitUsersDataSource = true;
			this.cmbQuasaliaEnv.DataSource = env_list;
			this.cmbQuasaliaEnv.SelectedItem = selected_env;
			InitUsersDataSource = false;
		}

		/// <summary>
		/// Records that the main form has finished loading.
		/// </summary>
		private void Main_OnMainLoaded(object sender, EventArgs e)
		{
			mainLoaded = true;
		}

		private void Main_OnMainRefresh(object sender, EventArgs e)
		{
			// If this control has not run its Load handler yet, the environment state is applied
			// here instead.
			if (!controlLoaded)
				QuasaliaEnvironment_Updated(null, null);

			// Reading PubApiVersion also refreshes tooltips, the Generate button and
			// QuasaliaApi.Version.
			lblPubApiVer.Text = "Public API v" + PubApiVersion.ToString();
		}

		/// <summary>
		/// Resets the token labels and the API token first, so when there is no user or the user
		/// has no token, the API is left without a security token. Otherwise the user's token is
		/// shown and installed for API calls.
		/// </summary>
		private void QuasaliaEnvUser_Updated(object sender, EventArgs e)
		{
			var user = QuasaliaEnvironment.GetSelectedUser();

			btnDeleteUser.Enabled = (user != null);
			cmbUsers.SelectedItem = user;
			lblToken.Text = "";
			lblTokenDesc.Text = "";
			CydaVan.QuasaliaApi.SecurityToken = null;
			if (user == null)
				return;
			if (user.Token == null)
				return;

			lblToken.Text = user.Token.ToString();
			CydaVan.QuasaliaApi.SecurityToken = user.Token;
			lblTokenDesc.Text = user.Token.description ?? "";
		}



		/// <summary>
		/// Agent ESN changes are ignored while the control is hidden.
		/// </summary>
		private async void OnEsnUpdate(object sender, EventArgs e)
		{
			if (!Visible)
				return;
			await UpdateThisDevice();
		}


		/// <summary>
		/// Clears the device text box, then, if the agent reports an ESN, asks FindDeviceByEsn for
		/// that device with a $select list (%24 is the URL-encoded dollar sign) and shows the JSON.
		/// The text stays empty when the ESN is missing or the lookup returns null.
		/// </summary>
		private async Task UpdateThisDevice()
		{
			if (!Visible)
				return;
			if (InsideFindDeviceByEsn)
				return;
			txtConsoleDevice.Clear();
			if (!string.IsNullOrEmpty(DeviceEsn))
			{
				const string defaultDeviceFields =
	"esn,accountUid,agentStatus,platformOSType,systemName,systemManufacturer," +
	"systemModel,systemType,serial,username,domain,bios,persistentAgentVersion," +
	"agentVersion,ctesVersion,isStolen,isCTESActive,localIp,publicIp,firstCallUtc," +
	"lastConnectedUtc,lastUpdatedUtc,unenrollmentDateUtc";

				var res = await FindDeviceByEsn(DeviceEsn, false, "%24select="+ defaultDeviceFields);
				if (!string.IsNullOrEmpty(res))
				{
					txtConsoleDevice.Text = res;
				}
			}
			// Set even when nothing was found, so OnThisTabSelect skips its next refresh either
			// way.
			thisDeviceInfoDisplayed = true;
		}

		/// <summary>
		/// Prompts for a name (suggestedName is pre-filled and selected). An existing user with
		/// that name is reused rather than duplicated; otherwise a new one is added. The user is
		/// then selected in the environment and the list bindings are reset. Returns false when no
		/// environment is selected or the dialog is cancelled.
		/// </summary>
		private bool AddUser(string suggestedName = "")
		{
			var env = QuasaliaEnvironment.GetSelectedEnv();
			if (env == null)
				return false;

			string name;
			using (var dlg = new ServerEmulator2.dlgInput())
			{
				dlg.lblName.Text = "User name";
				dlg.txtValue.Text = suggestedName;
				dlg.txtValue.SelectAll();
				if (dlg.ShowDialog() == DialogResult.Cancel)
					return false;
				name = dlg.txtValue.Text;
			}

			QuasaliaEnvUser user = env.GetUserByName(name);
			if (user == null)
			{
				user = new QuasaliaEnvUser(name);
				env.Users.Add(user);
			}
			cmbUsers.SelectedItem = user;
			env.SelectUser(name);

			QuasaliaEnvironment.GetList().ResetBindings();
			btnDeleteUser.Enabled = true;

			return true;
		}


		/// <summary>
		/// Applies the selected environment: pushes its hosts to the status control, rebinds the
		/// user combo under the guard flag and then calls QuasaliaEnvUser.Update. Returns early
		/// without touching the combo when there is no environment or its user list is null.
		/// </summary>
		private void QuasaliaEnvironment_Updated(object sender, EventArgs e)
		{
			var env = QuasaliaEnvironment.GetSelectedEnv();
			if (env == null)
				return;

			FwStatusControl.CCHost			= env.CcHost;
			FwStatusControl.ApiHost			= env.ApiHost;


			var user_list					= env.Users;
			if (user_list == null)
				return;

			var user = QuasaliaEnvironment.GetSelectedUser();
			if(user == null)
				lblToken.Text = "";

			InitUsersDataSource = true;
			this.cmbUsers.DataSource		= user_list;
			InitUsersDataSource = false;

			btnGenerateKey.Visible			= PubApiVersion == 3;

			QuasaliaEnvUser.Update();
		}


		/// <summary>
		/// Applies the environment, starts the one-shot timer that loads the device count, and only
		/// then marks the control as loaded.
		/// </summary>
		private void WebConsole_Load(object sender, EventArgs e)
		{
			QuasaliaEnvironment_Updated(null, null);
			tmrDelayedStart.Start();
			controlLoaded = true;
		}

		private async void cmbQuasaliaEnv_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (InitUsersDataSource)
				return;

			// Compares the stored selection with the combo text only to choose the log wording;
			// the index is stored in either case.
			if (QuasaliaEnvironment.GetSelectedEnv().Name == cmbQuasaliaEnv.Text)
			{
				QuasaliaUtil.Log.New("Network Environment {0}\r\n", cmbQuasaliaEnv.Text);
			}
			else
			{
				QuasaliaUtil.Log.New("Network Environment changed to {0}\r\n", cmbQuasaliaEnv.Text);
			}
			QuasaliaEnvironment.SelectedEnvIdx = cmbQuasaliaEnv.SelectedIndex;
			txtConsoleDevice.Select();

			if (controlLoaded)
				await UpdateThisDevice();
			if (controlLoaded)
				await UpdateTotalDevices();
		}

		/// <summary>
		/// Ignores empty or unknown names. Otherwise it logs the kind of change, selects the user,
		/// and rebinds the environment list under the guard flag, because ResetBindings refires the
		/// environment combo's selection event and resets its index. The stored index is then put
		/// back before QuasaliaEnvUser.Update runs.
		/// </summary>
		private async void cmbUser_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (InitUsersDataSource)
				return;

			var env = QuasaliaEnvironment.GetSelectedEnv();
			if (env == null)
				return;

			QuasaliaEnvUser prevUser = QuasaliaEnvironment.GetSelectedUser();

			if (string.IsNullOrEmpty(cmbUsers.Text) || env.GetUserByName(cmbUsers.Text) == null)
			{
				QuasaliaUtil.Log.New("No user selection made");
				return;
			}


			if (prevUser == null)
			{
				QuasaliaUtil.Log.New("No current user selected, selecting {0}", cmbUsers.Text);
			}
			else if (prevUser.Name == cmbUsers.Text)
			{
				QuasaliaUtil.Log.New("Current user {0}", cmbUsers.Text);
			}
			else
			{
				QuasaliaUtil.Log.New("Current user changed to {0}", cmbUsers.Text);
			}

			env.SelectUser(cmbUsers.Text);
			InitUsersDataSource = true;
			QuasaliaEnvironment.GetList().ResetBindings();
			cmbQuasaliaEnv.SelectedIndex = QuasaliaEnvironment.SelectedEnvIdx;
			InitUsersDataSource = false;
			QuasaliaEnvUser.Update();

			if (controlLoaded)
				await UpdateThisDevice();
			if (controlLoaded)
				await UpdateTotalDevices();
		}

		/// <summary>
		/// Returns the account's devices as indented JSON, asking only for the esn field. A missing
		/// user or token, an API failure or unparsable JSON all yield null; on an API failure the
		/// last exception message becomes the count label's tooltip, and a successful parse clears
		/// it.
		/// </summary>
		async Task<string> GetAllDevices()
		{
			QuasaliaEnvUser user = QuasaliaEnvironment.GetSelectedUser();
			if (user == null)
			{
				toolTip1.SetToolTip(lblTotalDevices, "No user selected");
				QuasaliaUtil.Log.New("No user selected");
				return null;
			}


			if (user.Token == null)
			{
				QuasaliaUtil.Log.New("UpdateTotalDevices: Token is null");
				return null;
			}




			string resp = await CydaVan.QuasaliaApi.GetAllDevices("%24select=esn");

			if (resp == null)
			{
				if (CydaVan.QuasaliaApi.LastException != null)
				{
					string msg = CydaVan.QuasaliaApi.LastException.Message;
					toolTip1.SetToolTip(lblTotalDevices, msg);
				}
				return null;
			}

			JArray devices;
			try
			{
				devices							= JsonConvert.DeserializeObject<JArray>(resp);
				toolTip1.SetToolTip(lblTotalDevices, null);
				return devices.ToString();
			}
			catch { }
			return null;
		}

		/// <summary>
		/// Shows "..." while counting; a negative count from the API is shown as N/A.
		/// </summary>
		async Task UpdateTotalDevices()
		{
			lblTotalDevices.Text	= "...";
			int count = await CydaVan.QuasaliaApi.CountDevices();
			if (count < 0)
				lblTotalDevices.Text = "N/A";
			else
				lblTotalDevices.Text = count.ToString();
		}

		/// <summary>
		/// Refreshes only the device count, and only when visible and loaded.
		/// </summary>
		public async void RefreshAction()
		{
			if (!Visible)
				return;
			if (!controlLoaded)
				return;
			await UpdateTotalDevices();
		}

		/// <summary>
		/// After a display by UpdateThisDevice, the first tab selection only clears the flag; the
		/// next one refetches.
		/// </summary>
		public async void OnThisTabSelect()
		{
			if (!mainLoaded)
				return;
			if (thisDeviceInfoDisplayed)
			{
				thisDeviceInfoDisplayed = false;
				return;
			}
			await UpdateThisDevice();
		}

		/// <summary>
		/// Requires a user with a token and a local ESN of exactly 20 characters. It then asks for
		/// the first device visible to the token ($top=1) and returns the first 10 characters of
		/// that device's ESN, so a 20-character ESN yields its leading half. Any empty result or
		/// parse failure gives null.
		/// </summary>
		public async Task<string>GetAccountParentEsn()
		{
			QuasaliaEnvUser user = QuasaliaEnvironment.GetSelectedUser();
			if (user == null)
				return null;
			if (user.Token == null)
				return null;
			if (string.IsNullOrEmpty(DeviceEsn))
				return null;
			if (DeviceEsn.Length != 20)
				return null;

			// asking for 1st device
			string resp = await CydaVan.QuasaliaApi.DeviceReporting_Token("%24select=esn&%24top=1");
			if (resp == null)
				return null;

			try
			{
				JArray ret					= JsonConvert.DeserializeObject<JArray>(resp);
				if (ret.Count == 0)
					return null;
				DeviceInfo deviceInfo		= new DeviceInfo(ret[0].ToObject<JObject>(), PubApiVersion);
				if (deviceInfo.ESN == null)
					return null;
				return deviceInfo.ESN.Substring(0, 10);
			}
			catch
			{ }
			return null;
		}

		/// <summary>
		/// Looks up a device by a 20-character ESN with an OData-style $filter and returns that
		/// device's JSON only when exactly one match comes back. DeviceUid is cleared before the
		/// query and set only on a single match. When not silent, progress is logged and the log
		/// indent is raised once and lowered once on each path taken after the user check.
		/// </summary>
		public async Task<string> FindDeviceByEsn(string esn,
			bool silent = false,
			string query = null)
		{
			string deviceObject = null;
			InsideFindDeviceByEsn = true;
			QuasaliaEnvUser user = QuasaliaEnvironment.GetSelectedUser();
			if (user != null && user.Token != null)
			{
				if (!silent)
					QuasaliaUtil.Log.New("Locate the device by its ESN in Customer Center... ");
				if (!silent)
					QuasaliaUtil.Log.Indent++;
				if (string.IsNullOrEmpty(esn) || esn.Length != 20)
				{
					if (!silent)
						QuasaliaUtil.Log.Add("The device does not have a valid ESN\r\n");
					if (!silent)
						QuasaliaUtil.Log.Indent--;
				}
				else
				{
					DeviceUid = null;
					// Joins the optional query to the filter: "%24select=esn" becomes
					// "%24select=esn&%24filter=esn%20eq%20%27<esn>%27"; a null query leaves just
					// the filter, since null concatenates as empty.
					if (query != null)
						query = query + "&";
					string resp = await CydaVan.QuasaliaApi.DeviceReporting_Token(query + "%24filter=esn%20eq%20%27" + esn + "%27");

					if (resp == null)
					{
						if (!silent)
						{
							if (CydaVan.QuasaliaApi.LastException != null)
							{
								QuasaliaUtil.Log.New("{0}", CydaVan.QuasaliaApi.LastException.Message + "\r\n");
								QuasaliaUtil.Log.Add("{0}", CydaVan.QuasaliaApi.LastException.HelpLink);
							}
							QuasaliaUtil.Log.Indent--;
						}
					}
					else
					{
						try
						{
							JArray devices				= JsonConvert.DeserializeObject<JArray>(resp);
							// Zero or several matches leave deviceObject null and DeviceUid unset;
							// only the count is logged.
							if (devices.Count == 1)
							{
								JObject device			= devices[0].ToObject<JObject>();
								DeviceInfo deviceInfo	= new DeviceInfo(device, PubApiVersion);
								DeviceUid				= deviceInfo.DeviceUid;
								deviceObject			= device.ToString();
							}
							if(!silent)
								QuasaliaUtil.Log.New(devices.Count.ToString() + " devices found for ESN " + esn);
						}
						catch (Exception ex)
						{
							if (!silent)
								QuasaliaUtil.Msg.Error("Parsing device information caused an exception:\r\n" + ex.ToString(), "Error", MessageBoxButtons.OK);
						}
						if (!silent)
							QuasaliaUtil.Log.Indent--;
					}
				}
			}

			InsideFindDeviceByEsn = false;
			return deviceObject;
		}

		#region Toolbar Methods

		#endregion

		#region Form Event Methods

		/// <summary>
		/// Stopped first so the timer acts once (500 ms after Load).
		/// </summary>
		private async void tmrDelayedStart_Tick(object sender, EventArgs e)
		{
			tmrDelayedStart.Stop();
			await UpdateTotalDevices();
		}

		private void btnModEnvironment_Click(object sender, EventArgs e)
		{
			var env = QuasaliaEnvironment.GetSelectedEnv();
			ModEnvironment(env);
		}

		/// <summary>
		/// A null env opens the dialog for a new environment. After OK the list bindings are reset
		/// and the stored index is put back into the combo.
		/// </summary>
		private void ModEnvironment(QuasaliaEnvironment env)
		{
			using (var dlg = new WebEnvDlg(env))
			{
				if (dlg.ShowDialog() == DialogResult.Cancel)
					return;

				QuasaliaEnvironment.GetList().ResetBindings();
				cmbQuasaliaEnv.SelectedIndex = QuasaliaEnvironment.SelectedEnvIdx;
			}
		}


		/// <summary>
		/// Adjusts the shared context menu for the control it opened on. Delete is disabled for the
		/// environment named "Production" and for the user combo with no user. On the token label
		/// the menu is cancelled outright with no user, and Delete is disabled when the user has no
		/// token.
		/// </summary>
		private void ctxMenu_Opening(object sender, CancelEventArgs e)
		{
			var env = QuasaliaEnvironment.GetSelectedEnv();
			var user = QuasaliaEnvironment.GetSelectedUser();

			deleteToolStripMenuItem.Enabled = true;

			var control_name = ctxMenu.SourceControl.Name;
			if (control_name == "cmbQuasaliaEnv")
			{
				if (env.Name == "Production")
				{
					deleteToolStripMenuItem.Enabled = false;
					return;
				}
			}

			else if (control_name == "cmbUsers")
			{
				if (user == null)
				{
					deleteToolStripMenuItem.Enabled = false;
					return;
				}
			}

			else if (control_name == "lblToken")
			{
				if (user == null)
				{
					e.Cancel = true;
					return;
				}
				if (user.Token == null)
					deleteToolStripMenuItem.Enabled = false;
			}
		}

		/// <summary>
		/// New on the token label does nothing.
		/// </summary>
		private void newToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var control_name = ctxMenu.SourceControl.Name;
			if (control_name == "cmbQuasaliaEnv")
			{
				ModEnvironment(null);
			}

			else if (control_name == "cmbUsers")
			{
				AddUser();
			}

			else if (control_name == "lblToken")
			{
			}
		}

		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			var control_name = ctxMenu.SourceControl.Name;
			if (control_name == "cmbQuasaliaEnv")
			{
				DeleteEnvironment();
			}

			else if (control_name == "cmbUsers")
			{
				DeleteUser();
			}

			else if (control_name == "lblToken")
			{
			}
		}


		/// <summary>
		/// Refuses to remove "Production", asks for confirmation, and aborts while any user in the
		/// environment still holds a token. The selection is moved to index 0 before the
		/// environment is removed from the list.
		/// </summary>
		private bool DeleteEnvironment()
		{
			var env = QuasaliaEnvironment.GetSelectedEnv();
			if (env == null)
				return false;

			if (env.Name == "Production")
			{
				QuasaliaUtil.Msg.Error("Production environment cannot be removed.");
				return false;
			}

			if (DialogResult.Yes != QuasaliaUtil.Msg.Info("Do you want to remove this environment?", "Confirmation", MessageBoxButtons.YesNo))
				return false;

			foreach (var user in env.Users)
			{
				if (user.Token != null)
				{
					QuasaliaUtil.Msg.Warning("Some users in this environment still have active tokens.\r\nPlease delete each user's tokens manually before deleting the environment.", "Warning");
					return false;
				}
			}
			QuasaliaEnvironment.SelectedEnvIdx = 0;
			QuasaliaEnvironment.GetList().Remove(env);
			return true;
		}

		/// <summary>
		/// Removes the selected user after confirmation and clamps the environment's selected
		/// index. For example, with three users and index 2 removed, Count becomes 2, so the index
		/// becomes 1; removing the only user sets it to -1.
		/// </summary>
		private bool DeleteUser()
		{
			var env = QuasaliaEnvironment.GetSelectedEnv();
			if (env == null)
				return false;

			var user = QuasaliaEnvironment.GetSelectedUser();
			if (user == null)
				return false;

			if (DialogResult.Yes != QuasaliaUtil.Msg.Info("Do you want to remove this user?", "Confirmation", MessageBoxButtons.YesNo))
				return false;

			env.Users.Remove(user);
			if (env.Users.Count == 0)
				env.SelectedUserIdx = -1;
			else if (env.SelectedUserIdx >= env.Users.Count)
				env.SelectedUserIdx = env.Users.Count - 1;

			QuasaliaEnvironment.GetList().ResetBindings();
			QuasaliaEnvUser.Update();
			return true;
		}

		private void btnTestAuthBlob_Click(object sender, EventArgs e)
		{

		}

		private void btnTestSign_Click(object sender, EventArgs e)
		{

		}

		private async void btnAllDevices_Click(object sender, EventArgs e)
		{
			await Task.Delay(1);
		}

		private async void btnSetESN_Click(object sender, EventArgs e)
		{
			await Task.Delay(1);
		}

		private bool ExportToken(QuasaliaEnvironment env, QuasaliaEnvUser user, string filePath)
		{
			CydaVan.QuasaliaToken token = user.Token;
			if (token == null)
				return false;
			JObject obj = new JObject();
			obj["name"] = token.displayName ?? (user?.Name);
			obj["description"] = token.description;
			obj["baseUrl"] = token.baseUrl ?? ("https://" + env.ApiHost);
			obj["dataCenter"] = token.dataCenter ?? env.ApiRegion;
			
			if (token.secret != null)
			{
				obj["version"] = token.version;
				obj["secret"] = token.secret;
				obj["token"] = token.tokenId;
			}
			else
			{
				obj["key"] = token.key;
				obj["token-v3"] = token.tokenIdV3;
				obj["pub-key"] = token.pubKey;
			}

			try
			{
				File.WriteAllText(filePath, obj.ToString());
			}
			catch (IOException)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Parses a token file and rejects files that carry both token ids or both secret and key.
		/// The raw JSON is shown in a dialog that must be confirmed. The file must then match the
		/// selected environment exactly, and any key must import as PKCS#8. Mismatched names can
		/// redirect the token to a new or existing user.
		/// </summary>
		private bool ImportToken(QuasaliaEnvironment env, QuasaliaEnvUser user, string filePath)
		{
			CydaVan.QuasaliaToken token = null;
			string json = File.ReadAllText(filePath);

			try
			{
				dynamic parsedObj = JsonConvert.DeserializeObject(json);

				token = new CydaVan.QuasaliaToken
				{
					displayName = parsedObj["name"],
					description = parsedObj["description"],
					baseUrl = parsedObj["baseUrl"],
					dataCenter = parsedObj["dataCenter"],
					version = parsedObj["version"] ?? 0,
					secret = parsedObj["secret"],
					key = parsedObj["key"],
					tokenId = parsedObj["token"],
					tokenIdV3 = parsedObj["token-v3"],
					pubKey = parsedObj["pub-key"],
					enabled = true
				};
			}
			catch (Exception ex)
			{
				QuasaliaUtil.Log.New(ex.ToString());
				QuasaliaUtil.Msg.Error("Cannot parse Public API token");
				return false;
			}

			if (token == null)
			{
				QuasaliaUtil.Msg.Error("Public API token cannot be empty");
				return false;
			}

			if (token.tokenId != null && token.tokenIdV3 != null)
			{
				QuasaliaUtil.Msg.Error("Malformed token - Token cannot include both \"token\" and \"token-v3\" fields");
				return false;
			}

			if (token.key != null && token.secret != null)
			{
				QuasaliaUtil.Msg.Error("Malformed token - Token cannot include both \"secret\" and \"key\" fields");
				return false;
			}

			using (TokenKeyDlg dlg = new TokenKeyDlg(""))
			{
				dlg.TokenId = token.tokenId ?? token.tokenIdV3;
				dlg.TokenKey = json;
				if (dlg.ShowDialog() != DialogResult.OK)
					return false;
			}

			if (("https://" + env.ApiHost) != token.baseUrl)
			{
				QuasaliaUtil.Msg.Error("Selected Environment's API Host https://" + env.ApiHost + " does not match baseUrl from token " + token.baseUrl);
				return false;
			}

			if (env.ApiRegion != token.dataCenter)
			{
				QuasaliaUtil.Msg.Error("Selected Environment's API Region does not match dataCenter from token.");
				return false;
			}

			if (token.key != null)
			{
				try
				{
					// The imported key object is discarded; the call only checks that the base64
					// text decodes to a PKCS#8 private key blob.
					_ = CngKey.Import(Convert.FromBase64String(token.key), CngKeyBlobFormat.Pkcs8PrivateBlob);
				}
				catch
				{
					QuasaliaUtil.Msg.Error("Key format is not supported. Must be PEM private key.");
					return false;
				}
			}


			// With no selected user the prompt is Yes/No; otherwise Yes/No/Cancel. Yes finds or
			// creates a user named after the token and selects it; Cancel, or No with no user,
			// aborts; No with a user keeps that user.
			if (user?.Name != token.displayName)
			{
				string errorString = "";
				string questionString = "Do you want to add a new user matching the token";
				if (user != null)
				{
					errorString = string.Format("Token name {0} does not match username {1}\r\n", token.displayName, user.Name);
					questionString += " instead";
				}
				DialogResult result = QuasaliaUtil.Msg.Warning(errorString + questionString + "?", "Warning", user == null ? MessageBoxButtons.YesNo : MessageBoxButtons.YesNoCancel);
				if (DialogResult.Yes == result)
				{
					user = QuasaliaEnvironment.GetSelectedEnv().GetUserByName(token.displayName);
					if (user == null)
					{
						user = new QuasaliaEnvUser(token.displayName);
						QuasaliaEnvironment.GetSelectedEnv().Users.Add(user);
					}

					QuasaliaEnvironment.GetSelectedEnv().SelectUser(token.displayName);
					user = QuasaliaEnvironment.GetSelectedUser();
				}
				else if (DialogResult.Cancel == result || (DialogResult.No == result && user == null))
					return false;
				// User chose no and user is not null, continue
			}
			
			TokenUpdate(env, user, token);

			return true;
		}

		/// <summary>
		/// Stores the token on the user. If the user already has one, Yes creates a new user
		/// through AddUser (suggesting the old name plus a space) and uses that one, No overwrites,
		/// and Cancel or a failed AddUser aborts. A null user returns false.
		/// </summary>
		private bool TokenUpdate(QuasaliaEnvironment env, QuasaliaEnvUser user, CydaVan.QuasaliaToken token)
		{
			if (user == null)
				return false;
			if (user.Token != null)
			{
				DialogResult res = QuasaliaUtil.Msg.Warning("This user already has a token associated with it. Would you like to create a new user instead?\r\nPressing 'No' will overwrite your current token.", "Warning", MessageBoxButtons.YesNoCancel);
				if (DialogResult.Cancel == res)
					return false;
				if (DialogResult.Yes == res)
				{
					if (!AddUser(user.Name + " "))
					{
						QuasaliaUtil.Msg.Error("Token update aborted due to user creation failure.", "Failure");
						return false;
					}
					user = QuasaliaEnvironment.GetSelectedUser();
				}
			}
			user.Token = token;
			QuasaliaEnvUser.Update();
			QuasaliaEnvironment.GetList().ResetBindings();
			return true;
		}

		/// <summary>
		/// After a successful import the current API token is checked with the server; an invalid
		/// one reports the last exception message and skips the refreshes.
		/// </summary>
		private async void btnTokenImport_Click(object sender, EventArgs e)
		{
			var selectedEnvironment = QuasaliaEnvironment.GetSelectedEnv();
			if (selectedEnvironment == null)
				return;

			var selectedUser = QuasaliaEnvironment.GetSelectedUser();
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.InitialDirectory = System.Windows.Forms.Application.StartupPath;
				if (dialog.ShowDialog() == DialogResult.Cancel)
					return;
				if (!ImportToken(selectedEnvironment, selectedUser, dialog.FileName))
					return;
			}


			var valid = await CydaVan.QuasaliaApi.CheckSecurityToken();

			if (!valid)
			{
				var msg = CydaVan.QuasaliaApi.LastException?.Message;
				if (!string.IsNullOrEmpty(msg))
					msg = "\r\n" + msg;
				QuasaliaUtil.Msg.Error("Token is not valid, please try a different token."+msg, "Error");
				return;
			}

			if (controlLoaded)
				await UpdateThisDevice();
			if (controlLoaded)
				await UpdateTotalDevices();
		}

		/// <summary>
		/// Creates a 256-bit ECDsaCng key and shows its public half as base64 for the user to copy.
		/// Confirming the dialog stores the private key and the entered token id on a new token.
		/// </summary>
		private async void btnGenerateKey_Click(object sender, EventArgs e)
		{
			var selectedEnvironment = QuasaliaEnvironment.GetSelectedEnv();
			if (selectedEnvironment == null)
				return;

			var selectedUser = QuasaliaEnvironment.GetSelectedUser();
			if (selectedUser == null)
			{
				QuasaliaUtil.Msg.Error("At least one user must exist so the key would be assigned to the user.", "Error");
				return;
			}

			using (var dsaProvider = new ECDsaCng(256))
			{
				// Create ECC key
				byte[] privateKey = dsaProvider.Key.Export(CngKeyBlobFormat.Pkcs8PrivateBlob);
				// The CNG ECC public blob starts with an 8-byte header; pk keeps the bytes after
				// it.
				byte[] n = dsaProvider.Key.Export(CngKeyBlobFormat.EccPublicBlob);
				byte[] pk = new byte[n.Length - 8];
				Array.Copy(n, 8, pk, 0, pk.Length);

				// The fixed byte prefix is prepended to pk before base64 encoding; the result is
				// what the dialog shows and what pubKey holds.
				string base64key = Convert.ToBase64String(QuasaliaUtil.Misc.ConcatArrays(new byte[]
				{
					0x30, 0x59, 0x30, 0x13, 0x06, 0x07, 0x2a, 0x86, 0x48, 0xce,
					0x3d, 0x02, 0x01, 0x06, 0x08, 0x2a, 0x86, 0x48, 0xce, 0x3d,
					0x03, 0x01, 0x07, 0x03, 0x42, 0x00, 0x04
				}, pk));

				CydaVan.QuasaliaToken token = new CydaVan.QuasaliaToken()
				{
					pubKey = base64key
				};

				using (TokenKeyDlg dlg = new TokenKeyDlg("v3"))
				{
					dlg.TokenKey = base64key;
					if (dlg.ShowDialog() == DialogResult.Cancel)
						return;
					// The private key is kept only after OK; Cancel returns before any token is
					// stored.
					token.key = Convert.ToBase64String(privateKey);
					token.tokenIdV3 = dlg.TokenId;
				}

				if (!TokenUpdate(selectedEnvironment, selectedUser, token))
					return;


				var valid = await CydaVan.QuasaliaApi.CheckSecurityToken();

				if (!valid)
				{
					var msg = CydaVan.QuasaliaApi.LastException?.Message;
					if (!string.IsNullOrEmpty(msg))
						msg = "\r\n" + msg;
					QuasaliaUtil.Msg.Error("Token is not valid, please try a different token." + msg, "Error");
					return;
				}

				if (controlLoaded)
					await UpdateThisDevice();
				if (controlLoaded)
					await UpdateTotalDevices();
			}
			
		}

		private void btnNewUser_Click(object sender, EventArgs e)
		{
			AddUser();
		}

		private void btnDeleteUser_Click(object sender, EventArgs e)
		{
			DeleteUser();
		}

		private void WebConsole_Resize(object sender, EventArgs e)
		{
			// Stretches the text box to 5 px above the control's bottom edge: with Bottom 380 and
			// Top 136 the height becomes 239.
			txtConsoleDevice.Height = (Bottom - txtConsoleDevice.Top) - 5;
		}
		#endregion
		#region Form Help Methods
		/// <summary>
		/// Read from the main form's agent status control on every access, never cached.
		/// </summary>
		private string DeviceEsn
		{
			get { return Main.FrmMain.AgentStatusControl.DeviceEsn; }
		}
		/// <summary>
		/// This getter always returns 3. Each read also sets the Generate button's visibility, the
		/// tooltips and QuasaliaApi.Version, so it touches controls and must run on the UI thread.
		/// </summary>
		public int PubApiVersion
		{
			get 
			{
				var ver = 3;
				var toolTipText = "This Token ID is created by the 'Create API token' interface in the Absolute Customer Center.\r\n";
				if (ver == 3)
				{
					btnGenerateKey.Visible = true;
					toolTip1.SetToolTip(btnTokenImport, "Import a .token file created by the Absolute 'Create API token' interface,\r\nor exported by a different instance of IxmeLix\r\n");
					toolTip1.SetToolTip(lblToken, toolTipText + "Use Import to load a .token file either created by the Absolute 'Create API token' interface, or exported from an IxmeLix instance. Otherwise, use Generate\r\nto create an EC256 private key used in Absolute 'Create API token' interface.");
				}
				else
				{
					btnGenerateKey.Visible = false;
					toolTip1.SetToolTip(btnTokenImport, "Import a .token file created by the Absolute 'Create API token' interface,\r\nor exported by a different instance of IxmeLix\r\n");
					toolTip1.SetToolTip(lblToken, toolTipText + "Use Import button to load a .token file either created by the Absolute 'Create API token' interface, or exported from an IxmeLix instance");
				}

				CydaVan.QuasaliaApi.Version = ver;

				return ver;
			}
		}

		/// <summary>
		/// Set by FindDeviceByEsn; null after a lookup that did not find exactly one device.
		/// </summary>
		public string DeviceUid;


		#endregion

		/// <summary>
		/// Requires an environment, a user and a token, each with its own message, before asking
		/// for a .token path under the startup folder.
		/// </summary>
		private void btnExport_Click(object sender, EventArgs e)
		{
			var env = QuasaliaEnvironment.GetSelectedEnv();
			if(env == null)
			{
				QuasaliaUtil.Msg.Error("You can't export a token without a selected environment!");
				return;
			}

			var user = QuasaliaEnvironment.GetSelectedUser();
			if (user == null)
			{
				QuasaliaUtil.Msg.Error("You can't export a token without a selected user!");
				return;
			}

			if (user.Token == null)
			{
				QuasaliaUtil.Msg.Error("The selected user has no token!");
				return;
			}

			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.AddExtension = true;
				dialog.Filter = "Token Files (*.token)|*.token";
				dialog.DefaultExt = ".token";
				dialog.InitialDirectory = System.Windows.Forms.Application.StartupPath;
				if (dialog.ShowDialog() == DialogResult.Cancel)
					return;
				if (ExportToken(env, user, dialog.FileName))
				{
					QuasaliaUtil.Msg.Info("Token exported successfully!", "Export Complete");
				} else
				{
					QuasaliaUtil.Msg.Info("Error occurred when exporting token.", "Export Error");
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip, context menu and timer created in InitializeComponent.
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label34 = new System.Windows.Forms.Label();
			this.txtConsoleDevice = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbQuasaliaEnv = new System.Windows.Forms.ComboBox();
			this.ctxMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.label2 = new System.Windows.Forms.Label();
			this.cmbUsers = new System.Windows.Forms.ComboBox();
			this.lblTokenId = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.lblPubApiVer = new System.Windows.Forms.Label();
			this.btnGenerateKey = new System.Windows.Forms.Button();
			this.btnModEnvironment = new System.Windows.Forms.Button();
			this.btnNewUser = new System.Windows.Forms.Button();
			this.btnDeleteUser = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.lblToken = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lblTotalDevices = new System.Windows.Forms.Label();
			this.tmrDelayedStart = new System.Windows.Forms.Timer(this.components);
			this.btnTestAuthBlob = new System.Windows.Forms.Button();
			this.btnTestSign = new System.Windows.Forms.Button();
			this.btnAllDevices = new System.Windows.Forms.Button();
			this.btnSetESN = new System.Windows.Forms.Button();
			this.btnTokenImport = new System.Windows.Forms.Button();
			this.lblTokenDescription = new System.Windows.Forms.Label();
			this.lblTokenDesc = new System.Windows.Forms.Label();
			this.ctxMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// label34
			// 
			this.label34.AutoSize = true;
			this.label34.Location = new System.Drawing.Point(3, 118);
			this.label34.Name = "label34";
			this.label34.Size = new System.Drawing.Size(69, 15);
			this.label34.TabIndex = 21;
			this.label34.Text = "This Device:";
			// 
			// txtConsoleDevice
			// 
			this.txtConsoleDevice.Font = new System.Drawing.Font("Consolas", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.txtConsoleDevice.Location = new System.Drawing.Point(6, 136);
			this.txtConsoleDevice.Multiline = true;
			this.txtConsoleDevice.Name = "txtConsoleDevice";
			this.txtConsoleDevice.ReadOnly = true;
			this.txtConsoleDevice.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtConsoleDevice.Size = new System.Drawing.Size(760, 231);
			this.txtConsoleDevice.TabIndex = 55;
			this.txtConsoleDevice.WordWrap = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(3, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(221, 15);
			this.label1.TabIndex = 30;
			this.label1.Text = "Absolute Customer Center Environment:";
			// 
			// cmbQuasaliaEnv
			// 
			this.cmbQuasaliaEnv.ContextMenuStrip = this.ctxMenu;
			this.cmbQuasaliaEnv.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbQuasaliaEnv.FormattingEnabled = true;
			this.cmbQuasaliaEnv.Location = new System.Drawing.Point(230, 8);
			this.cmbQuasaliaEnv.Name = "cmbQuasaliaEnv";
			this.cmbQuasaliaEnv.Size = new System.Drawing.Size(164, 23);
			this.cmbQuasaliaEnv.TabIndex = 35;
			this.cmbQuasaliaEnv.SelectedIndexChanged += new System.EventHandler(this.cmbQuasaliaEnv_SelectedIndexChanged);
			// 
			// ctxMenu
			// 
			this.ctxMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.ctxMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.deleteToolStripMenuItem});
			this.ctxMenu.Name = "ctxMenu";
			this.ctxMenu.Size = new System.Drawing.Size(108, 48);
			this.ctxMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenu_Opening);
			// 
			// newToolStripMenuItem
			// 
			this.newToolStripMenuItem.Name = "newToolStripMenuItem";
			this.newToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.newToolStripMenuItem.Text = "New";
			this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(3, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(63, 15);
			this.label2.TabIndex = 24;
			this.label2.Text = "Username:";
			// 
			// cmbUsers
			// 
			this.cmbUsers.ContextMenuStrip = this.ctxMenu;
			this.cmbUsers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbUsers.FormattingEnabled = true;
			this.cmbUsers.Location = new System.Drawing.Point(88, 37);
			this.cmbUsers.Name = "cmbUsers";
			this.cmbUsers.Size = new System.Drawing.Size(306, 23);
			this.cmbUsers.TabIndex = 45;
			this.cmbUsers.SelectedIndexChanged += new System.EventHandler(this.cmbUser_SelectedIndexChanged);
			// 
			// lblTokenId
			// 
			this.lblTokenId.AutoSize = true;
			this.lblTokenId.Location = new System.Drawing.Point(3, 69);
			this.lblTokenId.Name = "lblTokenId";
			this.lblTokenId.Size = new System.Drawing.Size(55, 15);
			this.lblTokenId.TabIndex = 27;
			this.lblTokenId.Text = "Token ID:";
			// 
			// toolTip1
			// 
			this.toolTip1.IsBalloon = true;
			// 
			// lblPubApiVer
			// 
			this.lblPubApiVer.AutoSize = true;
			this.lblPubApiVer.Location = new System.Drawing.Point(469, 13);
			this.lblPubApiVer.Name = "lblPubApiVer";
			this.lblPubApiVer.Size = new System.Drawing.Size(61, 15);
			this.lblPubApiVer.TabIndex = 66;
			this.lblPubApiVer.Text = "Public API";
			this.toolTip1.SetToolTip(this.lblPubApiVer, "The BrateVia version displayed here\r\nis set in Tools > Options screen.");
			// 
			// btnGenerateKey
			// 
			this.btnGenerateKey.Location = new System.Drawing.Point(538, 64);
			this.btnGenerateKey.Name = "btnGenerateKey";
			this.btnGenerateKey.Size = new System.Drawing.Size(63, 24);
			this.btnGenerateKey.TabIndex = 65;
			this.btnGenerateKey.Text = "Generate";
			this.toolTip1.SetToolTip(this.btnGenerateKey, "Generate an EC256 key to be used in the \'Upload public key\'\r\nwindow of the Absolut" +
        "e \'Create API token\' interface.\r\n\r\n");
			this.btnGenerateKey.UseVisualStyleBackColor = true;
			this.btnGenerateKey.Click += new System.EventHandler(this.btnGenerateKey_Click);
			// 
			// btnModEnvironment
			// 
			this.btnModEnvironment.Location = new System.Drawing.Point(400, 8);
			this.btnModEnvironment.Name = "btnModEnvironment";
			this.btnModEnvironment.Size = new System.Drawing.Size(30, 24);
			this.btnModEnvironment.TabIndex = 40;
			this.btnModEnvironment.Text = ". . .";
			this.toolTip1.SetToolTip(this.btnModEnvironment, "Open the Environment configuration form.");
			this.btnModEnvironment.UseVisualStyleBackColor = true;
			this.btnModEnvironment.Click += new System.EventHandler(this.btnModEnvironment_Click);
			// 
			// btnNewUser
			// 
			this.btnNewUser.Location = new System.Drawing.Point(400, 36);
			this.btnNewUser.Name = "btnNewUser";
			this.btnNewUser.Size = new System.Drawing.Size(63, 24);
			this.btnNewUser.TabIndex = 63;
			this.btnNewUser.Text = "New";
			this.toolTip1.SetToolTip(this.btnNewUser, "Create a new user to associate a Public API token with.");
			this.btnNewUser.UseVisualStyleBackColor = true;
			this.btnNewUser.Click += new System.EventHandler(this.btnNewUser_Click);
			// 
			// btnDeleteUser
			// 
			this.btnDeleteUser.Location = new System.Drawing.Point(469, 36);
			this.btnDeleteUser.Name = "btnDeleteUser";
			this.btnDeleteUser.Size = new System.Drawing.Size(63, 24);
			this.btnDeleteUser.TabIndex = 64;
			this.btnDeleteUser.Text = "Delete";
			this.toolTip1.SetToolTip(this.btnDeleteUser, "Delete the currently selected user.");
			this.btnDeleteUser.UseVisualStyleBackColor = true;
			this.btnDeleteUser.Click += new System.EventHandler(this.btnDeleteUser_Click);
			// 
			// btnExport
			// 
			this.btnExport.Location = new System.Drawing.Point(469, 64);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(63, 24);
			this.btnExport.TabIndex = 67;
			this.btnExport.Text = "Export";
			this.toolTip1.SetToolTip(this.btnExport, "Export the token currently in use into an importable file");
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// lblToken
			// 
			this.lblToken.Location = new System.Drawing.Point(88, 69);
			this.lblToken.Name = "lblToken";
			this.lblToken.Size = new System.Drawing.Size(306, 21);
			this.lblToken.TabIndex = 50;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(604, 118);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(131, 15);
			this.label4.TabIndex = 28;
			this.label4.Text = "Devices in this account:";
			// 
			// lblTotalDevices
			// 
			this.lblTotalDevices.Location = new System.Drawing.Point(735, 118);
			this.lblTotalDevices.Name = "lblTotalDevices";
			this.lblTotalDevices.Size = new System.Drawing.Size(31, 15);
			this.lblTotalDevices.TabIndex = 29;
			this.lblTotalDevices.Text = "0";
			this.lblTotalDevices.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tmrDelayedStart
			// 
			this.tmrDelayedStart.Interval = 500;
			this.tmrDelayedStart.Tick += new System.EventHandler(this.tmrDelayedStart_Tick);
			// 
			// btnTestAuthBlob
			// 
			this.btnTestAuthBlob.Location = new System.Drawing.Point(667, 56);
			this.btnTestAuthBlob.Name = "btnTestAuthBlob";
			this.btnTestAuthBlob.Size = new System.Drawing.Size(99, 24);
			this.btnTestAuthBlob.TabIndex = 56;
			this.btnTestAuthBlob.Text = "Test AuthBlob";
			this.btnTestAuthBlob.UseVisualStyleBackColor = true;
			this.btnTestAuthBlob.Visible = false;
			this.btnTestAuthBlob.Click += new System.EventHandler(this.btnTestAuthBlob_Click);
			// 
			// btnTestSign
			// 
			this.btnTestSign.Location = new System.Drawing.Point(667, 81);
			this.btnTestSign.Name = "btnTestSign";
			this.btnTestSign.Size = new System.Drawing.Size(99, 24);
			this.btnTestSign.TabIndex = 57;
			this.btnTestSign.Text = "Test Sign";
			this.btnTestSign.UseVisualStyleBackColor = true;
			this.btnTestSign.Visible = false;
			this.btnTestSign.Click += new System.EventHandler(this.btnTestSign_Click);
			// 
			// btnAllDevices
			// 
			this.btnAllDevices.Location = new System.Drawing.Point(667, 6);
			this.btnAllDevices.Name = "btnAllDevices";
			this.btnAllDevices.Size = new System.Drawing.Size(99, 24);
			this.btnAllDevices.TabIndex = 58;
			this.btnAllDevices.Text = "All devices";
			this.btnAllDevices.UseVisualStyleBackColor = true;
			this.btnAllDevices.Visible = false;
			this.btnAllDevices.Click += new System.EventHandler(this.btnAllDevices_Click);
			// 
			// btnSetESN
			// 
			this.btnSetESN.Location = new System.Drawing.Point(667, 31);
			this.btnSetESN.Name = "btnSetESN";
			this.btnSetESN.Size = new System.Drawing.Size(99, 24);
			this.btnSetESN.TabIndex = 59;
			this.btnSetESN.Text = "Device Info";
			this.btnSetESN.UseVisualStyleBackColor = true;
			this.btnSetESN.Visible = false;
			this.btnSetESN.Click += new System.EventHandler(this.btnSetESN_Click);
			// 
			// btnTokenImport
			// 
			this.btnTokenImport.Location = new System.Drawing.Point(400, 64);
			this.btnTokenImport.Name = "btnTokenImport";
			this.btnTokenImport.Size = new System.Drawing.Size(63, 24);
			this.btnTokenImport.TabIndex = 60;
			this.btnTokenImport.Text = "Import";
			this.btnTokenImport.UseVisualStyleBackColor = true;
			this.btnTokenImport.Click += new System.EventHandler(this.btnTokenImport_Click);
			// 
			// lblTokenDescription
			// 
			this.lblTokenDescription.AutoSize = true;
			this.lblTokenDescription.Location = new System.Drawing.Point(3, 90);
			this.lblTokenDescription.Name = "lblTokenDescription";
			this.lblTokenDescription.Size = new System.Drawing.Size(70, 15);
			this.lblTokenDescription.TabIndex = 61;
			this.lblTokenDescription.Text = "Description:";
			// 
			// lblTokenDesc
			// 
			this.lblTokenDesc.Location = new System.Drawing.Point(88, 90);
			this.lblTokenDesc.Name = "lblTokenDesc";
			this.lblTokenDesc.Size = new System.Drawing.Size(306, 21);
			this.lblTokenDesc.TabIndex = 62;
			// 
			// WebConsole
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.lblPubApiVer);
			this.Controls.Add(this.btnGenerateKey);
			this.Controls.Add(this.btnDeleteUser);
			this.Controls.Add(this.btnNewUser);
			this.Controls.Add(this.lblTokenDesc);
			this.Controls.Add(this.lblTokenDescription);
			this.Controls.Add(this.btnTokenImport);
			this.Controls.Add(this.btnSetESN);
			this.Controls.Add(this.btnAllDevices);
			this.Controls.Add(this.btnTestSign);
			this.Controls.Add(this.btnTestAuthBlob);
			this.Controls.Add(this.lblToken);
			this.Controls.Add(this.btnModEnvironment);
			this.Controls.Add(this.lblTotalDevices);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.lblTokenId);
			this.Controls.Add(this.cmbUsers);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.cmbQuasaliaEnv);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label34);
			this.Controls.Add(this.txtConsoleDevice);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "WebConsole";
			this.Size = new System.Drawing.Size(770, 380);
			this.Load += new System.EventHandler(this.WebConsole_Load);
			this.Resize += new System.EventHandler(this.WebConsole_Resize);
			this.ctxMenu.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
