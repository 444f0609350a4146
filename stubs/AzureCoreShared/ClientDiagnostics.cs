// Stand-in for the Azure SDK's shared-source ClientDiagnostics, which Azure.Core keeps internal and
// no package serves. It traces through one ActivitySource per client namespace.
using System.Collections.Concurrent;
using System.Diagnostics;

namespace Azure.Core.Pipeline
{
    internal class ClientDiagnostics
    {
        private static readonly ConcurrentDictionary<string, ActivitySource> Sources = new();

        private readonly ActivitySource? _source;

        public ClientDiagnostics(ClientOptions options)
        {
            if (options.Diagnostics.IsDistributedTracingEnabled)
            {
                _source = Sources.GetOrAdd(options.GetType().Namespace ?? "Azure", name => new ActivitySource(name));
            }
        }

        public DiagnosticScope CreateScope(string name) => new DiagnosticScope(_source, name);
    }
}
