/*
 * Builds one binding from a binding member. It first resolves the target and source names into
 * reflected members, looking them up on the target's type, the context type and the registries,
 * then finds the named converter. After that it picks the binding kind from the member types.
 * Resolution writes its results back into the member, so anything already set is kept and not
 * looked up again. Every failed lookup throws NotSupportedException and no binding is made.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Consortium.Client.Core
{
    /// <summary>
    /// Turns a binding member (parsed from a layout's binding text or made by a binding set) into
    /// its binding: the target and source names are resolved against the target's and the
    /// context's types and the registries. A target event takes a source method (EventBinding), a
    /// target property takes a source method as a command (CommandBinding) or follows a source
    /// property, a "Root.Property" path, a "Container.Key" value or "this", the context itself
    /// (PropertyBinding).
    /// </summary>
    [ConsortiumService]
    public class BindingFactory
    {
        /// <summary>
        /// A source name equal to this binds the context object itself, so no member is looked up
        /// for it.
        /// </summary>
        const string c_contextName = "this";

        readonly IBindingDefaultRegistry m_defaults;
        readonly IBindingTwoWayRegistry m_twoWay;
        readonly IBindingConverterRegistry m_converters;
        readonly IBindingContainerRegistry m_containers;
        readonly IBindingImplicitRegistry m_casts;

        /// <summary>
        /// GetDefaultBinding is generic and the target type is known only at run time, so the open
        /// method is kept here and closed over the target type for each call.
        /// </summary>
        static readonly MethodInfo s_getDefaultBinding = typeof(IBindingDefaultRegistry).GetTypeInfo().GetDeclaredMethod("GetDefaultBinding");

        public BindingFactory(IBindingDefaultRegistry defaults, IBindingTwoWayRegistry twoWay, IBindingConverterRegistry converters,
            IBindingContainerRegistry containers, IBindingImplicitRegistry casts)
        {
            m_defaults = defaults;
            m_twoWay = twoWay;
            m_converters = converters;
            m_containers = containers;
            m_casts = casts;
        }

        /// <summary>
        /// Both resolve steps must run before the type tests below, because those tests read the
        /// TargetMember and SourceMember that the resolve steps fill in.
        /// </summary>
        public IBinding CreateBinding(BindingMember member)
        {
            ResolveTarget(member);
            ResolveSource(member);

            // A converter object set directly on the member wins, and its name is then not looked
            // up.
            if (member.ConverterName != null && member.Converter == null)
            {
                member.Converter = m_converters.GetValueConverter(member.ConverterName);
                if (member.Converter == null)
                    throw new NotSupportedException(string.Format("BINDING: No value converter named {0}", member.ConverterName));
            }

            if (member.TargetMember is EventInfo)
            {
                if (!(member.SourceMember is MethodInfo))
                    throw new NotSupportedException(string.Format("BINDING: Event {0} needs a source method, not {1}", member.TargetName, member.SourceName));
                return new EventBinding(member);
            }

            // A property target with a method source, such as a command property bound to a method
            // name, gets a command rather than a value.
            if (member.SourceMember is MethodInfo)
            {
                return new CommandBinding(member);
            }

            var targetType = ((PropertyInfo)member.TargetMember).PropertyType;
            var sourceType = member.GetSoucePropertyType();
            // When the source type is unknown (GetSoucePropertyType gave null) or no cast is
            // registered for this pair of types, toTarget stays null and the value goes to the
            // target as it is.
            var toTarget = sourceType == null ? null : m_casts.GetCastOperator(sourceType, targetType);

            MethodInfo toSource = null;
            EventInfo twoWayEvent = null;
            if (member.TwoWay)
            {
                twoWayEvent = FindTwoWayEvent(member.Target.GetType(), member.TargetName);
                if (twoWayEvent == null)
                    throw new NotSupportedException(string.Format("BINDING: No two-way event registered for {0}.{1}", member.Target.GetType().Name, member.TargetName));

                // A cast back to the source is looked up only for a source property; a container
                // source, or this, gets none.
                var sourceProperty = member.SourceMember as PropertyInfo;
                if (sourceProperty != null)
                    toSource = m_casts.GetCastOperator(targetType, sourceProperty.PropertyType);
            }

            return new PropertyBinding(member, toTarget, toSource, twoWayEvent);
        }

        void ResolveTarget(BindingMember member)
        {
            if (member.TargetMember == null)
            {
                var targetType = member.Target.GetType();
                // With no target name, the registered default member for the target's type or its
                // nearest base type is used.
                member.TargetMember = member.TargetName != null
                    ? BindingRegistry.FindMember(targetType, member.TargetName)
                    : (MemberInfo)s_getDefaultBinding.MakeGenericMethod(targetType).Invoke(m_defaults, null);

                if (member.TargetMember == null)
                    throw new NotSupportedException(string.Format("BINDING: {0} has no target {1}", targetType.Name, member.TargetName ?? "default binding"));
            }

            // This runs even when the member was set in advance, so TargetName always matches the
            // resolved member; a default binding had no name until now.
            member.TargetName = member.TargetMember.Name;
        }

        void ResolveSource(BindingMember member)
        {
            if (member.SourceMember != null || member.Container != null || member.SourceName == c_contextName)
                return;

            var name = member.SourceName;
            var dot = name.IndexOf('.');
            // Only the first dot splits the path. For Product.Name, Product is found on the
            // context type and Name on Product's type. For a.b.c, the tail b.c matches no property
            // name, so the call throws.
            if (dot > 0)
            {
                var rootName = name.Substring(0, dot);
                member.SourceRoot = FindProperty(member.SourceType, rootName);
                if (member.SourceRoot != null)
                {
                    member.SourceMember = FindProperty(member.SourceRoot.PropertyType, name.Substring(dot + 1));
                }
                else
                {
                    // If the root is not a property, the name is tried as a value container, and
                    // the rest becomes the key: Settings.Theme reads key Theme from the container
                    // Settings.
                    member.Container = m_containers.GetValueContainer(rootName);
                    if (member.Container != null)
                    {
                        member.SourceName = name.Substring(dot + 1);
                        return;
                    }
                }
            }
            else
            {
                // A plain name is tried as a property first, then as a public instance method.
                member.SourceMember = (MemberInfo)FindProperty(member.SourceType, name)
                    ?? member.SourceType.GetRuntimeMethods().FirstOrDefault(m => m.Name == name && m.IsPublic && !m.IsStatic);
            }

            if (member.SourceMember == null)
                throw new NotSupportedException(string.Format("BINDING: {0} has no source {1}", member.SourceType.Name, name));
        }

        EventInfo FindTwoWayEvent(Type targetType, string property)
        {
            // Walks from the target type up through its base types, so an event registered for a
            // base class also serves its subclasses, and the nearest registration wins.
            for (var type = targetType; type != null; type = type.GetTypeInfo().BaseType)
            {
                var evt = m_twoWay.GetTwoWayEvent(BindingRegistry.TwoWayBindName(type, property));
                if (evt != null)
                    return evt;
            }
            return null;
        }

        static PropertyInfo FindProperty(Type type, string name)
        {
            return type.GetRuntimeProperties().FirstOrDefault(p => p.Name == name);
        }
    }
}
