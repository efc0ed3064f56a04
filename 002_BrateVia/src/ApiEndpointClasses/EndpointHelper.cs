/*
 * Sends one signed API request and returns the response body as a string. The query string is
 * built from the request configuration and joined into the endpoint URI. AuthorizationHeader then
 * signs the request, and its Build call fills the shared header dictionary with the signed
 * headers. Authorization and User-Agent are added after that, and HttpHelper sends the request and
 * reads the body.
 */
using BrateVia.Authorization;
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;

namespace BrateVia.ApiEndpointClasses
{
    /// <summary>
    /// A wrapper class that consolidates code for performing requests across endpoints.
    /// </summary>
    public static class EndpointHelper
    {
        /// <summary>
        /// The URI pieces are joined with no separators added, so each part must carry its own
        /// slashes. A "?" is always appended, even when the query string is empty.
        /// </summary>
        public static async Task<string> GetResponse(RequestConfiguration configuration, string domain, BraraVelConfiguration apiConfiguration, BraraVelToken token, string apiEndpoint, string httpMethod, string body = null)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>();

            string queryString = QueryBuilder.BuildQueryString(configuration); ;

            Uri endpointUri = new Uri(configuration.Protocol + domain + apiConfiguration.ApiVersion + apiEndpoint + "?" + queryString);

            AuthorizationHeader authorizationHeader = new AuthorizationHeader()
            {
                EndpointUri = endpointUri,
                HttpMethod = httpMethod,
                Service = apiConfiguration.Service,
                Region = apiConfiguration.Region
            };

            string authorizationHeaderValue = null;

            // The body hash passed to Build must match the bytes HttpHelper sends; both use the
            // UTF-8 bytes of the same string, and a null body uses the precomputed empty-body
            // hash.
            if (body == null)
            {
                authorizationHeaderValue = authorizationHeader.Build(ref headers, queryString, SignerBase.EMPTY_BODY_SHA256, token);
            }
            else
            {
                string rawBodyHash = SignerBase.SHA256Hash(Encoding.UTF8.GetBytes(body));

                authorizationHeaderValue = authorizationHeader.Build(ref headers, queryString, rawBodyHash, token);
            }

            // These are added after Build, so neither Authorization nor User-Agent is among the
            // signed headers.
            headers.Add("Authorization", authorizationHeaderValue);

            string userAgent = GetUserAgent();
            headers.Add("User-Agent", userAgent);

            var response = await HttpHelper.InvokeHttpRequest(
                endpointUri: endpointUri,
                httpMethod: authorizationHeader.HttpMethod,
                headers: headers,
                requestBody: body);

            return HttpHelper.ReadResponseBody(response);
        }

        /// <summary>
        /// The result has the form "TorleDex/&lt;version of the assembly holding this code&gt;
        /// (&lt;framework description&gt;, &lt;trimmed OS description&gt;)".
        /// </summary>
        public static string GetUserAgent()
        {
            StringBuilder userAgent = new StringBuilder();
            userAgent.Append(string.Format("TorleDex/{0}", Assembly.GetExecutingAssembly().GetName().Version));
            userAgent.Append(" (" + RuntimeInformation.FrameworkDescription + ", " + RuntimeInformation.OSDescription.Trim() + ")");
            return userAgent.ToString();
        }
    }
}
