/*
 * Holds the outcome of a member-list comparison: members to add, matched pairs that differ, and
 * existing members with no counterpart.
 */
using System.Collections.Generic;

namespace Elsaria.GoogleGroups.Client
{
    public class MemberCompareResult
    {
        public MemberCompareResult(
            IList<Member> membersToAdd,
            IList<(Member Member1, Member Member2)> membersInBoth,
            IList<Member> extraMembers)
        {
            MembersToAdd = membersToAdd;
            ExtraMembers = extraMembers;
            // Each pair holds the existing member first and the incoming member second.
            MembersToUpdate = membersInBoth;
        }

        public IList<Member> MembersToAdd { get; }
        public IList<Member> ExtraMembers { get; }
        public IList<(Member Member1, Member Member2)> MembersToUpdate { get; }
    }
}
