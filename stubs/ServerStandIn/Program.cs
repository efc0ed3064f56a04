// Stand-in for the management web service that IxmeLix's Web Console, its Unenroll test and the
// BrateVia library talk to. It is not the service: it does the service's work for the requests
// they make, from its own data file (data.json: accounts, tokens, devices, SIEM events):
//   v3:  POST /jws/validate, a compact JWS signed HS256 (token secret) or ES256 (registered key)
//   v2:  requests signed with the ABS1-HMAC-SHA-256 Authorization header
//   GET /              the page the connection check fetches (plain http)
//   GET|POST /api/tokens  token registration: upload a public key, get a token id back
// Started by run.sh, which makes its certificate, the hosts entries and Mono's trust.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

string dataPath = Environment.GetEnvironmentVariable("STANDIN_DATA") ?? Path.Combine(AppContext.BaseDirectory, "data.json");
var data = JsonNode.Parse(File.ReadAllText(dataPath))!.AsObject();
var sync = new object();
int httpsPort = int.Parse(Environment.GetEnvironmentVariable("STANDIN_HTTPS_PORT") ?? "8443");
int httpPort = int.Parse(Environment.GetEnvironmentVariable("STANDIN_HTTP_PORT") ?? "80");
string certDir = Environment.GetEnvironmentVariable("STANDIN_CERT_DIR") ?? AppContext.BaseDirectory;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(k =>
{
    var cert = X509Certificate2.CreateFromPemFile(Path.Combine(certDir, "standin.crt"), Path.Combine(certDir, "standin.key"));
    cert = X509CertificateLoader.LoadPkcs12(cert.Export(X509ContentType.Pfx), null);
    k.Listen(IPAddress.Loopback, httpsPort, l => l.UseHttps(cert));
    k.Listen(IPAddress.Loopback, httpPort);
});
var app = builder.Build();

JsonArray Devices() => data["devices"]!.AsArray();

