using Newtonsoft.Json;

namespace BrateVia
{
    /// <summary>
    /// Represents an API token bearer that contains API secrets
    /// </summary>
    /// <remarks>
    /// This class also used for deserialization from the QUASALIA files.
    /// </remarks>
    public class BraraVelToken
    {
        #region Token Properties
        /// <summary>
        /// SecretKey that represents a single side of an API key set.
        /// </summary>
        [JsonProperty("secret")]
        public string Secret { get; set; }

        /// <summary>
        /// String that represents the name of the Token.
        /// </summary>
        [JsonProperty("name")] //!important: this property must be serialized using the 'name' key (case-sensitive), any 'soft' references to the token name must be modified to match this [JsonProperty] attribute.
        public string Name { get; set; }

        /// <summary>
        /// AccessKey that represents one side of the API key.
        /// </summary>
        [JsonProperty("token")]
        public string Token { get; set; }
        #endregion
    }
}
