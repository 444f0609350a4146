/*
 * Pins the status rules, request shapes and serialization that the Google Groups client's callers
 * depend on. It runs each call against the service that ServiceFixture starts once for the
 * "service" collection, and it reads request URIs through a RequestSpy. Each test registers its
 * own application ID and group email, so the tests share a running service without touching each
 * other's data. The last two tests cover the member comparison helpers and send no requests.
 */
using Azure;

namespace Elsaria.GoogleGroups.Client.Tests;

/// <summary> The status handling, request shape and serialization rules that the jobs rest on. </summary>
[Collection("service")]
public class RuleTests(ServiceFixture service)
{
    /// <summary>
    /// The group belongs to a registered owner and is probed by an application that was never
    /// registered. The asserts lock in three outcomes of a 403: reads and updates return a response
    /// whose Value is null, deletes return the raw response, and creates throw.
    /// </summary>
    [Fact]
    public async Task A_denied_caller_gets_null_values_from_reads_and_updates_a_response_from_delete_and_a_throw_from_create()
    {
        const string email = "denied@rules.test";
        service.RegisteredClient("rules-owner").GetGroupsClient().Create(new Group { Email = email });
        var stranger = service.Client("rules-stranger");
        var groups = stranger.GetGroupsClient();

        Assert.Null(groups.GetProperties(email).Value);
        Assert.Null((await groups.GetPropertiesAsync(email)).Value);
        Assert.Null(groups.UpdateProperties(email, new Group()).Value);
        Assert.Null((await groups.UpdatePropertiesAsync(email, new Group())).Value);
        Assert.Null(groups.PatchProperties(email, new Group()).Value);
        Assert.Null((await groups.PatchPropertiesAsync(email, new Group())).Value);
        Assert.Null(groups.GetSettings(email, "json").Value);
        Assert.Null((await groups.GetSettingsAsync(email)).Value);
        Assert.Null(groups.UpdateSettings(email, new GroupSettings()).Value);
        Assert.Null((await groups.UpdateSettingsAsync(email, new GroupSettings())).Value);
        Assert.Null(groups.PatchSettings(email, new GroupSettings()).Value);
        // The tuple compare checks both the null value and the 403 status in one assert. So a
        // PatchSettingsAsync that returned a value, or a different status, fails here.
        var denied = await groups.PatchSettingsAsync(email, new GroupSettings());
        Assert.Equal((null, 403), (denied.Value, denied.GetRawResponse().Status));
        // DeleteGroup yields a plain Response, so the 403 is read from Status instead of being
        // caught.
        Assert.Equal(403, groups.DeleteGroup(email).Status);
        Assert.Equal(403, (await groups.DeleteGroupAsync(email)).Status);
        Assert.Equal(403, Assert.Throws<RequestFailedException>(() => groups.Create(new Group { Email = "new@rules.test" })).Status);
        Assert.Equal(403, (await Assert.ThrowsAsync<RequestFailedException>(() => groups.CreateAsync(new Group { Email = "new@rules.test" }))).Status);

        // The members client splits on the same 403. GetAll returns a null value like the group
        // reads, while the other member calls throw.
        var members = stranger.GetMembersClient();
        Assert.Null(members.GetAll(email).Value);
        Assert.Null((await members.GetAllAsync(email)).Value);
        Assert.Equal(403, Assert.Throws<RequestFailedException>(() => members.Add(email, new Member { Email = "ann@people.test" })).Status);
        Assert.Equal(403, Assert.Throws<RequestFailedException>(() => members.Get(email, "ann@people.test")).Status);
        Assert.Equal(403, Assert.Throws<RequestFailedException>(() => members.Update(email, "ann@people.test", new Member())).Status);
        Assert.Equal(403, Assert.Throws<RequestFailedException>(() => members.Delete(email, "ann@people.test")).Status);
    }

