/*
 * Builds JSON request bodies for the service calls. Each method creates a fresh
 * Utf8JsonRequestContent, writes one JSON value through its JsonWriter, and returns it without
 * flushing; buffered bytes are flushed only when the content is written to the request stream. The
 * caller owns the returned content and disposes it. The BinaryData overloads parse their input as
 * JSON and re-emit it, so raw JSON is nested as JSON rather than written as a string.
 */
using Azure.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace Elsaria.GoogleGroups.Client
{
    internal static class RequestContentHelper
    {
        /// <summary>
        /// Writes a JSON array with one element per item, in enumeration order; an empty sequence
        /// gives "[]".
        /// </summary>
        public static RequestContent FromEnumerable<T>(IEnumerable<T> enumerable)
        {
            Utf8JsonRequestContent content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteStartArray();
            foreach (T value in enumerable)
            {
                content.JsonWriter.WriteObjectValue(value);
            }
            content.JsonWriter.WriteEndArray();
            return content;
        }

        /// <summary>
        /// A null element becomes JSON null; invalid JSON in an element makes JsonDocument.Parse
        /// throw.
        /// </summary>
        public static RequestContent FromEnumerable(IEnumerable<BinaryData> enumerable)
        {
            Utf8JsonRequestContent content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteStartArray();
            foreach (BinaryData value in enumerable)
            {
                if (value is null)
                {
                    content.JsonWriter.WriteNullValue();
                }
                else
                {
                    using JsonDocument document = JsonDocument.Parse(value, ModelSerializationExtensions.JsonDocumentOptions);
                    // The parsed document is disposed at the end of each iteration, so its root
                    // element must be serialized before that scope ends.
                    JsonSerializer.Serialize(content.JsonWriter, document.RootElement);
                }
            }
            content.JsonWriter.WriteEndArray();
            return content;
        }

        /// <summary>
        /// Same output as the enumerable overload, but indexes the span directly because a
        /// ReadOnlySpan cannot be used as an IEnumerable.
        /// </summary>
        public static RequestContent FromEnumerable<T>(ReadOnlySpan<T> span)
        {
            Utf8JsonRequestContent content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteStartArray();
            for (int i = 0; i < span.Length; i++)
            {
                content.JsonWriter.WriteObjectValue(span[i]);
            }
            content.JsonWriter.WriteEndArray();
            return content;
        }

        /// <summary>
        /// Writes a JSON object with one property per entry, in the dictionary's enumeration order,
        /// using each key unchanged as the property name.
        /// </summary>
        public static RequestContent FromDictionary<TValue>(IDictionary<string, TValue> dictionary)
        {
            Utf8JsonRequestContent content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteStartObject();
            foreach (var item in dictionary)
            {
                content.JsonWriter.WritePropertyName(item.Key);
                content.JsonWriter.WriteObjectValue(item.Value);
            }
            content.JsonWriter.WriteEndObject();
            return content;
        }

        public static RequestContent FromDictionary(IDictionary<string, BinaryData> dictionary)
        {
            Utf8JsonRequestContent content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteStartObject();
            foreach (var item in dictionary)
            {
                content.JsonWriter.WritePropertyName(item.Key);
                // A null value is written as a JSON null property, for example {"k":null}.
                if (item.Value is null)
                {
                    content.JsonWriter.WriteNullValue();
                }
                else
                {
                    using JsonDocument document = JsonDocument.Parse(item.Value, ModelSerializationExtensions.JsonDocumentOptions);
                    JsonSerializer.Serialize(content.JsonWriter, document.RootElement);
                }
            }
            content.JsonWriter.WriteEndObject();
            return content;
        }

        /// <summary>
        /// Writes the value on its own, with no wrapping array or object.
        /// </summary>
        public static RequestContent FromObject(object value)
        {
            Utf8JsonRequestContent content = new Utf8JsonRequestContent();
            content.JsonWriter.WriteObjectValue(value);
            return content;
        }

        public static RequestContent FromObject(BinaryData value)
        {
            Utf8JsonRequestContent content = new Utf8JsonRequestContent();
            using JsonDocument document = JsonDocument.Parse(value, ModelSerializationExtensions.JsonDocumentOptions);
            // Re-serializing the parsed root writes the same JSON value, so the bytes {"a":1}
            // become the body {"a":1}.
            JsonSerializer.Serialize(content.JsonWriter, document.RootElement);
            return content;
        }
    }
}
