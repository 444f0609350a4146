/*
 * Moves one member's email, role and delivery settings between the object and JSON. Write emits
 * only the defined properties, so a body without Role sends no role field at all.
 * DeserializeMember copies the three known properties by name and ignores others, building the
 * result through the internal constructor.
 */
#nullable disable

using System.Text.Json;

namespace Elsaria.GoogleGroups.Client
{
    /// <summary>
    /// One member of a group as exchanged with the API; Write sends only the properties that are
    /// set.
    /// </summary>
    public class Member : IUtf8JsonSerializable
    {
        public Member()
        {
        }

        internal Member(string email, string role, string deliverySettings)
        {
            Email = email;
            Role = role;
            DeliverySettings = deliverySettings;
        }

        public string Email { get; set; }
        public string Role { get; set; }
        public string DeliverySettings { get; set; }

        void IUtf8JsonSerializable.Write(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            if (Optional.IsDefined(Email))
            {
                writer.WritePropertyName("email"u8);
                writer.WriteStringValue(Email);
            }
            if (Optional.IsDefined(Role))
            {
                writer.WritePropertyName("role"u8);
                writer.WriteStringValue(Role);
            }
            if (Optional.IsDefined(DeliverySettings))
            {
                writer.WritePropertyName("deliverySettings"u8);
                writer.WriteStringValue(DeliverySettings);
            }
            writer.WriteEndObject();
        }

        internal static Member DeserializeMember(JsonElement element)
        {
            // A JSON null, such as a null entry inside a members array, becomes a null member.
            if (element.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            string email = default;
            string role = default;
            string deliverySettings = default;
            // Any other non-object value throws here; a repeated property name keeps its last
            // value.
            foreach (var property in element.EnumerateObject())
            {
                if (property.NameEquals("email"u8))
                {
                    email = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("role"u8))
                {
                    role = property.Value.GetString();
                    continue;
                }
                if (property.NameEquals("deliverySettings"u8))
                {
                    // GetString throws if the value is neither a string nor null.
                    deliverySettings = property.Value.GetString();
                    continue;
                }
            }
            // Properties absent from the JSON remain null.
            return new Member(email, role, deliverySettings);
        }
    }
}
