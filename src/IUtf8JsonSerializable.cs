using System.Text.Json;

namespace Elsaria.GoogleGroups.Client
{
    /// <summary> A model that writes itself as one JSON value. </summary>
    internal interface IUtf8JsonSerializable
    {
        void Write(Utf8JsonWriter writer);
    }
}
