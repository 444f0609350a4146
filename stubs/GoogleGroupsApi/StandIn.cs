// Stand-in for the Google Groups web service, following ../../../shared/API.md's wire contract:
// an ASP.NET Core minimal API on loopback, HTTPS with a self-signed certificate made at start, and
// all data in memory. The bearer token's text is the caller's application ID.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Nodes;

namespace GoogleGroupsApi;

/// <summary>
/// A new group's settings start with only kind and copies of email, name and description. The
/// Groups Settings API instead returns every setting filled with its defaults. PUT and PATCH here
/// add only what the body carries.
/// </summary>
public static class StandIn
{
    /// <summary> Builds and starts the service on <paramref name="url"/> (port 0 allowed) and gives back the address it bound. </summary>
    public static async Task<(WebApplication App, Uri Address)> StartAsync(string url)
    {
        var builder = WebApplication.CreateBuilder();
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(url);
        var certificate = CreateCertificate();
        builder.WebHost.ConfigureKestrel(kestrel => kestrel.ConfigureHttpsDefaults(https => https.ServerCertificate = certificate));
        var app = builder.Build();
        Map(app, new Store());
        await app.StartAsync();
        return (app, new Uri(app.Urls.First()));
    }

    private static X509Certificate2 CreateCertificate()
    {
        var request = new CertificateRequest("CN=localhost", ECDsa.Create(ECCurve.NamedCurves.nistP256), HashAlgorithmName.SHA256);
        var names = new SubjectAlternativeNameBuilder();
        names.AddIpAddress(IPAddress.Loopback);
        names.AddDnsName("localhost");
        request.CertificateExtensions.Add(names.Build());
        return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    }

    private sealed class GroupEntry
    {
        public required JsonObject Group;
        public required JsonObject Settings;
        public readonly List<JsonObject> Members = new();
    }

    private sealed class Store
    {
        public readonly SemaphoreSlim Gate = new(1);
        public readonly SortedSet<string> Apps = new(StringComparer.Ordinal);
        public readonly List<GroupEntry> Groups = new();

        /// <summary> A group by its email (any case) or its id. </summary>
        public GroupEntry? Find(string key) => Groups.FirstOrDefault(g => Same((string?)g.Group["email"], key) || (string?)g.Group["id"] == key);
    }

