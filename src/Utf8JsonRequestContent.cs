using Azure.Core;
using System.Buffers;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Elsaria.GoogleGroups.Client
{
    // Internal implementation of the same class as Azure.Core.Utf8JsonContent but that also implements TryComputeLength.
    internal class Utf8JsonRequestContent : RequestContent
    {
        private readonly MemoryStream _stream;
        private readonly RequestContent _content;

        /// <summary>
        /// The writer and the wrapped stream content share one MemoryStream, so whatever the writer
        /// has committed is what gets sent.
        /// </summary>
        public Utf8JsonRequestContent()
        {
            _stream = new MemoryStream();
            _content = Create(_stream);
            // Default writer options: compact output with no indentation.
            JsonWriter = new Utf8JsonWriter(_stream, default);
        }

        public Utf8JsonWriter JsonWriter { get; }

        public override async Task WriteToAsync(Stream stream, CancellationToken cancellationToken = default)
        {
            // Flush before copying, or bytes still buffered in the writer would be left out of the
            // request body.
            await JsonWriter.FlushAsync().ConfigureAwait(false);
            await _content.WriteToAsync(stream, cancellationToken).ConfigureAwait(false);
        }

        public override void WriteTo(Stream stream, CancellationToken cancellationToken = default)
        {
            // Same ordering as the async path: flush the writer first, then copy the stream.
            JsonWriter.Flush();
            _content.WriteTo(stream, cancellationToken);
        }

        public override bool TryComputeLength(out long length)
        {
            // Azure.Core.Utf8JsonRequestContent doesn't override TryComputeLength, presumably
            // because it's difficult or expensive to compute the length without serializing.
            // But we know that JsonWriter tracks the number of bytes written, so we can use that.
            length = JsonWriter.BytesCommitted + JsonWriter.BytesPending;
            // Committed plus pending is the total size the body will have once flushed, so the
            // length is always known without extra serialization.
            return true;
        }

        /// <summary>
        /// Disposes the writer before the stream it writes into.
        /// </summary>
        public override void Dispose()
        {
            JsonWriter.Dispose();
            _content.Dispose();
            _stream.Dispose();
        }
    }
}
