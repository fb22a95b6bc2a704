/*
 * Builds the route of the request's RestRouteAttribute with RouteBuilder. It returns null for a
 * null request, for a class without the attribute, or for an attribute whose Method names another
 * verb.
 */
using System;
using System.Reflection;

namespace Siesta.Routers
{
    /// <summary>
    /// Routes a request by its [RestRoute]
    /// </summary>
    public class RouterDefault : ISiestaRouter
    {
        public string GetRoute(object request, RestMethod method)
        {
            if (request == null) return null;

            var attribute = request.GetType().GetTypeInfo().GetCustomAttribute<RestRouteAttribute>(true);
            if (attribute == null) return null;
            // A null Method matches every verb.
            if (attribute.Method != null && !string.Equals(attribute.Method, method.ToString(), StringComparison.OrdinalIgnoreCase)) return null;

            return RouteBuilder.Build(request, attribute.Route, method);
        }
    }
}
