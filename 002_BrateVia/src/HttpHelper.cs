/*
 * Sends an HttpWebRequest and returns its body as text. InvokeHttpRequest builds the request with
 * ConstructWebRequest and streams any body into it. It then awaits GetResponse, which throws on a
 * non-2xx status, and ReadResponseBody reads the returned response as a string. UrlEncode exposes
 * the encoder the signer applies to query strings.
 */
using BrateVia.Authorization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace BrateVia
{
    public static class HttpHelper
    {
        public static async Task<WebResponse> InvokeHttpRequest(Uri endpointUri, string httpMethod, IDictionary<string, string> headers, string requestBody)
        {
            HttpWebRequest request = ConstructWebRequest(endpointUri, httpMethod, headers);

            // A null or empty body writes nothing, so the request stream is never opened; when it
            // is opened, it is closed again before the response is requested.
            if (!string.IsNullOrEmpty(requestBody))
            {
                // The body is copied in 8192-byte chunks, so a 20,000-byte body is written as
                // 8192, 8192 and 3616 bytes.
                byte[] writeBuffer = new byte[8192];
                int bytesRead = 0;

                using (Stream inputStreamBody = request.GetRequestStream()) //the actual web request stream.
                {
                    using (MemoryStream outputStream = new MemoryStream(Encoding.UTF8.GetBytes(requestBody))) //our request body to write to the request stream
                    {
                        while ((bytesRead = outputStream.Read(writeBuffer, 0, writeBuffer.Length)) > 0)
                        {
                            inputStreamBody.Write(writeBuffer, 0, bytesRead);
                        }
                    }
                }
            }

            return await GetResponse(request);
        }

        public static HttpWebRequest ConstructWebRequest(Uri endpointUri, string httpMethod, IDictionary<string, string> headers)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(endpointUri);
            request.Method = httpMethod;

            // Host, User-Agent, Content-Length and Content-Type are restricted headers that
            // HttpWebRequest sets through properties, so only the remaining names go through
            // Headers.Add. User-Agent is matched case-sensitively and the others ignoring case. A
            // non-numeric content-length makes long.Parse throw.
            foreach (string headerName in headers.Keys)
            {
                if (headerName == "User-Agent")
                {
                    request.UserAgent = headers[headerName];
                }
                else if (headerName.Equals("host", StringComparison.OrdinalIgnoreCase))
                {
                    request.Host = headers[headerName];
                }
                else if (headerName.Equals("content-length", StringComparison.OrdinalIgnoreCase))
                {
                    request.ContentLength = long.Parse(headers[headerName]);
                }
                else if (headerName.Equals("content-type", StringComparison.OrdinalIgnoreCase))
                {
                    request.ContentType = headers[headerName];
                }
                else
                {
                    request.Headers.Add(headerName, headers[headerName]);
                }
            }
            return request;
        }

        public static async Task<WebResponse> GetResponse(HttpWebRequest request)
        {
            // GetResponseAsync itself throws WebException for 4xx and 5xx statuses; the range
            // check below rejects any other response outside 200–299 that arrives without one.
            HttpWebResponse webResponse = (HttpWebResponse)(await request.GetResponseAsync());

            if ((int)webResponse.StatusCode >= 200 && (int)webResponse.StatusCode <= 299) //Validate HTTP status code
            {
                return webResponse; //return the underlying response.

            }
            else
            {
                throw new Exception($"Response was non-2xx, which indicates the request was not successful. Response status: {webResponse.StatusCode}" + $" : {webResponse.StatusDescription}");
            }
        }

        public static string ReadResponseBody(WebResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response), "Value cannot be null");
            }

            string output = string.Empty;

            // A null stream leaves the result as an empty string. StreamReader decodes as UTF-8
            // unless a byte order mark says otherwise.
            using (Stream stream = response.GetResponseStream())
            {
                if (stream != null)
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        output = reader.ReadToEnd();
                    }
                }
            }

            return output;
        }

        public static string UrlEncode(string data)
        {
            return SignerBase.UrlEncodeApiMatched(data);
        }
    }
}
