using Azure.Core;
using Azure.Core.Pipeline;
using Elsaria.GoogleGroups.Client;
using Microsoft.AspNetCore.Builder;

namespace Elsaria.GoogleGroups.Client.Tests;

/// <summary> Starts the stand-in service once, in-process, for every test of the collection. </summary>
public sealed class ServiceFixture : IAsyncLifetime
{
    private WebApplication _app = null!;

    public Uri Endpoint { get; private set; } = null!;

    public async Task InitializeAsync() => (_app, Endpoint) = await GoogleGroupsApi.StandIn.StartAsync("https://127.0.0.1:0");

    public async Task DisposeAsync() => await _app.DisposeAsync();

    /// <summary> A transport that accepts the stand-in's self-signed certificate. </summary>
    public static HttpPipelineTransport Transport() => new HttpClientTransport(new HttpClientHandler { ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator });

    public static UwGoogleGroupsClientOptions Options() => new() { Transport = Transport() };

    /// <summary> A client whose token, and so whose application ID, is <paramref name="appId"/>; <paramref name="spy"/> sees each request. </summary>
    public UwGoogleGroupsClient Client(string appId, RequestSpy? spy = null)
    {
        var options = Options();
        if (spy != null)
        {
            options.AddPolicy(spy, HttpPipelinePosition.PerCall);
        }
        return new UwGoogleGroupsClient(Endpoint, new FixedTokenCredential(appId), options);
    }

    /// <summary> A client of a registered application. </summary>
    public UwGoogleGroupsClient RegisteredClient(string appId, RequestSpy? spy = null)
    {
        var client = Client(appId, spy);
        client.GetAppsClient().Register();
        return client;
    }
}

[CollectionDefinition("service")]
public sealed class StandInCollection : ICollectionFixture<ServiceFixture>
{
}

/// <summary> Hands out a fixed token; like a real token provider, it refuses a request that names no scope. </summary>
public sealed class FixedTokenCredential(string token) : TokenCredential
{
    public override AccessToken GetToken(TokenRequestContext requestContext, CancellationToken cancellationToken) =>
        requestContext.Scopes.Length == 0 ? throw new ArgumentException("At least one scope is required.") : new AccessToken(token, DateTimeOffset.UtcNow.AddHours(1));

    public override ValueTask<AccessToken> GetTokenAsync(TokenRequestContext requestContext, CancellationToken cancellationToken) => new ValueTask<AccessToken>(GetToken(requestContext, cancellationToken));
}

/// <summary> Records the URI of every request the pipeline sends; with Stop set, no request goes further. </summary>
public sealed class RequestSpy : HttpPipelineSynchronousPolicy
{
    public List<Uri> Uris { get; } = new();

    public bool Stop { get; init; }

    public override void OnSendingRequest(HttpMessage message)
    {
        Uris.Add(message.Request.Uri.ToUri());
        if (Stop)
        {
            throw new InvalidOperationException("stopped before sending");
        }
    }
}
