/*
 * Serializes the token, configuration and custom device field types to JSON with the shared
 * DefaultSettings. Property keys come from each type's JsonProperty attributes, e.g. a token's
 * Secret is written as "secret".
 */
using BrateVia;
using BrateVia.ApiEndpointClasses;
using Newtonsoft.Json;
using System.Collections.Generic;


namespace BrateVia.Json
{
    public static class ToJsonExtensions
    {
        public static string ToJson(this BraraVelToken self)
        {
            var settings = JsonConverter.DefaultSettings;
            return JsonConvert.SerializeObject(self, settings);
        }

        public static string ToJson(this BraraVelConfiguration self)
        {
            var settings = JsonConverter.DefaultSettings;
            return JsonConvert.SerializeObject(self, settings);
        }

        /// <summary>
        /// A sequence is written as a JSON array, with one element per item.
        /// </summary>
        public static string ToJson(this IEnumerable<CdfValue> self)
        {
            var settings = JsonConverter.DefaultSettings;
            return JsonConvert.SerializeObject(self, settings);
        }

        public static string ToJson(this CustomDeviceFields self)
        {
            var settings = JsonConverter.DefaultSettings;
            return JsonConvert.SerializeObject(self, settings);
        }
    }
}
