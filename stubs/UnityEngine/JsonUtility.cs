// Stand-in for UnityEngine's JsonUtility (Unity does not run here): JSON over public and [SerializeField] fields, [Serializable] nested types, arrays and List<T>; handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const int MaxDepth = 10;
        static readonly object Skip = new object();

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            JsonWriterOptions options = new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteObject(writer, obj, 0);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json)
        {
            object result = FromJson(json, typeof(T));
            return result == null ? default(T) : (T)result;
        }

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException("type");
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            if (string.IsNullOrEmpty(json)) return null;
            object obj = CreateInstance(type);
            // Malformed text makes System.Text.Json throw a JsonException in this stub, while
            // Unity reports a JSON parse error as an ArgumentException.
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON parse error: the root of the document must be an object.");
                ReadObject(doc.RootElement, obj, 0);
            }
            return obj;
        }

        static object CreateInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static bool IsPlain(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string);
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsComposite(Type t)
        {
            // Fields typed as Object or a subclass of it are left out of the JSON here, while
            // Unity writes them as an object holding the referenced instance id.
            if (t.IsAbstract || t.IsInterface || t.IsPrimitive || typeof(Object).IsAssignableFrom(t)) return false;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        static bool IsSerializable(Type t)
        {
            if (IsPlain(t)) return true;
            Type element = ElementType(t);
            if (element != null) return ElementType(element) == null && (IsPlain(element) || IsComposite(element));
            return IsComposite(t);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        static void WriteObject(Utf8JsonWriter writer, object obj, int depth)
        {
            writer.WriteStartObject();
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (depth >= MaxDepth && !IsPlain(f.FieldType)) continue;
                writer.WritePropertyName(f.Name);
                WriteValue(writer, f.FieldType, f.GetValue(obj), depth);
            }
            writer.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter writer, Type t, object value, int depth)
        {
            if (t == typeof(string)) writer.WriteStringValue((string)value ?? "");
            else if (t == typeof(bool)) writer.WriteBooleanValue((bool)value);
            else if (t == typeof(float)) writer.WriteNumberValue((float)value);
            else if (t == typeof(double)) writer.WriteNumberValue((double)value);
            else if (t == typeof(char)) writer.WriteNumberValue((char)value);
            else if (t == typeof(ulong)) writer.WriteNumberValue((ulong)value);
            else if (t.IsPrimitive || t.IsEnum) writer.WriteNumberValue(Convert.ToInt64(value));
            else if (ElementType(t) != null)
            {
                Type element = ElementType(t);
                writer.WriteStartArray();
                if (value != null)
                {
                    foreach (object item in (IEnumerable)value) WriteValue(writer, element, item, depth);
                }
                writer.WriteEndArray();
            }
            else WriteObject(writer, value ?? CreateInstance(t), depth + 1);
        }

        static void ReadObject(JsonElement json, object obj, int depth)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                JsonElement value;
                if (!json.TryGetProperty(f.Name, out value)) continue;
                object result = ReadValue(value, f.FieldType, f.GetValue(obj), depth);
                if (result != Skip) f.SetValue(obj, result);
            }
        }

        static object ReadValue(JsonElement json, Type t, object existing, int depth)
        {
            if (t == typeof(string)) return json.ValueKind == JsonValueKind.String ? json.GetString() : Skip;
            if (t == typeof(bool))
            {
                if (json.ValueKind == JsonValueKind.True) return true;
                if (json.ValueKind == JsonValueKind.False) return false;
                return Skip;
            }
            if (t.IsPrimitive || t.IsEnum)
            {
                if (json.ValueKind != JsonValueKind.Number) return Skip;
                if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(json.GetDouble(), t);
                long whole;
                if (!json.TryGetInt64(out whole)) whole = (long)json.GetDouble();
                if (t.IsEnum) return Enum.ToObject(t, whole);
                return Convert.ChangeType(whole, t);
            }
            Type element = ElementType(t);
            if (element != null)
            {
                if (json.ValueKind != JsonValueKind.Array) return Skip;
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in json.EnumerateArray())
                {
                    object value = ReadValue(item, element, IsComposite(element) ? CreateInstance(element) : null, depth);
                    list.Add(value == Skip ? (element.IsValueType ? Activator.CreateInstance(element) : null) : value);
                }
                if (!t.IsArray) return list;
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (json.ValueKind != JsonValueKind.Object || depth >= MaxDepth) return Skip;
            object obj = existing ?? CreateInstance(t);
            ReadObject(json, obj, depth + 1);
            return obj;
        }
    }
}
