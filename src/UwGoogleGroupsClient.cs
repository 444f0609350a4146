using System;
using Azure.Core;
using Azure.Core.Pipeline;

namespace Elsaria.GoogleGroups.Client
{
    /// <summary>
    /// One client for the whole service: it owns the diagnostics, the pipeline and the endpoint,
    /// and hands them to the Apps, Groups and Members sub-clients.
    /// </summary>
    public class UwGoogleGroupsClient
    {
        private readonly ClientDiagnostics _clientDiagnostics;
        private readonly HttpPipeline _pipeline;
        private readonly Uri _endpoint;

        /// <summary> Initializes a new instance of UwGoogleGroupsClient for mocking. </summary>
        protected UwGoogleGroupsClient()
        {
        }

        /// <summary> Initializes a new instance of UwGoogleGroupsClient at the default endpoint. </summary>
        /// <param name="credential"> A credential used to authenticate to the service. </param>
        /// <param name="options"> The options for configuring the client. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="credential"/> is null. </exception>
        public UwGoogleGroupsClient(TokenCredential credential, UwGoogleGroupsClientOptions? options = null)
            : this(null, credential, options)
        {
        }

        /// <summary> Initializes a new instance of UwGoogleGroupsClient. </summary>
        /// <param name="endpoint"> The endpoint of the service; null means the default. </param>
        /// <param name="credential"> A credential used to authenticate to the service. </param>
        /// <param name="options"> The options for configuring the client. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="credential"/> is null. </exception>
        public UwGoogleGroupsClient(Uri? endpoint, TokenCredential credential, UwGoogleGroupsClientOptions? options = null)
        {
            if (credential is null)
            {
                throw new ArgumentNullException(nameof(credential));
            }

            _endpoint = endpoint ?? new Uri("https://api.campus.example/ggroups");
            options ??= new UwGoogleGroupsClientOptions();

            _clientDiagnostics = new ClientDiagnostics(options);
            _pipeline = HttpPipelineBuilder.Build(options, new BearerTokenAuthenticationPolicy(credential, AuthorizationScopes(_endpoint)));
        }

        /// <summary> The scopes every client asks its credential for: the endpoint's ".default" scope. </summary>
        internal static string[] AuthorizationScopes(Uri endpoint) => new[] { endpoint.GetLeftPart(UriPartial.Authority) + "/.default" };

        /// <summary> Gets the sub-client for client application registrations. </summary>
        public virtual AppsClient GetAppsClient() => new AppsClient(_clientDiagnostics, _pipeline, _endpoint);

        /// <summary> Gets the sub-client for groups and their settings. </summary>
        public virtual GroupsClient GetGroupsClient() => new GroupsClient(_clientDiagnostics, _pipeline, _endpoint);

        /// <summary> Gets the sub-client for group members. </summary>
        public virtual MembersClient GetMembersClient() => new MembersClient(_clientDiagnostics, _pipeline, _endpoint);
    }
}
