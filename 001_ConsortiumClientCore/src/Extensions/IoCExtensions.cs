/*
 * Registers a type as a singleton in a TinyIoC container and can also map each interface it
 * implements to that same instance. The interface mappings go through a lazy holder that resolves
 * the instance on first request. A second helper fetches all singletons of a type through a
 * ConsortiumIoC object resolved from the current container.
 */
namespace Consortium.Client.Core.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using TinyIoC;
    
    public static class IoCExtensions
    {
        public static IEnumerable<Type> RegisterSingleton(this TinyIoCContainer container, Type type, bool registerInterfaces = true)
        {
            container.Register(type).AsSingleton();

            if (registerInterfaces)
            {
                var interfaces = type.GetInterfaces();
                if (interfaces.Any())
                {
                    // All interface registrations share this one holder, and it resolves the
                    // concrete singleton, so every interface and the type itself yield a single
                    // instance.
                    var creator = new LazySingleton(container, type);
                    Func<TinyIoCContainer, NamedParameterOverloads, object> resolver = (c, p) => { return creator.Instance; };
                    
                    foreach(var x in interfaces)
                    {
                        container.Register(x, resolver);
                    }
                    
                    return interfaces;
                }
            }

            // The result is null, not an empty sequence, when interfaces are skipped or the type
            // has none.
            return null;
        }

        public static IEnumerable<T> ResolveAllSingletons<T>(this TinyIoCContainer container) where T : class
        {
            var consortium = TinyIoCContainer.Current.Resolve<ConsortiumIoC>();
            return consortium.ResolveAll<T>();
        }
        
        private class LazySingleton
        {
            private Type m_type;
            private object m_object;

            private TinyIoCContainer m_container;

            public object Instance => m_object ?? (m_object = m_container.Resolve(m_type));

            public LazySingleton(TinyIoCContainer container, Type type)
            {
                m_type = type;
                m_object = null;

                m_container = container;
            }
        }
    }
}
