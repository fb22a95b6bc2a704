/*
 * Builds a request path from a template by putting escaped property values into its {Name} slots.
 * For GET it then adds the remaining non-null properties as an escaped query string. RouterDefault
 * and RouterConsortium call Build once they have found a template.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Consortium.Model.Engine;

namespace Siesta.Routers
{
    /// <summary>
    /// Fills a route template such as /product/{Brand}/{ProductId} from the request's properties;
    /// for GET the rest of its properties (that have a value) follow as the query
    /// </summary>
    internal static class RouteBuilder
    {
        public static string Build(object request, string template, RestMethod method)
        {
            // Only readable, public, instance, non-indexer properties take part, both in the slots
            // and in the query.
            var properties = request.GetType().GetRuntimeProperties()
                .Where(p => p.CanRead && p.GetMethod.IsPublic && !p.GetMethod.IsStatic && p.GetIndexParameters().Length == 0)
                .ToList();
            var used = new HashSet<PropertyInfo>();

            // Slot names match properties ignoring case: /product/{Brand}/{ProductId} with Brand
            // "a b" and ProductId 7 gives /product/a%20b/7. A slot with no matching property stays
            // as written.
            string route = Regex.Replace(template, @"\{(\w+)\}", m =>
            {
                var property = properties.FirstOrDefault(p => string.Equals(p.Name, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase));
                if (property == null) return m.Value;
                used.Add(property);
                return Uri.EscapeDataString(Format(property.GetValue(request)));
            });

            if (method != RestMethod.GET) return route;

            // Properties already used in slots are left out, and names follow a
            // ConsortiumParameterAlias when one is present.
            var query = properties
                .Where(p => !used.Contains(p))
                .Select(p => new { Name = GetName(p), Value = p.GetValue(request) })
                .Where(p => p.Value != null)
                .Select(p => Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(Format(p.Value)))
                .ToList();

            if (query.Count == 0) return route;

            // Joins with & when the route already holds a query.
            return route + (route.Contains("?") ? "&" : "?") + string.Join("&", query);
        }

        private static string GetName(PropertyInfo property)
        {
            var alias = property.GetCustomAttribute<ConsortiumParameterAlias>();
            return alias == null ? property.Name : alias.Name;
        }

        private static string Format(object value)
        {
            if (value == null) return string.Empty;
            // Booleans are written in lower case, since Convert.ToString gives True. Other values
            // use the invariant culture, so 1.5 never becomes 1,5.
            if (value is bool) return (bool)value ? "true" : "false";

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
