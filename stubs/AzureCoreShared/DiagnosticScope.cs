// Stand-in for the Azure SDK's shared-source DiagnosticScope: one Activity per started scope,
// marked failed by Failed and stopped by Dispose.
using System;
using System.Diagnostics;

namespace Azure.Core.Pipeline
{
    internal class DiagnosticScope : IDisposable
    {
        private readonly ActivitySource? _source;
        private readonly string _name;
        private Activity? _activity;

        public DiagnosticScope(ActivitySource? source, string name)
        {
            _source = source;
            _name = name;
        }

        public void Start() => _activity = _source?.StartActivity(_name);

        public void Failed(Exception e) => _activity?.SetStatus(ActivityStatusCode.Error, e.Message);

        public void Dispose() => _activity?.Dispose();
    }
}