    private static bool Same(string? a, string? b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    private static string Caller(HttpContext context) => (string)context.Items["caller"]!;

    private static JsonObject Copy(JsonObject body) => (JsonObject)body.DeepClone();

    private static void Merge(JsonObject target, JsonObject body)
    {
        foreach (var (name, value) in body)
        {
            target[name] = value?.DeepClone();
        }
    }

    private static JsonObject? FindMember(GroupEntry entry, string? email) => entry.Members.FirstOrDefault(m => Same((string?)m["email"], email));

    /// <summary> The 400 rule of settings: maxMessageBytes, when present, is at least 1. </summary>
    private static bool BadSettings(JsonObject body) => body["maxMessageBytes"] is JsonNode size && size.GetValue<double>() < 1;

    /// <summary> A group's members in the order added, each member group followed to its own members, each email once. </summary>
    private static void Expand(Store store, GroupEntry entry, List<JsonObject> result, HashSet<string> seen, HashSet<GroupEntry> followed)
    {
        foreach (var member in entry.Members)
        {
            var email = (string?)member["email"] ?? "";
            if (seen.Add(email))
            {
                result.Add(member);
            }
            if (store.Find(email) is { } inner && followed.Add(inner))
            {
                Expand(store, inner, result, seen, followed);
            }
        }
    }

    private static void Map(WebApplication app, Store store)
    {
        app.Use(async (context, next) =>
        {
            var authorization = context.Request.Headers.Authorization.ToString();
            if (!authorization.StartsWith("Bearer ", StringComparison.Ordinal) || authorization.Length == "Bearer ".Length)
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                return;
            }
            context.Items["caller"] = authorization["Bearer ".Length..];
            // One request at a time: every handler reads and writes the store.
            await store.Gate.WaitAsync();
            try
            {
                await next(context);
            }
            finally
            {
                store.Gate.Release();
            }
        });

        app.MapGet("/apps", () => Results.Ok(store.Apps.ToArray()));
        app.MapPost("/apps/me", (HttpContext context) =>
        {
            store.Apps.Add(Caller(context));
            return Results.Ok(Caller(context));
        });
        app.MapGet("/apps/me", (HttpContext context) => store.Apps.Contains(Caller(context)) ? Results.Ok(Caller(context)) : Results.NotFound());
        app.MapDelete("/apps/me", (HttpContext context) => store.Apps.Remove(Caller(context)) ? Results.NoContent() : Results.NotFound());

        Func<EndpointFilterInvocationContext, EndpointFilterDelegate, ValueTask<object?>> onlyRegistered = (context, next) =>
            store.Apps.Contains(Caller(context.HttpContext)) ? next(context) : ValueTask.FromResult<object?>(Results.StatusCode(StatusCodes.Status403Forbidden));

        var groups = app.MapGroup("/admin/directory/v1/groups").AddEndpointFilter(onlyRegistered);
        groups.MapPost("", (JsonObject body) =>
        {
            if (store.Groups.Any(g => Same((string?)g.Group["email"], (string?)body["email"])))
            {
                return Results.Conflict();
            }
            var group = Copy(body);
            group["id"] = Guid.NewGuid().ToString("N");
            var settings = new JsonObject { ["kind"] = "groupsSettings#groups" };
            foreach (var name in new[] { "email", "name", "description" })
            {
                if (group[name] is JsonNode value)
                {
                    settings[name] = value.DeepClone();
                }
            }
            store.Groups.Add(new GroupEntry { Group = group, Settings = settings });
            return Results.Ok(group);
        });
        groups.MapGet("/{groupKey}", (string groupKey) => store.Find(groupKey) is { } entry ? Results.Ok(entry.Group) : Results.NotFound());
        groups.MapPut("/{groupKey}", (string groupKey, JsonObject body) =>
        {
            if (store.Find(groupKey) is not { } entry)
            {
                return Results.NotFound();
            }
            var group = Copy(body);
            group["id"] = entry.Group["id"]!.DeepClone();
            entry.Group = group;
            return Results.Ok(group);
        });
        groups.MapPatch("/{groupKey}", (string groupKey, JsonObject body) =>
        {
            if (store.Find(groupKey) is not { } entry)
            {
                return Results.NotFound();
            }
            Merge(entry.Group, body);
            return Results.Ok(entry.Group);
        });
        groups.MapDelete("/{groupKey}", (string groupKey) => store.Find(groupKey) is { } entry && store.Groups.Remove(entry) ? Results.NoContent() : Results.NotFound());

        var settings = app.MapGroup("/groups/v1/groups").AddEndpointFilter(onlyRegistered);
        settings.MapGet("/{groupEmail}", (string groupEmail) => store.Find(groupEmail) is { } entry ? Results.Ok(entry.Settings) : Results.NotFound());
        settings.MapPut("/{groupEmail}", (string groupEmail, JsonObject body) =>
        {
            if (store.Find(groupEmail) is not { } entry)
            {
                return Results.NotFound();
            }
            if (BadSettings(body))
            {
                return Results.BadRequest();
            }
            var replaced = Copy(body);
            replaced["email"] = entry.Settings["email"]?.DeepClone();
            entry.Settings = replaced;
            return Results.Ok(replaced);
        });
        settings.MapPatch("/{groupEmail}", (string groupEmail, JsonObject body) =>
        {
            if (store.Find(groupEmail) is not { } entry)
            {
                return Results.NotFound();
            }
            if (BadSettings(body))
            {
                return Results.BadRequest();
            }
            Merge(entry.Settings, body);
            return Results.Ok(entry.Settings);
        });

        var members = groups.MapGroup("/{groupEmail}/members");
        members.MapGet("", (string groupEmail, string? pageToken, int? maxResults, string? includeDerivedMembership) =>
        {
            if (store.Find(groupEmail) is not { } entry)
            {
                return Results.NotFound();
            }
            var all = entry.Members;
            if (includeDerivedMembership == "true")
            {
                all = new List<JsonObject>();
                Expand(store, entry, all, new HashSet<string>(StringComparer.OrdinalIgnoreCase), new HashSet<GroupEntry> { entry });
            }
            // The page token is a plain offset, for example "200" after a first page of 200, where
            // Google's tokens are opaque strings. A token that does not parse as an integer
            // restarts at 0.
            var start = int.TryParse(pageToken, out var token) ? token : 0;
            // maxResults gets no range check in this stub, while Google's member list allows at
            // most 200 per page. Only the default of 200 matches.
            var size = maxResults ?? 200;
            var page = new JsonObject();
            var items = all.Skip(start).Take(size).Select(m => (JsonNode)m.DeepClone()).ToArray();
            if (items.Length > 0)
            {
                page["members"] = new JsonArray(items);
            }
            if (start + size < all.Count)
            {
                page["nextPageToken"] = (start + size).ToString();
            }
            return Results.Ok(page);
        });
        members.MapPost("", (string groupEmail, JsonObject body) =>
        {
            if (store.Find(groupEmail) is not { } entry)
            {
                return Results.NotFound();
            }
            if (FindMember(entry, (string?)body["email"]) != null)
            {
                return Results.Conflict();
            }
            var member = Copy(body);
            member["role"] ??= "MEMBER";
            entry.Members.Add(member);
            return Results.Ok(member);
        });
        members.MapGet("/{memberKey}", (string groupEmail, string memberKey) =>
            store.Find(groupEmail) is { } entry && FindMember(entry, memberKey) is { } member ? Results.Ok(member) : Results.NotFound());
        members.MapPut("/{memberKey}", (string groupEmail, string memberKey, JsonObject body) =>
        {
            if (store.Find(groupEmail) is not { } entry || FindMember(entry, memberKey) is not { } member)
            {
                return Results.NotFound();
            }
            member["role"] = body["role"]?.DeepClone();
            member["deliverySettings"] = body["deliverySettings"]?.DeepClone();
            return Results.Ok(member);
        });
        members.MapDelete("/{memberKey}", (string groupEmail, string memberKey) =>
            store.Find(groupEmail) is { } entry && FindMember(entry, memberKey) is { } member && entry.Members.Remove(member) ? Results.NoContent() : Results.NotFound());
    }
}
