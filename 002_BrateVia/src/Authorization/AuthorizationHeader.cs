/*
 * Computes an HMAC-SHA-256 Authorization header value for one request whose EndpointUri,
 * HttpMethod, Region and Service are set beforehand. Build adds host, content-type and x-abs-date
 * to the caller's header dictionary, then canonicalizes those headers and the sorted query. It
 * hashes the canonical request together with the body hash into a string to sign, and signs that
 * with a key chained from the token secret and the scope date. The returned value names the token,
 * scope, signed headers and hex signature.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BrateVia.Authorization
{
    /// <summary>
    /// Represents an object that contains an Absolute ready Authorization header value
    /// </summary>
    public class AuthorizationHeader : SignerBase
    {
        /// <summary>
        /// Generates a SHA256-HMAC Signed Header given query paramters, a body hash, and an QUASALIA token.
        /// </summary>
        /// <param name="headers"></param>
        /// <param name="queryParameters"></param>
        /// <param name="bodyHash"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public string Build(ref Dictionary<string, string> headers, string queryParameters, string bodyHash, BraraVelToken token)
        {
            // A single timestamp feeds x-abs-date, the string to sign and the scope date, so all
            // three agree.
            DateTime requestDateTime = DateTime.UtcNow;

            #region Convert the UTC time to the API compatible format.
            string dateTimeStamp = requestDateTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            #endregion
            #region Add the host headers to the headers collection.
            string hostHeader = EndpointUri.Host;
            // The port is appended only when it is not the default, e.g. https on 443 gives "host"
            // and on 8443 gives "host:8443".
            if (!EndpointUri.IsDefaultPort)
            {
                hostHeader += ":" + EndpointUri.Port;
            }
            // Dictionary.Add throws if host, content-type or x-abs-date is already present, so the
            // dictionary passed in must not contain them.
            headers.Add("host", hostHeader);
            headers.Add("content-type", "application/json");
            #endregion
            headers.Add("x-abs-date", dateTimeStamp);

            // These are taken after x-abs-date is added, so the signed set is exactly the headers
            // present now; anything added later is unsigned.
            string canonicalizedHeaderNames = CanonicalizeHeaderNames(headers);
            string canonicalizedHeaders = CanonicalizeHeaders(headers);

            #region Reconstruct the given query parameters
            queryParameters = UrlEncodeApiMatched(queryParameters);

            string canonicalizedQueryParameters = string.Empty;
            if (!string.IsNullOrEmpty(queryParameters))
            {
                // ToDictionary throws on a repeated name such as "a=1&a=2", and a parameter
                // without "=" gets an empty value.
                var queryParamDictionary = queryParameters.Split('&')
                        .Select(p => p.Split('='))
                        .ToDictionary(nameval => nameval[0],
                                      nameval => (nameval.Length > 1 ? nameval[1] : ""));

                var sb = new StringBuilder();
                List<string> keyList = new List<string>(queryParamDictionary.Keys);
                // Ordinal order compares character codes, so "$" sorts before letters and
                // uppercase before lowercase: "$top", "alpha", "$filter", "Zeta" become "$filter",
                // "$top", "Zeta", "alpha".
                keyList.Sort(StringComparer.Ordinal);
                foreach (var k in keyList)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("&");
                    }
                    sb.AppendFormat("{0}={1}", k, queryParamDictionary[k]);
                }
                canonicalizedQueryParameters = sb.ToString();
            }
            #endregion

            string canonicalRequest = CanonicalizeRequest(
                EndpointUri, HttpMethod,
                canonicalizedQueryParameters,
                canonicalizedHeaders,
                bodyHash);


            System.Console.WriteLine("\nCanonicalRequest:\n{0}", canonicalRequest);

            var canonicalRequestHash = SHA256Hash(Encoding.UTF8.GetBytes(canonicalRequest));

            var dateStamp = requestDateTime.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
            var scopeDate = requestDateTime.ToString(DateFormat);
            var scope = string.Format(
                            "{0}/{1}/{2}", scopeDate, Region, Service);

            StringBuilder stringToSignBuilder = new StringBuilder();

            stringToSignBuilder.AppendFormat("ABS1-HMAC-SHA-256\n{0}\n{1}\n", dateStamp, scope);
            stringToSignBuilder.Append(canonicalRequestHash);

            var stringToSign = stringToSignBuilder.ToString();
            System.Console.WriteLine("\nStringToSign:\n{0}", stringToSignBuilder);

            // The signing key is chained. SCHEME plus the secret keys an HMAC of the scope date,
            // that result keys an HMAC of "abs1_request", and that result keys the HMAC of the
            // string to sign.
            byte[] keyBytes = Encoding.UTF8.GetBytes(SCHEME + token.Secret);
            byte[] dateKeyBytes = HMACSHA256Hash(scopeDate, keyBytes);
            byte[] keyedHash = HMACSHA256Hash("abs1_request", dateKeyBytes);

            var signature = ToHexString(HMACSHA256Hash(stringToSign, keyedHash), true);

            System.Console.WriteLine("\nSignature:\n{0}", signature);

            StringBuilder authorizationStringBuilder = new StringBuilder();
            // Credential carries the access token and the same date, region and service as the
            // signed scope; the secret appears only inside the derived key.
            authorizationStringBuilder.AppendFormat("{0}-{1} ", SCHEME, "HMAC-SHA-256");
            authorizationStringBuilder.AppendFormat("Credential={0}/{1}/{2}/{3}, ", token.Token, scopeDate, Region, Service);
            authorizationStringBuilder.AppendFormat("SignedHeaders={0}, ", canonicalizedHeaderNames);
            authorizationStringBuilder.AppendFormat("Signature={0}", signature);

            var authorization = authorizationStringBuilder.ToString();

            System.Console.WriteLine("\nAuthorization:\n{0}", authorization);

            return authorization;
        }
    }
}
