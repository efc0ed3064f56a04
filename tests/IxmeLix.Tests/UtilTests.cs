using System;
using System.IO;
using System.Text;
using CydaVan;
using Microsoft.Win32;
using QuasaliaUtil;
using Xunit;

// The tests share the registry and the settings file, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxmeLix.Tests
{
    [Collection("Log")]
    public class UtilTests
    {
        [Fact]
        public void Log_StartsLinesWithStampAndIndentAndWritesTheFile()
        {
            string path = Path.GetTempFileName();
            try
            {
                Log.FilePath = "";
                Log.Add("\r\n"); // ends the line earlier tests left open
                Log.FilePath = path;
                Log.LogTimeUtc = true;
                Log.Indent = 0;
                Log.New("first {0}", 1);
                Log.Add(" more {braces}");
                Log.Indent = 2;
                Log.New("second\r\n");
                Log.Indent = 0;
                Log.New("third");
                Log.FilePath = "";

                string[] lines = File.ReadAllText(path).Split(new[] { "\r\n" }, StringSplitOptions.None);
                Assert.Equal(3, lines.Length);
                Assert.Matches(@"^\d\d:\d\d:\d\d\.\d{3} first 1 more \{braces\}$", lines[0]);
                Assert.Matches(@"^\d\d:\d\d:\d\d\.\d{3}     second$", lines[1]);
                Assert.Matches(@"^\d\d:\d\d:\d\d\.\d{3} third$", lines[2]);
            }
            finally
            {
                Log.FilePath = "";
                File.Delete(path);
            }
        }

        [Fact]
        public void RegKey_RoundTripsBoolIntAndStringArray()
        {
            RegKey.SaveAppSetting("TestBool", true);
            RegKey.SaveAppSetting("TestInt", 42);
            RegKey.SaveAppSetting("TestLines", new[] { "a", "b" });

            Assert.Equal(true, RegKey.LoadAppSetting("TestBool", false));
            Assert.Equal(42, RegKey.LoadAppSetting("TestInt", 0));
            Assert.Equal(new[] { "a", "b" }, (string[])RegKey.LoadAppSetting("TestLines", new string[0]));
            Assert.Equal(7, RegKey.LoadAppSetting("TestMissing", 7));
        }

        [Fact]
        public void Misc_ParseInt_TakesHexAndDecimalAndFlagsFailure()
        {
            Assert.Equal(26u, Misc.ParseInt("0x1a"));
            Assert.Equal(26u, Misc.ParseInt("26"));
            Assert.Equal(uint.MaxValue, Misc.ParseInt("1a"));
            Assert.False(Misc.ParseInt("zz", out _));
        }

        [Fact]
        public void IniFile_NullValueDeletesKeyAndNullKeyDeletesSection()
        {
            var ini = new IniFile();
            ini.SetValue("TestSection", "a", "1");
            ini.SetValue("TestSection", "b", "2");
            ini.SetValue("TestSection", "a", null);

            Assert.Equal("", ini.GetValue("TestSection", "a"));
            Assert.Equal(new[] { "b=2" }, ini.GetKeys("TestSection"));

            ini.SetValue("TestSection", null, null);
            Assert.Empty(ini.GetKeys("TestSection"));
            Assert.Equal("", ini.GetValue("TestSection", "b"));
        }

        [Fact]
        public void Crc32_OfCheckString()
        {
            Assert.Equal(0xCBF43926u, CRC32.ComputeHash(Encoding.ASCII.GetBytes("123456789")));
        }
    }
}
