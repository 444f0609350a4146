/*
 * Fetches every page of a group's member list by passing each response's next-page token back into
 * GetAllAsync, starting from an empty token. It returns all members sorted by email, throws on an
 * error status, and returns an empty list if a page has no body.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Elsaria.GoogleGroups.Client
{
    public static class MembersClientExtensions
    {
        public static async Task<IList<Member>> GetAllPagesAsync(
            this MembersClient membersClient,
            string groupEmail,
            string? includeDerivedMembership = default,
            CancellationToken cancellationToken = default)
        {
            bool complete = false;
            var pageCount = 1;
            string nextPage = string.Empty;
            var members = new List<Member>();

            // The loop ends once the service returns a null or empty next-page token.
            while (!complete && nextPage != null)
            {
                Azure.NullableResponse<Members> response = await membersClient.GetAllAsync(
                    groupEmail,
                    nextPage,
                    includeDerivedMembership: includeDerivedMembership,
                    cancellationToken: cancellationToken)
                    .ConfigureAwait(continueOnCapturedContext: false);

                var rawResponse = response.GetRawResponse();

                if (rawResponse.IsError)
                {
                    // pageCount is 1-based and appears only in this message.
                    throw new System.Exception($"Error retrieving page {pageCount} of {groupEmail} member list: {rawResponse.Status}: {rawResponse.Content}");
                }

                if (!response.HasValue)
                {
                    // Any members gathered from earlier pages are discarded here.
                    return new List<Member>();
                }

                members.AddRange(response.Value.MembersProperty);
                nextPage = response.Value.NextPageToken;
                complete = string.IsNullOrEmpty(nextPage);
                pageCount++;
            }

            // Sorting happens once after all pages arrive; members repeated across pages are kept.
            return members.OrderBy(o => o.Email).ToList();
        }
    }
}
