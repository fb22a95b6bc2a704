/*
 * Holds the lookup tables the binding factory reads. Default target members are keyed by target
 * type. Two-way events are keyed by type name plus property name. Converters and containers are
 * keyed by name. The casts are a set of source and target type pairs that only allows an operator
 * to be used. Adding to any table under an existing key replaces the old entry; the cast set just
 * ignores a pair it already has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Consortium.Client.Core.Extensions;

namespace Consortium.Client.Core
{
    /// <summary>
    /// The registries the binding factory reads: default target members, two-way events, named
    /// value converters (this assembly's own converters are there from the start, under their
    /// class names less "Converter"), named value containers and implicit casts.
    /// </summary>
    [ConsortiumService]
    public class BindingRegistry : IBindingDefaultRegistry, IBindingTwoWayRegistry, IBindingConverterRegistry, IBindingContainerRegistry, IBindingImplicitRegistry
    {
        /// <summary>
        /// Stripped from a converter's class name to get its registered name: FooConverter is
        /// registered as Foo.
        /// </summary>
        const string c_converterPostfix = "Converter";

        readonly Dictionary<Type, MemberInfo> m_defaults = new Dictionary<Type, MemberInfo>();
        readonly Dictionary<string, EventInfo> m_twoWayEvents = new Dictionary<string, EventInfo>();
        readonly Dictionary<string, IBindingValueConverter> m_converters = new Dictionary<string, IBindingValueConverter>();
        readonly Dictionary<string, IBindingValueContainer> m_containers = new Dictionary<string, IBindingValueContainer>();
        /// <summary>
        /// Each pair is ordered, from then to, so allowing A to B does not allow B to A.
        /// </summary>
        readonly HashSet<Tuple<Type, Type>> m_casts = new HashSet<Tuple<Type, Type>>();

        public BindingRegistry()
        {
            // Only concrete, non-generic converter types in this assembly that have a public
            // parameterless constructor qualify, because each one is made with
            // Activator.CreateInstance.
            var converters = typeof(BindingRegistry).GetTypeInfo().Assembly.DefinedTypes
                .Where(t => typeof(IBindingValueConverter).GetTypeInfo().IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition
                    && t.Name.EndsWith(c_converterPostfix) && t.DeclaredConstructors.Any(c => c.IsPublic && c.GetParameters().Length == 0));

            foreach (var type in converters)
            {
                AddValueConverter(type.Name.Substring(0, type.Name.Length - c_converterPostfix.Length), (IBindingValueConverter)Activator.CreateInstance(type.AsType()));
            }
        }

        /// <summary>
        /// The name a two-way event is kept under: the target type's full name and the property.
        /// </summary>
        public static string TwoWayBindName(Type targetType, string property)
        {
            // For example, property Value on My.Controls.Slider is kept as
            // My.Controls.Slider.Value. Lookups made with a base type's name will therefore only
            // find events registered on that base type.
            return targetType.FullName + "." + property;
        }

        internal static MemberInfo FindMember(Type type, string name)
        {
            // A property is preferred to an event of the same name.
            return (MemberInfo)type.GetRuntimeProperties().FirstOrDefault(p => p.Name == name)
                ?? type.GetRuntimeEvents().FirstOrDefault(e => e.Name == name);
        }

        #region IBindingDefaultRegistry

        public void AddDefaultBinding<TARGET>(Expression<Func<TARGET, object>> name)
        {
            m_defaults[typeof(TARGET)] = name.GetMemberInfo();
        }

        public void AddDefaultBinding<TARGET>(string name)
        {
            var member = FindMember(typeof(TARGET), name);
            if (member == null)
                throw new NotSupportedException(string.Format("{0} has no property or event {1}", typeof(TARGET).Name, name));
            m_defaults[typeof(TARGET)] = member;
        }

        public MemberInfo GetDefaultBinding<TARGET>()
        {
            MemberInfo member;
            // Searches the type and then each base type, so a default set for a base class applies
            // to all subclasses that have none of their own.
            for (var type = typeof(TARGET); type != null; type = type.GetTypeInfo().BaseType)
            {
                if (m_defaults.TryGetValue(type, out member))
                    return member;
            }
            return null;
        }

        #endregion

        #region IBindingTwoWayRegistry

        public void AddTwoWayEvent<TARGET>(Expression<Func<TARGET, object>> property, string name)
        {
            var evt = typeof(TARGET).GetRuntimeEvents().FirstOrDefault(e => e.Name == name);
            if (evt == null)
                throw new NotSupportedException(string.Format("{0} has no event {1}", typeof(TARGET).Name, name));
            // The event is looked up on TARGET alone, and the key uses TARGET's full name, so a
            // lookup for a subclass reaches it only through the base-type walk in the factory.
            m_twoWayEvents[TwoWayBindName(typeof(TARGET), property.GetMemberInfo().Name)] = evt;
        }

        public EventInfo GetTwoWayEvent(string bindName)
        {
            EventInfo evt;
            return m_twoWayEvents.TryGetValue(bindName, out evt) ? evt : null;
        }

        #endregion

        #region IBindingConverterRegistry

        public void AddValueConverter(string name, IBindingValueConverter converter)
        {
            m_converters[name] = converter;
        }

        public IBindingValueConverter GetValueConverter(string name)
        {
            IBindingValueConverter converter;
            return m_converters.TryGetValue(name, out converter) ? converter : null;
        }

        #endregion

        #region IBindingContainerRegistry

        public void AddValueContainer(string name, IBindingValueContainer container)
        {
            m_containers[name] = container;
        }

        public IBindingValueContainer GetValueContainer(string name)
        {
            IBindingValueContainer container;
            return m_containers.TryGetValue(name, out container) ? container : null;
        }

        #endregion

        #region IBindingImplicitRegistry

        public void AddOneWayCast(Type from, Type to)
        {
            m_casts.Add(Tuple.Create(from, to));
        }

        public void AddTwoWayCast(Type a, Type b)
        {
            AddOneWayCast(a, b);
            AddOneWayCast(b, a);
        }

        /// <summary>
        /// The op_Implicit or op_Explicit operator of either type that turns a value of the one into
        /// the other, where that cast is registered; otherwise null.
        /// </summary>
        public MethodInfo GetCastOperator(Type from, Type to)
        {
            // Returns null at once for an unregistered pair, even when a suitable operator exists.
            if (!m_casts.Contains(Tuple.Create(from, to)))
                return null;

            // The operator may be declared on either type. Methods of the from type are searched
            // first, and the first one that matches the exact return and parameter types wins.
            return from.GetRuntimeMethods().Concat(to.GetRuntimeMethods())
                .FirstOrDefault(m => m.IsStatic && (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == to
                    && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == from);
        }

        #endregion
    }
}
