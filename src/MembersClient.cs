using Azure;
using Azure.Core;
using Azure.Core.Pipeline;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;

namespace Elsaria.GoogleGroups.Client
{
    // Data plane generated sub-client.
    /// <summary> The MembersClient. </summary>
    public class MembersClient
    {
        /// <summary>
        /// Creates tracing scopes so each public call is recorded with its outcome.
        /// </summary>
        private readonly ClientDiagnostics _clientDiagnostics;
        private readonly HttpPipeline _pipeline;
        /// <summary>
        /// Performs the HTTP work; this class only wraps each call in a diagnostic scope.
        /// </summary>
        internal MembersRestClient RestClient { get; }

        /// <summary> Initializes a new instance of MembersClient for mocking. </summary>
        protected MembersClient()
        {
        }

        /// <summary> Initializes a new instance of MembersClient. </summary>
        /// <param name="credential"> A credential used to authenticate to an Azure Service. </param>
        /// <param name="endpoint"> Supported X.509 endpoints include admin, test, and prod. </param>
        /// <param name="options"> The options for configuring the client. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="credential"/> is null. </exception>
        public MembersClient(TokenCredential credential, Uri endpoint = null, UwGoogleGroupsClientOptions options = null)
        {
            // The credential is the one required input; endpoint and options fall back to
            // defaults.
            if (credential == null)
            {
                throw new System.ArgumentNullException(nameof(credential));
            }
            // Default service endpoint used when none is passed.
            endpoint ??= new Uri("https://api.groupsservice.example/ggroups");
            // With no options supplied, requests target service version V1.
            options ??= new UwGoogleGroupsClientOptions(UwGoogleGroupsClientOptions.ServiceVersion.V1);

            _clientDiagnostics = new ClientDiagnostics(options);
            // The token is requested for the endpoint's ".default" scope.
            // Every request in the pipeline carries a bearer token obtained from the credential.
            _pipeline = HttpPipelineBuilder.Build(options, new BearerTokenAuthenticationPolicy(credential, UwGoogleGroupsClient.AuthorizationScopes(endpoint)));
            // The rest client shares this client's diagnostics and pipeline, so its calls are
            // signed and traced the same way.
            RestClient = new MembersRestClient(_clientDiagnostics, _pipeline, endpoint);
        }

        /// <summary> Initializes a new instance of MembersClient. </summary>
        /// <param name="clientDiagnostics"> The handler for diagnostic messaging in the client. </param>
        /// <param name="pipeline"> The HTTP pipeline for sending and receiving REST requests and responses. </param>
        /// <param name="endpoint"> Supported X.509 endpoints include admin, test, and prod. </param>
        internal MembersClient(ClientDiagnostics clientDiagnostics, HttpPipeline pipeline, Uri endpoint = null)
        {
            // Used when a parent client already owns a pipeline; a null endpoint is passed through
            // unchanged, without the public constructor's default.
            RestClient = new MembersRestClient(clientDiagnostics, pipeline, endpoint);
            _clientDiagnostics = clientDiagnostics;
            _pipeline = pipeline;
        }

