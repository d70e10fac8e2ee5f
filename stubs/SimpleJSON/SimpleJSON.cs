// Stand-in replacement for SimpleJSON's main file, which is missing from the project. It was
// written from its callers in src/ (DialogueJsonParser, NetworkJsonParser, DialogueChoiceTracker)
// and has only the members they use. Parsing is handed on to System.Text.Json.
// The enums in src/SimpleJSON/ belong to the same assembly; JSONNodeType is used for Tag.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    /// <summary>
    /// Base of every node. A missing key, an index out of range, a JSON null and text that is not
    /// valid JSON all give a JSONNull, which compares equal to null and converts to a null string.
    /// </summary>
    public abstract class JSONNode
    {
        public abstract JSONNodeType Tag { get; }

        public bool IsNull { get { return Tag == JSONNodeType.NullValue; } }
        public bool IsString { get { return Tag == JSONNodeType.String; } }
        public bool IsNumber { get { return Tag == JSONNodeType.Number; } }
        public bool IsBoolean { get { return Tag == JSONNodeType.Boolean; } }
        public bool IsArray { get { return Tag == JSONNodeType.Array; } }
        public bool IsObject { get { return Tag == JSONNodeType.Object; } }

        /// <summary>
        /// The node's scalar text: a string's content, a number or "true"/"false"; "" for
        /// containers and null nodes.
        /// </summary>
        public virtual string Value { get { return ""; } }

        public virtual int Count { get { return 0; } }

        public virtual JSONNode this[string aKey]
        {
            get { return new JSONNull(); }
            set { }
        }

        public virtual JSONNode this[int aIndex]
        {
            get { return new JSONNull(); }
        }

        /// <summary>
        /// Null when this node is not an array (check IsArray first).
        /// </summary>
        public JSONArray AsArray { get { return this as JSONArray; } }

        /// <summary>
        /// Null when this node is not an object (check IsObject first).
        /// </summary>
        public JSONObject AsObject { get { return this as JSONObject; } }

        protected virtual double NumberValue
        {
            get
            {
                double d;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
            }
        }

        public int AsInt { get { return (int)NumberValue; } }
        public float AsFloat { get { return (float)NumberValue; } }

        public virtual bool AsBool
        {
            get
            {
                bool b;
                return bool.TryParse(Value, out b) && b;
            }
        }

        /// <summary>
        /// Sets a key on an object or appends to an array (the key is then ignored); does nothing
        /// on other nodes.
        /// </summary>
        public virtual void Add(string aKey, JSONNode aItem) { }

        public void Add(JSONNode aItem)
        {
            Add(null, aItem);
        }

        public virtual IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            yield break;
        }

        internal abstract void Write(Utf8JsonWriter aWriter);

        /// <summary>
        /// Compact JSON text of this node.
        /// </summary>
        public override string ToString()
        {
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                {
                    Write(writer);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Never returns null: empty or invalid text gives a JSONNull.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return new JSONNull();
            }
            var options = new JsonDocumentOptions
            {
                AllowTrailingCommas = true,
                CommentHandling = JsonCommentHandling.Skip,
            };
            try
            {
                using (JsonDocument document = JsonDocument.Parse(aJSON, options))
                {
                    return FromElement(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return new JSONNull();
            }
        }

        private static JSONNode FromElement(JsonElement aElement)
        {
            switch (aElement.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONObject();
                    foreach (JsonProperty property in aElement.EnumerateObject())
                    {
                        obj.Add(property.Name, FromElement(property.Value));
                    }
                    return obj;
                case JsonValueKind.Array:
                    var array = new JSONArray();
                    foreach (JsonElement item in aElement.EnumerateArray())
                    {
                        array.Add(FromElement(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return new JSONString(aElement.GetString());
                case JsonValueKind.Number:
                    double d;
                    return new JSONNumber(aElement.TryGetDouble(out d) ? d : 0.0);
                case JsonValueKind.True:
                    return new JSONBool(true);
                case JsonValueKind.False:
                    return new JSONBool(false);
                default:
                    return new JSONNull();
            }
        }

        public static implicit operator JSONNode(string s)
        {
            return s == null ? new JSONNull() : new JSONString(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return d is null || d.IsNull ? null : d.Value;
        }

        public static implicit operator JSONNode(int n)
        {
            return new JSONNumber(n);
        }

        /// <summary>
        /// A null reference and a null node (missing key, JSON null) are equal to each other;
        /// any other nodes are equal only when they are the same object.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            bool aIsNull = a is null || a.IsNull;
            bool bIsNull = b is null || (b is JSONNode node && node.IsNull);
            return aIsNull && bIsNull;
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return IsNull ? 0 : base.GetHashCode();
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> _list = new List<JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }

        public override int Count { get { return _list.Count; } }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < _list.Count ? _list[aIndex] : new JSONNull(); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            _list.Add(aItem ?? new JSONNull());
        }

        /// <summary>
        /// Yields each element with an empty key.
        /// </summary>
        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (JSONNode item in _list)
            {
                yield return new KeyValuePair<string, JSONNode>(string.Empty, item);
            }
        }

        internal override void Write(Utf8JsonWriter aWriter)
        {
            aWriter.WriteStartArray();
            foreach (JSONNode item in _list)
            {
                item.Write(aWriter);
            }
            aWriter.WriteEndArray();
        }
    }

    /// <summary>
    /// Keeps its keys in insertion order. Adding an existing key replaces its value in place.
    /// </summary>
    public class JSONObject : JSONNode
    {
        private readonly OrderedDictionary<string, JSONNode> _dict = new OrderedDictionary<string, JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Object; } }

        public override int Count { get { return _dict.Count; } }

        public IEnumerable<string> Keys { get { return _dict.Keys; } }

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                return aKey != null && _dict.TryGetValue(aKey, out node) ? node : new JSONNull();
            }
            set { Add(aKey, value); }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            _dict[aKey] = aItem ?? new JSONNull();
        }

        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            foreach (KeyValuePair<string, JSONNode> pair in _dict)
            {
                yield return pair;
            }
        }

        internal override void Write(Utf8JsonWriter aWriter)
        {
            aWriter.WriteStartObject();
            foreach (KeyValuePair<string, JSONNode> pair in _dict)
            {
                aWriter.WritePropertyName(pair.Key);
                pair.Value.Write(aWriter);
            }
            aWriter.WriteEndObject();
        }
    }

    public class JSONString : JSONNode
    {
        private readonly string _data;

        public JSONString(string aData)
        {
            _data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.String; } }

        public override string Value { get { return _data; } }

        internal override void Write(Utf8JsonWriter aWriter)
        {
            aWriter.WriteStringValue(_data);
        }
    }

    public class JSONNumber : JSONNode
    {
        private readonly double _data;

        public JSONNumber(double aData)
        {
            _data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Number; } }

        public override string Value { get { return _data.ToString("R", CultureInfo.InvariantCulture); } }

        protected override double NumberValue { get { return _data; } }

        public override bool AsBool { get { return _data != 0.0; } }

        internal override void Write(Utf8JsonWriter aWriter)
        {
            aWriter.WriteNumberValue(_data);
        }
    }

    public class JSONBool : JSONNode
    {
        private readonly bool _data;

        public JSONBool(bool aData)
        {
            _data = aData;
        }

        public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }

        public override string Value { get { return _data ? "true" : "false"; } }

        protected override double NumberValue { get { return _data ? 1.0 : 0.0; } }

        public override bool AsBool { get { return _data; } }

        internal override void Write(Utf8JsonWriter aWriter)
        {
            aWriter.WriteBooleanValue(_data);
        }
    }

    /// <summary>
    /// A JSON null, and what a lookup of a missing key or index gives. It compares equal to null.
    /// </summary>
    public class JSONNull : JSONNode
    {
        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }

        internal override void Write(Utf8JsonWriter aWriter)
        {
            aWriter.WriteNullValue();
        }
    }
}
