/*
 * Drives the Apps, Groups and Members clients against one shared running service, calling both the
 * sync and async form of each operation and checking what comes back. Clients are built three
 * ways: from UwGoogleGroupsClient, as standalone sub-clients, and through the Azure client
 * factory. One test exercises the member-list comparison helpers without any request. The service
 * keeps its data between tests, so each test works on its own group addresses and app name.
 */
using Azure;
using Azure.Core;
using Microsoft.Extensions.Azure;
using Microsoft.Extensions.DependencyInjection;

namespace Elsaria.GoogleGroups.Client.Tests;

/// <summary> One test for each job of the library, through the clients as users build them. </summary>
[Collection("service")]
public class JobTests(ServiceFixture service)
{
    [Fact]
    public async Task Groups_are_created_read_replaced_patched_and_deleted()
    {
        // Tests that touch groups and members use RegisteredClient. The paging test shows a name
        // that never registered being refused with 403 on those paths.
        var groups = service.RegisteredClient("groups-job").GetGroupsClient();

        var one = groups.Create(new Group { Email = "one@groups.test", Name = "One" }).Value;
        var two = (await groups.CreateAsync(new Group { Email = "two@groups.test", Name = "Two", Description = "2" })).Value;
        Assert.False(string.IsNullOrEmpty(one.Id));
        // Both creates must yield distinct, non-empty ids from the service, since neither request
        // body carries one.
        Assert.NotEqual(one.Id, two.Id);

        Assert.Equal("One", groups.GetProperties(one.Id).Value.Name);
        // A GroupsClient built directly from a credential, endpoint and options under the same app
        // name must see the group created through the shared client.
        var alone = new GroupsClient(new FixedTokenCredential("groups-job"), service.Endpoint, ServiceFixture.Options());
        Assert.Equal("Two", alone.GetProperties(two.Id).Value.Name);
        // Looking up TWO@ returns the stored lower-case address, so group keys match email
        // case-insensitively.
        Assert.Equal("two@groups.test", (await groups.GetPropertiesAsync("TWO@groups.test")).Value.Email);

        // Patch merges. Name "One" survives and only Description becomes "first". The next patch
        // changes Name and keeps Description "2".
        var patched = groups.PatchProperties(one.Email, new Group { Description = "first" }).Value;
        Assert.Equal(("One", "first"), (patched.Name, patched.Description));
        patched = (await groups.PatchPropertiesAsync(two.Email, new Group { Name = "Zwei" })).Value;
        Assert.Equal(("Zwei", "2"), (patched.Name, patched.Description));

        // Update replaces the whole group except its id, so Description, never sent, comes back
        // null. The async call shows an id works as the key as well as an email.
        var replaced = groups.UpdateProperties(one.Email, new Group { Email = one.Email, Name = "Uno" }).Value;
        Assert.Equal((one.Id, "Uno", null), (replaced.Id, replaced.Name, replaced.Description));
        replaced = (await groups.UpdatePropertiesAsync(two.Id, new Group { Email = two.Email, Description = "two" })).Value;
        Assert.Equal((two.Id, null, "two"), (replaced.Id, replaced.Name, replaced.Description));

        Assert.Equal(204, groups.DeleteGroup(one.Email).Status);
        Assert.Equal(204, (await groups.DeleteGroupAsync(two.Id)).Status);
        // Reading a deleted group throws RequestFailedException carrying 404.
        Assert.Equal(404, Assert.Throws<RequestFailedException>(() => groups.GetProperties(one.Email)).Status);
    }

