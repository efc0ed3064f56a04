using System;
using System.IO;
using CydaVan;
using DrasaNia;
using Newtonsoft.Json.Linq;
using ServerEmulator2;
using Xunit;

namespace IxmeLix.Tests
{
    [Collection("Emulated")]
    public class WebConsoleTests
    {
        static QuasaliaEnvironment AddEnvironment(string name)
        {
            var list = QuasaliaEnvironment.GetList();
            foreach (var old in new System.Collections.Generic.List<QuasaliaEnvironment>(list)) if (old.Name == name) list.Remove(old);
            var env = new QuasaliaEnvironment { Name = name, CcHost = "cc.test", ApiHost = "127.0.0.1:8443", ApiRegion = "test", ApiService = "api", Prefix = "t" };
            list.Add(env);
            return env;
        }

        [Fact]
        public void SelectingAnEnvironment_HandsItsHostsToQuasaliaApi()
        {
            var env = AddEnvironment("Selection test");
            bool raised = false;
            EventHandler handler = (s, e) => raised = QuasaliaApi.ApiHost == "127.0.0.1:8443";
            QuasaliaEnvironment.Updated += handler;
            try
            {
                QuasaliaEnvironment.SelectedEnvIdx = QuasaliaEnvironment.GetList().IndexOf(env);
            }
            finally
            {
                QuasaliaEnvironment.Updated -= handler;
            }

            Assert.True(raised);
            Assert.Same(env, QuasaliaEnvironment.GetSelectedEnv());
            Assert.Equal("cc.test", QuasaliaApi.CcHost);
            Assert.Equal("test", QuasaliaApi.ApiRegion);
            Assert.Equal("api", QuasaliaApi.ApiService);
            Assert.Equal("t", QuasaliaApi.Prefix);
            QuasaliaEnvironment.SelectedEnvIdx = 0;
            QuasaliaEnvironment.GetList().Remove(env);
        }

        [Fact]
        public void TokenImport_AcceptsAMatchingTokenAndRefusesAnotherBaseUrl()
        {
            var env = AddEnvironment("Import test");
            QuasaliaEnvironment.SelectedEnvIdx = QuasaliaEnvironment.GetList().IndexOf(env);
            string file = Path.GetTempFileName();
            try
            {
                using (var fw = new FwStatus(VarEmu.ReadVariable))
                using (var console = new WebConsole(fw))
                {
                    var token = new JObject { ["name"] = "tester", ["baseUrl"] = "https://127.0.0.1:8443", ["dataCenter"] = "test", ["secret"] = "s3cret", ["token"] = "tok-1" };
                    File.WriteAllText(file, token.ToString());
                    bool accepted = false;
                    DialogDriver.Run(() => accepted = (bool)console.GetType().GetMethod("ImportToken", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(console, new object[] { env, null, file }), null);
                    Assert.True(accepted);
                    Assert.Equal("tok-1", env.GetUserByName("tester").Token.tokenId);

                    token["baseUrl"] = "https://elsewhere.example";
                    token["name"] = "other";
                    File.WriteAllText(file, token.ToString());
                    DialogDriver.Run(() => accepted = (bool)console.GetType().GetMethod("ImportToken", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(console, new object[] { env, null, file }), null);
                    Assert.False(accepted);
                    Assert.Null(env.GetUserByName("other"));
                }
            }
            finally
            {
                File.Delete(file);
                QuasaliaEnvironment.SelectedEnvIdx = 0;
                QuasaliaEnvironment.GetList().Remove(env);
            }
        }
    }
}
