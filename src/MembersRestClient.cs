#nullable disable

using System;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Core.Pipeline;

namespace Elsaria.GoogleGroups.Client
{
    /// <summary>
    /// Wraps one HTTP pipeline and one base endpoint for a group's members. Each operation has a
    /// Create*Request builder plus matching async and sync senders with the same status handling.
    /// </summary>
    internal class MembersRestClient
    {
        private readonly HttpPipeline _pipeline;
        private readonly Uri _endpoint;

        /// <summary> The ClientDiagnostics is used to provide tracing support for the client library. </summary>
        internal ClientDiagnostics ClientDiagnostics { get; }

        /// <summary> Initializes a new instance of MembersRestClient. </summary>
        /// <param name="clientDiagnostics"> The handler for diagnostic messaging in the client. </param>
        /// <param name="pipeline"> The HTTP pipeline for sending and receiving REST requests and responses. </param>
        /// <param name="endpoint"> The base URI for the service. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="clientDiagnostics"/> or <paramref name="pipeline"/> is null. </exception>
        public MembersRestClient(ClientDiagnostics clientDiagnostics, HttpPipeline pipeline, Uri endpoint = null)
        {
            ClientDiagnostics = clientDiagnostics ?? throw new ArgumentNullException(nameof(clientDiagnostics));
            _pipeline = pipeline ?? throw new ArgumentNullException(nameof(pipeline));
            _endpoint = endpoint ?? new Uri("https://api.campus.example/ggroups");
        }

        /// <summary> Starts a request on the group's members path, with the member key after it when one is given. </summary>
        private HttpMessage CreateMembersRequest(RequestMethod method, string groupEmail, string memberKey)
        {
            var message = _pipeline.CreateMessage();
            message.Request.Method = method;
            var uri = new RawRequestUriBuilder();
            uri.Reset(_endpoint);
            uri.AppendPath("/admin/directory/v1/groups/", false);
            uri.AppendPath(groupEmail, true);
            uri.AppendPath("/members", false);
            if (memberKey != null)
            {
                uri.AppendPath("/", false);
                uri.AppendPath(memberKey, true);
            }
            message.Request.Uri = uri;
            return message;
        }

        internal HttpMessage CreateGetAllRequest(string groupEmail, string pageToken, int? maxResults, string includeDerivedMembership)
        {
            var message = CreateMembersRequest(RequestMethod.Get, groupEmail, null);
            var uri = message.Request.Uri;
            // Each query parameter is sent only when the caller gives it.
            if (pageToken != null)
            {
                uri.AppendQuery("pageToken", pageToken, true);
            }
            if (maxResults != null)
            {
                uri.AppendQuery("maxResults", maxResults.Value.ToString(System.Globalization.CultureInfo.InvariantCulture), true);
            }
            if (includeDerivedMembership != null)
            {
                uri.AppendQuery("includeDerivedMembership", includeDerivedMembership, true);
            }
            message.Request.Headers.Add("Accept", "application/json");
            return message;
        }

        /// <summary> Lists one page of a group's members; a 403 gives a null value. </summary>
        public async Task<Response<Members>> GetAllAsync(string groupEmail, string pageToken = null, int? maxResults = null, string includeDerivedMembership = null, CancellationToken cancellationToken = default)
        {
            using var message = CreateGetAllRequest(groupEmail, pageToken, maxResults, includeDerivedMembership);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        return Response.FromValue(Members.DeserializeMembers(document.RootElement), message.Response);
                    }

                case 403:
                    return Response.FromValue((Members)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Lists one page of a group's members; a 403 gives a null value. </summary>
        public Response<Members> GetAll(string groupEmail, string pageToken = null, int? maxResults = null, string includeDerivedMembership = null, CancellationToken cancellationToken = default)
        {
            using var message = CreateGetAllRequest(groupEmail, pageToken, maxResults, includeDerivedMembership);
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(Members.DeserializeMembers(document.RootElement), message.Response);
                    }

                case 403:
                    return Response.FromValue((Members)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Builds a request that carries a member as its JSON body. </summary>
        private HttpMessage CreateMemberBodyRequest(RequestMethod method, string groupEmail, string memberKey, Member body)
        {
            var message = CreateMembersRequest(method, groupEmail, memberKey);
            message.Request.Headers.Add("Accept", "application/json");
            message.Request.Headers.Add("Content-Type", "application/json");
            var content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteObjectValue(body);
            message.Request.Content = content;
            return message;
        }

        internal HttpMessage CreateAddRequest(string groupEmail, Member body) => CreateMemberBodyRequest(RequestMethod.Post, groupEmail, null, body);

        /// <summary> Adds a member to a group. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public async Task<Response<Member>> AddAsync(string groupEmail, Member body, CancellationToken cancellationToken = default)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreateAddRequest(groupEmail, body);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            return await ReadMemberAsync(message, cancellationToken).ConfigureAwait(false);
        }

        /// <summary> Adds a member to a group. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public Response<Member> Add(string groupEmail, Member body, CancellationToken cancellationToken = default)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreateAddRequest(groupEmail, body);
            _pipeline.Send(message, cancellationToken);
            return ReadMember(message);
        }