    /// <summary>
    /// Setting MaxMessageBytes to 0 is refused by the service with 400. Replacing the settings
    /// returns that 400 as a null value, while patching them throws.
    /// </summary>
    [Fact]
    public async Task Bad_settings_give_null_on_replace_and_throw_on_patch()
    {
        const string email = "limits@rules.test";
        var groups = service.RegisteredClient("rules-settings").GetGroupsClient();
        groups.Create(new Group { Email = email });
        var tooSmall = new GroupSettings { MaxMessageBytes = 0 };

        var replaced = groups.UpdateSettings(email, tooSmall);
        Assert.Equal((null, 400), (replaced.Value, replaced.GetRawResponse().Status));
        Assert.Null((await groups.UpdateSettingsAsync(email, tooSmall)).Value);
        Assert.Equal(400, Assert.Throws<RequestFailedException>(() => groups.PatchSettings(email, tooSmall)).Status);
        Assert.Equal(400, (await Assert.ThrowsAsync<RequestFailedException>(() => groups.PatchSettingsAsync(email, tooSmall))).Status);
    }

    /// <summary>
    /// A 404 makes every group and member call throw, including the calls that return null on a
    /// 403. A 409 marks an email that is already taken.
    /// </summary>
    [Fact]
    public async Task Missing_groups_and_members_and_taken_emails_throw()
    {
        const string email = "present@rules.test";
        const string missing = "missing@rules.test";
        var client = service.RegisteredClient("rules-missing");
        var groups = client.GetGroupsClient();
        var members = client.GetMembersClient();
        groups.Create(new Group { Email = email });
        members.Add(email, new Member { Email = "ann@people.test" });

        Assert.Equal(404, Assert.Throws<RequestFailedException>(() => groups.GetProperties(missing)).Status);
        Assert.Equal(404, (await Assert.ThrowsAsync<RequestFailedException>(() => groups.UpdatePropertiesAsync(missing, new Group()))).Status);
        Assert.Equal(404, Assert.Throws<RequestFailedException>(() => groups.DeleteGroup(missing)).Status);
        Assert.Equal(404, Assert.Throws<RequestFailedException>(() => groups.UpdateSettings(missing, new GroupSettings())).Status);
        Assert.Equal(404, (await Assert.ThrowsAsync<RequestFailedException>(() => groups.GetSettingsAsync(missing))).Status);
        Assert.Equal(404, Assert.Throws<RequestFailedException>(() => members.GetAll(missing)).Status);
        Assert.Equal(404, Assert.Throws<RequestFailedException>(() => members.Add(missing, new Member { Email = "ann@people.test" })).Status);
        Assert.Equal(404, (await Assert.ThrowsAsync<RequestFailedException>(() => members.GetAsync(email, "nobody@people.test"))).Status);
        Assert.Equal(404, Assert.Throws<RequestFailedException>(() => members.Update(email, "nobody@people.test", new Member())).Status);
        Assert.Equal(404, (await Assert.ThrowsAsync<RequestFailedException>(() => members.DeleteAsync(email, "nobody@people.test"))).Status);

        Assert.Equal(409, Assert.Throws<RequestFailedException>(() => groups.Create(new Group { Email = "PRESENT@rules.test" })).Status);
        Assert.Equal(409, (await Assert.ThrowsAsync<RequestFailedException>(() => members.AddAsync(email, new Member { Email = "Ann@people.test" }))).Status);
    }

