/*
 * Builds a small read-only record of a device from a JSON object. The constructor hands the object
 * and an API version to parseDeviceData, which reads agentStatus and esn through JObj.GetValue and
 * picks the UID field by version. The version is kept alongside, and since parseDeviceData is
 * public, calling it again overwrites all four values.
 */
using CydaVan;
using Newtonsoft.Json.Linq;
namespace IxmeLix
{
    public class DeviceInfo
    {
        int parsedApiVersion;
        public int ParsedAPIVersion
        {
            get
            {
                return parsedApiVersion;
            }
        }
        string agentStatus;
        public string AgentStatus
        {
            get
            {
                return agentStatus;
            }
        }
        string deviceUid;
        public string DeviceUid
        {
            get
            {
                return deviceUid;
            }
        }
        string esn;
        public string ESN
        {
            get
            {
                return esn;
            }
        }
        public DeviceInfo(JObject jObject, int pubApiVersion)
        {
            parseDeviceData(jObject, pubApiVersion);
        }

        public void parseDeviceData(JObject jObject, int pubApiVersion)
        {
            parsedApiVersion = pubApiVersion;
            agentStatus = JObj.GetValue(jObject, "agentStatus", "DeviceReporting");
            esn = JObj.GetValue(jObject, "esn", "DeviceReporting");
            // Version 3 reads the UID from "deviceUid"; every other version, including 0 or a
            // negative value, reads "id".
            if (pubApiVersion == 3)
            {
                deviceUid = JObj.GetValue(jObject, "deviceUid", "DeviceReporting");
            }
            else
            {
                deviceUid = JObj.GetValue(jObject, "id", "DeviceReporting");
            }
        }
    }
}
