/*
 * Converts a group-settings record to and from JSON for the client's HTTP calls. Callers build an
 * instance with the parameterless constructor and the setters. ToRequestContent wraps it as
 * request content, and the explicit Write method defines the outgoing JSON: it emits only
 * properties that Optional.IsDefined accepts, under fixed camelCase keys. Responses go the other
 * way. FromResponse parses the body and passes the root element to DeserializeGroupSettings, which
 * gathers each recognized key into a local and hands them all, in order, to the internal
 * constructor. Every value is a string except MaxMessageBytes, an int?, so Write and the reader
 * must keep the same key names.
 */
#nullable disable

using System.Text.Json;
using Azure;
using Azure.Core;

namespace Elsaria.GoogleGroups.Client
{
    /// <summary>
    /// A plain mutable holder with no rules linking one property to another, so any combination of
    /// values, including all null, is accepted and serialized as given. It implements
    /// IUtf8JsonSerializable explicitly, so its Write method does not appear as a public member of
    /// the class.
    /// </summary>
    public class GroupSettings : IUtf8JsonSerializable
    {
        /// <summary>
        /// Leaves every property at its default: null for the strings and for MaxMessageBytes. An
        /// instance built this way and not otherwise changed has nothing for Write to emit except
        /// the empty object braces.
        /// </summary>
        public GroupSettings()
        {
        }

        /// <summary>
        /// Internal, so code inside this assembly, such as DeserializeGroupSettings, can set every
        /// value in one step. It stores each argument exactly as given, with no validation,
        /// trimming or substitution of defaults.
        /// </summary>
        internal GroupSettings(string kind, string email, string name, string description, string whoCanJoin, string whoCanViewMembership, string whoCanViewGroup, string whoCanInvite, string whoCanAdd, string allowExternalMembers, string whoCanPostMessage, string allowWebPosting, string primaryLanguage, int? maxMessageBytes, string isArchived, string archiveOnly, string messageModerationLevel, string spamModerationLevel, string replyTo, string customReplyTo, string includeCustomFooter, string customFooterText, string sendMessageDenyNotification, string defaultMessageDenyNotificationText, string showInGroupDirectory, string allowGoogleCommunication, string membersCanPostAsTheGroup, string messageDisplayFont, string includeInGlobalAddressList, string whoCanLeaveGroup, string whoCanContactOwner, string whoCanAddReferences, string whoCanAssignTopics, string whoCanUnassignTopic, string whoCanTakeTopics, string whoCanMarkDuplicate, string whoCanMarkNoResponseNeeded, string whoCanMarkFavoriteReplyOnAnyTopic, string whoCanMarkFavoriteReplyOnOwnTopic, string whoCanUnmarkFavoriteReplyOnAnyTopic, string whoCanEnterFreeFormTags, string whoCanModifyTagsAndCategories, string favoriteRepliesOnTop, string whoCanApproveMembers, string whoCanBanUsers, string whoCanModifyMembers, string whoCanApproveMessages, string whoCanDeleteAnyPost, string whoCanDeleteTopics, string whoCanLockTopics, string whoCanMoveTopicsIn, string whoCanMoveTopicsOut, string whoCanPostAnnouncements, string whoCanHideAbuse, string whoCanMakeTopicsSticky, string whoCanModerateMembers, string whoCanModerateContent, string whoCanAssistContent, string customRolesEnabledForSettingsToBeMerged, string enableCollaborativeInbox, string whoCanDiscoverGroup)
        {
            // Each line assigns through an auto-property setter. The result is therefore the same
            // as an object built with the parameterless constructor and then given the same values
            // property by property.
            Kind = kind;
            Email = email;
            Name = name;
            Description = description;
            WhoCanJoin = whoCanJoin;
            WhoCanViewMembership = whoCanViewMembership;
            WhoCanViewGroup = whoCanViewGroup;
            WhoCanInvite = whoCanInvite;
            WhoCanAdd = whoCanAdd;
            AllowExternalMembers = allowExternalMembers;
            WhoCanPostMessage = whoCanPostMessage;
            AllowWebPosting = allowWebPosting;
            PrimaryLanguage = primaryLanguage;
            // The only non-string argument. Null here means the key was missing from the input or
            // held JSON null, and Write will then leave maxMessageBytes out.
            MaxMessageBytes = maxMessageBytes;
            IsArchived = isArchived;
            ArchiveOnly = archiveOnly;
            MessageModerationLevel = messageModerationLevel;
            SpamModerationLevel = spamModerationLevel;
            ReplyTo = replyTo;
            CustomReplyTo = customReplyTo;
            IncludeCustomFooter = includeCustomFooter;
            CustomFooterText = customFooterText;
            SendMessageDenyNotification = sendMessageDenyNotification;
            DefaultMessageDenyNotificationText = defaultMessageDenyNotificationText;
            ShowInGroupDirectory = showInGroupDirectory;
            AllowGoogleCommunication = allowGoogleCommunication;
            MembersCanPostAsTheGroup = membersCanPostAsTheGroup;
            MessageDisplayFont = messageDisplayFont;
            IncludeInGlobalAddressList = includeInGlobalAddressList;
            WhoCanLeaveGroup = whoCanLeaveGroup;
            WhoCanContactOwner = whoCanContactOwner;
            WhoCanAddReferences = whoCanAddReferences;
            WhoCanAssignTopics = whoCanAssignTopics;
            WhoCanUnassignTopic = whoCanUnassignTopic;
            WhoCanTakeTopics = whoCanTakeTopics;
            WhoCanMarkDuplicate = whoCanMarkDuplicate;
            WhoCanMarkNoResponseNeeded = whoCanMarkNoResponseNeeded;
            WhoCanMarkFavoriteReplyOnAnyTopic = whoCanMarkFavoriteReplyOnAnyTopic;
            WhoCanMarkFavoriteReplyOnOwnTopic = whoCanMarkFavoriteReplyOnOwnTopic;
            WhoCanUnmarkFavoriteReplyOnAnyTopic = whoCanUnmarkFavoriteReplyOnAnyTopic;
            WhoCanEnterFreeFormTags = whoCanEnterFreeFormTags;
            WhoCanModifyTagsAndCategories = whoCanModifyTagsAndCategories;
            FavoriteRepliesOnTop = favoriteRepliesOnTop;
            WhoCanApproveMembers = whoCanApproveMembers;
            WhoCanBanUsers = whoCanBanUsers;
            WhoCanModifyMembers = whoCanModifyMembers;
            WhoCanApproveMessages = whoCanApproveMessages;
            WhoCanDeleteAnyPost = whoCanDeleteAnyPost;
            WhoCanDeleteTopics = whoCanDeleteTopics;
            WhoCanLockTopics = whoCanLockTopics;
            WhoCanMoveTopicsIn = whoCanMoveTopicsIn;
            WhoCanMoveTopicsOut = whoCanMoveTopicsOut;
            WhoCanPostAnnouncements = whoCanPostAnnouncements;
            WhoCanHideAbuse = whoCanHideAbuse;
            WhoCanMakeTopicsSticky = whoCanMakeTopicsSticky;
            WhoCanModerateMembers = whoCanModerateMembers;
            WhoCanModerateContent = whoCanModerateContent;
            WhoCanAssistContent = whoCanAssistContent;
            CustomRolesEnabledForSettingsToBeMerged = customRolesEnabledForSettingsToBeMerged;
            EnableCollaborativeInbox = enableCollaborativeInbox;
            WhoCanDiscoverGroup = whoCanDiscoverGroup;
        }

