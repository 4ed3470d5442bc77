// Stands in for the maker's two web services: the driver repack server (tokens, latest drivers,
// driver details, BIOS, model fields, feedback) and the app release server (tokens, update profiles),
// plus the downloads they list. Every answer is computed from the request and data.json; the
// packages are built at start and their hashes computed then. Release packages with install.bat and
// uninstall.bat (as the updater's zip installer starts them) write them to run under cmd and sh alike.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
}
builder.Services.ConfigureHttpJsonOptions(o => o.SerializerOptions.PropertyNamingPolicy = null);
var app = builder.Build();

var dataPath = builder.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json");
var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataPath),
    new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower, PropertyNameCaseInsensitive = true });
var ignoreCase = StringComparer.OrdinalIgnoreCase;
var lifetime = TimeSpan.FromSeconds(data.TokenLifetimeSeconds > 0 ? data.TokenLifetimeSeconds : 3600);
var models = new Dictionary<string, Dictionary<string, string>>(data.Repack.Models ?? new(), ignoreCase);

// File name -> bytes served; id -> (file name, size, SHA-256, MD5) stated in the answers.
var files = new Dictionary<string, byte[]>(ignoreCase);
var packages = new Dictionary<int, (string File, int Size, string Sha, string Md5)>();
foreach (var (name, base64) in data.Repack.StaticFiles ?? new())
{
    files[name] = Convert.FromBase64String(base64);
}
foreach (var d in data.Repack.Drivers)
{
    var fileName = $"{d.Name}_V{d.Version}{(d.SubVersion > 0 ? "Sub" + d.SubVersion : "")}_{d.Serial}";
    var script = $"@echo off\r\nrem {d.NameEng} {d.Version}\r\nexit /b 0\r\n";
    var zip = Zip(new() { [$"{d.InternalCategory}/{d.Vendor}/{fileName}/{d.InstallCommand}"] = script });
    AddPackage(d.Id, $"{fileName}_{Sha(zip)}.zip", zip, d.Corrupt);
}
foreach (var b in data.Repack.Bios)
{
    foreach (var f in b.Files)
    {
        var bytes = Encoding.UTF8.GetBytes($"stub BIOS image {b.Name} {f.Filename}\n");
        var ext = Path.GetExtension(f.Filename);
        AddPackage(f.Id, $"{Path.GetFileNameWithoutExtension(f.Filename)}_bios_{ext.TrimStart('.')}_{Sha(bytes)}{ext}", bytes, false);
    }
}
foreach (var p in data.Release.Profiles)
{
    AddPackage(p.Id, p.Package.File, Zip(p.Package.Entries), false);
}

var repackTokens = new ConcurrentDictionary<string, DateTime>();
var releaseTokens = new ConcurrentDictionary<string, DateTime>();
var feedbacks = new ConcurrentDictionary<string, JsonObject>();

// ---- driver repack server (clients add paths to a host ending in /ccdr/) ----
app.MapPost("/ccdr/token/", async (HttpRequest r) =>
{
    // The client posts the pair as a form (RestSharp AddObject); JSON is taken too.
    string user, password;
    if (r.HasFormContentType)
    {
        var form = await r.ReadFormAsync();
        (user, password) = (form["username"], form["password"]);
    }
    else
    {
        var body = await ReadObject(r);
        (user, password) = (Str(body?["username"]), Str(body?["password"]));
    }
    if (!data.Repack.Accounts.Any(a => a.Username == user && a.Password == password))
    {
        return Results.Json(new { detail = "No active account found with the given credentials" }, statusCode: 401);
    }
    return Results.Json(new { refresh = NewToken(null), access = NewToken(repackTokens) });
});

app.MapGet("/ccdr/dc/get-latest-drivers/", (HttpRequest r) =>
{
    string os = r.Query["os"], model = r.Query["model"];
    if (string.IsNullOrEmpty(os) || string.IsNullOrEmpty(model))
    {
        return Results.Json(new { detail = "os and model are required." }, statusCode: 400);
    }
    var categories = r.Query["category"].Where(c => !string.IsNullOrEmpty(c)).ToList();
    var severities = r.Query["severity"].Where(s => !string.IsNullOrEmpty(s)).ToList();
    // Latest version of each driver for the machine first, then the filters.
    var answer = data.Repack.Drivers
        .Where(d => d.Models.Contains(model, ignoreCase) && OsMatches(d, os))
        .GroupBy(d => d.Name, ignoreCase)
        .Select(g => g.MaxBy(d => (Ver(d.Version), d.SubVersion)))
        .Where(d => categories.Count == 0 || categories.Contains(d.Category, ignoreCase))
        .Where(d => severities.Count == 0 || severities.Contains(d.Severity, ignoreCase))
        .GroupBy(d => d.Category)
        .ToDictionary(g => g.Key, g => g.Select(d => d.Id).Order().ToList());
    return Results.Json(answer);
}).AddEndpointFilter(Require(repackTokens, "Bearer"));

