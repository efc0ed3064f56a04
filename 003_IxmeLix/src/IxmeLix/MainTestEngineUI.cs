using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace IxmeLix
{
    /// <summary>
    /// The test engine's UI over the main window: its progress bar, status text, reboot, agent
    /// install and the Web Console's lookups.
    /// </summary>
    public class MainTestEngineUI : ITestEngineUI
    {
        readonly Main main;

        public MainTestEngineUI(Main main)
        {
            this.main = main;
        }

        public bool IsNetworkOnline => main.IsNetworkOnline;

        public bool FormClosing => Main.FormClosingFlag;

        public int ProgressMax
        {
            get => main.progBar.Maximum;
            set => main.progBar.Maximum = value;
        }

        public int ProgressStep { set => main.progBar.Step = value; }

        public int ProgressValue
        {
            get => main.progBar.Value;
            set => main.progBar.Value = value;
        }

        public bool ProgressVisible { set => main.progBar.Visible = value; }

        public void ProgressPerformStep() => main.progBar.PerformStep();

        public void SetStatus(string text) => main.tsStatus.Text = text;

        public void SetStatusColor(Color color) => main.tsStatus.ForeColor = color;

        public void DoEvents() => Application.DoEvents();

        public void Reboot() => main.Reboot();

        public Task<int> InstallAgent() => main.InstallAgent();

        public Task<string> FindDeviceByEsn(string esn, bool silent) => main.WebConsoleControl.FindDeviceByEsn(esn, silent);

        public Task<string> GetAccountParentEsn() => main.WebConsoleControl.GetAccountParentEsn();
    }
}