    [Fact]
    public async Task Settings_and_member_queries_carry_only_the_parameters_given()
    {
        const string email = "query@rules.test";
        var spy = new RequestSpy();
        var client = service.RegisteredClient("rules-query", spy);
        client.GetGroupsClient().Create(new Group { Email = email });
        var groups = client.GetGroupsClient();
        var members = client.GetMembersClient();

        // The synchronous overload that takes only a CancellationToken adds alt=json to the
        // settings query.
        groups.GetSettings(email, CancellationToken.None);
        Assert.Equal("?alt=json", spy.Uris[^1].Query);
        await groups.GetSettingsAsync(email);
        // The async call with default arguments sends no query at all, unlike the synchronous call
        // above.
        Assert.Equal("", spy.Uris[^1].Query);
        // Passing alt as null explicitly leaves the query empty.
        groups.GetSettings(email, alt: null);
        Assert.Equal("", spy.Uris[^1].Query);

        members.GetAll(email);
        Assert.Equal("", spy.Uris[^1].Query);
        // The parameters appear in the order pageToken, maxResults, includeDerivedMembership. The
        // space in "a b" is escaped as %20.
        await members.GetAllAsync(email, "a b", 5, "true");
        Assert.Equal("?pageToken=a%20b&maxResults=5&includeDerivedMembership=true", spy.Uris[^1].Query);
    }

    [Fact]
    public void Every_group_setting_comes_back_whole_after_a_replace_and_a_read()
    {
        const string email = "every@rules.test";
        var groups = service.RegisteredClient("rules-every").GetGroupsClient();
        groups.Create(new Group { Email = email });
        var properties = typeof(GroupSettings).GetProperties();
        // The count fails as soon as GroupSettings gains or loses a property. That keeps the loops
        // below covering every one.
        Assert.Equal(61, properties.Length);
        var sent = new GroupSettings();
        foreach (var property in properties)
        {
            // Each string property gets its own name as its value, so two fields swapped during
            // serialization would show up. Every other property gets the int 61.
            property.SetValue(sent, property.PropertyType == typeof(string) ? property.Name : 61);
        }
        // The loop set Email to "Email", so it is overwritten with the group's real email before
        // the replace.
        sent.Email = email;

        var replaced = groups.UpdateSettings(email, sent).Value;
        var read = groups.GetSettings(email, "json").Value;
        foreach (var property in properties)
        {
            // Each value must survive both the replace response and a separate read afterwards.
            Assert.Equal(property.GetValue(sent), property.GetValue(replaced));
            Assert.Equal(property.GetValue(sent), property.GetValue(read));
        }
    }

    [Fact]
    public async Task Null_arguments_throw_before_any_request()
    {
        var spy = new RequestSpy();
        // Client, not RegisteredClient, is used so that registration sends no request of its own
        // and the spy starts empty.
        var client = service.Client("rules-nulls", spy);
        var groups = client.GetGroupsClient();
        var members = client.GetMembersClient();

        Assert.Throws<ArgumentNullException>("body", () => groups.Create(null!));
        await Assert.ThrowsAsync<ArgumentNullException>("body", () => groups.CreateAsync(null!));
        Assert.Throws<ArgumentNullException>("groupEmail", () => groups.GetProperties(null!));
        await Assert.ThrowsAsync<ArgumentNullException>("groupEmail", () => groups.GetPropertiesAsync(null!));
        Assert.Throws<ArgumentNullException>("groupEmail", () => groups.UpdateProperties(null!, new Group()));
        await Assert.ThrowsAsync<ArgumentNullException>("body", () => groups.UpdatePropertiesAsync("x", null!));
        Assert.Throws<ArgumentNullException>("body", () => groups.PatchProperties("x", null!));
        await Assert.ThrowsAsync<ArgumentNullException>("groupEmail", () => groups.PatchPropertiesAsync(null!, new Group()));
        Assert.Throws<ArgumentNullException>("groupEmail", () => groups.DeleteGroup(null!));
        await Assert.ThrowsAsync<ArgumentNullException>("groupEmail", () => groups.DeleteGroupAsync(null!));
        Assert.Throws<ArgumentNullException>("groupEmail", () => groups.GetSettings(null!, "json"));
        await Assert.ThrowsAsync<ArgumentNullException>("groupEmail", () => groups.GetSettingsAsync(null!));
        Assert.Throws<ArgumentNullException>("body", () => groups.UpdateSettings("x", null!));
        await Assert.ThrowsAsync<ArgumentNullException>("groupEmail", () => groups.UpdateSettingsAsync(null!, new GroupSettings()));
        Assert.Throws<ArgumentNullException>("groupEmail", () => groups.PatchSettings(null!, new GroupSettings()));
        await Assert.ThrowsAsync<ArgumentNullException>("body", () => groups.PatchSettingsAsync("x", null!));

        Assert.Throws<ArgumentNullException>("body", () => members.Add("x", null!));
        await Assert.ThrowsAsync<ArgumentNullException>("body", () => members.AddAsync("x", null!));
        Assert.Throws<ArgumentNullException>("memberKey", () => members.Get("x", null!));
        await Assert.ThrowsAsync<ArgumentNullException>("memberKey", () => members.GetAsync("x", null!));
        Assert.Throws<ArgumentNullException>("memberKey", () => members.Update("x", null!, new Member()));
        await Assert.ThrowsAsync<ArgumentNullException>("body", () => members.UpdateAsync("x", "y", null!));
        Assert.Throws<ArgumentNullException>("memberKey", () => members.Delete("x", null!));
        await Assert.ThrowsAsync<ArgumentNullException>("memberKey", () => members.DeleteAsync("x", null!));
        // This also pins the TryAdd extension throwing on a null dictionary, with the parameter
        // named "dictionary".
        Assert.Throws<ArgumentNullException>("dictionary", () => ((IDictionary<string, int>)null!).TryAdd("a", 1));

        // An empty list shows that every null check above ran before the pipeline reached the spy.
        Assert.Empty(spy.Uris);
    }

