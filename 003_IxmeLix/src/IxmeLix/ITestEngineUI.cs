using System.Drawing;
using System.Threading.Tasks;

namespace IxmeLix
{
    public enum AutoStart
    {
        Never = 0,
        AsNeeded = 1,
        Always = 2
    }

    /// <summary>
    /// Lets the engine report progress and status and request reboots and agent installs.
    /// ProgressStep and ProgressVisible are write-only.
    /// </summary>
    public interface ITestEngineUI
    {
        bool IsNetworkOnline { get; }

        bool FormClosing { get; }

        int ProgressMax { get; set; }

        int ProgressStep { set; }

        int ProgressValue { get; set; }

        bool ProgressVisible { set; }

        void ProgressPerformStep();

        void SetStatus(string text);

        void SetStatusColor(Color color);

        void DoEvents();

        void Reboot();

        Task<int> InstallAgent();

        Task<string> FindDeviceByEsn(string esn, bool silent);

        Task<string> GetAccountParentEsn();
    }
}
