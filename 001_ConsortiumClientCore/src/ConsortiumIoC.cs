/*
 * Resolves every implementation mapped to an interface from the current TinyIoC container, using a
 * type map supplied through Initialise. Initialise must run before ResolveAll is used for a
 * resolvable type, because the map is read after the CanResolve check.
 */
using System;
using System.Collections.Generic;

using TinyIoC;

namespace Consortium.Client.Core
{
    [ConsortiumService]
    public class ConsortiumIoC
    {
        #region Constructors

        public ConsortiumIoC()
        {
        }

        #endregion

        #region Properties

        IDictionary<Type, List<Type>> m_interfaceMappings;

        #endregion

        #region Methods

        public void Initialise(IDictionary<Type, List<Type>> mappings)
        {
            m_interfaceMappings = mappings;
        }

        public IEnumerable<T> ResolveAll<T>() where T : class
        {
            // An unresolvable type gives an empty list rather than an exception.
            if (!TinyIoCContainer.Current.CanResolve<T>())
                return new List<T>();

            List<Type> foundTypes;
            if(!m_interfaceMappings.TryGetValue(typeof(T), out foundTypes))
            {
                // NOTE: If the interface is not registered, then resolve the first registered class instance.
                return new List<T>(){ TinyIoCContainer.Current.Resolve<T>() };
            }

            var list = new List<T>();
            // Each mapped type is resolved separately and cast to T, in the order the map lists
            // them.
            foreach (var type in foundTypes)
            {
                list.Add((T)TinyIoCContainer.Current.Resolve(type));
            }

            return list;

        }

        #endregion
    }
}