app.MapGet("/ccdr/dc/get-driver-details/", (HttpRequest r) =>
{
    string os = r.Query["os"];
    var answer = r.Query["ids"]
        .Select(id => data.Repack.Drivers.FirstOrDefault(d => d.Id.ToString() == id))
        .Where(d => d != null && (string.IsNullOrEmpty(os) || OsMatches(d, os)))
        .Select(d =>
        {
            var pkg = packages[d.Id];
            return new
            {
                d.Id, d.Vendor, d.Severity, Name_eng = d.NameEng, Name_chs = d.NameChs, Name_cht = d.NameCht,
                Install_command = d.InstallCommand, Reg_key = d.RegKey, pkg.Size, Internal_category = d.InternalCategory,
                Inf = d.Inf ?? new(), d.Mechanism,
                Hw_id = d.Os.ToDictionary(o => o, o => d.HwId ?? new()),
                // Last, as the client reparses its derived fields when Link is set.
                Link = Base(r) + "files/" + pkg.File,
            };
        });
    return Results.Json(answer);
}).AddEndpointFilter(Require(repackTokens, "Bearer"));

app.MapGet("/ccdr/bios/by-model/{model}/latest/", (HttpRequest r, string model) =>
{
    var severities = r.Query["severity"].Where(s => !string.IsNullOrEmpty(s)).ToList();
    // The model's latest release, answered only if its severity is asked for.
    var b = data.Repack.Bios.Where(x => x.Models.Contains(model, ignoreCase)).MaxBy(x => x.ReleaseDate);
    if (b == null || (severities.Count > 0 && !severities.Contains(b.Severity, ignoreCase)))
    {
        return Results.Json(new { detail = "Not found." }, statusCode: 404);
    }
    var biosFiles = b.Files.Select(f => new
    {
        id = f.Id, bios_type = f.BiosType, filename = f.Filename, file_hash = packages[f.Id].Sha,
        link = Base(r) + "files/" + packages[f.Id].File, size = packages[f.Id].Size, bios = b.Name,
    });
    return Results.Json(new { name = b.Name, models = b.Models, bios_files = biosFiles, severity = b.Severity, version = b.Version, release_date = b.ReleaseDate });
}).AddEndpointFilter(Require(repackTokens, "Bearer"));

app.MapGet("/ccdr/models/{name}/{field}/", (HttpRequest r, string name, string field) =>
{
    if (!models.TryGetValue(name, out var fields) || !fields.TryGetValue(field, out var value))
    {
        return Results.Json(new { detail = "Not found." }, statusCode: 404);
    }
    return Results.Json(new Dictionary<string, string> { [field] = value.Replace("{base}", Base(r)) });
}).AddEndpointFilter(Require(repackTokens, "Bearer"));

// The client posts feedback to /ccdc/app-nps/ of a host of its own, which the server host setting
// moves here too; the same machine sending the same feedback again is refused with 429.
app.MapPost("/ccdc/app-nps/", async (HttpRequest r) =>
{
    var body = await ReadObject(r);
    if (body?["rating"] is not JsonValue rating || !rating.TryGetValue(out int _))
    {
        return Results.Json(new { rating = new[] { "This field is required." } }, statusCode: 400);
    }
    var key = string.Join("\u001f", new[] { "serial_number", "model_name", "app_version", "rating", "comment" }.Select(k => Str(body[k])));
    if (!feedbacks.TryAdd(key, body))
    {
        return Results.Json(new { detail = "Request was throttled." }, statusCode: 429);
    }
    Console.WriteLine($"feedback stored: {body.ToJsonString()}");
    return Results.Json(body, statusCode: 201);
}).AddEndpointFilter(Require(repackTokens, "Bearer"));

app.MapGet("/ccdc/app-nps/", () => Results.Json(feedbacks.Values)).AddEndpointFilter(Require(repackTokens, "Bearer"));

// ---- app release server (clients add paths to a host ending in /developer/) ----
app.MapPost("/developer/api-token-auth/", async (HttpRequest r) =>
{
    var body = await ReadObject(r);
    var given = body == null ? null : Str(body.FirstOrDefault(p => ignoreCase.Equals(p.Key, "token")).Value);
    if (!data.Release.Tokens.Contains(given))
    {
        return Results.Json(new { detail = "Invalid token." }, statusCode: 401);
    }
    return Results.Json(new { token = NewToken(releaseTokens) });
});

