using System;
using System.ComponentModel;
using System.Linq;
using CydaVan;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace IxmeLix
{
    /// <summary>
    /// A management-service environment: its hosts and its users. The list, with the selection,
    /// is kept with RegKey ("QuasaliaEnvironments", "QuasaliaEnvIdx"); "Production" is always first.
    /// </summary>
    public class QuasaliaEnvironment
    {
        public static event EventHandler Updated;

        static BindingList<QuasaliaEnvironment> list;
        static bool loading;

        public string Name { get; set; }
        public string CcHost { get; set; }
        /// <summary>host[:port]</summary>
        public string ApiHost { get; set; }
        public string ApiRegion { get; set; }
        public string ApiService { get; set; }
        /// <summary>"" for Production.</summary>
        public string Prefix { get; set; } = "";
        public string CtSrvHost { get; set; }
        public BindingList<QuasaliaEnvUser> Users { get; set; } = new BindingList<QuasaliaEnvUser>();
        public int SelectedUserIdx { get; set; } = -1;

        public static BindingList<QuasaliaEnvironment> GetList()
        {
            if (list != null) return list;

            loading = true;
            var saved = JsonConvert.DeserializeObject<QuasaliaEnvironment[]>((string)RegKey.LoadAppSetting("QuasaliaEnvironments", "")) ?? new QuasaliaEnvironment[0];
            list = new BindingList<QuasaliaEnvironment>(saved.Where(e => e.Name != "Production").ToList());
            list.Insert(0, saved.FirstOrDefault(e => e.Name == "Production") ?? new QuasaliaEnvironment
            {
                Name = "Production",
                CcHost = "cc.fabrikam.example",
                ApiHost = "api.fabrikam.example",
                ApiRegion = "cadc",
                ApiService = "api",
            });
            foreach (var env in list) env.Users.ListChanged += (s, e) => Save();
            list.ListChanged += (s, e) =>
            {
                if (e.ListChangedType == ListChangedType.ItemAdded) list[e.NewIndex].Users.ListChanged += (s2, e2) => Save();
                Save();
            };
            loading = false;
            ApplyHosts();
            return list;
        }

        static void Save()
        {
            if (loading || list == null) return;
            RegKey.SaveAppSetting("QuasaliaEnvironments", JsonConvert.SerializeObject(list));
        }

        /// <summary>
        /// The selected environment's index. Setting it stores it, hands the environment's hosts to
        /// QuasaliaApi and raises Updated.
        /// </summary>
        public static int SelectedEnvIdx
        {
            get
            {
                int idx = (int)RegKey.LoadAppSetting("QuasaliaEnvIdx", 0);
                return idx >= 0 && idx < GetList().Count ? idx : 0;
            }
            set
            {
                RegKey.SaveAppSetting("QuasaliaEnvIdx", value);
                ApplyHosts();
                Updated?.Invoke(null, EventArgs.Empty);
            }
        }

        static void ApplyHosts()
        {
            QuasaliaEnvironment env = GetSelectedEnv();
            if (env == null) return;
            QuasaliaApi.Prefix = env.Prefix;
            QuasaliaApi.CcHost = env.CcHost;
            QuasaliaApi.ApiHost = env.ApiHost;
            QuasaliaApi.ApiRegion = env.ApiRegion;
            QuasaliaApi.ApiService = env.ApiService;
        }

        /// <summary>Null when there is none.</summary>
        public static QuasaliaEnvironment GetSelectedEnv()
        {
            var envs = GetList();
            return envs.Count == 0 ? null : envs[SelectedEnvIdx];
        }

        /// <summary>Null when there is none.</summary>
        public static QuasaliaEnvUser GetSelectedUser()
        {
            var env = GetSelectedEnv();
            if (env == null || env.SelectedUserIdx < 0 || env.SelectedUserIdx >= env.Users.Count) return null;
            return env.Users[env.SelectedUserIdx];
        }

        /// <summary>Null when absent.</summary>
        public QuasaliaEnvUser GetUserByName(string name)
        {
            return Users.FirstOrDefault(u => u.Name == name);
        }

        public void SelectUser(string name)
        {
            SelectedUserIdx = Users.IndexOf(GetUserByName(name));
            Save();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
