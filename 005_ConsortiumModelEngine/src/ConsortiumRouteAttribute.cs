/*
 * Marks a request class with the route, HTTP verb and description of the service call it makes.
 */
using System;

namespace Consortium.Model.Engine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class ConsortiumRouteAttribute : Attribute
    {
        public string Route { get; private set; }

        public string Verb { get; private set; }

        public string Description { get; private set; }

        public ConsortiumRouteAttribute(string route, string verb, string description)
        {
            this.Route = route;
            this.Verb = verb;
            this.Description = description;
        }
    }
}