app.MapPost("/developer/aura/v2/profiles/", async (HttpRequest r) =>
{
    var policy = await ReadObject(r);
    if (policy == null)
    {
        return Results.Json(new { detail = "JSON body expected." }, statusCode: 400);
    }
    var channel = Str(policy["channel__name"]);
    var category = policy["category"]?.GetValue<int>();
    var groupsIn = (policy["for_groups__name__in"] as JsonArray)?.Select(Str).ToList();
    var param2 = Str(policy["advanced_param2__contains"]);
    var excluded = (policy["exclude_id__in"] as JsonArray)?.Select(x => x.GetValue<int>()).ToList() ?? new();
    var latest = policy["flags"]?["latest"]?.GetValue<bool>() ?? true;
    var detail = policy["flags"]?["detail"]?.GetValue<bool>() ?? false;
    var softwares = (policy["requests"] as JsonArray ?? new JsonArray()).Select(request =>
    {
        var code = Str(request?["advanced_param1__contains"]) ?? "";
        var group = Str(request?["for_groups__name"]);
        var after = Str(request?["modify_date__gt"]);
        var matches = data.Release.Profiles.Where(p =>
                (category == null || p.Category == category)
                && (channel == null || p.Channels.Contains(channel, ignoreCase))
                && p.AdvancedParam1.Contains(code, StringComparison.OrdinalIgnoreCase)
                && (group == null || p.ForGroups.Contains(group, ignoreCase))
                && (groupsIn == null || p.ForGroups.Intersect(groupsIn, ignoreCase).Any())
                && (param2 == null || (p.AdvancedParam2 ?? "").Contains(param2, StringComparison.OrdinalIgnoreCase))
                && !excluded.Contains(p.Id)
                && (after == null || DateTimeOffset.Parse(p.ModifyDate) > DateTimeOffset.Parse(after)))
            .OrderBy(p => DateTimeOffset.Parse(p.ModifyDate))
            .ToList();
        // "latest" keeps only the highest version; otherwise all, earliest upload first.
        if (latest && matches.Count > 0)
        {
            matches = new() { matches.MaxBy(p => Ver(p.Version)) };
        }
        return new { Profiles = matches.Select(p => ProfileJson(p, r, detail)).ToList() };
    }).ToList();
    return Results.Json(new { Softwares = softwares });
}).AddEndpointFilter(Require(releaseTokens, "JWT"));

app.MapGet("/developer/aura/v2/profiles/{id:int}/", (HttpRequest r, int id) =>
{
    var p = data.Release.Profiles.FirstOrDefault(x => x.Id == id);
    return p == null ? Results.Json(new { detail = "Not found." }, statusCode: 404) : Results.Json(ProfileJson(p, r, true));
}).AddEndpointFilter(Require(releaseTokens, "JWT"));

// ---- downloads listed in the answers ----
app.MapGet("/files/{name}", (string name) =>
{
    if (!files.TryGetValue(name, out var bytes))
    {
        return Results.NotFound();
    }
    var type = Path.GetExtension(name).ToLowerInvariant() switch
    {
        ".zip" => "application/zip",
        ".png" => "image/png",
        _ => "application/octet-stream",
    };
    return Results.Bytes(bytes, type, enableRangeProcessing: true);
});

Console.WriteLine($"Stub web services: {data.Repack.Drivers.Count} drivers, {data.Repack.Bios.Count} BIOS, " +
    $"{data.Release.Profiles.Count} profiles, {files.Count} files from {dataPath}");
app.Run();

// A package marked corrupt is served with one byte changed, so its stated SHA-256 does not match.
void AddPackage(int id, string file, byte[] bytes, bool corrupt)
{
    var served = (byte[])bytes.Clone();
    if (corrupt)
    {
        served[served.Length / 2] ^= 0xFF;
    }
    files[file] = served;
    packages[id] = (file, bytes.Length, Sha(bytes), Convert.ToHexStringLower(MD5.HashData(bytes)));
}

Dictionary<string, object> ProfileJson(ProfileData p, HttpRequest r, bool detail)
{
    // ID first: the client's package setter prefixes the ID it already holds.
    var json = new Dictionary<string, object>
    {
        ["ID"] = p.Id, ["Category"] = p.Category, ["Model"] = p.Model, ["Version"] = p.Version, ["Brand"] = p.Brand,
        ["Parameters"] = p.Parameters, ["Advanced_param1"] = p.AdvancedParam1, ["Advanced_param2"] = p.AdvancedParam2,
        ["Advanced_param3"] = p.AdvancedParam3, ["Modify_date"] = p.ModifyDate, ["For_groups"] = p.ForGroups,
    };
    if (detail)
    {
        var pkg = packages[p.Id];
        json["package"] = Base(r) + "files/" + pkg.File;
        json["Md5"] = pkg.Md5;
        json["File_hash_sha256"] = pkg.Sha;
        json["File_size"] = pkg.Size;
        json["DescriptionUrl"] = p.DescriptionUrl;
        json["Change_log"] = p.ChangeLog;
        json["Release_note"] = p.ReleaseNote;
        json["Dependances"] = (p.Dependances ?? new()).Select(x => new
        {
            Target_Profile = x.TargetProfile, Relation_Operator = x.RelationOperator, Prerequisite_Profile = x.PrerequisiteProfile,
        }).ToList();
    }
    return json;
}

