/*
 * Deserializes JSON text or a JSON file into T using the library's shared DefaultSettings,
 * ignoring unknown JSON members unless the caller asks otherwise.
 */
using BrateVia;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.IO;

namespace BrateVia.Json
{
    public static class JsonSerializeHelper
    {
        /// <summary>
        /// The self argument only lets T be inferred and is never read, so new
        /// BraraVelToken().FromFile(path) returns a new object and leaves the receiver untouched.
        /// </summary>
        public static T FromJson<T>(this T self, string content, MissingMemberHandling missingMemberHandling = MissingMemberHandling.Ignore)
        {
            JsonSerializerSettings settings = JsonConverter.DefaultSettings;
            settings.MissingMemberHandling = missingMemberHandling;

            try
            {
                return JsonConvert.DeserializeObject<T>(content, settings);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        public static T FromFile<T>(this T self, string filepath, MissingMemberHandling missingMemberHandling = MissingMemberHandling.Ignore)
        {
            // A missing file throws FileNotFoundException before anything is read.
            if (!File.Exists(filepath))
            {
                throw new FileNotFoundException("File was not found at specified path: " + filepath);
            }

            using (StreamReader re = new StreamReader(filepath))
            {
                string content = re.ReadToEnd();
                return FromJson(self, content, missingMemberHandling);
            }
        }
    }
}
