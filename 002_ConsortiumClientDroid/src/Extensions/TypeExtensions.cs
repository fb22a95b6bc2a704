/*
 * Filters, sorts and inspects reflected types: it keeps types carrying an attribute, orders them
 * by a PriorityAttribute-derived value, keeps only classes that can be instantiated directly, and
 * formats a type's assembly-qualified name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Consortium.Client.Core;

namespace Consortium.Client.Droid.Extensions
{
    public static class TypeExtensions
    {
        public static IEnumerable<Type> WithAttribute(this IEnumerable<Type> types, Type attributeType,
            bool includeParents
        )
        {
            return types.Where(x => x.GetCustomAttributes(attributeType, includeParents)
                .Any());
        }

        public static IEnumerable<Type> WithAttribute<TAttribute>(this IEnumerable<Type> types,
            bool includeParents = false
        ) where TAttribute : Attribute
        {
            return WithAttribute(types, typeof(TAttribute), includeParents);
        }

        public static IEnumerable<Type> OrderByPriority<TAttribute>(this IEnumerable<Type> types,
            bool includeParents = false
        ) where TAttribute : PriorityAttribute
        {
            // Every type must carry TAttribute, or reading Priority throws on the null result.
            // Setting includeParents lets the attribute come from a base class.
            return types
                .OrderBy(x => x.GetCustomAttribute<TAttribute>(includeParents)
                      .Priority)
                .ToArray();
        }

        public static IEnumerable<Type> ConcreteTypes(this IEnumerable<Type> types)
        {
            return types.Where(x => x.IsRealClass());
        }

        public static bool IsRealClass(this Type type)
        {
            // Static classes count as abstract to reflection, so they are excluded too, while
            // structs and enums pass.
            return !type.IsAbstract && !type.IsGenericTypeDefinition && !type.IsInterface;
        }

        public static string AssemblyTypeName(this Type type)
        {
            // Splits at the first comma only and joins the two parts back together, so "A.B, Lib"
            // becomes "A.B" and " Lib" and is returned as "A.B, Lib".
            var bits = type.AssemblyQualifiedName.Split(new[] { ',' }, 2);
            return string.Format("{0},{1}", bits[0], bits[1]);
        }
    }
}