string NewToken(ConcurrentDictionary<string, DateTime> issued)
{
    var token = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(24));
    issued?.TryAdd(token, DateTime.UtcNow + lifetime);
    return token;
}

// 401 unless the Authorization header is "<scheme> <token>" with a token this server issued and
// that has not expired.
static Func<EndpointFilterInvocationContext, EndpointFilterDelegate, ValueTask<object>> Require(
    ConcurrentDictionary<string, DateTime> issued, string scheme) => async (context, next) =>
{
    var header = context.HttpContext.Request.Headers.Authorization.ToString();
    if (header.StartsWith(scheme + " ", StringComparison.OrdinalIgnoreCase)
        && issued.TryGetValue(header[(scheme.Length + 1)..].Trim(), out var until) && until > DateTime.UtcNow)
    {
        return await next(context);
    }
    context.HttpContext.Response.Headers.WWWAuthenticate = scheme;
    return Results.Json(new { detail = "Authentication credentials were not provided or are not valid." }, statusCode: 401);
};

// A listed OS such as "Windows 11 (64-bit)" matches a request for itself or for "Windows 11".
static bool OsMatches(DriverData d, string os) => d.Os.Any(o => o.StartsWith(os, StringComparison.OrdinalIgnoreCase));

static Version Ver(string version) => Version.TryParse(version, out var v) ? v : new Version(0, 0);

static string Base(HttpRequest r) => $"{r.Scheme}://{r.Host}/";

static string Sha(byte[] bytes) => Convert.ToHexStringLower(SHA256.HashData(bytes));

static string Str(JsonNode node) => node is JsonValue v && v.TryGetValue(out string s) ? s : node?.ToJsonString();

static async Task<JsonObject> ReadObject(HttpRequest r)
{
    try
    {
        return await JsonNode.ParseAsync(r.Body) as JsonObject;
    }
    catch (JsonException)
    {
        return null;
    }
}

// Fixed entry times keep the zips, and so their hashes, the same from one start to the next.
static byte[] Zip(Dictionary<string, string> entries)
{
    using var stream = new MemoryStream();
    using (var archive = new ZipArchive(stream, ZipArchiveMode.Create))
    {
        foreach (var (path, content) in entries)
        {
            var entry = archive.CreateEntry(path);
            entry.LastWriteTime = new DateTimeOffset(2024, 1, 1, 0, 0, 0, TimeSpan.Zero);
            // rwxr-xr-x: unpacked off Windows, the scripts can be started as they are on Windows.
            entry.ExternalAttributes = unchecked((int)0x81ED0000);
            using var writer = new StreamWriter(entry.Open());
            writer.Write(content);
        }
    }
    return stream.ToArray();
}

record Data(int TokenLifetimeSeconds, RepackData Repack, ReleaseData Release);
record Account(string Username, string Password);
record RepackData(List<Account> Accounts, Dictionary<string, Dictionary<string, string>> Models,
    Dictionary<string, string> StaticFiles, List<DriverData> Drivers, List<BiosData> Bios);
record DriverData(int Id, string Name, string Version, int SubVersion, string Serial, string Vendor, string Category,
    string Severity, string NameEng, string NameChs, string NameCht, string InstallCommand, string RegKey,
    string InternalCategory, List<string> Inf, string Mechanism, List<string> HwId, List<string> Os,
    List<string> Models, bool Corrupt);
record BiosData(string Name, string Version, string Severity, DateTime ReleaseDate, List<string> Models, List<BiosFileData> Files);
record BiosFileData(int Id, int BiosType, string Filename);
record ReleaseData(List<string> Tokens, List<ProfileData> Profiles);
record ProfileData(int Id, int Category, string Model, string Version, string Brand, string Parameters,
    string AdvancedParam1, string AdvancedParam2, string AdvancedParam3, string ModifyDate, List<string> ForGroups,
    List<string> Channels, PackageData Package, List<DependenceData> Dependances, string DescriptionUrl,
    string ChangeLog, string ReleaseNote);
record PackageData(string File, Dictionary<string, string> Entries);
record DependenceData(int TargetProfile, string RelationOperator, int PrerequisiteProfile);
