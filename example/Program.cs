// Runs every job of the library against the stand-in service whose address is the argument.
using Azure.Core;
using Azure.Core.Pipeline;
using Elsaria.GoogleGroups.Client;
using Microsoft.Extensions.Azure;
using Microsoft.Extensions.DependencyInjection;

// The first command-line argument, when present, is taken as the service base address; a malformed
// one makes the Uri constructor throw before any request is sent.
var endpoint = new Uri(args.Length > 0 ? args[0] : "https://127.0.0.1:5443");
var services = new ServiceCollection();
services.AddAzureClients(builder =>
{
    builder.AddUwGoogleGroupsClient(endpoint);
    // Every request is authorized with the token text example-app, so the registration, lookup and
    // removal calls below all act on that one application ID.
    builder.UseCredential(new FixedTokenCredential("example-app"));
    // The stand-in's certificate is self-signed.
    builder.ConfigureDefaults(options => options.Transport = new HttpClientTransport(new HttpClientHandler { ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator }));
});
// The client is resolved from the container so it carries the endpoint, credential and transport
// configured above.
var client = services.BuildServiceProvider().GetRequiredService<UwGoogleGroupsClient>();
var apps = client.GetAppsClient();
var groups = client.GetGroupsClient();
var members = client.GetMembersClient();

// Registration comes first because looking up or removing an unregistered caller's ID gets a 404,
// which throws; GetIdAsync returns the raw response, so its Content is printed as the body text.
Console.WriteLine($"Registered: {(await apps.RegisterAsync()).Value}");
Console.WriteLine($"My ID: {(await apps.GetIdAsync()).Content}");
Console.WriteLine($"Registered IDs: {string.Join(", ", (await apps.GetAsync()).Value)}");

// Create answers with the group including its service-assigned Id; tutors is sent without a
// description, so that property is left out of its body.
var staff = (await groups.CreateAsync(new Group { Email = "staff@example.edu", Name = "Staff", Description = "All staff" })).Value;
var tutors = (await groups.CreateAsync(new Group { Email = "tutors@example.edu", Name = "Tutors" })).Value;
Console.WriteLine($"Created: {staff.Email} id {staff.Id}; {tutors.Email} id {tutors.Id}");
// Groups are addressed by Id here and by email elsewhere; both forms go in the same group key
// argument.
var read = (await groups.GetPropertiesAsync(staff.Id)).Value;
Console.WriteLine($"Read by id: {read.Email}, {read.Name}, {read.Description}");
// The patch body carries only a description, because unset properties are not written, so the
// printed name shows what the service kept.
var patched = (await groups.PatchPropertiesAsync(staff.Email, new Group { Description = "Staff of the school" })).Value;
Console.WriteLine($"Patched: {patched.Name}, {patched.Description}");
// The replacement body has no description, and the output prints (no description) when the
// returned group has none.
var replaced = (await groups.UpdatePropertiesAsync(tutors.Email, new Group { Email = tutors.Email, Name = "Tutors and mentors" })).Value;
Console.WriteLine($"Replaced: {replaced.Id}, {replaced.Name}, {replaced.Description ?? "(no description)"}");

var settings = (await groups.GetSettingsAsync(staff.Email)).Value;
Console.WriteLine($"Settings: {settings.Kind}, {settings.Email}, {settings.Name}, {settings.Description}");
settings = (await groups.PatchSettingsAsync(staff.Email, new GroupSettings { WhoCanJoin = "INVITED_CAN_JOIN", MaxMessageBytes = 1048576 })).Value;
Console.WriteLine($"Patched settings: {settings.Name}, {settings.WhoCanJoin}, {settings.MaxMessageBytes}");
// The replacement settings omit WhoCanJoin, which the patch above set; the output prints (unset)
// when the returned settings lack it.
settings = (await groups.UpdateSettingsAsync(staff.Email, new GroupSettings { Name = "Staff", WhoCanPostMessage = "ALL_MEMBERS_CAN_POST" })).Value;
Console.WriteLine($"Replaced settings: {settings.Email}, {settings.Name}, {settings.WhoCanPostMessage}, whoCanJoin {settings.WhoCanJoin ?? "(unset)"}");

