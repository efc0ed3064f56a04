using System.Collections.Specialized;

namespace BrateVia.ApiEndpointClasses
{
    /// <summary>
    /// Query options of a request: the OData options and any plain query parameters.
    /// </summary>
    public class RequestConfiguration
    {
        /// <summary>
        /// The scheme, including "://".
        /// </summary>
        public string Protocol { get; set; } = "https://";

        /// <summary>
        /// When false, no OData option is written to the query.
        /// </summary>
        public bool ApplyOData { get; set; }

        public string Filter { get; set; }
        public string OrderBy { get; set; }
        public string Select { get; set; }
        public int Skip { get; set; }
        public int Top { get; set; }

        /// <summary>
        /// Plain query parameters, written after the OData options.
        /// </summary>
        public NameValueCollection Parameters { get; set; } = new NameValueCollection();

        /// <summary>
        /// Returns a copy of this configuration with Top set to the given value.
        /// </summary>
        public RequestConfiguration WithTop(int top)
        {
            RequestConfiguration copy = (RequestConfiguration)MemberwiseClone();
            copy.Parameters = new NameValueCollection(Parameters);
            copy.Top = top;
            return copy;
        }
    }
}
