/*
 * Moves one group's id, email, name and description between the object and JSON. Write emits an
 * object holding just the defined properties, so a patch built with only Description sends a
 * single description field. DeserializeGroup walks the JSON object, copies the four known
 * properties by name and ignores any others. The internal constructor serves that deserializer,
 * while the public one leaves every property null for callers to fill.
 */
#nullable disable

using System.Text.Json;

namespace Elsaria.GoogleGroups.Client
{
    /// <summary>
    /// A group's properties as exchanged with the API. The service assigns Id on create; Write
    /// sends only the properties that are set.
    /// </summary>
    public class Group : IUtf8JsonSerializable
    {
        public Group()
        {
        }

        internal Group(string id, string email, string name, string description)
        {
            Id = id;
            Email = email;
            Name = name;
            Description = description;
        }

        public string Id { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(Id))
            {
                writer.WritePropertyName("id"u8);
                writer.WriteStringValue(Id);
            }
            if (Optional.IsDefined(Email))
            {
                writer.WritePropertyName("email"u8);
                writer.WriteStringValue(Email);
            }
            if (Optional.IsDefined(Name))
            {
                writer.WritePropertyName("name"u8);
                writer.WriteStringValue(Name);
            }
            if (Optional.IsDefined(Description))
            {
                writer.WritePropertyName("description"u8);
                writer.WriteStringValue(Description);
            }
            writer.WriteEndObject();
        }

        internal static Group DeserializeGroup(JsonElement element)
        {
            // A JSON null yields a null group; any other non-object value makes EnumerateObject
            // throw.
            if (element.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            string id = default;
            string email = default;
            string name = default;
            string description = default;
            // A repeated property name overwrites the earlier value, so the last one wins.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("id"u8))
                {
                    // GetString returns null for a JSON null and throws for a number or any other
                    // non-string value.
                    id = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("email"u8))
                {
                    email = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("name"u8))
                {
                    name = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("description"u8))
                {
                    description = property.Value.GetString();
                    continue;
                }
            }
            // Properties absent from the JSON stay null.
            return new Group(id, email, name, description);
        }
    }
}