        /// <summary>
        /// Nullable annotations are disabled for this file, so these string properties raise no
        /// compiler null warnings. Null is the normal "not set" state, and Write skips the key of
        /// any property left null.
        /// </summary>
        public string Kind { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string WhoCanJoin { get; set; }
        public string WhoCanViewMembership { get; set; }
        public string WhoCanViewGroup { get; set; }
        public string WhoCanInvite { get; set; }
        public string WhoCanAdd { get; set; }
        /// <summary>
        /// This is a string like its neighbours, not a bool. Write sends whatever text it holds, so
        /// a value of "true" goes out as the JSON string "true", not as a JSON boolean.
        /// </summary>
        public string AllowExternalMembers { get; set; }
        public string WhoCanPostMessage { get; set; }
        public string AllowWebPosting { get; set; }
        public string PrimaryLanguage { get; set; }
        /// <summary>
        /// A nullable int, so a missing value can be null rather than 0. Write reads .Value only
        /// after Optional.IsDefined accepts it, and DeserializeGroupSettings assigns it only from a
        /// JSON value that is not null.
        /// </summary>
        public int? MaxMessageBytes { get; set; }
        /// <summary>
        /// IsArchived and ArchiveOnly are plain text as well. Nothing parses or normalizes them, so
        /// "true" and "TRUE" are kept and sent exactly as written.
        /// </summary>
        public string IsArchived { get; set; }
        public string ArchiveOnly { get; set; }
        public string MessageModerationLevel { get; set; }
        public string SpamModerationLevel { get; set; }
        public string ReplyTo { get; set; }
        public string CustomReplyTo { get; set; }
        public string IncludeCustomFooter { get; set; }
        public string CustomFooterText { get; set; }
        public string SendMessageDenyNotification { get; set; }
        public string DefaultMessageDenyNotificationText { get; set; }
        public string ShowInGroupDirectory { get; set; }
        public string AllowGoogleCommunication { get; set; }
        public string MembersCanPostAsTheGroup { get; set; }
        public string MessageDisplayFont { get; set; }
        public string IncludeInGlobalAddressList { get; set; }
        public string WhoCanLeaveGroup { get; set; }
        public string WhoCanContactOwner { get; set; }
        public string WhoCanAddReferences { get; set; }
        public string WhoCanAssignTopics { get; set; }
        public string WhoCanUnassignTopic { get; set; }
        public string WhoCanTakeTopics { get; set; }
        public string WhoCanMarkDuplicate { get; set; }
        public string WhoCanMarkNoResponseNeeded { get; set; }
        public string WhoCanMarkFavoriteReplyOnAnyTopic { get; set; }
        public string WhoCanMarkFavoriteReplyOnOwnTopic { get; set; }
        public string WhoCanUnmarkFavoriteReplyOnAnyTopic { get; set; }
        public string WhoCanEnterFreeFormTags { get; set; }
        public string WhoCanModifyTagsAndCategories { get; set; }
        public string FavoriteRepliesOnTop { get; set; }
        public string WhoCanApproveMembers { get; set; }
        public string WhoCanBanUsers { get; set; }
        public string WhoCanModifyMembers { get; set; }
        public string WhoCanApproveMessages { get; set; }
        public string WhoCanDeleteAnyPost { get; set; }
        public string WhoCanDeleteTopics { get; set; }
        public string WhoCanLockTopics { get; set; }
        public string WhoCanMoveTopicsIn { get; set; }
        public string WhoCanMoveTopicsOut { get; set; }
        public string WhoCanPostAnnouncements { get; set; }
        public string WhoCanHideAbuse { get; set; }
        public string WhoCanMakeTopicsSticky { get; set; }
        public string WhoCanModerateMembers { get; set; }
        public string WhoCanModerateContent { get; set; }
        public string WhoCanAssistContent { get; set; }
        public string CustomRolesEnabledForSettingsToBeMerged { get; set; }
        public string EnableCollaborativeInbox { get; set; }
        /// <summary>
        /// This is the last property. Adding a new one means touching six places in step: a
        /// property here, a constructor parameter and assignment, a Write block, a local in
        /// DeserializeGroupSettings, a matching branch in its loop, and an argument in its
        /// constructor call.
        /// </summary>
        public string WhoCanDiscoverGroup { get; set; }

        /// <summary>
        /// Emits one JSON object. Each property is tested with Optional.IsDefined; when it is
        /// accepted, its key and value are written, and otherwise nothing is written for it, so an
        /// unset property is absent from the payload rather than sent as null. Keys are fixed UTF-8
        /// literals and must stay byte-identical to the names DeserializeGroupSettings matches, or
        /// values will not survive a round trip.
        /// </summary>
        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            // Opens the object that WriteEndObject closes at the bottom. Every key and value pair
            // below must be written between these two calls.
            writer.WriteStartObject();
            // Example: with only Name set to "Team", every block except the name block is skipped,
            // and the whole output is {"name":"Team"}.
            if (Optional.IsDefined(Kind))
            {
                // The u8 suffix makes the key a UTF-8 byte literal, so the writer gets encoded
                // bytes directly instead of converting a string to UTF-8 on every call.
                writer.WritePropertyName("kind"u8);
                writer.WriteStringValue(Kind);
            }
            if (Optional.IsDefined(Email))
            {
                writer.WritePropertyName("email"u8);
                writer.WriteStringValue(Email);
            }
            if (Optional.IsDefined(Name))
            {
                writer.WritePropertyName("name"u8);
                writer.WriteStringValue(Name);
            }
            // WriteStringValue escapes quotes, backslashes and control characters as it writes. A
            // Description containing a line break is therefore written as \n inside the JSON
            // string, and callers need not escape anything themselves.
            if (Optional.IsDefined(Description))
            {
                writer.WritePropertyName("description"u8);
                writer.WriteStringValue(Description);
            }
            // The whoCan values are written verbatim. Nothing here checks them against any fixed
            // set of values, so a misspelled value is sent unchanged and is not caught in this
            // code.
            if (Optional.IsDefined(WhoCanJoin))
            {
                writer.WritePropertyName("whoCanJoin"u8);
                writer.WriteStringValue(WhoCanJoin);
            }
            if (Optional.IsDefined(WhoCanViewMembership))
            {
                writer.WritePropertyName("whoCanViewMembership"u8);
                writer.WriteStringValue(WhoCanViewMembership);
            }
            if (Optional.IsDefined(WhoCanViewGroup))
            {
                writer.WritePropertyName("whoCanViewGroup"u8);
                writer.WriteStringValue(WhoCanViewGroup);
            }
            if (Optional.IsDefined(WhoCanInvite))
            {
                writer.WritePropertyName("whoCanInvite"u8);
                writer.WriteStringValue(WhoCanInvite);
            }
            if (Optional.IsDefined(WhoCanAdd))
            {
                writer.WritePropertyName("whoCanAdd"u8);
                writer.WriteStringValue(WhoCanAdd);
            }
            if (Optional.IsDefined(AllowExternalMembers))
            {
                writer.WritePropertyName("allowExternalMembers"u8);
                writer.WriteStringValue(AllowExternalMembers);
            }
            if (Optional.IsDefined(WhoCanPostMessage))
            {
                writer.WritePropertyName("whoCanPostMessage"u8);
                writer.WriteStringValue(WhoCanPostMessage);
            }
            if (Optional.IsDefined(AllowWebPosting))
            {
                writer.WritePropertyName("allowWebPosting"u8);
                writer.WriteStringValue(AllowWebPosting);
            }
            if (Optional.IsDefined(PrimaryLanguage))
            {
                writer.WritePropertyName("primaryLanguage"u8);
                writer.WriteStringValue(PrimaryLanguage);
            }
            // This is the one numeric key. The guard must come before .Value, because reading
            // .Value of an int? with no value throws InvalidOperationException.
            if (Optional.IsDefined(MaxMessageBytes))
            {
                writer.WritePropertyName("maxMessageBytes"u8);
                // Written as a JSON number, without quotes. For example, 1024 becomes
                // "maxMessageBytes":1024, unlike every other key in this method.
                writer.WriteNumberValue(MaxMessageBytes.Value);
            }
            // Although the name reads like a flag, the value is written as a JSON string.
            // IsArchived = "true" produces "isArchived":"true", and the reader expects that same
            // quoted form back.
            if (Optional.IsDefined(IsArchived))
            {
                writer.WritePropertyName("isArchived"u8);
                writer.WriteStringValue(IsArchived);
            }
            if (Optional.IsDefined(ArchiveOnly))
            {
                writer.WritePropertyName("archiveOnly"u8);
                writer.WriteStringValue(ArchiveOnly);
            }
            if (Optional.IsDefined(MessageModerationLevel))
            {
                writer.WritePropertyName("messageModerationLevel"u8);
                writer.WriteStringValue(MessageModerationLevel);
            }
            if (Optional.IsDefined(SpamModerationLevel))
            {
                writer.WritePropertyName("spamModerationLevel"u8);
                writer.WriteStringValue(SpamModerationLevel);
            }
            if (Optional.IsDefined(ReplyTo))
            {
                writer.WritePropertyName("replyTo"u8);
                writer.WriteStringValue(ReplyTo);
            }
            if (Optional.IsDefined(CustomReplyTo))
            {
                writer.WritePropertyName("customReplyTo"u8);
                writer.WriteStringValue(CustomReplyTo);
            }
            // IncludeCustomFooter and CustomFooterText are written independently. Nothing ties one
            // to the other, so either key can appear in the output without the other.
            if (Optional.IsDefined(IncludeCustomFooter))
            {
                writer.WritePropertyName("includeCustomFooter"u8);
                writer.WriteStringValue(IncludeCustomFooter);
            }
            if (Optional.IsDefined(CustomFooterText))
            {
                writer.WritePropertyName("customFooterText"u8);
                writer.WriteStringValue(CustomFooterText);
            }
            if (Optional.IsDefined(SendMessageDenyNotification))
            {
                writer.WritePropertyName("sendMessageDenyNotification"u8);
                writer.WriteStringValue(SendMessageDenyNotification);
            }
            if (Optional.IsDefined(DefaultMessageDenyNotificationText))
            {
                writer.WritePropertyName("defaultMessageDenyNotificationText"u8);
                writer.WriteStringValue(DefaultMessageDenyNotificationText);
            }
            if (Optional.IsDefined(ShowInGroupDirectory))
            {
                writer.WritePropertyName("showInGroupDirectory"u8);
                writer.WriteStringValue(ShowInGroupDirectory);
            }
            if (Optional.IsDefined(AllowGoogleCommunication))
            {
                writer.WritePropertyName("allowGoogleCommunication"u8);
                writer.WriteStringValue(AllowGoogleCommunication);
            }
            if (Optional.IsDefined(MembersCanPostAsTheGroup))
            {
                writer.WritePropertyName("membersCanPostAsTheGroup"u8);
                writer.WriteStringValue(MembersCanPostAsTheGroup);
            }
            if (Optional.IsDefined(MessageDisplayFont))
            {
                writer.WritePropertyName("messageDisplayFont"u8);
                writer.WriteStringValue(MessageDisplayFont);
            }
            if (Optional.IsDefined(IncludeInGlobalAddressList))
            {
                writer.WritePropertyName("includeInGlobalAddressList"u8);
                writer.WriteStringValue(IncludeInGlobalAddressList);
            }
            // Keys appear in the order of these blocks, not the order in which properties were
            // set. DeserializeGroupSettings matches keys by name, so reordering the blocks does
            // not change what is read back.
            if (Optional.IsDefined(WhoCanLeaveGroup))
            {
                writer.WritePropertyName("whoCanLeaveGroup"u8);
                writer.WriteStringValue(WhoCanLeaveGroup);
            }
            if (Optional.IsDefined(WhoCanContactOwner))
            {
                writer.WritePropertyName("whoCanContactOwner"u8);
                writer.WriteStringValue(WhoCanContactOwner);
            }
            if (Optional.IsDefined(WhoCanAddReferences))
            {
                writer.WritePropertyName("whoCanAddReferences"u8);
                writer.WriteStringValue(WhoCanAddReferences);
            }
            if (Optional.IsDefined(WhoCanAssignTopics))
            {
                writer.WritePropertyName("whoCanAssignTopics"u8);
                writer.WriteStringValue(WhoCanAssignTopics);
            }
            if (Optional.IsDefined(WhoCanUnassignTopic))
            {
                writer.WritePropertyName("whoCanUnassignTopic"u8);
                writer.WriteStringValue(WhoCanUnassignTopic);
            }
            if (Optional.IsDefined(WhoCanTakeTopics))
            {
                writer.WritePropertyName("whoCanTakeTopics"u8);
                writer.WriteStringValue(WhoCanTakeTopics);
            }
            if (Optional.IsDefined(WhoCanMarkDuplicate))
            {
                writer.WritePropertyName("whoCanMarkDuplicate"u8);
                writer.WriteStringValue(WhoCanMarkDuplicate);
            }
            if (Optional.IsDefined(WhoCanMarkNoResponseNeeded))
            {
                writer.WritePropertyName("whoCanMarkNoResponseNeeded"u8);
                writer.WriteStringValue(WhoCanMarkNoResponseNeeded);
            }
            if (Optional.IsDefined(WhoCanMarkFavoriteReplyOnAnyTopic))
            {
                writer.WritePropertyName("whoCanMarkFavoriteReplyOnAnyTopic"u8);
                writer.WriteStringValue(WhoCanMarkFavoriteReplyOnAnyTopic);
            }
            if (Optional.IsDefined(WhoCanMarkFavoriteReplyOnOwnTopic))
            {
                writer.WritePropertyName("whoCanMarkFavoriteReplyOnOwnTopic"u8);
                writer.WriteStringValue(WhoCanMarkFavoriteReplyOnOwnTopic);
            }
            if (Optional.IsDefined(WhoCanUnmarkFavoriteReplyOnAnyTopic))
            {
                writer.WritePropertyName("whoCanUnmarkFavoriteReplyOnAnyTopic"u8);
                writer.WriteStringValue(WhoCanUnmarkFavoriteReplyOnAnyTopic);
            }
            if (Optional.IsDefined(WhoCanEnterFreeFormTags))
            {
                writer.WritePropertyName("whoCanEnterFreeFormTags"u8);
                writer.WriteStringValue(WhoCanEnterFreeFormTags);
            }
            if (Optional.IsDefined(WhoCanModifyTagsAndCategories))
            {
                writer.WritePropertyName("whoCanModifyTagsAndCategories"u8);
                writer.WriteStringValue(WhoCanModifyTagsAndCategories);
            }
            if (Optional.IsDefined(FavoriteRepliesOnTop))
            {
                writer.WritePropertyName("favoriteRepliesOnTop"u8);
                writer.WriteStringValue(FavoriteRepliesOnTop);
            }
            if (Optional.IsDefined(WhoCanApproveMembers))
            {
                writer.WritePropertyName("whoCanApproveMembers"u8);
                writer.WriteStringValue(WhoCanApproveMembers);
            }
            if (Optional.IsDefined(WhoCanBanUsers))
            {
                writer.WritePropertyName("whoCanBanUsers"u8);
                writer.WriteStringValue(WhoCanBanUsers);
            }
            if (Optional.IsDefined(WhoCanModifyMembers))
            {
                writer.WritePropertyName("whoCanModifyMembers"u8);
                writer.WriteStringValue(WhoCanModifyMembers);
            }
            if (Optional.IsDefined(WhoCanApproveMessages))
            {
                writer.WritePropertyName("whoCanApproveMessages"u8);
                writer.WriteStringValue(WhoCanApproveMessages);
            }
            if (Optional.IsDefined(WhoCanDeleteAnyPost))
            {
                writer.WritePropertyName("whoCanDeleteAnyPost"u8);
                writer.WriteStringValue(WhoCanDeleteAnyPost);
            }
            if (Optional.IsDefined(WhoCanDeleteTopics))
            {
                writer.WritePropertyName("whoCanDeleteTopics"u8);
                writer.WriteStringValue(WhoCanDeleteTopics);
            }
            if (Optional.IsDefined(WhoCanLockTopics))
            {
                writer.WritePropertyName("whoCanLockTopics"u8);
                writer.WriteStringValue(WhoCanLockTopics);
            }
            if (Optional.IsDefined(WhoCanMoveTopicsIn))
            {
                writer.WritePropertyName("whoCanMoveTopicsIn"u8);
                writer.WriteStringValue(WhoCanMoveTopicsIn);
            }
            if (Optional.IsDefined(WhoCanMoveTopicsOut))
            {
                writer.WritePropertyName("whoCanMoveTopicsOut"u8);
                writer.WriteStringValue(WhoCanMoveTopicsOut);
            }
            if (Optional.IsDefined(WhoCanPostAnnouncements))
            {
                writer.WritePropertyName("whoCanPostAnnouncements"u8);
                writer.WriteStringValue(WhoCanPostAnnouncements);
            }
            if (Optional.IsDefined(WhoCanHideAbuse))
            {
                writer.WritePropertyName("whoCanHideAbuse"u8);
                writer.WriteStringValue(WhoCanHideAbuse);
            }
            if (Optional.IsDefined(WhoCanMakeTopicsSticky))
            {
                writer.WritePropertyName("whoCanMakeTopicsSticky"u8);
                writer.WriteStringValue(WhoCanMakeTopicsSticky);
            }
            if (Optional.IsDefined(WhoCanModerateMembers))
            {
                writer.WritePropertyName("whoCanModerateMembers"u8);
                writer.WriteStringValue(WhoCanModerateMembers);
            }
            if (Optional.IsDefined(WhoCanModerateContent))
            {
                writer.WritePropertyName("whoCanModerateContent"u8);
                writer.WriteStringValue(WhoCanModerateContent);
            }
            if (Optional.IsDefined(WhoCanAssistContent))
            {
                writer.WritePropertyName("whoCanAssistContent"u8);
                writer.WriteStringValue(WhoCanAssistContent);
            }
            // Long key names like this one are compared byte for byte by the reader. Any change of
            // case or spelling here must be repeated in the matching NameEquals branch of
            // DeserializeGroupSettings.
            if (Optional.IsDefined(CustomRolesEnabledForSettingsToBeMerged))
            {
                writer.WritePropertyName("customRolesEnabledForSettingsToBeMerged"u8);
                writer.WriteStringValue(CustomRolesEnabledForSettingsToBeMerged);
            }
            if (Optional.IsDefined(EnableCollaborativeInbox))
            {
                writer.WritePropertyName("enableCollaborativeInbox"u8);
                writer.WriteStringValue(EnableCollaborativeInbox);
            }
            // This is the last optional pair. A new property needs its own block here, before
            // WriteEndObject.
            if (Optional.IsDefined(WhoCanDiscoverGroup))
            {
                writer.WritePropertyName("whoCanDiscoverGroup"u8);
                writer.WriteStringValue(WhoCanDiscoverGroup);
            }
            // Closes the object opened at the top, returning the writer to the depth it had before
            // Write began, so surrounding content can follow.
            writer.WriteEndObject();
        }

