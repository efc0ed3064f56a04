/*
 * Implements ITestEngineUI with no side effects. It reports offline and not closing, discards
 * progress and status writes, keeps ProgressMax and ProgressValue as stored values that start at
 * 100 and 0, and completes every async call at once.
 */
using System.Drawing;
using System.Threading.Tasks;

namespace IxmeLix
{
    /// <summary>
    /// Test-only UI that ignores all calls.
    /// Use this when you only want to execute script logic without any UI.
    /// </summary>
    public class NullTestEngineUI : ITestEngineUI
    {
        #region Read-only

        public bool IsNetworkOnline => false;

        public bool FormClosing => false;

        #endregion

        #region Write-only

        public int ProgressStep { set { } }

        public bool ProgressVisible { set { } }

        #endregion

        #region Read-write

        public int ProgressMax { get; set; } = 100;

        public int ProgressValue { get; set; } = 0;

        #endregion

        public void ProgressPerformStep() { }

        public void SetStatus(string text) { }

        public void SetStatusColor(Color color) { }

        public void DoEvents() { }

        public void Reboot() { }

        /// <summary>
        /// Already-completed tasks with 0 or null results let awaiting callers continue at once,
        /// with no agent or device involved.
        /// </summary>
        public Task<int> InstallAgent()
        {
            return Task.FromResult<int>(0);
        }

        public Task<string> FindDeviceByEsn(string esn, bool silent)
        {
            return Task.FromResult<string>(null);
        }

        public Task<string> GetAccountParentEsn()
        {
            return Task.FromResult<string>(null);
        }
    }
}
