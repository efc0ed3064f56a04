/*
 * Entry point. It stops unless the registry-reported .NET release number reaches the threshold the
 * message ties to version 4.6, and it allows only one running instance through a named mutex. It
 * then applies the saved start directory and runs the Main form.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuasaliaUtil;
using Microsoft.Win32;

namespace IxmeLix
{
    static class Program
    {
        // ReSharper disable once InconsistentNaming
        private static Mutex mutex;

        [STAThread]
        static void Main()
        {
            //
            // Check for .Net Framework version.
            //
            if (QuasaliaUtil.Misc.Get45PlusFromRegistry() < 393295)
            {
                Msg.Error(".Net Framework 4.6 or later is required for this application.", "Error", MessageBoxButtons.OK);
                return;
            }
            //
            // Check for a duplicate process.
            //
            bool app_instance;

            string guid = Assembly.GetExecutingAssembly().ManifestModule.Name;
            // The mutex is named after the executing module's file name and requested as owned.
            // app_instance is false when another process already created it.
            mutex = new Mutex(true, guid, out app_instance);

            if (!app_instance)
            {
                MessageBox.Show("The program is already running. Running two or more simultaneous sessions is not recommended");
                return;
            }
            // Make sure the current directory is valid. 

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // If the setting is absent or names no existing folder, the working directory stays as
            // it is.
            var start_directory = (string)RegKey.LoadAppSetting("StartDirectory", "");
            if (Directory.Exists(start_directory))
            {
                Directory.SetCurrentDirectory(start_directory);
            }
            Application.Run(new Main());

            // Keeps the mutex reachable until Run returns, so it is not collected and the
            // single-instance lock is not released early.
            GC.KeepAlive(mutex);
        }
    }
}
