using System;
using System.IO;
using DrasaNia;

namespace IxmeLix.Tests
{
    /// <summary>
    /// Emulated variables in a folder of the test's own; the settings are put back after.
    /// </summary>
    public abstract class EmulatedFolder : IDisposable
    {
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "IxmeLixEmu" + Guid.NewGuid().ToString("N"));
        readonly bool wasEmulated = VarEmu.VariablesEmulated;
        readonly string oldDir = VarEmu.VarEmuDir;

        protected EmulatedFolder()
        {
            Directory.CreateDirectory(dir);
            VarEmu.VariablesEmulated = true;
            VarEmu.VarEmuDir = dir;
        }

        public virtual void Dispose()
        {
            VarEmu.RemoveVarEmuDir(dir);
            VarEmu.VarEmuDir = oldDir;
            VarEmu.VariablesEmulated = wasEmulated;
            Directory.Delete(dir, true);
        }
    }
}