void Save()
{
    File.WriteAllText(dataPath, data.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
}

JsonObject FindToken(string id) =>
    data["tokens"]!.AsArray().Select(t => t!.AsObject()).FirstOrDefault(t => (string)t["tokenId"] == id || (string)t["tokenIdV3"] == id);

static byte[] B64UrlDecode(string s)
{
    s = s.Replace('-', '+').Replace('_', '/');
    return Convert.FromBase64String(s + new string('=', (4 - s.Length % 4) % 4));
}

static string B64UrlEncode(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');

static string Hex(byte[] b) => Convert.ToHexString(b).ToLowerInvariant();

// The characters BrateVia's signer encodes in a query, and nothing else.
static string UrlEncodeApiMatched(string v) => v.Replace("$", "%24").Replace(" ", "%20").Replace("'", "%27").Replace("(", "%28")
    .Replace(")", "%29").Replace(",", "%2C").Replace("/", "%2F").Replace(":", "%3A");

static List<KeyValuePair<string, string>> ParseQuery(string query)
{
    var list = new List<KeyValuePair<string, string>>();
    foreach (string pair in (query ?? "").TrimStart('?').Split('&', StringSplitOptions.RemoveEmptyEntries))
    {
        string[] nv = pair.Split('=');
        list.Add(new(Uri.UnescapeDataString(nv[0]), nv.Length > 1 ? Uri.UnescapeDataString(nv[1].Replace('+', ' ')) : ""));
    }
    return list;
}

// The account's devices that a reporting query asks for: $filter esn eq '…', $select, $top, and
// pages of pageSize starting at nextPage.
(JsonArray page, JsonObject pagination) QueryDevices(string accountUid, string query)
{
    var q = ParseQuery(query).GroupBy(p => p.Key.TrimStart('$')).ToDictionary(g => g.Key, g => g.Last().Value);
    IEnumerable<JsonObject> devices = Devices().Select(d => d!.AsObject()).Where(d => (string)d["accountUid"] == accountUid);
    if (q.TryGetValue("filter", out string filter))
    {
        var m = Regex.Match(filter, @"^\s*(\w+)\s+eq\s+'([^']*)'\s*$");
        if (!m.Success) throw new ArgumentException("Unsupported $filter: " + filter);
        devices = devices.Where(d => d[m.Groups[1].Value]?.ToString() == m.Groups[2].Value);
    }
    var all = devices.ToList();
    int start = q.TryGetValue("nextPage", out string next) ? int.Parse(next) : 0;
    int count = all.Count - start;
    if (q.TryGetValue("top", out string top)) count = Math.Min(count, int.Parse(top));
    int pageSize = q.TryGetValue("pageSize", out string size) ? int.Parse(size) : count;
    count = Math.Max(0, Math.Min(count, pageSize));
    string[] select = q.TryGetValue("select", out string sel) ? sel.Split(',', StringSplitOptions.TrimEntries) : null;

    var page = new JsonArray();
    foreach (var d in all.Skip(start).Take(count))
    {
        var item = new JsonObject();
        foreach (var field in d.Where(f => f.Key != "cdf" && (select == null || select.Contains(f.Key)))) item[field.Key] = field.Value?.DeepClone();
        page.Add(item);
    }
    var pagination = new JsonObject { ["pageSize"] = pageSize, ["totalCount"] = all.Count };
    if (start + count < all.Count && q.ContainsKey("pageSize")) pagination["nextPage"] = (start + count).ToString();
    return (page, pagination);
}

// Unenrolls the account's devices; each goes from agentStatus A to D a little later.
JsonArray Unenroll(string accountUid, IEnumerable<string> uids)
{
    var result = new JsonArray();
    foreach (string uid in uids)
    {
        var d = Devices().Select(x => x!.AsObject()).FirstOrDefault(x => (string)x["accountUid"] == accountUid && ((string)x["deviceUid"] == uid || (string)x["id"] == uid));
        if (d == null) { result.Add(new JsonObject { ["deviceUid"] = uid, ["status"] = "DEVICE_NOT_FOUND" }); continue; }
        bool eligible = (string)d["agentStatus"] == "A";
        result.Add(new JsonObject { ["deviceUid"] = uid, ["esn"] = d["esn"]?.ToString(), ["status"] = eligible ? "SUBMITTED" : "NOT_ELIGIBLE" });
        if (eligible)
        {
            _ = Task.Delay(5000).ContinueWith(_ =>
            {
                lock (sync) { d["agentStatus"] = "D"; d["unenrollmentDateUtc"] = DateTime.UtcNow.ToString("o"); Save(); }
            });
        }
    }
    return result;
}

IResult Refuse(int status, string text) => Results.Text(text, "text/plain", statusCode: status);

// v3: the JWS header's method, uri and query-string say what is asked.
app.MapPost("/jws/validate", async (HttpRequest request) =>
{
    string jws = (await new StreamReader(request.Body).ReadToEndAsync()).Trim();
    string[] parts = jws.Split('.');
    if (parts.Length != 3) return Refuse(400, "Malformed JWS");
    JsonObject header;
    try { header = JsonNode.Parse(B64UrlDecode(parts[0]))!.AsObject(); }
    catch (Exception) { return Refuse(400, "Malformed JWS header"); }

    lock (sync)
    {
        var token = FindToken((string)header["kid"]);
        if (token == null) return Refuse(401, "Unknown token");
        byte[] signed = Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]);
        bool valid = false;
        try
        {
            if ((string)header["alg"] == "HS256" && token["secret"] != null)
            {
                using var hmac = new HMACSHA256(Encoding.UTF8.GetBytes((string)token["secret"]));
                valid = CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(B64UrlEncode(hmac.ComputeHash(signed))), Encoding.ASCII.GetBytes(parts[2]));
            }
            else if ((string)header["alg"] == "ES256" && token["publicKey"] != null)
            {
                using var ecdsa = ECDsa.Create();
                ecdsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String((string)token["publicKey"]), out _);
                valid = ecdsa.VerifyData(signed, B64UrlDecode(parts[2]), HashAlgorithmName.SHA256);
            }
        }
        catch (Exception) { valid = false; }
        if (!valid) return Refuse(401, "Invalid JWS signature");

        string method = (string)header["method"], uri = (string)header["uri"], query = (string)header["query-string"] ?? "";
        string account = (string)token["accountUid"];
        try
        {
            if (method == "GET" && uri == "/v3/reporting/devices")
            {
                var (page, pagination) = QueryDevices(account, query);
                return Results.Json(new JsonObject { ["data"] = page, ["metadata"] = new JsonObject { ["pagination"] = pagination } });
            }
            if (method == "POST" && uri == "/v3/actions/requests/unenroll")
            {
                var payload = JsonNode.Parse(B64UrlDecode(parts[1]))?["data"];
                var uids = payload?["deviceUids"]?.AsArray().Select(u => (string)u) ?? Enumerable.Empty<string>();
                return Results.Json(new JsonObject { ["data"] = Unenroll(account, uids), ["metadata"] = new JsonObject() });
            }
        }
        catch (Exception ex) when (ex is ArgumentException || ex is FormatException) { return Refuse(400, ex.Message); }
        return Refuse(404, "Unknown request " + method + " " + uri);
    }
});