    [Fact]
    public async Task Group_settings_are_read_patched_and_replaced()
    {
        var groups = service.RegisteredClient("settings-job").GetGroupsClient();
        const string email = "settings@groups.test";
        groups.Create(new Group { Email = email, Name = "Settings", Description = "S" });

        // These settings were never written. The service derives them at creation, giving kind
        // plus the group's email, name and description.
        var settings = groups.GetSettings(email, "json").Value;
        Assert.Equal(("groupsSettings#groups", email, "Settings", "S"), (settings.Kind, settings.Email, settings.Name, settings.Description));
        Assert.Equal("Settings", (await groups.GetSettingsAsync(email)).Value.Name);

        var patched = groups.PatchSettings(email, new GroupSettings { WhoCanJoin = "ALL_IN_DOMAIN_CAN_JOIN", MaxMessageBytes = 1024 }).Value;
        Assert.Equal(("Settings", "ALL_IN_DOMAIN_CAN_JOIN", 1024), (patched.Name, patched.WhoCanJoin, patched.MaxMessageBytes));
        // Patches accumulate: this one sends only WhoCanAdd, yet WhoCanJoin from the first patch
        // is still there.
        patched = (await groups.PatchSettingsAsync(email, new GroupSettings { WhoCanAdd = "ALL_MEMBERS_CAN_ADD" })).Value;
        Assert.Equal(("ALL_IN_DOMAIN_CAN_JOIN", "ALL_MEMBERS_CAN_ADD"), (patched.WhoCanJoin, patched.WhoCanAdd));

        // Update replaces the settings except the email, so Name and WhoCanJoin set earlier read
        // null. The next update in turn drops WhoCanLeaveGroup.
        var replaced = groups.UpdateSettings(email, new GroupSettings { WhoCanLeaveGroup = "NONE_CAN_LEAVE" }).Value;
        Assert.Equal((email, null, null, "NONE_CAN_LEAVE"), (replaced.Email, replaced.Name, replaced.WhoCanJoin, replaced.WhoCanLeaveGroup));
        replaced = (await groups.UpdateSettingsAsync(email, new GroupSettings { Name = "Renamed" })).Value;
        Assert.Equal((email, "Renamed", null), (replaced.Email, replaced.Name, replaced.WhoCanLeaveGroup));
    }

    [Fact]
    public async Task Members_are_listed_added_looked_up_changed_and_removed()
    {
        var client = service.RegisteredClient("members-job");
        var members = client.GetMembersClient();
        const string group = "members@groups.test";
        client.GetGroupsClient().Create(new Group { Email = group });

        // Adding with no role gives MEMBER, while Ben's explicit OWNER and DIGEST come back
        // unchanged.
        Assert.Equal("MEMBER", members.Add(group, new Member { Email = "ann@people.test" }).Value.Role);
        var ben = (await members.AddAsync(group, new Member { Email = "ben@people.test", Role = "OWNER", DeliverySettings = "DIGEST" })).Value;
        Assert.Equal(("ben@people.test", "OWNER", "DIGEST"), (ben.Email, ben.Role, ben.DeliverySettings));

        // maxResults 1 splits the two members into pages. The second page, fetched with the first
        // page's token, carries no token, because with offset tokens 1 + 1 is not below the count
        // of 2.
        var first = members.GetAll(group, maxResults: 1).Value;
        Assert.Equal("ann@people.test", Assert.Single(first.MembersProperty).Email);
        var second = (await members.GetAllAsync(group, first.NextPageToken, 1)).Value;
        Assert.Equal("ben@people.test", Assert.Single(second.MembersProperty).Email);
        Assert.Null(second.NextPageToken);

        // Member keys match case-insensitively, so ANN@ finds ann.
        Assert.Equal("MEMBER", members.Get(group, "ANN@people.test").Value.Role);
        var alone = new MembersClient(new FixedTokenCredential("members-job"), service.Endpoint, ServiceFixture.Options());
        Assert.Equal("OWNER", alone.Get(group, "ben@people.test").Value.Role);
        Assert.Equal("DIGEST", (await members.GetAsync(group, "ben@people.test")).Value.DeliverySettings);

        Assert.Equal("MANAGER", members.Update(group, "ann@people.test", new Member { Role = "MANAGER" }).Value.Role);
        var changed = (await members.UpdateAsync(group, "ben@people.test", new Member { Role = "MEMBER", DeliverySettings = "NONE" })).Value;
        Assert.Equal(("MEMBER", "NONE"), (changed.Role, changed.DeliverySettings));

        Assert.Equal(204, members.Delete(group, "ann@people.test").Status);
        Assert.Equal(204, (await members.DeleteAsync(group, "ben@people.test")).Status);
        var empty = members.GetAll(group).Value;
        Assert.Empty(empty.MembersProperty);
        Assert.Null(empty.NextPageToken);
    }