        /// <summary>
        /// Builds a GroupSettings from one JSON element. A JSON null gives a null reference rather
        /// than an empty object, so callers must handle null. Any other element must be an object,
        /// because EnumerateObject throws InvalidOperationException for arrays, strings or numbers.
        /// Each known key fills a local, and unknown keys are ignored. A key that never appears
        /// leaves its local null, so for string properties a missing key and an explicit JSON null
        /// end up the same.
        /// </summary>
        internal static GroupSettings DeserializeGroupSettings(JsonElement element)
        {
            // Checked before enumerating because EnumerateObject would throw on a null element. A
            // payload that is just the literal null maps to a null result.
            if (element.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            // Each local starts at default, which is null for the strings and for the int?. That
            // is the value the constructor receives for any key absent from the input.
            string kind = default;
            string email = default;
            string name = default;
            string description = default;
            string whoCanJoin = default;
            string whoCanViewMembership = default;
            string whoCanViewGroup = default;
            string whoCanInvite = default;
            string whoCanAdd = default;
            string allowExternalMembers = default;
            string whoCanPostMessage = default;
            string allowWebPosting = default;
            string primaryLanguage = default;
            int? maxMessageBytes = default;
            string isArchived = default;
            string archiveOnly = default;
            string messageModerationLevel = default;
            string spamModerationLevel = default;
            string replyTo = default;
            string customReplyTo = default;
            string includeCustomFooter = default;
            string customFooterText = default;
            string sendMessageDenyNotification = default;
            string defaultMessageDenyNotificationText = default;
            string showInGroupDirectory = default;
            string allowGoogleCommunication = default;
            string membersCanPostAsTheGroup = default;
            string messageDisplayFont = default;
            string includeInGlobalAddressList = default;
            string whoCanLeaveGroup = default;
            string whoCanContactOwner = default;
            string whoCanAddReferences = default;
            string whoCanAssignTopics = default;
            string whoCanUnassignTopic = default;
            string whoCanTakeTopics = default;
            string whoCanMarkDuplicate = default;
            string whoCanMarkNoResponseNeeded = default;
            string whoCanMarkFavoriteReplyOnAnyTopic = default;
            string whoCanMarkFavoriteReplyOnOwnTopic = default;
            string whoCanUnmarkFavoriteReplyOnAnyTopic = default;
            string whoCanEnterFreeFormTags = default;
            string whoCanModifyTagsAndCategories = default;
            string favoriteRepliesOnTop = default;
            string whoCanApproveMembers = default;
            string whoCanBanUsers = default;
            string whoCanModifyMembers = default;
            string whoCanApproveMessages = default;
            string whoCanDeleteAnyPost = default;
            string whoCanDeleteTopics = default;
            string whoCanLockTopics = default;
            string whoCanMoveTopicsIn = default;
            string whoCanMoveTopicsOut = default;
            string whoCanPostAnnouncements = default;
            string whoCanHideAbuse = default;
            string whoCanMakeTopicsSticky = default;
            string whoCanModerateMembers = default;
            string whoCanModerateContent = default;
            string whoCanAssistContent = default;
            string customRolesEnabledForSettingsToBeMerged = default;
            string enableCollaborativeInbox = default;
            string whoCanDiscoverGroup = default;
            // Properties are visited in document order, so if a key appears twice, the later value
            // overwrites the earlier one. Each matching branch ends with continue, which skips the
            // remaining comparisons. A name that matches no branch reaches the end of the loop
            // body and is dropped.
            foreach (var property in element.EnumerateObject())
            {
                // NameEquals compares the raw UTF-8 name ordinally. "Kind" or "KIND" would not
                // match and would be ignored like any unknown key.
                if (property.NameEquals("kind"u8))
                {
                    // GetString returns null for a JSON null value. It throws
                    // InvalidOperationException for any other kind that is not a string, such as a
                    // number or a boolean.
                    kind = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("email"u8))
                {
                    email = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("name"u8))
                {
                    name = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("description"u8))
                {
                    description = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanJoin"u8))
                {
                    whoCanJoin = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanViewMembership"u8))
                {
                    whoCanViewMembership = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanViewGroup"u8))
                {
                    whoCanViewGroup = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanInvite"u8))
                {
                    whoCanInvite = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanAdd"u8))
                {
                    whoCanAdd = property.Value.GetString();
                    continue;
                }
                // A bare JSON boolean such as "allowExternalMembers": true makes GetString throw.
                // Only a quoted value such as "true" is accepted for this key.
                if (property.NameEquals("allowExternalMembers"u8))
                {
                    allowExternalMembers = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanPostMessage"u8))
                {
                    whoCanPostMessage = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("allowWebPosting"u8))
                {
                    allowWebPosting = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("primaryLanguage"u8))
                {
                    primaryLanguage = property.Value.GetString();
                    continue;
                }
                // Only this branch checks for JSON null first, because GetInt32 throws on a null
                // value instead of returning null the way GetString does. A null leaves
                // maxMessageBytes unset.
                if (property.NameEquals("maxMessageBytes"u8))
                {
                    if (property.Value.ValueKind == JsonValueKind.Null)
                    {
                        continue;
                    }
                    // GetInt32 accepts only whole numbers in Int32 range. 1024 reads as 1024. 1.5
                    // or 3000000000 (above 2147483647) throw FormatException, and a quoted "1024"
                    // throws InvalidOperationException.
                    maxMessageBytes = property.Value.GetInt32();
                    continue;
                }
                if (property.NameEquals("isArchived"u8))
                {
                    // Read as text like the rest. The string is kept exactly, with no change to
                    // case or whitespace.
                    isArchived = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("archiveOnly"u8))
                {
                    archiveOnly = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("messageModerationLevel"u8))
                {
                    messageModerationLevel = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("spamModerationLevel"u8))
                {
                    spamModerationLevel = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("replyTo"u8))
                {
                    replyTo = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("customReplyTo"u8))
                {
                    customReplyTo = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("includeCustomFooter"u8))
                {
                    includeCustomFooter = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("customFooterText"u8))
                {
                    customFooterText = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("sendMessageDenyNotification"u8))
                {
                    sendMessageDenyNotification = property.Value.GetString();
                    continue;
                }
                // GetString decodes JSON escape sequences, so a \n in the payload arrives in this
                // free-text value as a real line break. That is the same form Write would escape
                // again on the way out.
                if (property.NameEquals("defaultMessageDenyNotificationText"u8))
                {
                    defaultMessageDenyNotificationText = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("showInGroupDirectory"u8))
                {
                    showInGroupDirectory = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("allowGoogleCommunication"u8))
                {
                    allowGoogleCommunication = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("membersCanPostAsTheGroup"u8))
                {
                    membersCanPostAsTheGroup = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("messageDisplayFont"u8))
                {
                    messageDisplayFont = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("includeInGlobalAddressList"u8))
                {
                    includeInGlobalAddressList = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanLeaveGroup"u8))
                {
                    whoCanLeaveGroup = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanContactOwner"u8))
                {
                    whoCanContactOwner = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanAddReferences"u8))
                {
                    whoCanAddReferences = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanAssignTopics"u8))
                {
                    whoCanAssignTopics = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanUnassignTopic"u8))
                {
                    whoCanUnassignTopic = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanTakeTopics"u8))
                {
                    whoCanTakeTopics = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanMarkDuplicate"u8))
                {
                    whoCanMarkDuplicate = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanMarkNoResponseNeeded"u8))
                {
                    whoCanMarkNoResponseNeeded = property.Value.GetString();
                    continue;
                }
                // Branches are tried in order, so a key near the end of the list passes every
                // earlier comparison first. Each property therefore costs up to one comparison per
                // branch.
                if (property.NameEquals("whoCanMarkFavoriteReplyOnAnyTopic"u8))
                {
                    whoCanMarkFavoriteReplyOnAnyTopic = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanMarkFavoriteReplyOnOwnTopic"u8))
                {
                    whoCanMarkFavoriteReplyOnOwnTopic = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanUnmarkFavoriteReplyOnAnyTopic"u8))
                {
                    whoCanUnmarkFavoriteReplyOnAnyTopic = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanEnterFreeFormTags"u8))
                {
                    whoCanEnterFreeFormTags = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanModifyTagsAndCategories"u8))
                {
                    whoCanModifyTagsAndCategories = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("favoriteRepliesOnTop"u8))
                {
                    favoriteRepliesOnTop = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanApproveMembers"u8))
                {
                    whoCanApproveMembers = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanBanUsers"u8))
                {
                    whoCanBanUsers = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanModifyMembers"u8))
                {
                    whoCanModifyMembers = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanApproveMessages"u8))
                {
                    whoCanApproveMessages = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanDeleteAnyPost"u8))
                {
                    whoCanDeleteAnyPost = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanDeleteTopics"u8))
                {
                    whoCanDeleteTopics = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanLockTopics"u8))
                {
                    whoCanLockTopics = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanMoveTopicsIn"u8))
                {
                    whoCanMoveTopicsIn = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanMoveTopicsOut"u8))
                {
                    whoCanMoveTopicsOut = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanPostAnnouncements"u8))
                {
                    whoCanPostAnnouncements = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanHideAbuse"u8))
                {
                    whoCanHideAbuse = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanMakeTopicsSticky"u8))
                {
                    whoCanMakeTopicsSticky = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanModerateMembers"u8))
                {
                    whoCanModerateMembers = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanModerateContent"u8))
                {
                    whoCanModerateContent = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("whoCanAssistContent"u8))
                {
                    whoCanAssistContent = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("customRolesEnabledForSettingsToBeMerged"u8))
                {
                    customRolesEnabledForSettingsToBeMerged = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("enableCollaborativeInbox"u8))
                {
                    enableCollaborativeInbox = property.Value.GetString();
                    continue;
                }
                // This is the last recognized key. A new property needs a branch like this one, a
                // local above, and a position in the constructor call below.
                if (property.NameEquals("whoCanDiscoverGroup"u8))
                {
                    whoCanDiscoverGroup = property.Value.GetString();
                    continue;
                }
            }
            // A positional call into the internal constructor. The argument order must match its
            // parameter list exactly: all arguments except maxMessageBytes are strings, so
            // swapping two neighbours compiles and puts each value in the wrong property.
            return new GroupSettings(kind, email, name, description, whoCanJoin, whoCanViewMembership, whoCanViewGroup, whoCanInvite, whoCanAdd, allowExternalMembers, whoCanPostMessage, allowWebPosting, primaryLanguage, maxMessageBytes, isArchived, archiveOnly, messageModerationLevel, spamModerationLevel, replyTo, customReplyTo, includeCustomFooter, customFooterText, sendMessageDenyNotification, defaultMessageDenyNotificationText, showInGroupDirectory, allowGoogleCommunication, membersCanPostAsTheGroup, messageDisplayFont, includeInGlobalAddressList, whoCanLeaveGroup, whoCanContactOwner, whoCanAddReferences, whoCanAssignTopics, whoCanUnassignTopic, whoCanTakeTopics, whoCanMarkDuplicate, whoCanMarkNoResponseNeeded, whoCanMarkFavoriteReplyOnAnyTopic, whoCanMarkFavoriteReplyOnOwnTopic, whoCanUnmarkFavoriteReplyOnAnyTopic, whoCanEnterFreeFormTags, whoCanModifyTagsAndCategories, favoriteRepliesOnTop, whoCanApproveMembers, whoCanBanUsers, whoCanModifyMembers, whoCanApproveMessages, whoCanDeleteAnyPost, whoCanDeleteTopics, whoCanLockTopics, whoCanMoveTopicsIn, whoCanMoveTopicsOut, whoCanPostAnnouncements, whoCanHideAbuse, whoCanMakeTopicsSticky, whoCanModerateMembers, whoCanModerateContent, whoCanAssistContent, customRolesEnabledForSettingsToBeMerged, enableCollaborativeInbox, whoCanDiscoverGroup);
        }

        /// <summary>
        /// Parses the whole response body and deserializes its root element. The using declaration
        /// disposes the JsonDocument when the method returns. The result stays usable after that,
        /// because DeserializeGroupSettings copies every value out as a new string or an int. A
        /// malformed or empty body makes JsonDocument.Parse throw a JsonException, and a body that
        /// is the literal null yields a null result.
        /// </summary>
        internal static GroupSettings FromResponse(Response response)
        {
            // response.Content is BinaryData and is passed to Parse as bytes. The parse options
            // come from ModelSerializationExtensions.
            using var document = JsonDocument.Parse(response.Content, ModelSerializationExtensions.JsonDocumentOptions);
            return DeserializeGroupSettings(document.RootElement);
        }

        /// <summary>
        /// Wraps this object as JSON request content for an outgoing call. Being virtual, it lets a
        /// derived type change how its body is produced. Each call creates a new content instance,
        /// so one settings object can be changed and sent again.
        /// </summary>
        internal virtual RequestContent ToRequestContent()
        {
            var content = new Utf8JsonRequestContent();
            // GroupSettings exposes its JSON shape only through the explicit
            // IUtf8JsonSerializable.Write above. The whole object is handed over here in one call,
            // not property by property.
            content.JsonWriter.WriteObjectValue(this);
            return content;
        }
    }
}