// v2: every request carries the ABS1-HMAC-SHA-256 Authorization header, checked here.
app.Use(async (HttpContext ctx, Func<Task> next) =>
{
    if (!Regex.IsMatch(ctx.Request.Path.Value ?? "", "^/v2/")) { await next(); return; }
    ctx.Request.EnableBuffering();
    byte[] body;
    using (var ms = new MemoryStream()) { await ctx.Request.Body.CopyToAsync(ms); body = ms.ToArray(); }
    ctx.Request.Body.Position = 0;

    var m = Regex.Match(ctx.Request.Headers.Authorization.ToString(), @"^ABS1-HMAC-SHA-256 Credential=([^/]+)/(\d{8})/([^/]*)/([^,]*), SignedHeaders=([^,]+), Signature=([0-9a-f]+)$");
    JsonObject token;
    lock (sync) token = m.Success ? FindToken(m.Groups[1].Value) : null;
    if (token == null || token["secret"] == null)
    {
        await Refuse(401, m.Success ? "Unknown token" : "Missing or malformed Authorization header").ExecuteAsync(ctx);
        return;
    }
    string stamp = ctx.Request.Headers["x-abs-date"].ToString();
    var headerLines = new StringBuilder();
    foreach (string name in m.Groups[5].Value.Split(';'))
    {
        string value = name == "host" ? ctx.Request.Host.Value : name == "content-type" ? (ctx.Request.ContentType ?? "application/json") : ctx.Request.Headers[name].ToString();
        headerLines.Append(name).Append(':').Append(Regex.Replace(value, @"\s+", " ").Trim()).Append('\n');
    }
    var pairs = ParseQuery(ctx.Request.QueryString.Value).Select(p => new KeyValuePair<string, string>(UrlEncodeApiMatched(p.Key), UrlEncodeApiMatched(p.Value)))
        .OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value);
    string canonical = ctx.Request.Method + "\n" + ctx.Request.Path.Value + "\n" + string.Join("&", pairs) + "\n" + headerLines + Hex(SHA256.HashData(body));
    string toSign = "ABS1-HMAC-SHA-256\n" + stamp + "\n" + m.Groups[2].Value + "/" + m.Groups[3].Value + "/" + m.Groups[4].Value + "\n" + Hex(SHA256.HashData(Encoding.UTF8.GetBytes(canonical)));
    byte[] key = HMACSHA256.HashData(HMACSHA256.HashData(Encoding.UTF8.GetBytes("ABS1" + (string)token["secret"]), Encoding.UTF8.GetBytes(m.Groups[2].Value)), Encoding.UTF8.GetBytes("abs1_request"));
    if (Hex(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(toSign))) != m.Groups[6].Value || !stamp.StartsWith(m.Groups[2].Value))
    {
        await Refuse(401, "Invalid signature").ExecuteAsync(ctx);
        return;
    }
    ctx.Items["account"] = (string)token["accountUid"];
    await next();
});