    [Fact]
    public async Task Every_page_of_a_member_list_comes_back_sorted_and_a_denied_page_throws()
    {
        var client = service.RegisteredClient("pages-job");
        var members = client.GetMembersClient();
        const string group = "pages@groups.test";
        const string inner = "inner@groups.test";
        client.GetGroupsClient().Create(new Group { Email = group });
        client.GetGroupsClient().Create(new Group { Email = inner });
        // More than the service's default page of 200, added out of order.
        for (var i = 0; i < 201; i++)
        {
            // 37 and 201 share no factor (201 is 3 × 67), so i * 37 % 201 visits each number from
            // 0 to 200 once, out of order. For example, i = 1 gives m037 and i = 6 gives m021 (222
            // − 201). The 000 format pads to three digits so ordinal order equals numeric order.
            await members.AddAsync(group, new Member { Email = $"m{i * 37 % 201:000}@people.test" });
        }
        // The inner group is itself a member, and one of its two members, m000, is already a
        // direct member of the outer group.
        await members.AddAsync(group, new Member { Email = inner });
        await members.AddAsync(inner, new Member { Email = "m000@people.test" });
        await members.AddAsync(inner, new Member { Email = "deep@people.test" });

        var all = await members.GetAllPagesAsync(group);
        // 202 is the 201 people plus the inner group's address. The next check requires the
        // combined pages in ordinal order, which the order of adding is not.
        Assert.Equal(202, all.Count);
        Assert.Equal(all.Select(m => m.Email).Order(StringComparer.Ordinal), all.Select(m => m.Email));

        // With derived membership, m000 from the inner group is already listed and counts once, so
        // only deep adds one, giving 203. Deep sorts first because d comes before i and m.
        var derived = await members.GetAllPagesAsync(group, "true");
        Assert.Equal(203, derived.Count);
        Assert.Equal("deep@people.test", derived[0].Email);

        // The unregistered name is refused on the very first page. GetAllPagesAsync surfaces that
        // refusal as a plain Exception whose message names the page, the group and the status.
        var stranger = service.Client("pages-stranger").GetMembersClient();
        var error = await Assert.ThrowsAsync<Exception>(() => stranger.GetAllPagesAsync(group));
        Assert.StartsWith($"Error retrieving page 1 of {group} member list: 403", error.Message);
    }

    [Fact]
    public void Member_lists_are_compared_with_and_without_delivery_settings()
    {
        var existing = new List<Member>
        {
            new Member { Email = "ann@people.test", Role = "MEMBER", DeliverySettings = "ALL_MAIL" },
            new Member { Email = "ben@people.test", Role = "MEMBER", DeliverySettings = "ALL_MAIL" },
            new Member { Email = "cal@people.test", Role = "OWNER" },
        };
        var wanted = new List<Member>
        {
            new Member { Email = "dee@people.test", Role = "MEMBER" },
            new Member { Email = "ben@people.test", Role = "MEMBER", DeliverySettings = "DIGEST" },
            new Member { Email = "ann@people.test", Role = "MEMBER", DeliverySettings = "ALL_MAIL" },
        };

        // Ann is identical in both lists and lands in no result. Dee is only wanted and ben
        // differs only in delivery settings. Cal is only existing, and the update entry pairs the
        // existing member with the wanted one.
        var result = existing.Compare(wanted);
        Assert.Same(wanted[0], Assert.Single(result.MembersToAdd));
        Assert.Equal((existing[1], wanted[1]), Assert.Single(result.MembersToUpdate));
        Assert.Same(existing[2], Assert.Single(result.ExtraMembers));

        // Ignoring delivery settings makes ben match, so nothing is left to update while adds and
        // extras stay the same.
        var loose = existing.CompareWithoutDeliverySettings(wanted);
        Assert.Empty(loose.MembersToUpdate);
        Assert.Equal(result.MembersToAdd, loose.MembersToAdd);
        Assert.Equal(result.ExtraMembers, loose.ExtraMembers);

        // Typed as IDictionary, so TryAdd binds to an extension method rather than Dictionary's
        // own. The first add wins and the second leaves the value at 1.
        IDictionary<string, int> counts = new Dictionary<string, int>();
        Assert.True(counts.TryAdd("a", 1));
        Assert.False(counts.TryAdd("a", 2));
        Assert.Equal(1, counts["a"]);
    }

