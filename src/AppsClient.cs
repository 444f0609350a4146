using System;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Core.Pipeline;

namespace Elsaria.GoogleGroups.Client
{
    // Data plane generated sub-client.
    /// <summary> The Apps sub-client. </summary>
    public class AppsClient
    {
        private readonly ClientDiagnostics _clientDiagnostics;
        private readonly HttpPipeline _pipeline;

        internal AppsRestClient RestClient { get; }

        /// <summary> Initializes a new instance of AppsClient for mocking. </summary>
        protected AppsClient()
        {
        }

        /// <summary> Initializes a new instance of AppsClient. </summary>
        /// <param name="credential"> A credential used to authenticate to the service. </param>
        /// <param name="endpoint"> The endpoint of the service. </param>
        /// <param name="options"> The options for configuring the client. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="credential"/> is null. </exception>
        public AppsClient(TokenCredential credential, Uri? endpoint = null, UwGoogleGroupsClientOptions? options = null)
        {
            if (credential is null)
            {
                throw new ArgumentNullException(nameof(credential));
            }

            // A null endpoint or null options fall back to defaults, so callers may supply only
            // the credential.
            endpoint ??= new Uri("https://api.campus.example/ggroups");
            options ??= new UwGoogleGroupsClientOptions();

            _clientDiagnostics = new ClientDiagnostics(options);
            // The token is requested for the endpoint's ".default" scope.
            _pipeline = HttpPipelineBuilder.Build(options, new BearerTokenAuthenticationPolicy(credential, UwGoogleGroupsClient.AuthorizationScopes(endpoint)));
            RestClient = new AppsRestClient(_clientDiagnostics, _pipeline, endpoint);
        }

        /// <summary> Initializes a new instance of AppsClient. </summary>
        /// <param name="clientDiagnostics"> The handler for diagnostic messaging in the client. </param>
        /// <param name="pipeline"> The HTTP pipeline for sending and receiving REST requests and responses. </param>
        /// <param name="endpoint"> The endpoint of the service. </param>
        internal AppsClient(ClientDiagnostics clientDiagnostics, HttpPipeline pipeline, Uri? endpoint = null)
        {
            RestClient = new AppsRestClient(clientDiagnostics, pipeline, endpoint);
            _clientDiagnostics = clientDiagnostics;
            _pipeline = pipeline;
        }

        /// <summary> Show configured client application registration IDs. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        public virtual async Task<Response<System.Collections.Generic.IReadOnlyList<string>>> GetAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("AppsClient.Get");
            scope.Start();
            try
            {
                // ConfigureAwait(false) keeps the continuation off the caller's synchronization
                // context, which avoids deadlocks when callers block on the task.
                return await RestClient.GetAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // Marks the scope failed before rethrowing, so the trace records the error. The
                // bare throw keeps the original stack trace.
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Show configured client application registration IDs. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        public virtual Response<System.Collections.Generic.IReadOnlyList<string>> Get(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("AppsClient.Get");
            scope.Start();
            try
            {
                return RestClient.Get(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Register my application ID. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        public virtual async Task<Response<string>> RegisterAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("AppsClient.Register");
            scope.Start();
            try
            {
                return await RestClient.RegisterAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Register my application ID. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        public virtual Response<string> Register(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("AppsClient.Register");
            scope.Start();
            try
            {
                return RestClient.Register(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Remove my application ID. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        public virtual async Task<Response> DeleteAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("AppsClient.Delete");
            scope.Start();
            try
            {
                return await RestClient.DeleteAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Remove my application ID. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        public virtual Response Delete(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("AppsClient.Delete");
            scope.Start();
            try
            {
                return RestClient.Delete(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Show my application ID. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        public virtual async Task<Response> GetIdAsync(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("AppsClient.GetId");
            scope.Start();
            try
            {
                return await RestClient.GetIdAsync(cancellationToken).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }

        /// <summary> Show my application ID. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        /// <exception cref="RequestFailedException"> Service returned a non-success status code. </exception>
        public virtual Response GetId(CancellationToken cancellationToken = default)
        {
            using var scope = _clientDiagnostics.CreateScope("AppsClient.GetId");
            scope.Start();
            try
            {
                return RestClient.GetId(cancellationToken);
            }
            catch (Exception e)
            {
                scope.Failed(e);
                throw;
            }
        }
    }
}