        /// <summary>
        /// List members in a group.
        /// Google Groups API: client/source/google/apps/groups/services/member.clj, http://developers.google.com/admin-sdk/groups-settings/v1/reference/members
        /// </summary>
        /// <param name="groupEmail">  </param>
        /// <param name="pageToken">  </param>
        /// <param name="maxResults">  </param>
        /// <param name="includeDerivedMembership">
        /// If true, expand owner, manager, and member group names instead of getting their member lists.  May not be supported by Google Groups API; spreadsheet columns are optional.
        /// Google groups API: &amp;local-only=on
        /// </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        /// <returns> The response returned from the service. </returns>
        public virtual async Task<Response<Members>> GetAllAsync(string groupEmail, string pageToken = null, int? maxResults = null, string includeDerivedMembership = null, CancellationToken cancellationToken = default)
        {
            // The scope name identifies this operation in traces; the sync and async variants use
            // the same name so they trace alike.
            using var scope = _clientDiagnostics.CreateScope("MembersClient.GetAll");
            scope.Start();
            try
            {
                // Paging is by token: pass the pageToken from a previous response to get the next
                // page, or null for the first.
                return await RestClient.GetAllAsync(groupEmail, pageToken, maxResults, includeDerivedMembership, cancellationToken).ConfigureAwait(false);
            }
            catch (System.Exception e)
            {
                // Failures are marked on the scope and rethrown with their original stack, so
                // callers still see RequestFailedException.
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// List members in a group.
        /// Google Groups API: client/source/google/apps/groups/services/member.clj, http://developers.google.com/admin-sdk/groups-settings/v1/reference/members
        /// </summary>
        /// <param name="groupEmail">  </param>
        /// <param name="pageToken">  </param>
        /// <param name="maxResults">  </param>
        /// <param name="includeDerivedMembership">
        /// If true, expand owner, manager, and member group names instead of getting their member lists.  May not be supported by Google Groups API; spreadsheet columns are optional.
        /// Google groups API: &amp;local-only=on
        /// </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        /// <returns> The response returned from the service. </returns>
        public virtual Response<Members> GetAll(string groupEmail, string pageToken = null, int? maxResults = null, string includeDerivedMembership = null, CancellationToken cancellationToken = default)
        {
            // Same scope name as the async variant.
            using var scope = _clientDiagnostics.CreateScope("MembersClient.GetAll");
            scope.Start();
            try
            {
                // Blocking counterpart of GetAllAsync with identical arguments.
                return RestClient.GetAll(groupEmail, pageToken, maxResults, includeDerivedMembership, cancellationToken);
            }
            catch (System.Exception e)
            {
                // Record the failure on the trace, then rethrow unchanged.
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Add a member in a group, returns error if already a member.
        /// Google Groups API: http://developers.google.com/admin-sdk/groups-settings/v1/reference/members/insert
        /// </summary>
        /// <param name="groupEmail">  </param>
        /// <param name="body"> . </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        /// <returns> The response returned from the service. </returns>
        public virtual async Task<Response<Member>> AddAsync(string groupEmail, Member body, CancellationToken cancellationToken = default)
        {
            // Adding someone who is already a member makes the service return an error, surfaced
            // as an exception.
            using var scope = _clientDiagnostics.CreateScope("MembersClient.Add");
            scope.Start();
            try
            {
                // Argument validation such as a null body happens inside the rest client, within
                // this scope, so it is traced as a failure too.
                return await RestClient.AddAsync(groupEmail, body, cancellationToken).ConfigureAwait(false);
            }
            catch (System.Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Add a member in a group, returns error if already a member.
        /// Google Groups API: http://developers.google.com/admin-sdk/groups-settings/v1/reference/members/insert
        /// </summary>
        /// <param name="groupEmail">  </param>
        /// <param name="body"> . </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="body"/> is null. </exception>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        /// <returns> The response returned from the service. </returns>
        public virtual Response<Member> Add(string groupEmail, Member body, CancellationToken cancellationToken = default)
        {
            // Synchronous add; same scope name and error behaviour as AddAsync.
            using var scope = _clientDiagnostics.CreateScope("MembersClient.Add");
            scope.Start();
            try
            {
                // Throws if the member already exists in the group.
                return RestClient.Add(groupEmail, body, cancellationToken);
            }
            catch (System.Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Lookup a member in a group.
        /// Google Groups API: http://developers.google.com/admin-sdk/groups-settings/v1/reference/members/get
        /// </summary>
        /// <param name="groupEmail">  </param>
        /// <param name="memberKey">
        /// Member email or user ID.
        /// </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> is null. </exception>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        /// <returns> The response returned from the service. </returns>
        public virtual async Task<Response<Member>> GetAsync(string groupEmail, string memberKey, CancellationToken cancellationToken = default)
        {
            // memberKey may be either an email address or a user ID.
            using var scope = _clientDiagnostics.CreateScope("MembersClient.Get");
            scope.Start();
            try
            {
                // A member that cannot be found comes back as a non-success status and so throws
                // rather than returning null.
                return await RestClient.GetAsync(groupEmail, memberKey, cancellationToken).ConfigureAwait(false);
            }
            catch (System.Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Lookup a member in a group.
        /// Google Groups API: http://developers.google.com/admin-sdk/groups-settings/v1/reference/members/get
        /// </summary>
        /// <param name="groupEmail">  </param>
        /// <param name="memberKey">
        /// Member email or user ID.
        /// </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> is null. </exception>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        /// <returns> The response returned from the service. </returns>
        public virtual Response<Member> Get(string groupEmail, string memberKey, CancellationToken cancellationToken = default)
        {
            // Synchronous lookup; same tracing as GetAsync.
            using var scope = _clientDiagnostics.CreateScope("MembersClient.Get");
            scope.Start();
            try
            {
                return RestClient.Get(groupEmail, memberKey, cancellationToken);
            }
            catch (System.Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Update a member in a group (role only)
        /// Google Groups API: http://developers.google.com/admin-sdk/groups-settings/v1/reference/members/update
        /// </summary>
        /// <param name="groupEmail">  </param>
        /// <param name="memberKey">
        /// Member email or user ID.
        /// </param>
        /// <param name="body"> . </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> or <paramref name="body"/> is null. </exception>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        /// <returns> The response returned from the service. </returns>
        public virtual async Task<Response<Member>> UpdateAsync(string groupEmail, string memberKey, Member body, CancellationToken cancellationToken = default)
        {
            // Only the role is updated, so other fields in body may have no effect.
            using var scope = _clientDiagnostics.CreateScope("MembersClient.Update");
            scope.Start();
            try
            {
                // memberKey identifies the member, and body carries the new role.
                return await RestClient.UpdateAsync(groupEmail, memberKey, body, cancellationToken).ConfigureAwait(false);
            }
            catch (System.Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Update a member in a group (role only)
        /// Google Groups API: http://developers.google.com/admin-sdk/groups-settings/v1/reference/members/update
        /// </summary>
        /// <param name="groupEmail">  </param>
        /// <param name="memberKey">
        /// Member email or user ID.
        /// </param>
        /// <param name="body"> . </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> or <paramref name="body"/> is null. </exception>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        /// <returns> The response returned from the service. </returns>
        public virtual Response<Member> Update(string groupEmail, string memberKey, Member body, CancellationToken cancellationToken = default)
        {
            // Synchronous update; same tracing as UpdateAsync.
            using var scope = _clientDiagnostics.CreateScope("MembersClient.Update");
            scope.Start();
            try
            {
                return RestClient.Update(groupEmail, memberKey, body, cancellationToken);
            }
            catch (System.Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Remove an email from a group
        /// Google Groups API: http://developers.google.com/admin-sdk/groups-settings/v1/reference/members/delete
        /// </summary>
        /// <param name="groupEmail">  </param>
        /// <param name="memberKey">
        /// Member email or user ID.
        /// </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> is null. </exception>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        /// <returns> The response returned from the service. </returns>
        public virtual async Task<Response> DeleteAsync(string groupEmail, string memberKey, CancellationToken cancellationToken = default)
        {
            // Returns a bare Response because no body is read back.
            using var scope = _clientDiagnostics.CreateScope("MembersClient.Delete");
            scope.Start();
            try
            {
                // Removing a member that is not in the group comes back as a non-success status
                // and throws.
                return await RestClient.DeleteAsync(groupEmail, memberKey, cancellationToken).ConfigureAwait(false);
            }
            catch (System.Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary>
        /// Remove an email from a group
        /// Google Groups API: http://developers.google.com/admin-sdk/groups-settings/v1/reference/members/delete
        /// </summary>
        /// <param name="groupEmail">  </param>
        /// <param name="memberKey">
        /// Member email or user ID.
        /// </param>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="memberKey"/> is null. </exception>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        /// <returns> The response returned from the service. </returns>
        public virtual Response Delete(string groupEmail, string memberKey, CancellationToken cancellationToken = default)
        {
            // Synchronous delete; same tracing as DeleteAsync.
            using var scope = _clientDiagnostics.CreateScope("MembersClient.Delete");
            scope.Start();
            try
            {
                // Blocking call; the response has no content.
                return RestClient.Delete(groupEmail, memberKey, cancellationToken);
            }
            catch (System.Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
