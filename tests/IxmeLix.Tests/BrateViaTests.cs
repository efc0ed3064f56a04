using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using BrateVia;
using BrateVia.ApiEndpointClasses;
using BrateVia.Authorization;
using Xunit;

namespace IxmeLix.Tests
{
    public class BrateViaTests
    {
        [Fact]
        public void QueryBuilder_WritesODataOptionsAndCapsTop()
        {
            var configuration = new RequestConfiguration
            {
                ApplyOData = true,
                Filter = "esn eq 'X'",
                Select = "esn,id",
                OrderBy = "esn",
                Skip = 5,
                Top = 10000,
            };
            configuration.Parameters.Add("pageSize", "50");

            Assert.Equal("$filter=esn eq 'X'&$orderby=esn&$select=esn,id&$skip=5&$top=5000&pageSize=50",
                QueryBuilder.BuildQueryString(configuration));
            Assert.Equal(10000, configuration.Top);
            Assert.Equal("", QueryBuilder.BuildQueryString(new RequestConfiguration()));
        }

        static string Hex(byte[] data)
        {
            var sb = new StringBuilder();
            foreach (byte b in data) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        static byte[] Hmac(byte[] key, string data)
        {
            using (var hmac = new HMACSHA256(key)) return hmac.ComputeHash(Encoding.UTF8.GetBytes(data));
        }

        [Fact]
        public void AuthorizationHeader_SignsTheCanonicalRequest()
        {
            var header = new AuthorizationHeader
            {
                EndpointUri = new Uri("https://api.example.test:8443/v2/reporting/devices?$top=10"),
                HttpMethod = "GET",
                Service = "api",
                Region = "cadc",
            };
            var token = new BraraVelToken { Token = "tok-1", Secret = "s3cret" };
            var headers = new Dictionary<string, string>();

            string value = header.Build(ref headers, "$top=10", SignerBase.EMPTY_BODY_SHA256, token);

            string stamp = headers["x-abs-date"];
            string date = stamp.Substring(0, 8);
            string canonical = "GET\n/v2/reporting/devices\n%24top=10\n"
                + "host:api.example.test:8443\ncontent-type:application/json\nx-abs-date:" + stamp + "\n"
                + "e3b0c44298fc1c149afbf4c8996fb92427ae41e4649b934ca495991b7852b855";
            string canonicalHash;
            using (var sha = SHA256.Create()) canonicalHash = Hex(sha.ComputeHash(Encoding.UTF8.GetBytes(canonical)));
            string toSign = "ABS1-HMAC-SHA-256\n" + stamp + "\n" + date + "/cadc/api\n" + canonicalHash;
            byte[] key = Hmac(Hmac(Encoding.UTF8.GetBytes("ABS1s3cret"), date), "abs1_request");

            Assert.Equal("ABS1-HMAC-SHA-256 Credential=tok-1/" + date + "/cadc/api, SignedHeaders=host;content-type;x-abs-date, Signature="
                + Hex(Hmac(key, toSign)), value);
            Assert.True(DateTime.TryParseExact(stamp, SignerBase.DateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out _));
        }
    }
}
