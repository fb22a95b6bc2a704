/*
 * Provides Type reflection queries as extension methods built on TypeInfo and the runtime
 * reflection APIs. Property, method and field queries start from the members declared on the type
 * itself, or from the runtime list, which adds inherited members, when FlattenHierarchy is set.
 * Public, Instance and Static then act purely as filters: a set flag removes members that fail it,
 * an unset flag removes nothing, and NonPublic is never read. Single-member lookups take the first
 * name match from those filtered lists.
 */
namespace Consortium.Client.Core.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    public static class TypeExtensions
    {
        /// <summary>
        /// Includes interfaces inherited through base types and other interfaces, not just those
        /// named in the declaration.
        /// </summary>
        internal static IEnumerable<Type> GetInterfaces(this Type type)
        {
            return type.GetTypeInfo().ImplementedInterfaces;
        }

        internal static bool IsAssignableFrom(this Type type, Type otherType)
        {
            return type.GetTypeInfo().IsAssignableFrom(otherType.GetTypeInfo());
        }

        internal static Attribute[] GetCustomAttributes(this Type type, Type attributeType, bool inherit)
        {
            return type.GetTypeInfo().GetCustomAttributes(attributeType, inherit).Cast<Attribute>().ToArray();
        }

        /// <summary>
        /// Declared constructors only, static and non-public included; the BindingFlags overload
        /// filters this list.
        /// </summary>
        internal static IEnumerable<ConstructorInfo> GetConstructors(this Type type)
        {
            return type.GetTypeInfo().DeclaredConstructors;
        }

        internal static bool IsInstanceOfType(this Type type, object obj)
        {
            // Reads obj.GetType(), so obj must not be null; instances of subclasses and
            // implementers of type also count.
            return type.IsAssignableFrom(obj.GetType());
        }

        /// <summary>
        /// Public plus FlattenHierarchy: public getters, inherited properties included, with both
        /// static and instance properties kept.
        /// </summary>
        public static IEnumerable<PropertyInfo> GetProperties(this Type type)
        {
            return GetProperties(type, BindingFlags.Public | BindingFlags.FlattenHierarchy);
        }

        public static IEnumerable<PropertyInfo> GetProperties(this Type type, BindingFlags flags)
        {
            IEnumerable<PropertyInfo> properties = type.GetTypeInfo().DeclaredProperties;
            
            // FlattenHierarchy swaps in GetRuntimeProperties, which also lists properties
            // inherited from base types.
            if ((flags & BindingFlags.FlattenHierarchy) == BindingFlags.FlattenHierarchy)
                properties = type.GetRuntimeProperties();

            // A property is judged by its getter: set-only properties are dropped, and with
            // Public|Instance only properties whose getter is public and non-static remain.
            return properties
                .Select(property => new { property, getMethod = property.GetMethod })
                .Where(a => a.getMethod != null)
                .Where(a => (flags & BindingFlags.Public) != BindingFlags.Public || a.getMethod.IsPublic)
                .Where(a => (flags & BindingFlags.Instance) != BindingFlags.Instance || !a.getMethod.IsStatic)
                .Where(a => (flags & BindingFlags.Static) != BindingFlags.Static || a.getMethod.IsStatic)
                .Select(a => a.property);
        }

        /// <summary>
        /// The name match is exact and case-sensitive; the result is null when nothing passes the
        /// filters.
        /// </summary>
        public static PropertyInfo GetProperty(this Type type, string name, BindingFlags flags)
        {
            return type.GetProperties(flags).FirstOrDefault(p => p.Name == name);
        }

        /// <summary>
        /// Gets a single public property with the specified name. Helper around GetProperties.
        /// </summary>
        public static PropertyInfo GetProperty(this Type type, string name)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.FlattenHierarchy).FirstOrDefault(p => p.Name == name);
        }

        /// <summary>
        /// Gets all public methods, including in base classes.
        /// </summary>
        public static IEnumerable<MethodInfo> GetMethods(this Type type)
        {
            return GetMethods(type, BindingFlags.Public | BindingFlags.FlattenHierarchy);
        }

        /// <summary>
        /// Gets methods based on BindingFlags.
        /// </summary>
        public static IEnumerable<MethodInfo> GetMethods(this Type type, BindingFlags flags)
        {
            IEnumerable<MethodInfo> methods = type.GetTypeInfo().DeclaredMethods;
            
            // The runtime list also holds non-public and inherited methods; without the Public
            // flag those stay in the result.
            if ((flags & BindingFlags.FlattenHierarchy) == BindingFlags.FlattenHierarchy)
                methods = type.GetRuntimeMethods();

            return methods
                .Where(m => (flags & BindingFlags.Public) != BindingFlags.Public || m.IsPublic)
                .Where(m => (flags & BindingFlags.Instance) != BindingFlags.Instance || !m.IsStatic)
                .Where(m => (flags & BindingFlags.Static) != BindingFlags.Static || m.IsStatic);
        }

        /// <summary>
        /// When a name is overloaded, only the first overload in the list is returned, whatever its
        /// parameters.
        /// </summary>
        public static MethodInfo GetMethod(this Type type, string name, BindingFlags flags)
        {
            return type.GetMethods(flags).FirstOrDefault(m => m.Name == name);
        }

        public static MethodInfo GetMethod(this Type type, string name)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.FlattenHierarchy).FirstOrDefault(m => m.Name == name);
        }

        /// <summary>
        /// Always uses the declared constructors, so FlattenHierarchy has no effect here.
        /// </summary>
        public static IEnumerable<ConstructorInfo> GetConstructors(this Type type, BindingFlags flags)
        {
            return type.GetConstructors()
                .Where(m => (flags & BindingFlags.Public) != BindingFlags.Public || m.IsPublic)
                .Where(m => (flags & BindingFlags.Instance) != BindingFlags.Instance || !m.IsStatic)
                .Where(m => (flags & BindingFlags.Static) != BindingFlags.Static || m.IsStatic);
        }

        /// <summary>
        /// Gets all public fields, including in base classes.
        /// </summary>
        public static IEnumerable<FieldInfo> GetFields(this Type type)
        {
            return GetFields(type, BindingFlags.Public | BindingFlags.FlattenHierarchy);
        }

        /// <summary>
        /// Gets fields based on BindingFlags.
        /// </summary>
        public static IEnumerable<FieldInfo> GetFields(this Type type, BindingFlags flags)
        {
            IEnumerable<FieldInfo> fields = type.GetTypeInfo().DeclaredFields;
            
            // FlattenHierarchy switches to GetRuntimeFields in place of the declared fields, then
            // the same three filters apply.
            if ((flags & BindingFlags.FlattenHierarchy) == BindingFlags.FlattenHierarchy)
                fields = type.GetRuntimeFields();

            return fields
                .Where(m => (flags & BindingFlags.Public) != BindingFlags.Public || m.IsPublic)
                .Where(m => (flags & BindingFlags.Instance) != BindingFlags.Instance || !m.IsStatic)
                .Where(m => (flags & BindingFlags.Static) != BindingFlags.Static || m.IsStatic);
        }

        public static FieldInfo GetField(this Type type, string name, BindingFlags flags)
        {
            return type.GetFields(flags).FirstOrDefault(p => p.Name == name);
        }

        public static FieldInfo GetField(this Type type, string name)
        {
            return type.GetFields(BindingFlags.Public | BindingFlags.FlattenHierarchy).FirstOrDefault(p => p.Name == name);
        }

        public static Type[] GetGenericArguments(this Type type)
        {
            // Empty for an open generic definition such as List<>, whose parameters are not
            // arguments.
            return type.GenericTypeArguments;
        }

        public static string AssemblyTypeName(this Type type)
        {
            string name = type.AssemblyQualifiedName;
            // Splitting into at most three parts keeps the type and assembly names and drops the
            // rest: 'N.T, Lib, Version=..., Culture=...' becomes 'N.T, Lib'.
            string[] split = name.Split(new char[] { ',' }, 3);
            
            return string.Format("{0},{1}", split[0], split[1]);
        }
    }
}
