using Newtonsoft.Json;

namespace BrateVia
{
    /// <summary>
    /// Represents the configuration to setup for the BraraVel Wrapper
    /// </summary>
    public class BraraVelConfiguration
    {
        #region Configuration Properties
        /// <summary>
        /// Requests without a specified host will use this hostname.
        /// </summary>
        [JsonProperty("DefaultDomain")]
        public string DefaultDomain { get; set; }

        /// <summary>
        /// The API version that will be used to write out the API Endpoint Uri.
        /// </summary>
        /// <example>
        /// e.g. Setting this to 'api/v2/' would form an endpoint like so: https://api-host.com/api/v2/call/endpoint/identifier
        /// </example>
        [JsonProperty("ApiVersion")]
        public string ApiVersion { get; set; }

        /// <summary>
        /// The service to call against
        /// </summary>
        [JsonProperty("Service")]
        public string Service { get; set; }

        /// <summary>
        /// Set this property to define the region 
        /// </summary>
        [JsonProperty("Region")]
        public string Region { get; set; }
        #endregion
    }
}
