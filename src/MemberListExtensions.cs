/*
 * Diffs an existing member list against a desired one by email, using a pluggable equality test,
 * and returns email-ordered add, update and extra lists. The two presets differ only in whether
 * delivery settings count as a difference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Elsaria.GoogleGroups.Client
{
    public static class MemberListExtensions
    {
        public static MemberCompareResult Compare(
            this IList<Member> members,
            IList<Member> toCompare)
        {
            return members.Compare(toCompare, CompareMembers);
        }

        public static MemberCompareResult CompareWithoutDeliverySettings(
            this IList<Member> members,
            IList<Member> toCompare)
        {
            return members.Compare(toCompare, CompareMembersWithoutDeliverySettings);
        }

        public static MemberCompareResult Compare(
            this IList<Member> members,
            IList<Member> toCompare,
            Func<Member, Member, bool> compareMethod)
        {
            // Keying by email orders each result list and keeps just the first entry per email.
            var toAdd = new SortedList<string, Member>();
            var toUpdate = new SortedList<string, (Member Member1, Member Member2)>();
            var extra = new SortedList<string, Member>();

            // A lookup tolerates duplicate emails in members; only the first member with a given
            // email is compared. Email matching here is case-sensitive.
            var membersByEmail = members.ToLookup(m => m.Email);
            var matchedEmails = new Dictionary<string, string>();

            for (int i = 0, count = toCompare.Count; i < count; i++)
            {
                var m = toCompare[i];

                if (membersByEmail.Contains(m.Email))
                {
                    var compareTarget = membersByEmail[m.Email].First();

                    if (!compareMethod(m, compareTarget))
                    {
                        // Stored as (existing, incoming). If toCompare repeats an email, only the
                        // first pair is kept.
                        toUpdate.TryAdd(m.Email, (compareTarget, m));
                    }

                    // Records matched existing emails so the second loop can find members with no
                    // counterpart.
                    matchedEmails.TryAdd(compareTarget.Email, compareTarget.Email);
                }
                else
                {
                    toAdd.TryAdd(m.Email, m);
                }
            }

            for (int i = 0, count = members.Count; i < count; i++)
            {
                var m = members[i];

                // For example, with members {a,b} and toCompare {b,c}, c goes to add, b goes to
                // update only if compareMethod returns false, and a goes to extra.
                if (!matchedEmails.ContainsKey(m.Email))
                {
                    extra.TryAdd(m.Email, m);
                }
            }

            return new MemberCompareResult(toAdd.Values, toUpdate.Values, extra.Values);
        }

        public static bool CompareMembers(Member member1, Member member2)
        {
            return CompareMembersWithoutDeliverySettings(member1, member2)
                && member1.DeliverySettings == member2.DeliverySettings;
        }

        public static bool CompareMembersWithoutDeliverySettings(Member member1, Member member2)
        {
            // A null member2 gives false. Otherwise the members match if Equals holds, or if their
            // emails match ignoring case and their roles are equal.
            return member2 != null && (member1.Equals(member2)
                || (member1.Email.ToLower() == member2.Email.ToLower()
                && member1.Role == member2.Role));
        }
    }
}
