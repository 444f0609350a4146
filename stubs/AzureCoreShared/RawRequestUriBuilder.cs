// Stand-in for the Azure SDK's shared-source RawRequestUriBuilder: Azure.Core's public
// RequestUriBuilder does the work.
namespace Azure.Core
{
    internal class RawRequestUriBuilder : RequestUriBuilder
    {
    }
}