    [Fact]
    public async Task Client_applications_are_listed_registered_shown_and_removed()
    {
        var apps = service.Client("apps-job").GetAppsClient();

        // Registering twice returns the caller's id both times rather than failing.
        Assert.Equal("apps-job", apps.Register().Value);
        Assert.Equal("apps-job", (await apps.RegisterAsync()).Value);
        var ids = apps.Get().Value;
        // Other tests register their own apps with the same service, so the list is checked for
        // this id and for ordinal order, not for exact content.
        Assert.Contains("apps-job", ids);
        Assert.Equal(ids.Order(StringComparer.Ordinal), ids);
        Assert.Equal(ids, (await apps.GetAsync()).Value);
        // GetId is read through the raw response, whose content is the JSON string, quotes
        // included.
        Assert.Equal("\"apps-job\"", apps.GetId().Content.ToString());
        Assert.Equal("\"apps-job\"", (await apps.GetIdAsync()).Content.ToString());
        Assert.Equal("\"apps-job\"", new AppsClient(new FixedTokenCredential("apps-job"), service.Endpoint, ServiceFixture.Options()).GetId().Content.ToString());

        Assert.Equal(204, apps.Delete().Status);
        // After Delete, GetId and a second Delete both fail with 404. Registering again lets
        // Delete succeed once more.
        Assert.Equal(404, Assert.Throws<RequestFailedException>(() => apps.GetId()).Status);
        Assert.Equal(404, (await Assert.ThrowsAsync<RequestFailedException>(() => apps.DeleteAsync())).Status);
        apps.Register();
        Assert.Equal(204, (await apps.DeleteAsync()).Status);
        Assert.DoesNotContain("apps-job", apps.Get().Value);
    }

    [Fact]
    public void One_client_registered_with_Azure_hands_out_the_three_sub_clients()
    {
        // Only the no-endpoint client gets this spy. Its one call is expected to end in
        // InvalidOperationException with exactly one recorded URI.
        var spy = new RequestSpy { Stop = true };
        var services = new ServiceCollection();
        services.AddAzureClients(builder =>
        {
            builder.AddUwGoogleGroupsClient(service.Endpoint);
            // The second registration is named, so GetRequiredService still resolves the first
            // one, which uses the fixture's endpoint.
            builder.AddUwGoogleGroupsClient(null!).WithName("no-endpoint").ConfigureOptions(options => options.AddPolicy(spy, HttpPipelinePosition.PerCall));
            builder.UseCredential(new FixedTokenCredential("registered-job"));
            // The fixture's transport applies to both registrations. The credential gives
            // registered-job, the id Register returns below.
            builder.ConfigureDefaults(options => options.Transport = ServiceFixture.Transport());
        });
        using var provider = services.BuildServiceProvider();

        var client = provider.GetRequiredService<UwGoogleGroupsClient>();
        Assert.Equal("registered-job", client.GetAppsClient().Register().Value);
        Assert.Equal("one-client", client.GetGroupsClient().Create(new Group { Email = "one-client@groups.test", Name = "one-client" }).Value.Name);
        Assert.Equal("MEMBER", client.GetMembersClient().Add("one-client@groups.test", new Member { Email = "ann@people.test" }).Value.Role);

        // Without an endpoint the client falls back to its default one.
        var fallback = provider.GetRequiredService<IAzureClientFactory<UwGoogleGroupsClient>>().CreateClient("no-endpoint");
        Assert.Throws<InvalidOperationException>(() => fallback.GetAppsClient().Get());
        // The recorded URI is the default endpoint with /apps appended after its path segment, not
        // at the host root.
        Assert.Equal(new Uri("https://api.campus.example/ggroups/apps"), Assert.Single(spy.Uris));
    }
}