// The tutors group itself is added to staff, making it a nested member; no role is sent, so the
// printed role is whatever the service returns.
foreach (var email in new[] { "carol@example.edu", "alice@example.edu", tutors.Email, "bob@example.edu" })
{
    var added = (await members.AddAsync(staff.Email, new Member { Email = email, DeliverySettings = "ALL_MAIL" })).Value;
    Console.WriteLine($"Added to {staff.Email}: {added.Email} as {added.Role}");
}
// Alice joins tutors too, so with derived membership she can also appear through the nested tutors
// group.
foreach (var email in new[] { "dave@example.edu", "alice@example.edu" })
{
    var added = (await members.AddAsync(tutors.Email, new Member { Email = email, Role = "OWNER" })).Value;
    Console.WriteLine($"Added to {tutors.Email}: {added.Email} as {added.Role}");
}
// The key differs in case from the stored email; the returned Email, not the typed key, is then
// used for the update.
var bob = (await members.GetAsync(staff.Email, "BOB@example.edu")).Value;
Console.WriteLine($"Looked up: {bob.Email}, {bob.Role}, {bob.DeliverySettings}");
bob = (await members.UpdateAsync(staff.Email, bob.Email, new Member { Role = "MANAGER", DeliverySettings = "DIGEST" })).Value;
Console.WriteLine($"Updated: {bob.Email}, {bob.Role}, {bob.DeliverySettings}");
// Staff has four members here, so with maxResults 3 a service that honors the limit returns a page
// of three, then a page of one whose NextPageToken is null, ending the loop; the first call sends
// no pageToken.
string? pageToken = null;
var pageNumber = 1;
do
{
    var page = (await members.GetAllAsync(staff.Email, pageToken, maxResults: 3)).Value;
    Console.WriteLine($"Page {pageNumber++}: {string.Join(", ", page.MembersProperty.Select(m => m.Email))}; next page token {page.NextPageToken ?? "(none)"}");
    pageToken = page.NextPageToken;
}
while (pageToken != null);
var all = await members.GetAllPagesAsync(staff.Email);
Console.WriteLine($"All pages: {string.Join(", ", all.Select(m => m.Email))}");
// includeDerivedMembership is a string sent verbatim as a query parameter.
var derived = await members.GetAllPagesAsync(staff.Email, includeDerivedMembership: "true");
Console.WriteLine($"With derived membership: {string.Join(", ", derived.Select(m => $"{m.Email} ({m.Role})"))}");

// Against the current list, erin is new, alice and bob differ in delivery settings, and carol and
// the tutors group are not wanted, so each output category gets entries.
var wanted = new List<Member>
{
    new Member { Email = "alice@example.edu", Role = "MEMBER", DeliverySettings = "DIGEST" },
    new Member { Email = "bob@example.edu", Role = "MANAGER", DeliverySettings = "ALL_MAIL" },
    new Member { Email = "erin@example.edu", Role = "MEMBER", DeliverySettings = "ALL_MAIL" },
};
// Both comparisons run on the same inputs so they print side by side; each update shows Member1's
// role and delivery before the arrow and Member2's after it.
foreach (var (name, result) in new[] { ("Compare", all.Compare(wanted)), ("CompareWithoutDeliverySettings", all.CompareWithoutDeliverySettings(wanted)) })
{
    Console.WriteLine($"{name}: add {string.Join(", ", result.MembersToAdd.Select(m => m.Email))}; "
        + $"update {string.Join(", ", result.MembersToUpdate.Select(p => $"{p.Member1.Email} {p.Member1.Role}/{p.Member1.DeliverySettings} -> {p.Member2.Role}/{p.Member2.DeliverySettings}"))}; "
        + $"extra {string.Join(", ", result.ExtraMembers.Select(m => m.Email))}");
}

// Carol is removed only after the comparisons, so she still counted as an extra member there.
Console.WriteLine($"Removed carol: {(await members.DeleteAsync(staff.Email, "carol@example.edu")).Status}");
// Staff is deleted by email and tutors by Id, after all member work on them is done.
Console.WriteLine($"Deleted {staff.Email}: {(await groups.DeleteGroupAsync(staff.Email)).Status}; {tutors.Email}: {(await groups.DeleteGroupAsync(tutors.Id)).Status}");
// Unregistering comes last, after every group and member call made under this application ID.
Console.WriteLine($"Unregistered: {(await apps.DeleteAsync()).Status}");

/// <summary> A credential that hands out one fixed token text, read by the service as the application ID. </summary>
internal sealed class FixedTokenCredential(string token) : TokenCredential
{
    /// <summary>
    /// Each call builds a new token expiring one hour later and ignores the requested scopes.
    /// </summary>
    public override AccessToken GetToken(TokenRequestContext requestContext, CancellationToken cancellationToken) => new AccessToken(token, DateTimeOffset.UtcNow.AddHours(1));

    /// <summary>
    /// The async form wraps the synchronous result in a completed ValueTask, since building the
    /// token involves no I/O.
    /// </summary>
    public override ValueTask<AccessToken> GetTokenAsync(TokenRequestContext requestContext, CancellationToken cancellationToken) => new ValueTask<AccessToken>(GetToken(requestContext, cancellationToken));
}
