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
    /// Wraps one HTTP pipeline and one base endpoint. Each operation has a Create*Request builder
    /// plus matching async and sync senders, and each pair must keep the same status handling.
    /// Every operation rejects null arguments before any request is built. A 200 response is parsed
    /// as JSON into a model, and selected failure statuses become null values instead of
    /// exceptions.
    /// </summary>
    internal class GroupsRestClient
    {
        private readonly HttpPipeline _pipeline;
        private readonly Uri _endpoint;

        /// <summary> The ClientDiagnostics is used to provide tracing support for the client library. </summary>
        internal ClientDiagnostics ClientDiagnostics { get; }

        /// <summary> Initializes a new instance of GroupsRestClient. </summary>
        /// <param name="clientDiagnostics"> The handler for diagnostic messaging in the client. </param>
        /// <param name="pipeline"> The HTTP pipeline for sending and receiving REST requests and responses. </param>
        /// <param name="endpoint"> The base URI for the service. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="clientDiagnostics"/> is null. </exception>
        /// <exception cref="ArgumentNullException"> <paramref name="pipeline"/> is null. </exception>
        public GroupsRestClient(ClientDiagnostics clientDiagnostics, HttpPipeline pipeline, Uri endpoint = null)
        {
            // Both the diagnostics handler and the pipeline are required. They are validated here
            // so that later calls never have to null-check them.
            ClientDiagnostics = clientDiagnostics ?? throw new ArgumentNullException(nameof(clientDiagnostics));
            _pipeline = pipeline ?? throw new ArgumentNullException(nameof(pipeline));
            // When no endpoint is supplied, a fixed default base address is used. Every request
            // path is appended to this endpoint, so a custom endpoint must not already contain
            // those API paths.
            _endpoint = endpoint ?? new Uri("https://api.campus.example/ggroups");
        }

        /// <summary>
        /// Builds the POST request that creates a group. It carries the serialized group as a UTF-8
        /// JSON body, and both Accept and Content-Type are set to JSON. Callers must pass a
        /// non-null body, because only the public methods check for null.
        /// </summary>
        internal HttpMessage CreateCreateRequest(Group body)
        {
            var message = _pipeline.CreateMessage();
            var request = message.Request;
            request.Method = RequestMethod.Post;
            var uri = new RawRequestUriBuilder();
            uri.Reset(_endpoint);
            // Passing false appends the fixed path unescaped, so its slashes stay as separators.
            // It is added after Reset so it lands after whatever path the endpoint already has.
            // For example, an endpoint ending in "/ggroups" yields
            // ".../ggroups/admin/directory/v1/groups".
            uri.AppendPath("/admin/directory/v1/groups", false);
            request.Uri = uri;
            request.Headers.Add("Accept", "application/json");
            request.Headers.Add("Content-Type", "application/json");
            var content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteObjectValue(body);
            request.Content = content;
            return message;
        }

        /// <summary> Creates a group. </summary>
        /// <param name="body"> The body of the request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public async Task<Response<Group>> CreateAsync(Group body, CancellationToken cancellationToken = default)
        {
            // The null check runs before the message is built, so a null body throws
            // ArgumentNullException without any network call being made.
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            // The message is disposed when the method exits. The response stream is therefore
            // parsed inside the method, and the returned model must not depend on the stream after
            // that.
            using var message = CreateCreateRequest(body);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            // Create accepts only 200. Unlike the other group calls, a 403 here throws
            // RequestFailedException instead of returning a null value.
            switch (message.Response.Status)
            {
                case 200:
                    // The JsonDocument is disposed at the end of the using block. DeserializeGroup
                    // must copy what it needs out of RootElement before that happens, or the
                    // returned model would read from pooled memory that has already been released.
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        return Response.FromValue(Elsaria.GoogleGroups.Client.Group.DeserializeGroup(document.RootElement), message.Response);
                    }

                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Creates a group. </summary>
        /// <param name="body"> The body of the request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public Response<Group> Create(Group body, CancellationToken cancellationToken = default)
        {
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreateCreateRequest(body);
            // The synchronous send blocks the calling thread. The status handling below must stay
            // identical to the async method above.
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    // This is the synchronous counterpart of the parse above. It has no
                    // cancellation token, so cancellation applies only while the request is being
                    // sent.
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(Elsaria.GoogleGroups.Client.Group.DeserializeGroup(document.RootElement), message.Response);
                    }

                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary>
        /// Builds a bodyless GET for a single group. No Content-Type header is added, because there
        /// is no content.
        /// </summary>
        internal HttpMessage CreateGetPropertiesRequest(string groupEmail)
        {
            var message = _pipeline.CreateMessage();
            var request = message.Request;
            request.Method = RequestMethod.Get;
            var uri = new RawRequestUriBuilder();
            uri.Reset(_endpoint);
            uri.AppendPath("/admin/directory/v1/groups/", false);
            // Passing true escapes the group email as one path segment, so characters such as "@"
            // or "/" inside it cannot split the path or start a query. An empty string still
            // passes the null check and produces a path ending in "groups/".
            uri.AppendPath(groupEmail, true);
            request.Uri = uri;
            request.Headers.Add("Accept", "application/json");
            return message;
        }

        /// <summary> Gets a groupʼs properties. </summary>
        /// <param name="groupEmail"> The unique ID of the group. If the email address changes, the API returns the unique ID. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public async Task<Response<Group>> GetPropertiesAsync(string groupEmail, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }

            using var message = CreateGetPropertiesRequest(groupEmail);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        return Response.FromValue(Elsaria.GoogleGroups.Client.Group.DeserializeGroup(document.RootElement), message.Response);
                    }

                // A 403 does not throw. It yields a Response<Group> whose Value is null, with the
                // raw response attached, so callers must null-check Value before using it. Any
                // status other than 200 or 403 still throws RequestFailedException.
                case 403:
                    return Response.FromValue((Group)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Gets a groupʼs properties. </summary>
        /// <param name="groupEmail"> The unique ID of the group. If the email address changes, the API returns the unique ID. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public Response<Group> GetProperties(string groupEmail, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }

            using var message = CreateGetPropertiesRequest(groupEmail);
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(Elsaria.GoogleGroups.Client.Group.DeserializeGroup(document.RootElement), message.Response);
                    }

                case 403:
                    return Response.FromValue((Group)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary>
        /// Builds the PUT that replaces a group's properties. The whole serialized body is sent, so
        /// fields left unset in the model are sent as the serializer writes them. The patch builder
        /// differs only in its HTTP method.
        /// </summary>
        internal HttpMessage CreateUpdatePropertiesRequest(string groupEmail, Group body)
        {
            var message = _pipeline.CreateMessage();
            var request = message.Request;
            request.Method = RequestMethod.Put;
            var uri = new RawRequestUriBuilder();
            uri.Reset(_endpoint);
            uri.AppendPath("/admin/directory/v1/groups/", false);
            uri.AppendPath(groupEmail, true);
            request.Uri = uri;
            request.Headers.Add("Accept", "application/json");
            request.Headers.Add("Content-Type", "application/json");
            var content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteObjectValue(body);
            request.Content = content;
            return message;
        }

        /// <summary> Updates a groupʼs properties. </summary>
        /// <param name="groupEmail"> The unique ID of the group. If the email address changes, the API returns the unique ID. </param>
        /// <param name="body"> The body of the request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public async Task<Response<Group>> UpdatePropertiesAsync(string groupEmail, Group body, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            // Both arguments are checked before this call, so the builder never sees a null email
            // or a null body.
            using var message = CreateUpdatePropertiesRequest(groupEmail, body);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        return Response.FromValue(Elsaria.GoogleGroups.Client.Group.DeserializeGroup(document.RootElement), message.Response);
                    }

                // The replace operation follows the same rule as the read: a 403 gives a null
                // Group, and any status other than 200 or 403 throws.
                case 403:
                    return Response.FromValue((Group)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Updates a groupʼs properties. </summary>
        /// <param name="groupEmail"> The unique ID of the group. If the email address changes, the API returns the unique ID. </param>
        /// <param name="body"> The body of the request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public Response<Group> UpdateProperties(string groupEmail, Group body, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreateUpdatePropertiesRequest(groupEmail, body);
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(Elsaria.GoogleGroups.Client.Group.DeserializeGroup(document.RootElement), message.Response);
                    }

                case 403:
                    return Response.FromValue((Group)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary>
        /// Builds a DELETE with no body and no Accept header, since neither status this operation
        /// accepts is parsed.
        /// </summary>
        internal HttpMessage CreateDeleteGroupRequest(string groupEmail)
        {
            var message = _pipeline.CreateMessage();
            var request = message.Request;
            request.Method = RequestMethod.Delete;
            var uri = new RawRequestUriBuilder();
            uri.Reset(_endpoint);
            uri.AppendPath("/admin/directory/v1/groups/", false);
            uri.AppendPath(groupEmail, true);
            request.Uri = uri;
            return message;
        }

        /// <summary> Deletes a group. </summary>
        /// <param name="groupEmail"> The unique ID of the group. If the email address changes, the API returns the unique ID. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public async Task<Response> DeleteGroupAsync(string groupEmail, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }

            using var message = CreateDeleteGroupRequest(groupEmail);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                // Both 204 and 403 return the raw response without throwing, so a denied delete
                // looks like success unless the caller inspects Status. No body is read for either
                // status.
                case 204:
                case 403:
                    return message.Response;
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Deletes a group. </summary>
        /// <param name="groupEmail"> The unique ID of the group. If the email address changes, the API returns the unique ID. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public Response DeleteGroup(string groupEmail, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }

            using var message = CreateDeleteGroupRequest(groupEmail);
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 204:
                case 403:
                    return message.Response;
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary>
        /// Builds the PATCH for group properties. It differs from the PUT builder only in its
        /// method, so the service decides which fields a partial body changes.
        /// </summary>
        internal HttpMessage CreatePatchPropertiesRequest(string groupEmail, Group body)
        {
            var message = _pipeline.CreateMessage();
            var request = message.Request;
            request.Method = RequestMethod.Patch;
            var uri = new RawRequestUriBuilder();
            uri.Reset(_endpoint);
            uri.AppendPath("/admin/directory/v1/groups/", false);
            uri.AppendPath(groupEmail, true);
            request.Uri = uri;
            request.Headers.Add("Accept", "application/json");
            request.Headers.Add("Content-Type", "application/json");
            var content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteObjectValue(body);
            request.Content = content;
            return message;
        }

        /// <summary> Updates a groupʼs properties. This method supports [patch semantics](/api/how-tos/performance#patch). </summary>
        /// <param name="groupEmail"> The unique ID of the group. If the email address changes, the API returns the unique ID. </param>
        /// <param name="body"> The body of the request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public async Task<Response<Group>> PatchPropertiesAsync(string groupEmail, Group body, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            // The response handling matches the PUT path: 200 is parsed into a Group, 403 becomes
            // a null value, and anything else throws.
            using var message = CreatePatchPropertiesRequest(groupEmail, body);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        return Response.FromValue(Elsaria.GoogleGroups.Client.Group.DeserializeGroup(document.RootElement), message.Response);
                    }

                case 403:
                    return Response.FromValue((Group)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Updates a groupʼs properties. This method supports [patch semantics](/api/how-tos/performance#patch). </summary>
        /// <param name="groupEmail"> The unique ID of the group. If the email address changes, the API returns the unique ID. </param>
        /// <param name="body"> The body of the request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public Response<Group> PatchProperties(string groupEmail, Group body, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreatePatchPropertiesRequest(groupEmail, body);
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(Elsaria.GoogleGroups.Client.Group.DeserializeGroup(document.RootElement), message.Response);
                    }

                case 403:
                    return Response.FromValue((Group)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary>
        /// Builds a GET for group settings, addressed by the escaped group email under the settings
        /// path. The alt parameter is optional.
        /// </summary>
        internal HttpMessage CreateGetSettingsRequest(string groupEmail, string alt)
        {
            var message = _pipeline.CreateMessage();
            var request = message.Request;
            request.Method = RequestMethod.Get;
            var uri = new RawRequestUriBuilder();
            uri.Reset(_endpoint);
            // Settings calls use a different path prefix from the group property calls, even
            // though both address the group by its email. This prefix must stay paired with the
            // settings model and its deserializer.
            uri.AppendPath("/groups/v1/groups/", false);
            uri.AppendPath(groupEmail, true);
            // The alt query parameter is appended only when a value is given. A null alt sends no
            // parameter at all, so the service default applies. An empty string is still appended,
            // because only null is tested. The response is always parsed as JSON into
            // GroupSettings, whatever alt asks for.
            if (alt != null)
            {
                uri.AppendQuery("alt", alt, true);
            }
            request.Uri = uri;
            request.Headers.Add("Accept", "application/json");
            return message;
        }

        /// <summary> Gets a gGroup. </summary>
        /// <param name="groupEmail"> The groupʼs email address. </param>
        /// <param name="alt"> The `media` value streams data instead of returning a Group resource. Acceptable values are: `json` which returns the contents inside of a JSON object: `{ "value": &lt;contents&gt;}` Or `media` returns the contents of the file as: text/xml, application/binary, etc. If not set defaults to Group resource. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public async Task<Response<GroupSettings>> GetSettingsAsync(string groupEmail, string alt = null, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }

            // When alt is omitted, the request carries no query string.
            using var message = CreateGetSettingsRequest(groupEmail, alt);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        // A 200 response is deserialized as GroupSettings, not as Group. The two
                        // models are not interchangeable across these paths.
                        return Response.FromValue(GroupSettings.DeserializeGroupSettings(document.RootElement), message.Response);
                    }

                // As with the group reads, a 403 on settings returns a null GroupSettings instead
                // of throwing.
                case 403:
                    return Response.FromValue((GroupSettings)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Gets a gGroup. </summary>
        /// <param name="groupEmail"> The groupʼs email address. </param>
        /// <param name="alt"> The `media` value streams data instead of returning a Group resource. Acceptable values are: `json` which returns the contents inside of a JSON object: `{ "value": &lt;contents&gt;}` Or `media` returns the contents of the file as: text/xml, application/binary, etc. If not set defaults to Group resource. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public Response<GroupSettings> GetSettings(string groupEmail, string alt = null, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }

            using var message = CreateGetSettingsRequest(groupEmail, alt);
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(GroupSettings.DeserializeGroupSettings(document.RootElement), message.Response);
                    }

                case 403:
                    return Response.FromValue((GroupSettings)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary>
        /// Builds the PUT that replaces group settings, with the serialized settings as a JSON
        /// body. Its status handling differs from the patch variant: 400 is also mapped to a null
        /// value.
        /// </summary>
        internal HttpMessage CreateUpdateSettingsRequest(string groupEmail, GroupSettings body)
        {
            var message = _pipeline.CreateMessage();
            var request = message.Request;
            request.Method = RequestMethod.Put;
            var uri = new RawRequestUriBuilder();
            uri.Reset(_endpoint);
            uri.AppendPath("/groups/v1/groups/", false);
            uri.AppendPath(groupEmail, true);
            request.Uri = uri;
            request.Headers.Add("Accept", "application/json");
            request.Headers.Add("Content-Type", "application/json");
            var content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteObjectValue(body);
            request.Content = content;
            return message;
        }

        /// <summary> Updates a group. This method cannot update <a href="https://developers.google.com/google-apps/groups/alert-types"> alert types</a>, or <a href="https://developers.google.com/google-apps/groups/send-type">send type</a> settings. This method supports patch semantics. </summary>
        /// <param name="groupEmail"> The groupʼs email address. </param>
        /// <param name="body"> The body of the request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public async Task<Response<GroupSettings>> UpdateSettingsAsync(string groupEmail, GroupSettings body, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreateUpdateSettingsRequest(groupEmail, body);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        return Response.FromValue(GroupSettings.DeserializeGroupSettings(document.RootElement), message.Response);
                    }

                // A settings replace treats 400 the same as 403 and returns a null value with the
                // raw response instead of throwing. Callers must check the value for null and read
                // Status to tell rejected input from denied access. This is the only operation
                // where a 400 does not raise RequestFailedException.
                case 400:
                case 403:
                    return Response.FromValue((GroupSettings)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Updates a group. This method cannot update <a href="https://developers.google.com/google-apps/groups/alert-types"> alert types</a>, or <a href="https://developers.google.com/google-apps/groups/send-type">send type</a> settings. This method supports patch semantics. </summary>
        /// <param name="groupEmail"> The groupʼs email address. </param>
        /// <param name="body"> The body of the request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public Response<GroupSettings> UpdateSettings(string groupEmail, GroupSettings body, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreateUpdateSettingsRequest(groupEmail, body);
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(GroupSettings.DeserializeGroupSettings(document.RootElement), message.Response);
                    }

                // This mirrors the async replace: 400 and 403 both give a null GroupSettings. The
                // two methods must change together to keep the sync and async behavior the same.
                case 400:
                case 403:
                    return Response.FromValue((GroupSettings)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary>
        /// Builds the PATCH for settings. It shares its path and headers with the settings PUT
        /// builder, but its caller maps only 403, not 400, to a null value.
        /// </summary>
        internal HttpMessage CreatePatchSettingsRequest(string groupEmail, GroupSettings body)
        {
            var message = _pipeline.CreateMessage();
            var request = message.Request;
            request.Method = RequestMethod.Patch;
            var uri = new RawRequestUriBuilder();
            uri.Reset(_endpoint);
            uri.AppendPath("/groups/v1/groups/", false);
            uri.AppendPath(groupEmail, true);
            request.Uri = uri;
            request.Headers.Add("Accept", "application/json");
            request.Headers.Add("Content-Type", "application/json");
            var content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteObjectValue(body);
            request.Content = content;
            return message;
        }

        /// <summary> Updates a group. This method cannot update <a href="https://developers.google.com/google-apps/groups/alert-types"> alert types</a>, or <a href="https://developers.google.com/google-apps/groups/send-type">send type</a> settings. This method supports patch semantics. </summary>
        /// <param name="groupEmail"> The groupʼs email address. </param>
        /// <param name="body"> The body of the request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public async Task<Response<GroupSettings>> PatchSettingsAsync(string groupEmail, GroupSettings body, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreatePatchSettingsRequest(groupEmail, body);
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        return Response.FromValue(GroupSettings.DeserializeGroupSettings(document.RootElement), message.Response);
                    }

                // Unlike the settings replace, a 400 on patch throws RequestFailedException. Only
                // a 403 becomes a null value.
                case 403:
                    return Response.FromValue((GroupSettings)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Updates a group. This method cannot update <a href="https://developers.google.com/google-apps/groups/alert-types"> alert types</a>, or <a href="https://developers.google.com/google-apps/groups/send-type">send type</a> settings. This method supports patch semantics. </summary>
        /// <param name="groupEmail"> The groupʼs email address. </param>
        /// <param name="body"> The body of the request. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public Response<GroupSettings> PatchSettings(string groupEmail, GroupSettings body, CancellationToken cancellationToken = default)
        {
            if (groupEmail == null)
            {
                throw new ArgumentNullException(nameof(groupEmail));
            }
            if (body == null)
            {
                throw new ArgumentNullException(nameof(body));
            }

            using var message = CreatePatchSettingsRequest(groupEmail, body);
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(GroupSettings.DeserializeGroupSettings(document.RootElement), message.Response);
                    }

                // This mirrors the async patch: only a 403 is swallowed here.
                case 403:
                    return Response.FromValue((GroupSettings)null, message.Response);
                default:
                    throw new RequestFailedException(message.Response);
            }
        }
    }
}
