using System;

namespace Siesta
{
    /// <summary>
    /// Route template of a request class, such as /product/{Brand}/{ProductId}
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class RestRouteAttribute : Attribute
    {
        public string Route { get; private set; }
        /// <summary>
        /// HTTP verb, or null for any
        /// </summary>
        public string Method { get; private set; }

        public RestRouteAttribute(string route)
            : this(route, null)
        {
        }

        public RestRouteAttribute(string route, string method)
        {
            Route = route;
            Method = method;
        }
    }

    /// <summary>
    /// Header sent with every request of a class
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class RestHeaderFieldAttribute : Attribute
    {
        public string Name { get; private set; }
        public string Value { get; private set; }

        public RestHeaderFieldAttribute(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
