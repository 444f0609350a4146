using System.Text.Json;

namespace Elsaria.GoogleGroups.Client
{
    internal static class ModelSerializationExtensions
    {
        internal static readonly JsonDocumentOptions JsonDocumentOptions = new JsonDocumentOptions();

        /// <summary>
        /// A model writes itself, null becomes a JSON null, and any other value goes through
        /// System.Text.Json's serializer.
        /// </summary>
        public static void WriteObjectValue(this Utf8JsonWriter writer, object? value)
        {
            switch (value)
            {
                case null:
                    writer.WriteNullValue();
                    break;
                case IUtf8JsonSerializable serializable:
                    serializable.Write(writer);
                    break;
                default:
                    JsonSerializer.Serialize(writer, value, value.GetType());
                    break;
            }
        }
    }
}
