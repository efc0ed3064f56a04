using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace BrateVia.Json
{
    /// <summary>
    /// Centralizes default converter settings to be used for all serialization and deserialization occuring within this library.
    /// </summary>
    /// <remarks>
    /// Use this class directly if the same default settings are all that is relevant.
    /// </remarks>
    public static class JsonConverter
    {
        /// <summary>
        /// Represents the default settings that will be used during all JSON serialization and deserialization within this library.
        /// </summary>
        public static readonly JsonSerializerSettings DefaultSettings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore, //Read and write without metadata.
            DateParseHandling = DateParseHandling.None, //Do not parse date strings, they are kept as strings.
        };
    }
}
