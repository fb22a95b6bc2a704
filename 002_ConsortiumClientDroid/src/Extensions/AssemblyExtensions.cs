/*
 * Reflection helpers that filter assemblies by an attribute, sort them by a
 * PriorityAttribute-derived value, flatten them into their types, and read a build timestamp from
 * an assembly's file on disk. The filtering and flattening methods return lazy LINQ queries, while
 * OrderByPriority builds an array when it is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Consortium.Client.Core;

namespace Consortium.Client.Droid.Extensions
{
    public static class AssemblyExtensions
    {
        public static IEnumerable<Assembly> WithAttribute(this IEnumerable<Assembly> assemblies,
            Type attributeType, bool includeParents
        )
        {
            return assemblies.Where(x => x.GetCustomAttributes(attributeType, includeParents).Any());
        }

        public static IEnumerable<Assembly> WithAttribute<TAttribute>(this IEnumerable<Assembly> assemblies,
            bool includeParents = false
        ) where TAttribute : Attribute
        {
            return WithAttribute(assemblies, typeof(TAttribute), includeParents);
        }

        public static IEnumerable<Assembly> OrderByPriority<TAttribute>(this IEnumerable<Assembly> assemblies)
            where TAttribute : PriorityAttribute
        {
            // Every assembly must carry TAttribute, because GetCustomAttribute returns null
            // otherwise and reading Priority then throws. ToArray sorts once, at call time, in
            // ascending order, so lower priorities come first.
            return assemblies.OrderBy(x => x.GetCustomAttribute<TAttribute>().Priority)
                .ToArray();
        }

        public static IEnumerable<Type> GetTypes(this IEnumerable<Assembly> assemblies)
        {
            return assemblies.SelectMany(assembly => assembly.GetTypes());
        }

        public static IEnumerable<Type> GetTypes<T>(this IEnumerable<Assembly> assemblies,
            bool includeParents = false
        )
        {
            // Keeps the types from each assembly that T is assignable from, which includes T
            // itself and, when T is an interface, its implementations.
            return assemblies.SelectMany(assembly => assembly.GetTypes())
                .Where(type => typeof(T).IsAssignableFrom(type));
        }

        public static DateTime GetLinkerTimestamp(this Assembly assembly)
        {
            var location = assembly.Location;
            var buffer = new byte[2048];
            FileStream stream = null;
            try
            {
                stream = new FileStream(location, FileMode.Open, FileAccess.Read);
                stream.Read(buffer, 0, 2048);
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }

            // The int32 at byte 60 is read as the offset of the PE header, and the int32 8 bytes
            // past that offset is taken as seconds since the Unix epoch in UTC. That offset must
            // leave room inside the 2048 bytes read, or ToInt32 throws.
            var offset = BitConverter.ToInt32(buffer, 60);
            var secondsSince1970 = BitConverter.ToInt32(buffer, offset + 8);
            var forReturn = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            forReturn = forReturn.AddSeconds(secondsSince1970);
            return forReturn;
        }
    }
}
