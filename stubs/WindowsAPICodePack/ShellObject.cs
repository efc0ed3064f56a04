// Stand-in for the Windows shell's property system (Microsoft.WindowsAPICodePack.Shell), which is
// not served here and has no Windows shell behind it: only the members IxmeLix calls. The host
// has no shell properties, so every property reads as having no value.
using System;
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;

namespace Microsoft.WindowsAPICodePack.Shell
{
    /// <summary>A shell item, named by its parsing name (a path such as "C:").</summary>
    public class ShellObject : IDisposable
    {
        public string ParsingName { get; }
        public ShellProperties Properties { get; }

        ShellObject(string parsingName)
        {
            ParsingName = parsingName;
            Properties = new ShellProperties();
        }

        public static ShellObject FromParsingName(string parsingName)
        {
            if (string.IsNullOrEmpty(parsingName)) throw new ArgumentException("A parsing name is needed.", nameof(parsingName));
            return new ShellObject(parsingName);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The properties of a shell item.</summary>
    public class ShellProperties
    {
        /// <summary>The property by its canonical name; on this host it has no value.</summary>
        public IShellProperty GetProperty(string canonicalName)
        {
            return new ShellProperty<int?>(canonicalName);
        }
    }
}

namespace Microsoft.WindowsAPICodePack.Shell.PropertySystem
{
    public interface IShellProperty
    {
        string CanonicalName { get; }
        object ValueAsObject { get; }
    }

    public class ShellProperty<T> : IShellProperty
    {
        public ShellProperty(string canonicalName)
        {
            CanonicalName = canonicalName;
        }

        public string CanonicalName { get; }
        public T Value { get; set; }
        public object ValueAsObject => Value;
    }
}
