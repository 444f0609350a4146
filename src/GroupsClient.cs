using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Core.Pipeline;

namespace Elsaria.GoogleGroups.Client
{
    /// <summary>
    /// Each public operation comes as a synchronous and an asynchronous pair that forwards to
    /// RestClient inside a diagnostic scope. The scope names ("GroupsClient.&lt;Operation&gt;")
    /// identify the traces, so the two members of a pair must keep the same name.
    /// </summary>
    public class GroupsClient
    {
        private readonly ClientDiagnostics _clientDiagnostics;
        private readonly HttpPipeline _pipeline;
        internal GroupsRestClient RestClient { get; }

        /// <summary>
        /// This overload always sends "json" as the data format. The overload with an optional alt
        /// parameter passes null through unless the caller supplies one.
        /// </summary>
        public virtual Response<GroupSettings> GetSettings(string groupEmail, CancellationToken cancellationToken = default) => GetSettings(groupEmail, "json", cancellationToken);

        /// <summary> Initializes a new instance of GroupsClient for mocking. </summary>
        protected GroupsClient()
        {
        }

        /// <summary> Initializes a new instance of GroupsClient. </summary>
        /// <param name="credential"> Client secret credential to be used for Azure Active Directory authentication. </param>
        /// <param name="endpoint"> server parameter. </param>
        /// <param name="options"> The options for configuring the client. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="credential"/> is null. </exception>
        public GroupsClient(TokenCredential credential, Uri endpoint = null, UwGoogleGroupsClientOptions options = default)
        {
            // The credential is checked before any other work, so an invalid call creates no
            // diagnostics or pipeline.
            if (credential == null)
            {
                throw new ArgumentNullException(nameof(credential));
            }

            // A null endpoint falls back to the fixed default service address. Any address the
            // caller passes is used unchanged.
            endpoint ??= new Uri("https://api.university.example/ggroups");
            // Null options become a new options object for ServiceVersion.V1. The same options
            // object configures both diagnostics and the pipeline, so they always agree.
            options ??= new UwGoogleGroupsClientOptions(UwGoogleGroupsClientOptions.ServiceVersion.V1);
            _clientDiagnostics = new ClientDiagnostics(options);
            // The bearer policy is added to the pipeline once here, so every request sent through
            // RestClient carries a token from this credential. The token is requested for the
            // endpoint's ".default" scope.
            _pipeline = HttpPipelineBuilder.Build(options, new BearerTokenAuthenticationPolicy(credential, UwGoogleGroupsClient.AuthorizationScopes(endpoint)));
            RestClient = new GroupsRestClient(_clientDiagnostics, _pipeline, endpoint);
        }

        /// <summary> Initializes a new instance of GroupsClient. </summary>
        /// <param name="clientDiagnostics"> The handler for diagnostic messaging in the client. </param>
        /// <param name="pipeline"> The HTTP pipeline for sending and receiving REST requests and responses. </param>
        /// <param name="endpoint"> server parameter. </param>
        internal GroupsClient(ClientDiagnostics clientDiagnostics, HttpPipeline pipeline, Uri endpoint = null)
        {
            // This constructor skips the credential check and the endpoint and options defaults.
            // The caller supplies a ready pipeline, and the endpoint is passed to GroupsRestClient
            // as given, including null.
            RestClient = new GroupsRestClient(clientDiagnostics, pipeline, endpoint);
            _clientDiagnostics = clientDiagnostics;
            _pipeline = pipeline;
        }