        internal HttpMessage CreateGetRequest(string groupEmail, string memberKey)
        {
            var message = CreateMembersRequest(RequestMethod.Get, groupEmail, memberKey);
            message.Request.Headers.Add("Accept", "application/json");
            return message;
        }

        /// <summary> Looks up a member of a group. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> is null. </exception>
        public async Task<Response<Member>> GetAsync(string groupEmail, string memberKey, CancellationToken cancellationToken = default)
        {
            if (memberKey == null)
            {
                throw new ArgumentNullException(nameof(memberKey));
            }

            using var message = CreateGetRequest(groupEmail, memberKey);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            return await ReadMemberAsync(message, cancellationToken).ConfigureAwait(false);
        }

        /// <summary> Looks up a member of a group. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> is null. </exception>
        public Response<Member> Get(string groupEmail, string memberKey, CancellationToken cancellationToken = default)
        {
            if (memberKey == null)
            {
                throw new ArgumentNullException(nameof(memberKey));
            }

            using var message = CreateGetRequest(groupEmail, memberKey);
            _pipeline.Send(message, cancellationToken);
            return ReadMember(message);
        }

        internal HttpMessage CreateUpdateRequest(string groupEmail, string memberKey, Member body) => CreateMemberBodyRequest(RequestMethod.Put, groupEmail, memberKey, body);

        /// <summary> Replaces a member's role and delivery settings. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> or <paramref name="body"/> is null. </exception>
        public async Task<Response<Member>> UpdateAsync(string groupEmail, string memberKey, Member body, CancellationToken cancellationToken = default)
        {
            if (memberKey == null)
            {
                throw new ArgumentNullException(nameof(memberKey));
            }
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreateUpdateRequest(groupEmail, memberKey, body);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            return await ReadMemberAsync(message, cancellationToken).ConfigureAwait(false);
        }

        /// <summary> Replaces a member's role and delivery settings. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> or <paramref name="body"/> is null. </exception>
        public Response<Member> Update(string groupEmail, string memberKey, Member body, CancellationToken cancellationToken = default)
        {
            if (memberKey == null)
            {
                throw new ArgumentNullException(nameof(memberKey));
            }
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreateUpdateRequest(groupEmail, memberKey, body);
            _pipeline.Send(message, cancellationToken);
            return ReadMember(message);
        }

        /// <summary> A 200 carries the member; any other status throws. </summary>
        private static async Task<Response<Member>> ReadMemberAsync(HttpMessage message, CancellationToken cancellationToken)
        {
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        return Response.FromValue(Member.DeserializeMember(document.RootElement), message.Response);
                    }

                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> A 200 carries the member; any other status throws. </summary>
        private static Response<Member> ReadMember(HttpMessage message)
        {
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(Member.DeserializeMember(document.RootElement), message.Response);
                    }

                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        internal HttpMessage CreateDeleteRequest(string groupEmail, string memberKey)
        {
            var message = CreateMembersRequest(RequestMethod.Delete, groupEmail, memberKey);
            return message;
        }

        /// <summary> Removes a member from a group. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> is null. </exception>
        public async Task<Response> DeleteAsync(string groupEmail, string memberKey, CancellationToken cancellationToken = default)
        {
            if (memberKey == null)
            {
                throw new ArgumentNullException(nameof(memberKey));
            }

            using var message = CreateDeleteRequest(groupEmail, memberKey);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 204:
                    return message.Response;
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Removes a member from a group. </summary>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> is null. </exception>
        public Response Delete(string groupEmail, string memberKey, CancellationToken cancellationToken = default)
        {
            if (memberKey == null)
            {
                throw new ArgumentNullException(nameof(memberKey));
            }

            using var message = CreateDeleteRequest(groupEmail, memberKey);
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 204:
                    return message.Response;
                default:
                    throw new RequestFailedException(message.Response);
            }
        }
    }
}