    [Fact]
    public void Compare_pairs_members_by_exact_email_and_the_first_of_a_repeated_email_wins()
    {
        var existing = new List<Member>
        {
            new Member { Email = "ann@people.test", Role = "OWNER" },
            new Member { Email = "ann@people.test", Role = "MEMBER" },
            new Member { Email = "ben@people.test", Role = "MEMBER" },
        };
        var wanted = new List<Member>
        {
            new Member { Email = "ann@people.test", Role = "OWNER" },
            new Member { Email = "BEN@people.test", Role = "MEMBER" },
            new Member { Email = "cal@people.test", Role = "MEMBER" },
            new Member { Email = "cal@people.test", Role = "OWNER" },
        };

        // The first existing ann is OWNER and matches the wanted OWNER, so nothing needs an
        // update. The second existing ann is neither updated nor reported as extra.
        var result = existing.Compare(wanted);
        Assert.Empty(result.MembersToUpdate);
        // Of the two wanted cal entries, only the first, wanted[2], is added.
        Assert.Equal(new[] { wanted[1], wanted[2] }, result.MembersToAdd);
        Assert.Same(existing[2], Assert.Single(result.ExtraMembers));
    }

    [Fact]
    public void Members_differ_on_role_always_and_on_delivery_settings_only_in_the_full_test()
    {
        var ann = new Member { Email = "ann@people.test", Role = "MEMBER", DeliverySettings = "ALL_MAIL" };
        var digest = new Member { Email = "ANN@people.test", Role = "MEMBER", DeliverySettings = "DIGEST" };

        // The comparer without delivery settings treats ALL_MAIL and DIGEST as equal, while the
        // full comparer does not. Both comparers treat "ann" and "ANN" as the same member.
        Assert.True(MemberListExtensions.CompareMembersWithoutDeliverySettings(ann, digest));
        Assert.False(MemberListExtensions.CompareMembers(ann, digest));
        Assert.True(MemberListExtensions.CompareMembers(ann, new Member { Email = "Ann@people.test", Role = "MEMBER", DeliverySettings = "ALL_MAIL" }));
        Assert.False(MemberListExtensions.CompareMembersWithoutDeliverySettings(ann, new Member { Email = "ann@people.test", Role = "OWNER", DeliverySettings = "ALL_MAIL" }));
        // A null second member makes the comparer return false instead of throwing.
        Assert.False(MemberListExtensions.CompareMembersWithoutDeliverySettings(ann, null!));
    }
}
