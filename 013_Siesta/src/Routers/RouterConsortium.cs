/*
 * Finds the request's first ConsortiumRouteAttribute, inherited ones included, whose Verb matches
 * the method's name ignoring case, and builds that route with RouteBuilder. A null request, or no
 * matching attribute, gives null.
 */
using System;
using System.Reflection;
using Consortium.Model.Engine;

namespace Siesta.Routers
{
    /// <summary>
    /// Routes a request by its [ConsortiumRoute] for the method's verb
    /// </summary>
    public class RouterConsortium : ISiestaRouter
    {
        public string GetRoute(object request, RestMethod method)
        {
            if (request == null) return null;

            foreach (var attribute in request.GetType().GetTypeInfo().GetCustomAttributes<ConsortiumRouteAttribute>(true))
            {
                if (string.Equals(attribute.Verb, method.ToString(), StringComparison.OrdinalIgnoreCase))
                    return RouteBuilder.Build(request, attribute.Route, method);
            }

            return null;
        }
    }
}