app.MapGet("/v2/reporting/devices", (HttpContext ctx) =>
{
    lock (sync)
    {
        try { return Results.Json(QueryDevices((string)ctx.Items["account"], ctx.Request.QueryString.Value).page); }
        catch (Exception ex) when (ex is ArgumentException || ex is FormatException) { return Refuse(400, ex.Message); }
    }
});

app.MapPost("/v2/device-unenrollment/unenroll", async (HttpContext ctx) =>
{
    var body = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync())?.AsArray() ?? new JsonArray();
    var uids = body.Select(e => e is JsonObject o ? (string)o["deviceUid"] : (string)e);
    lock (sync) return Results.Json(Unenroll((string)ctx.Items["account"], uids));
});

app.MapGet("/v2/siem/events", () => { lock (sync) return Results.Json(data["siemEvents"]); });

JsonObject DeviceOf(HttpContext ctx, string uid) =>
    Devices().Select(d => d!.AsObject()).FirstOrDefault(d => (string)d["accountUid"] == (string)ctx.Items["account"] && (string)d["deviceUid"] == uid);

app.MapGet("/v2/devices/{uid}/cdf", (HttpContext ctx, string uid) =>
{
    lock (sync)
    {
        var d = DeviceOf(ctx, uid);
        return d == null ? Refuse(404, "Device not found") : Results.Json(new JsonObject { ["deviceUid"] = uid, ["esn"] = d["esn"]?.ToString(), ["cdfValues"] = d["cdf"]?.DeepClone() });
    }
});

app.MapPut("/v2/devices/{uid}/cdf", async (HttpContext ctx, string uid) =>
{
    var update = JsonNode.Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
    lock (sync)
    {
        var d = DeviceOf(ctx, uid);
        if (d == null) return Refuse(404, "Device not found");
        var fields = d["cdf"]!.AsArray();
        foreach (var value in update?["cdfValues"]?.AsArray() ?? new JsonArray())
        {
            var field = fields.FirstOrDefault(f => (string)f!["cdfUid"] == (string)value!["cdfUid"] || f!["fieldKey"]?.GetValue<int>() == value!["fieldKey"]?.GetValue<int>());
            if (field == null) return Refuse(400, "Unknown custom field " + value);
            field["fieldValue"] = value!["fieldValue"]?.DeepClone();
        }
        Save();
        return Results.Json(new JsonObject { ["deviceUid"] = uid, ["esn"] = d["esn"]?.ToString(), ["cdfValues"] = fields.DeepClone() });
    }
});

// The connection check's page.
app.MapGet("/", () => Results.Content("<HTML><body>Management service stand-in</body></HTML>", "text/html"));

// Token registration: the public key that the Web Console's "Generate key" shows is uploaded
// here, and the service answers the new token's id.
app.MapGet("/api/tokens", () => Results.Content(
    "<HTML><body><h1>Create API token</h1><form method=\"post\">Name: <input name=\"name\"/><br/>" +
    "Public key (Base64):<br/><textarea name=\"publicKey\" rows=\"4\" cols=\"80\"></textarea><br/>" +
    "<input type=\"submit\" value=\"Create\"/></form></body></HTML>", "text/html"));

app.MapPost("/api/tokens", async (HttpRequest request) =>
{
    var form = await request.ReadFormAsync();
    string publicKey = form["publicKey"].ToString().Trim();
    try
    {
        using var ecdsa = ECDsa.Create();
        ecdsa.ImportSubjectPublicKeyInfo(Convert.FromBase64String(publicKey), out _);
    }
    catch (Exception) { return Refuse(400, "The public key is not a Base64 SubjectPublicKeyInfo ECC key."); }
    string id = Guid.NewGuid().ToString();
    lock (sync)
    {
        data["tokens"]!.AsArray().Add(new JsonObject
        {
            ["tokenIdV3"] = id, ["name"] = form["name"].ToString(), ["publicKey"] = publicKey,
            ["accountUid"] = data["accounts"]![0]!["accountUid"]!.ToString(),
        });
        Save();
    }
    return Results.Content("<HTML><body>Token id: <b id=\"tokenId\">" + id + "</b></body></HTML>", "text/html");
});

app.Run();
