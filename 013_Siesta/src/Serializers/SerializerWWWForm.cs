/*
 * Converts between objects and application/x-www-form-urlencoded bodies. Serialize escapes each
 * readable, non-indexed property with a non-null value as name=value and joins the pairs with &.
 * Deserialize splits the body into a case-insensitive map of unescaped names to values. It returns
 * that map itself when T can hold a Dictionary<string,string>. Otherwise it copies the values onto
 * the writable properties of a new T, converting each text to the property's type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Siesta.Serializers
{
    /// <summary>
    /// application/x-www-form-urlencoded bodies: the object's public properties as name=value pairs
    /// </summary>
    public class SerializerWWWForm : ISiestaSerializer
    {
        public string ContentType
        {
            get { return "application/x-www-form-urlencoded"; }
        }

        public string Serialize(object obj)
        {
            if (obj == null) return null;

            // Values are formatted with the invariant culture, so 1.5 gives "1.5" and not "1,5";
            // properties that are null do not appear in the body at all.
            var pairs = obj.GetType().GetRuntimeProperties()
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p => new { p.Name, Value = p.GetValue(obj) })
                .Where(p => p.Value != null)
                .Select(p => Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture)));

            // An object with no readable properties, or only null ones, gives an empty string, not
            // null.
            return string.Join("&", pairs);
        }

        public T Deserialize<T>(string body) where T : class
        {
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // A null body acts as an empty one, and empty segments from "&&" or a trailing & are
            // dropped.
            foreach (var pair in (body ?? string.Empty).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Splitting stops at the first =, so "a=b=c" gives name a and value "b=c". A name
                // without = gets an empty value, and a repeated name keeps its last value.
                var parts = pair.Split(new[] { '=' }, 2);
                values[Unescape(parts[0])] = parts.Length > 1 ? Unescape(parts[1]) : string.Empty;
            }

            // Dictionary<string,string>, IDictionary<string,string> and object all pass this test
            // and get the map itself.
            if (typeof(T).IsAssignableFrom(values.GetType())) return values as T;

            // T needs a parameterless constructor or this throws; names match properties
            // regardless of case.
            T result = Activator.CreateInstance<T>();
            foreach (var property in typeof(T).GetRuntimeProperties().Where(p => p.CanWrite))
            {
                string value;
                if (values.TryGetValue(property.Name, out value))
                {
                    // For an int? property the target is int; an empty value for a numeric
                    // property makes ChangeType throw FormatException.
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(result, Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
                }
            }
            return result;
        }

        private static string Unescape(string text)
        {
            // + becomes a space before %-decoding, so "a+b%2B" gives "a b+".
            return Uri.UnescapeDataString(text.Replace('+', ' '));
        }
    }
}