        /// <summary> Creates a new group. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<Group>> CreateAsync(Group body, CancellationToken cancellationToken = default)
        {
            // A "using" declaration disposes the scope when the method exits, on both return and
            // throw.
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.Create");
            // The scope must be started before the call so the trace covers the whole request.
            scope.Start();
            try
            {
                // ConfigureAwait(false) avoids resuming on the caller's synchronization context,
                // so a caller that blocks on the task cannot deadlock.
                return await RestClient.CreateAsync(body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // The failure is recorded on the scope before rethrowing. A bare throw keeps the
                // original exception and stack trace for the caller.
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Creates a new group. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        public virtual Response<Group> Create(Group body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.Create");
            scope.Start();
            try
            {
                // This is the blocking twin of CreateAsync. It records traces under the same scope
                // name, so both appear as one operation in diagnostics.
                return RestClient.Create(body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Retrieves a group&apos;s properties. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public virtual async Task<Response<Group>> GetPropertiesAsync(string groupEmail, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.GetProperties");
            scope.Start();
            try
            {
                // The null check on groupEmail documented above is not done here and is left to
                // RestClient. A null may therefore reach the scope's failure path.
                return await RestClient.GetPropertiesAsync(groupEmail, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Retrieves a group&apos;s properties. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public virtual Response<Group> GetProperties(string groupEmail, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.GetProperties");
            scope.Start();
            try
            {
                return RestClient.GetProperties(groupEmail, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Updates a group&apos;s metadata. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<Group>> UpdatePropertiesAsync(string groupEmail, Group body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.UpdateProperties");
            scope.Start();
            try
            {
                // UpdateProperties sends the full Group body. Use PatchProperties when only some
                // fields should change.
                return await RestClient.UpdatePropertiesAsync(groupEmail, body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Updates a group&apos;s metadata. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public virtual Response<Group> UpdateProperties(string groupEmail, Group body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.UpdateProperties");
            scope.Start();
            try
            {
                return RestClient.UpdateProperties(groupEmail, body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Deletes a Google Group. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public virtual async Task<Response> DeleteGroupAsync(string groupEmail, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.DeleteGroup");
            scope.Start();
            try
            {
                // A successful delete returns a plain Response with no model, because there is no
                // body to deserialize.
                return await RestClient.DeleteGroupAsync(groupEmail, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Deletes a Google Group. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public virtual Response DeleteGroup(string groupEmail, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.DeleteGroup");
            scope.Start();
            try
            {
                return RestClient.DeleteGroup(groupEmail, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Updates a group&apos;s metadata. This method supports patch semantics. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<Group>> PatchPropertiesAsync(string groupEmail, Group body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.PatchProperties");
            scope.Start();
            try
            {
                // PatchProperties uses patch semantics, so fields left unset in body are meant to
                // stay unchanged on the server.
                return await RestClient.PatchPropertiesAsync(groupEmail, body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Updates a group&apos;s metadata. This method supports patch semantics. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public virtual Response<Group> PatchProperties(string groupEmail, Group body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.PatchProperties");
            scope.Start();
            try
            {
                return RestClient.PatchProperties(groupEmail, body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Retrieves a group&apos;s email settings. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="alt"> Data format for the response. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public virtual async Task<Response<GroupSettings>> GetSettingsAsync(string groupEmail, string alt = null, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.GetSettings");
            scope.Start();
            try
            {
                // When alt is null, it is passed on as null and RestClient decides whether to send
                // a format.
                return await RestClient.GetSettingsAsync(groupEmail, alt, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Retrieves a group&apos;s email settings. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="alt"> Data format for the response. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> is null. </exception>
        public virtual Response<GroupSettings> GetSettings(string groupEmail, string alt = null, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.GetSettings");
            scope.Start();
            try
            {
                return RestClient.GetSettings(groupEmail, alt, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Updates a group&apos;s email settings. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<GroupSettings>> UpdateSettingsAsync(string groupEmail, GroupSettings body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.UpdateSettings");
            scope.Start();
            try
            {
                // UpdateSettings sends the whole GroupSettings body, while PatchSettings sends a
                // partial update of the same resource.
                return await RestClient.UpdateSettingsAsync(groupEmail, body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Updates a group&apos;s email settings. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public virtual Response<GroupSettings> UpdateSettings(string groupEmail, GroupSettings body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.UpdateSettings");
            scope.Start();
            try
            {
                return RestClient.UpdateSettings(groupEmail, body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Updates a group&apos;s email settings. This method supports patch semantics. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public virtual async Task<Response<GroupSettings>> PatchSettingsAsync(string groupEmail, GroupSettings body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.PatchSettings");
            scope.Start();
            try
            {
                // This is the patch variant of UpdateSettingsAsync and follows the same pattern of
                // scope, forward, and record-then-rethrow.
                return await RestClient.PatchSettingsAsync(groupEmail, body, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Updates a group&apos;s email settings. This method supports patch semantics. </summary>
        /// <param name="groupEmail"> The email address of the group. </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="groupEmail"/> or <paramref name="body"/> is null. </exception>
        public virtual Response<GroupSettings> PatchSettings(string groupEmail, GroupSettings body, CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("GroupsClient.PatchSettings");
            scope.Start();
            try
            {
                return RestClient.PatchSettings(groupEmail, body, cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
