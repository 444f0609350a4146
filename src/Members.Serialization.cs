/*
 * Turns one page of a member listing from JSON into a read-only list of members plus the token for
 * the next page. A caller passes that token back to fetch the following page and stops once it
 * comes back null.
 */
#nullable disable

using System.Collections.Generic;
using System.Text.Json;

namespace Elsaria.GoogleGroups.Client
{
    /// <summary>
    /// One page of a group's member list. MembersProperty is empty when the page has no
    /// "members"; NextPageToken is null on the last page.
    /// </summary>
    public class Members
    {
        internal Members(IReadOnlyList<Member> membersProperty, string nextPageToken)
        {
            MembersProperty = membersProperty;
            NextPageToken = nextPageToken;
        }

        public IReadOnlyList<Member> MembersProperty { get; }
        public string NextPageToken { get; }

        internal static Members DeserializeMembers(JsonElement element)
        {
            if (element.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            // The list starts empty so MembersProperty is never null, even when members is absent.
            var members = new List<Member>();
            string nextPageToken = default;
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("members"u8))
                {
                    // A JSON null members value is skipped, leaving the list empty.
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        continue;
                    }
                    foreach (var item in property.Value.EnumerateArray())
                    {
                        // Each array item goes through DeserializeMember, so a null item becomes a
                        // null entry in the list.
                        members.Add(Member.DeserializeMember(item));
                    }
                    continue;
                }
                if (property.NameEquals("nextPageToken"u8))
                {
                    nextPageToken = property.Value.GetString();
                    continue;
                }
            }
            return new Members(members, nextPageToken);
        }
    }
}
