/*
 * Turns JSON text into nested description nodes and reads typed values back out of them. ToNode
 * walks a parsed document through ReadElement into plain dictionaries, lists, longs, doubles,
 * strings and bools, and ToJson serialises a node again. Every reader goes through GetValue, so a
 * null node, a missing key and a JSON null all give the reader's default. Conversions use the
 * invariant culture, so a number stored as long or double and a numeric string both convert,
 * whatever the device's locale.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace Assets.Core.Extensions
{
    /// <summary>
    /// Readers of description nodes: a node is a Dictionary of string keys whose values are nodes,
    /// List&lt;object&gt;, numbers, strings or bools. A missing key or a null node gives the default.
    /// </summary>
    public static class NodeExtensions
    {
        /// <summary>
        /// Same as TryGetNode: a missing key, or a value that is a list or a number, gives null
        /// rather than an exception.
        /// </summary>
        public static Dictionary<string, object> GetNode(this Dictionary<string, object> node, string key)
        {
            return node.TryGetNode(key);
        }

        public static Dictionary<string, object> TryGetNode(this Dictionary<string, object> node, string key)
        {
            // The as cast turns any value that is not an object node into null, so a caller can
            // chain readers on the result, which GetValue tolerates.
            return GetValue(node, key) as Dictionary<string, object>;
        }

        public static List<Dictionary<string, object>> GetNodeList(this Dictionary<string, object> node, string key)
        {
            var result = new List<Dictionary<string, object>>();
            // A missing key, or a value that is not a list, gives an empty list rather than null.
            var list = GetValue(node, key) as List<object>;
            if (list != null)
            {
                foreach (var item in list)
                    result.Add((Dictionary<string, object>)item);
            }
            return result;
        }

        public static int GetInt(this Dictionary<string, object> node, string key, int defaultValue = 0)
        {
            var value = GetValue(node, key);
            // A JSON null is stored as null and so also gives the default. A double is rounded to
            // even: 3.7 gives 4 and 2.5 gives 2. A long outside the int range throws
            // OverflowException.
            return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public static long GetLong(this Dictionary<string, object> node, string key, long defaultValue = 0)
        {
            var value = GetValue(node, key);
            // Same rules as GetInt; a long is returned as it is, and a string such as "12" is
            // parsed.
            return value == null ? defaultValue : Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        public static float GetFloat(this Dictionary<string, object> node, string key, float defaultValue = 0f)
        {
            var value = GetValue(node, key);
            // A long 3 becomes 3f; a string such as "1.5" parses with a dot whatever the device's
            // locale.
            return value == null ? defaultValue : Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        public static string GetString(this Dictionary<string, object> node, string key, string defaultValue = null)
        {
            var value = GetValue(node, key);
            // Numbers and bools are turned into text too: a long 5 gives "5" and true gives
            // "True".
            return value == null ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static bool GetBool(this Dictionary<string, object> node, string key, bool defaultValue = false)
        {
            var value = GetValue(node, key);
            // Also accepts a number (nonzero is true) and the strings "true" or "false" in any
            // case.
            return value == null ? defaultValue : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }

        public static List<int> GetIntList(this Dictionary<string, object> node, string key)
        {
            var result = new List<int>();
            var list = GetValue(node, key) as List<object>;
            if (list != null)
            {
                foreach (var item in list)
                    result.Add(Convert.ToInt32(item, CultureInfo.InvariantCulture));
            }
            return result;
        }

        public static List<string> GetStringList(this Dictionary<string, object> node, string key)
        {
            var result = new List<string>();
            var list = GetValue(node, key) as List<object>;
            if (list != null)
            {
                foreach (var item in list)
                    result.Add(Convert.ToString(item, CultureInfo.InvariantCulture));
            }
            return result;
        }

        /// <summary>
        /// Level ids are decimal strings; "0" (or no level) means not yet owned.
        /// </summary>
        public static bool IsZero(this string level)
        {
            // Compares the text exactly, so "00" or " 0" count as owned.
            return string.IsNullOrEmpty(level) || level == "0";
        }

        /// <summary>
        /// Parses JSON text into nodes: objects become Dictionary nodes, arrays List&lt;object&gt;,
        /// whole numbers long and other numbers double.
        /// </summary>
        public static Dictionary<string, object> ToNode(this string json)
        {
            // ReadElement copies every value out of the document, so the result stays valid after
            // the using block disposes it. Invalid JSON throws JsonException; a root that is not
            // an object, such as "[1]", throws InvalidCastException on the cast.
            using (var document = JsonDocument.Parse(json))
            {
                return (Dictionary<string, object>)ReadElement(document.RootElement);
            }
        }

        public static string ToJson(this Dictionary<string, object> node)
        {
            // The serialiser writes each value by its runtime type, so nodes made by ToNode come
            // out as objects, arrays, numbers, strings and bools again.
            return JsonSerializer.Serialize(node);
        }

        private static object ReadElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    var node = new Dictionary<string, object>();
                    foreach (var property in element.EnumerateObject())
                        node[property.Name] = ReadElement(property.Value);
                    return node;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in element.EnumerateArray())
                        list.Add(ReadElement(item));
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long number;
                    // Only a plain whole number fits: 42 becomes long 42, while 5.0, 1.5, 1e3 and
                    // a whole number beyond the long range become double.
                    if (element.TryGetInt64(out number))
                        return number;
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    // JSON null lands here and is stored as null, which every reader treats as a
                    // missing key.
                    return null;
            }
        }

        private static object GetValue(Dictionary<string, object> node, string key)
        {
            object value;
            // A null node is allowed so that a chain such as node.GetNode(a).GetInt(b) returns the
            // default when a is missing.
            if (node == null || !node.TryGetValue(key, out value))
                return null;
            return value;
        }
    }
}
