/*
 * Registers UwGoogleGroupsClient with an Azure client factory builder that supplies a credential,
 * so the factory can later build the client from its configured options and credential.
 */
using System;
using Azure.Core.Extensions;

namespace Elsaria.GoogleGroups.Client
{
    public static class IAzureClientBuilderExtensions
    {
        public static IAzureClientBuilder<UwGoogleGroupsClient, UwGoogleGroupsClientOptions> AddUwGoogleGroupsClient<TBuilder>(this TBuilder builder, Uri endpoint)
            where TBuilder : IAzureClientFactoryBuilderWithCredential
        {
            // A null endpoint falls back to the overload that builds the client without an
            // endpoint argument.
            if (endpoint is null)
            {
                return builder.AddUwGoogleGroupsClient();
            }

            // The lambda captures endpoint and runs when the factory creates the client, not
            // during registration.
            return builder.RegisterClientFactory<UwGoogleGroupsClient, UwGoogleGroupsClientOptions>((options, cred) => new UwGoogleGroupsClient(endpoint, cred, options));
        }

        public static IAzureClientBuilder<UwGoogleGroupsClient, UwGoogleGroupsClientOptions> AddUwGoogleGroupsClient<TBuilder>(this TBuilder builder)
            where TBuilder : IAzureClientFactoryBuilderWithCredential
        {
            return builder.RegisterClientFactory<UwGoogleGroupsClient, UwGoogleGroupsClientOptions>((options, cred) => new UwGoogleGroupsClient(cred, options));
        }
    }
}
