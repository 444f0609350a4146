#nullable disable

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Azure;
using Azure.Core;
using Azure.Core.Pipeline;

namespace Elsaria.GoogleGroups.Client
{
    /// <summary>
    /// Wraps one HTTP pipeline and one base endpoint for the client application registrations.
    /// Each operation has a Create*Request builder plus matching async and sync senders with the
    /// same status handling.
    /// </summary>
    internal class AppsRestClient
    {
        private readonly HttpPipeline _pipeline;
        private readonly Uri _endpoint;

        /// <summary> The ClientDiagnostics is used to provide tracing support for the client library. </summary>
        internal ClientDiagnostics ClientDiagnostics { get; }

        /// <summary> Initializes a new instance of AppsRestClient. </summary>
        /// <param name="clientDiagnostics"> The handler for diagnostic messaging in the client. </param>
        /// <param name="pipeline"> The HTTP pipeline for sending and receiving REST requests and responses. </param>
        /// <param name="endpoint"> The base URI for the service. </param>
        /// <exception cref="ArgumentNullException"> <paramref name="clientDiagnostics"/> or <paramref name="pipeline"/> is null. </exception>
        public AppsRestClient(ClientDiagnostics clientDiagnostics, HttpPipeline pipeline, Uri endpoint = null)
        {
            ClientDiagnostics = clientDiagnostics ?? throw new ArgumentNullException(nameof(clientDiagnostics));
            _pipeline = pipeline ?? throw new ArgumentNullException(nameof(pipeline));
            _endpoint = endpoint ?? new Uri("https://api.campus.example/ggroups");
        }

        /// <summary> Builds a bodyless request to <paramref name="path"/> under the endpoint. </summary>
        private HttpMessage CreateAppsRequest(RequestMethod method, string path)
        {
            var message = _pipeline.CreateMessage();
            var request = message.Request;
            request.Method = method;
            var uri = new RawRequestUriBuilder();
            uri.Reset(_endpoint);
            uri.AppendPath(path, false);
            request.Uri = uri;
            request.Headers.Add("Accept", "application/json");
            return message;
        }

        internal HttpMessage CreateGetRequest() => CreateAppsRequest(RequestMethod.Get, "/apps");

        /// <summary> Lists the registered client application IDs. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async Task<Response<IReadOnlyList<string>>> GetAsync(CancellationToken cancellationToken = default)
        {
            using var message = CreateGetRequest();
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        return Response.FromValue(DeserializeIds(document.RootElement), message.Response);
                    }

                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Lists the registered client application IDs. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public Response<IReadOnlyList<string>> Get(CancellationToken cancellationToken = default)
        {
            using var message = CreateGetRequest();
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(DeserializeIds(document.RootElement), message.Response);
                    }

                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        private static IReadOnlyList<string> DeserializeIds(System.Text.Json.JsonElement element)
        {
            var ids = new List<string>();
            foreach (var item in element.EnumerateArray())
            {
                ids.Add(item.GetString());
            }
            return ids;
        }

        internal HttpMessage CreateRegisterRequest() => CreateAppsRequest(RequestMethod.Post, "/apps/me");

        /// <summary> Registers the caller's application ID and returns it. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async Task<Response<string>> RegisterAsync(CancellationToken cancellationToken = default)
        {
            using var message = CreateRegisterRequest();
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = await System.Text.Json.JsonDocument.ParseAsync(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions, cancellationToken).ConfigureAwait(false))
                    {
                        return Response.FromValue(document.RootElement.GetString(), message.Response);
                    }

                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Registers the caller's application ID and returns it. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public Response<string> Register(CancellationToken cancellationToken = default)
        {
            using var message = CreateRegisterRequest();
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    using (var document = System.Text.Json.JsonDocument.Parse(message.Response.ContentStream, ModelSerializationExtensions.JsonDocumentOptions))
                    {
                        return Response.FromValue(document.RootElement.GetString(), message.Response);
                    }

                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        internal HttpMessage CreateDeleteRequest() => CreateAppsRequest(RequestMethod.Delete, "/apps/me");

        /// <summary> Removes the caller's application ID; an unregistered caller gets a 404, which throws. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async Task<Response> DeleteAsync(CancellationToken cancellationToken = default)
        {
            using var message = CreateDeleteRequest();
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 204:
                    return message.Response;
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Removes the caller's application ID; an unregistered caller gets a 404, which throws. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public Response Delete(CancellationToken cancellationToken = default)
        {
            using var message = CreateDeleteRequest();
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 204:
                    return message.Response;
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        internal HttpMessage CreateGetIdRequest() => CreateAppsRequest(RequestMethod.Get, "/apps/me");

        /// <summary> Shows the caller's application ID as the raw response; an unregistered caller gets a 404, which throws. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public async Task<Response> GetIdAsync(CancellationToken cancellationToken = default)
        {
            using var message = CreateGetIdRequest();
            await _pipeline.SendAsync(message, cancellationToken).ConfigureAwait(false);
            switch (message.Response.Status)
            {
                case 200:
                    return message.Response;
                default:
                    throw new RequestFailedException(message.Response);
            }
        }

        /// <summary> Shows the caller's application ID as the raw response; an unregistered caller gets a 404, which throws. </summary>
        /// <param name="cancellationToken"> The cancellation token to use. </param>
        public Response GetId(CancellationToken cancellationToken = default)
        {
            using var message = CreateGetIdRequest();
            _pipeline.Send(message, cancellationToken);
            switch (message.Response.Status)
            {
                case 200:
                    return message.Response;
                default:
                    throw new RequestFailedException(message.Response);
            }
        }
    }
}
