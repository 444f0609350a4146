using Azure.Core;

namespace Elsaria.GoogleGroups.Client
{
    /// <summary> Client options for the Google Groups service clients. </summary>
    public class UwGoogleGroupsClientOptions : ClientOptions
    {
        /// <summary> The versions of the service that this library supports. </summary>
        public enum ServiceVersion
        {
            /// <summary> Version 1, the one whose paths the rest clients name. </summary>
            V1 = 1,
        }

        /// <summary> Initializes a new instance of UwGoogleGroupsClientOptions. </summary>
        /// <param name="version"> The service version; V1 is the only one. </param>
        public UwGoogleGroupsClientOptions(ServiceVersion version = ServiceVersion.V1)
        {
        }
    }
}
