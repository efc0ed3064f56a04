/*
 * Wraps native calls that read a device serial, query or start an agent call and fetch an identity
 * inventory, and derives a persistence status from that inventory. GetInventory clears the shared
 * dictionary and resets SignalInventory, then fills the dictionary on a background task from the
 * setting lines of the XML returned by the native identity call, setting the signal when done or
 * on error. InventoryDict waits up to ten seconds on that signal, so every getter that reads it
 * blocks while a load is running. GetPers1Status picks a vendor-specific reader from the
 * ComputerMake value and the gateway strings, and each reader turns raw inventory or native values
 * into a PersStatus. Agent calls are serialized on agentLock and the identity call on lockObj.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using QuasaliaUtil;

namespace WelveTor {

  public static class AgentApi {

    #region definitions 

    /// <summary>
    /// Serializes GetESN, IsAgentCalling and StartAgentCall so only one of these native calls runs
    /// at a time.
    /// </summary>
    private static readonly object agentLock = new object();
    
    /// <summary>
    /// The wrappers cast the native int straight to this type, so a value without a name here
    /// passes through unchanged.
    /// </summary>
    public enum StatusCode : int {
      Idle = 0,  // agent state is idle
      InCall = 1,   // agent state is in call
      NoAdminRights = -1,  // process has no admin right. 
      NotRunning = -2,  // agent is not running. 
      ConnectionFailed = -3,
      CannotGetStatus = -4,
      CallAborted = -97, // call is aborted on user cancel. 
      NetworkOffline = -98, // no network connectivity 
      CallStartTimeout = -99, // agent fail to start call within time limit
      CallTimeout = -100  // call timeout. 
    };

    /// <summary>
    /// GetEsn treats a return of 0 as success and decodes the filled buffer as UTF-16.
    /// </summary>
    [DllImport("QuasaliaPaaSTest.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetESN")]
    extern static int GetESN([Out] byte[] Esn, uint EsnSize);

    [DllImport("QuasaliaPaaSTest.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "IsAgentCalling")]
      extern static int IsAgentCalling();

    [DllImport("QuasaliaPaaSTest.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "StartAgentCall")]
    extern static int StartAgentCall();

    #endregion

    #region inventory constants and getters

    /// <summary>
    /// The value chooses which reader GetPers1Status calls; SPEC_UNKNOWN and SPEC_NONE fall to its
    /// default and yield CTSTATUS_UNSUPPORT.
    /// </summary>
    public enum PersSpec
    {
      SPEC_NONE = 0,
      SPEC_GENERIC,
      SPEC_NOSMI,
      SPEC_DELL,
      SPEC_HP,
      SPEC_LENOVO,
      SPEC_TOSHIBA,
      SPEC_UNKNOWN
    };

    /// <summary>
    /// GetPers1Supported treats only INVALID and UNSUPPORT as unsupported, so DEACTIVATED and
    /// DISABLED still count as supported.
    /// </summary>
    public enum PersStatus
    {
      CTSTATUS_NONE,
      CTSTATUS_UNSUPPORT,            // unsupported VendorID/DeviceID.
      CTSTATUS_INVALID,              // invalid or unrecogonized response.
      CTSTATUS_DEACTIVATED,          // interface is supported, but CT not activated
      CTSTATUS_DISABLED,             // CT service is present, but not enabled on the device.
      CTSTATUS_ACTIVATED,            // interface is supported, CT is activated, but persistence could not be verified
      CTSTATUS_ENABLED               // CT is activated and persistence is verified
    };

    /// <summary>
    /// Backing store filled by the GetInventory task; the status readers go through InventoryDict
    /// so they wait for the load.
    /// </summary>
    private static Dictionary<string, string> InvDict = new Dictionary<string, string>();

    public static Dictionary<string, string> InventoryDict
    {
      get
      {
        // After a timeout the dictionary is returned as it stands, which may be empty or partly
        // filled.
        if (!SignalInventory.IsSet) SignalInventory.Wait(new TimeSpan(0, 0, 10));
        return InvDict;
      }
    }

    /// <summary>
    /// Example: a make with no matching prefix and no gateway strings gives CTSTATUS_UNSUPPORT, and
    /// an empty inventory gives CTSTATUS_INVALID; both return false.
    /// </summary>
    public static bool GetPers1Supported()
    {
      PersStatus pers1Status = GetPers1Status();
      
      if ((pers1Status == PersStatus.CTSTATUS_INVALID) ||
      (pers1Status == PersStatus.CTSTATUS_UNSUPPORT)) return false;
      
      return true;
    }

    /// <summary>
    /// Both keys are required, and an interface status other than the exact string 00000000 means
    /// unsupported. The CT value is parsed as hex and each state has a plain and a 0x10-flagged
    /// form, e.g. 5 and 0x15 both give CTSTATUS_ENABLED.
    /// </summary>
    private static PersStatus GetDellCTStatus()
    {
      PersStatus status = PersStatus.CTSTATUS_INVALID;
      if (!InventoryDict.ContainsKey("DELLInterfaceStatus") ||
        !InventoryDict.ContainsKey("DELLCTStatus")) return status;

      if (InventoryDict["DELLInterfaceStatus"] != "00000000") return PersStatus.CTSTATUS_UNSUPPORT;

      uint ctStatus = Misc.ParseHex(InventoryDict["DELLCTStatus"]);
      if (ctStatus == 0 ||
          ctStatus == 0x10) // with lojack flag
        status = PersStatus.CTSTATUS_DEACTIVATED;
      else if (ctStatus == 1 ||
              ctStatus == 0x11) // with lojack flag
        status = PersStatus.CTSTATUS_ACTIVATED;
      else if (ctStatus == 5 ||
               ctStatus == 0x15) // with lojack flag
        status = PersStatus.CTSTATUS_ENABLED;
      else status = PersStatus.CTSTATUS_INVALID;

      return status;
    }

    /// <summary>
    /// Parses the value as hex and accepts exactly three values; any other value, or a missing key,
    /// gives CTSTATUS_INVALID.
    /// </summary>
    private static PersStatus GetLenovoCTStatus()
    {
      if (!InventoryDict.ContainsKey("IBMComputraceStatus")) return PersStatus.CTSTATUS_INVALID;

      uint ctStatus = Misc.ParseHex(InventoryDict["IBMComputraceStatus"]);
      switch (ctStatus)
      {
        case (uint)0x00000000: return PersStatus.CTSTATUS_DISABLED;
        case (uint)0x40000000: return PersStatus.CTSTATUS_ENABLED;
        case 0xFFFFFFFF: return PersStatus.CTSTATUS_UNSUPPORT;
        default: return PersStatus.CTSTATUS_INVALID;
      }
    }

    /// <summary>
    /// Same mapping as GetLenovoCTStatus, read from TOSHIBAComputraceStatus instead.
    /// </summary>
    private static PersStatus GetToshibaCTStatus()
    {
      if (!InventoryDict.ContainsKey("TOSHIBAComputraceStatus")) return PersStatus.CTSTATUS_INVALID;

      uint ctStatus = Misc.ParseHex(InventoryDict["TOSHIBAComputraceStatus"]);
      switch (ctStatus)
      {
        case (uint)0x00000000: return PersStatus.CTSTATUS_DISABLED;
        case (uint)0x40000000: return PersStatus.CTSTATUS_ENABLED;
        case 0xFFFFFFFF: return PersStatus.CTSTATUS_UNSUPPORT;
        default: return PersStatus.CTSTATUS_INVALID;
      }
    }

    /// <summary>
    /// Only the combined length is checked, never the contents: lengths 13, 13 and 13 give 39 + 3 =
    /// 42 and CTSTATUS_ENABLED, while 13, 13 and 12 give INVALID.
    /// </summary>
    private static PersStatus GetGenericCTStatus()
    {
      if (!InventoryDict.ContainsKey("GatewayString0") ||
          !InventoryDict.ContainsKey("GatewayString1") ||
          !InventoryDict.ContainsKey("GatewayString2"))
        return PersStatus.CTSTATUS_INVALID;

      string s1 = InventoryDict["GatewayString0"];
      string s2 = InventoryDict["GatewayString1"];
      string s3 = InventoryDict["GatewayString2"];

      if (s1.Length + s2.Length + s3.Length + 3 != 42)  //42 is custom key length
        return PersStatus.CTSTATUS_INVALID;

      return PersStatus.CTSTATUS_ENABLED;
    }

    [DllImport("CmpTrWmi.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int GetPcTheftRecoveryStatus(out int Status, out int ReturnCode);

    /// <summary>
    /// A nonzero native return or a ReturnCode other than 0 or 3 gives CTSTATUS_INVALID and
    /// ReturnCode 3 gives CTSTATUS_UNSUPPORT; otherwise bit 0 of Status alone decides, e.g. Status
    /// 3 gives ACTIVATED and 2 gives DEACTIVATED. This reader queries the native library, not the
    /// inventory.
    /// </summary>
    private static PersStatus GetHPCTStatus()
    {
      int status = 0, returnCode = 0;
      if (GetPcTheftRecoveryStatus(out status, out returnCode) != 0) return PersStatus.CTSTATUS_INVALID;

      if (returnCode == 3) return PersStatus.CTSTATUS_UNSUPPORT;
      else if (returnCode != 0) return PersStatus.CTSTATUS_INVALID;

      if ((status & 0x1) == 0x1) return PersStatus.CTSTATUS_ACTIVATED;

      return PersStatus.CTSTATUS_DEACTIVATED;
    }

    /// <summary>
    /// The make is a case-insensitive prefix test tried in order and wins over the gateway strings;
    /// only when no prefix matches does the same length-42 test as GetGenericCTStatus select
    /// SPEC_GENERIC.
    /// </summary>
    private static PersSpec GetPersSpec()
    {
      //we can detect based on computer make - if it says dell or hewlett-packard etc.
      if (!InventoryDict.ContainsKey("ComputerMake")) return PersSpec.SPEC_UNKNOWN;

      string make = InventoryDict["ComputerMake"];
      if (make.ToLower().StartsWith("dell")) return PersSpec.SPEC_DELL;
      else if (make.ToLower().StartsWith("hewlett")) return PersSpec.SPEC_HP; //server names
      else if (make.ToLower().StartsWith("hp")) return PersSpec.SPEC_HP; //laptops
      else if (make.ToLower().StartsWith("ibm")) return PersSpec.SPEC_LENOVO;
      else if (make.ToLower().StartsWith("lenovo")) return PersSpec.SPEC_LENOVO;
      else if (make.ToLower().StartsWith("toshiba")) return PersSpec.SPEC_TOSHIBA;

      if (InventoryDict.ContainsKey("GatewayString0") &&
          InventoryDict.ContainsKey("GatewayString1") &&
          InventoryDict.ContainsKey("GatewayString2"))
      {
        string s1 = InventoryDict["GatewayString0"];
        string s2 = InventoryDict["GatewayString1"];
        string s3 = InventoryDict["GatewayString2"];
        if (s1.Length + s2.Length + s3.Length + 3 == 42)
          return PersSpec.SPEC_GENERIC;
      }

      return PersSpec.SPEC_UNKNOWN;
    }

    /// <summary>
    /// An empty inventory returns CTSTATUS_INVALID before any vendor reader runs, including the one
    /// that does not read the inventory.
    /// </summary>
    public static PersStatus GetPers1Status()
    {
      PersStatus status = PersStatus.CTSTATUS_INVALID;
      if (InventoryDict == null || InventoryDict.Count == 0) return status;

      switch (GetPersSpec())
      {
        case PersSpec.SPEC_DELL: status = GetDellCTStatus(); break;
        case PersSpec.SPEC_LENOVO: status = GetLenovoCTStatus(); break;
        case PersSpec.SPEC_TOSHIBA: status = GetToshibaCTStatus(); break;
        case PersSpec.SPEC_GENERIC: status = GetGenericCTStatus(); break;
        case PersSpec.SPEC_HP: status = GetHPCTStatus(); break;
        case PersSpec.SPEC_NOSMI: status = GetGenericCTStatus(); break;
        default: status = PersStatus.CTSTATUS_UNSUPPORT; break;
      }

      return status;
    }

    #endregion

    #region wrapper functions

    /// <summary>
    /// Returns at once; the callback runs on a thread-pool thread with the decoded string, or null
    /// when the native call returns nonzero or throws. The 256-byte buffer is decoded as UTF-16 and
    /// cut at the first NUL, so at most 128 characters come back.
    /// </summary>
    public static void GetEsn(Action<string> getEsnCallback)
    {
      Task.Run(() =>
      {
        int retVal = 0;
        LastException = null;
        try
        {
          byte[] ba = new byte[256];
          lock (agentLock)
          {
            retVal = GetESN(ba, 256);
          }
          if (retVal == 0)
          {
            getEsnCallback(Encoding.Unicode.GetString(ba).Split(new char[] { '\0' })[0]);
          }
          else getEsnCallback(null);
        }
        catch (Exception ex)
        {
          getEsnCallback(null);
          // Set after the callback returns, so the callback cannot read this exception from
          // LastException.
          LastException = ex;
        }
      }
      );
    }

    /// <summary>
    /// Cleared at the start of every wrapper call but set only by GetEsn and GetInventory; the
    /// agent-call wrappers swallow exceptions without recording them.
    /// </summary>
    public static Exception LastException = null;
    private static string InventoryXml;
    /// <summary>
    /// Starts set so InventoryDict does not block before the first GetInventory; GetInventory
    /// resets it and its task sets it on both success and error.
    /// </summary>
    public static ManualResetEventSlim SignalInventory = new ManualResetEventSlim(true);

    /// <summary>
    /// GetInventory uses the count written to BytesWritten as a character length.
    /// </summary>
    [DllImport("identprv.dll", SetLastError = true)]
    private static extern bool GetIdentity([Out][MarshalAs(UnmanagedType.LPArray)] char[] Buffer, int BufferSize, out int BytesWritten);

    private static readonly object lockObj = new object();

    /// <summary>
    /// Clearing and resetting happen on the caller's thread before the task starts, so any reader
    /// arriving afterwards waits for the new data; with waitForCompletion false the dictionary
    /// fills in the background.
    /// </summary>
    public static void GetInventory(bool waitForCompletion = true)
    {
      InvDict.Clear();
      SignalInventory.Reset();
      Task.Run(() =>
      {
        bool retVal = false;
        LastException = null;
        try
        {
          char[] buffer = new char[8192];
          int size = 0;
          lock (lockObj)
          {
            retVal = GetIdentity(buffer, buffer.Length, out size);
          }
          if (retVal == true)
          {
            InventoryXml = new string(buffer, 0, size);
            using (StringReader sr = new StringReader(InventoryXml))
            {
              string line;
              while ((line = sr.ReadLine()) != null)
              {
                line = line.Trim();
                if (line.StartsWith("<CT:setting "))
                {
                  // Example: <CT:setting name="Key" value="Val"/> becomes name="Key"
                  // value="Val"/>, where valEq is 11.
                  line = line.Substring(12);

                  int valEq = line.IndexOf("value=\"");

                  // Starts after name=" (6 characters) and takes valEq minus 8 characters, which
                  // drops the closing quote and space: 11 - 8 = 3 gives Key.
                  string key = line.Substring("name=\"".Length, valEq - ("value=\"").Length - 1);
                  string value = line.Substring(valEq + ("value=\"").Length);
                  // Drops the last three characters, so value from 18 is Val"/> and becomes Val;
                  // this expects no space before />.
                  value = value.Substring(0, value.Length - 3);

                  // Add throws on a duplicate key; the catch then sets the signal, so the
                  // dictionary keeps the settings read before that line.
                  InvDict.Add(key, value);
                }
              }
            }
          }
          // Also reached when GetIdentity returns false, which leaves the dictionary empty.
          SignalInventory.Set();
        }
        catch (Exception ex)
        {
          SignalInventory.Set();
          LastException = ex;
        }
      });
      // Waits at most ten seconds; the task keeps running after a timeout.
      if (waitForCompletion) SignalInventory.Wait(new TimeSpan(0, 0, 10));
    }

    public static StatusCode IsAgentInCall()
    {
      StatusCode ret = StatusCode.Idle;
      LastException = null;
      lock (agentLock)
      {
        try
        {
          // If the native call throws, the exception is swallowed and Idle is returned.
          ret = (StatusCode)IsAgentCalling();
        }
        catch { }
      }
      return ret;
    }

    /// <summary>
    /// Uses the same lock as IsAgentInCall, so a start and a status query never run the native code
    /// at once; a thrown exception also yields Idle.
    /// </summary>
    public static StatusCode AgentStartCall()
    {
      StatusCode ret = StatusCode.Idle;
      LastException = null;
      lock (agentLock)
      {
        try
        {
          ret = (StatusCode)StartAgentCall();
        }
        catch { }
      }
      return ret;
    }

    #endregion
  }
}
