using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BrateVia;
using BrateVia.ApiEndpointClasses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BrateViaExample
{
    /// <summary>
    /// Uses BrateVia against a service (by default the stand-in in stubs/ServerStandIn): lists the
    /// devices, reads and updates a device's custom fields, reads the SIEM events and unenrolls a
    /// device. Arguments: domain, token id, secret, region, service.
    /// </summary>
    static class Program
    {
        static async Task Main(string[] args)
        {
            string Arg(int i, string def) => args.Length > i ? args[i] : def;
            var configuration = new BraraVelConfiguration
            {
                DefaultDomain = Arg(0, "localhost:8443"),
                ApiVersion = "v2",
                Region = Arg(3, "cadc"),
                Service = Arg(4, "api"),
            };
            var api = new BraraVel(configuration, new BraraVelToken { Name = "example", Token = Arg(1, "tok-0001"), Secret = Arg(2, "stand-in-secret-0001") });

            var query = new RequestConfiguration { ApplyOData = true, Select = "deviceUid,esn,agentStatus,systemName", Top = 100 };
            JArray devices = await api.ReportingDevices.GetDevices<JArray>(query);
            Console.WriteLine("Devices:");
            foreach (var device in devices) Console.WriteLine("  {0} {1} {2} {3}", device["deviceUid"], device["esn"], device["agentStatus"], device["systemName"]);

            string uid = (string)devices.First(d => (string)d["agentStatus"] == "A")["deviceUid"];
            CustomDeviceFields fields = await api.CustomDeviceFields.GetForDevice<CustomDeviceFields>(uid, new RequestConfiguration());
            Console.WriteLine("Custom fields of {0}:", fields.esn);
            foreach (var field in fields.cdfValues) Console.WriteLine("  {0} = {1}", field.fieldName, field.fieldValue);
            if (fields.cdfValues.Count > 0)
            {
                fields.cdfValues[0].fieldValue = "Updated " + DateTime.UtcNow.ToString("u");
                Console.WriteLine("Update reply: {0}", await api.CustomDeviceFields.UpdateForDevice(uid, fields, new RequestConfiguration()));
            }

            SiemEvents events = await api.SiemEvents.GetSiemEvents<SiemEvents>(new RequestConfiguration());
            Console.WriteLine("SIEM events:");
            foreach (var e in events) Console.WriteLine("  {0:u} {1}: {2} {3}", e.eventDate, e.eventType, e.objectDisplayName, e.verb);

            var reply = await api.UnenrollEndpointV2.UnenrollDevices<JObject>(new[] { Guid.Parse(uid) });
            Console.WriteLine("Unenroll reply: {0}", JsonConvert.SerializeObject(reply));
        }
    }
}
