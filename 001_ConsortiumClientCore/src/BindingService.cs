using System;
using System.Collections.Generic;
using System.Linq;

namespace Consortium.Client.Core
{
    /// <summary>
    /// The binding service inspects and manages which bindable objects are bound to what contexts
    /// and updates their bindings accordingly
    /// </summary>
    [ConsortiumService]
    public class BindingService
    {
        Dictionary<IBindTarget, Mapping> m_bindingMapping;
        Dictionary<object, List<Mapping>> m_contextMapping;

        private object locker = new object();

        public BindingService()
        {
            m_bindingMapping = new Dictionary<IBindTarget, Mapping>();
            m_contextMapping = new Dictionary<object, List<Mapping>>();
        }

        public class Report
        {
            public Dictionary<IBindTarget, Mapping> Bindings { get; set; }
            public List<Mapping> Contexts { get; set; }
        }

        public class Mapping
        {
            public Dictionary<string, IBinding> Bindings { get; private set; }
            public object Context { get; set; }

            public Mapping(object context)
            {
                Context = context;
                Bindings = new Dictionary<string, IBinding>();
            }
        }

        public void AddBindings(IBindTarget bindable, IEnumerable<IBinding> bindings)
        {
            if(bindable == null)
                throw new NotSupportedException("ERROR: Please supply a bindable object");

            lock (locker)
            {
                Mapping mapping;
                List<Mapping> contextMappings;

                // Get the current mapping for this bindable, if one exists
                // change the context for that, otherwise make a new mapping
                if (m_bindingMapping.TryGetValue(bindable, out mapping))
                {
                    // Remove context mapping
                    if (mapping.Context != null && m_contextMapping.TryGetValue(mapping.Context, out contextMappings))
                        contextMappings.Remove(mapping);
                    mapping.Context = bindable.BindContext;
                }
                else
                {
                    mapping = new Mapping(bindable.BindContext);
                    m_bindingMapping[bindable] = mapping;
                }

                // If the context is set, add a context -> mapping association
                if (mapping.Context != null)
                {
                    if (!m_contextMapping.TryGetValue(mapping.Context, out contextMappings))
                    {
                        contextMappings = new List<Mapping>();
                        m_contextMapping[mapping.Context] = contextMappings;
                    }

                    contextMappings.Add(mapping);
                }

                // Start the bindings and attach them to the mapping
                foreach (IBinding binding in bindings)
                {
                    IBinding existing = null;
                    mapping.Bindings.TryGetValue(binding.SourceName, out existing);
                    binding.Next = existing;
                    mapping.Bindings[binding.SourceName] = binding;
                    binding.Start();
                }
            }
        }

        /// <summary>
        /// Removes all bindings from a bindable, removing any mappings and stops
        /// all related bindings
        /// </summary>
        /// <param name="bindable"></param>
        public void RemoveBindings(IBindTarget bindable)
        {
            if (bindable == null)
                throw new NotSupportedException("Bindable object cannot be null");

            lock (locker)
            {
                Mapping mapping;
                // Get the current mapping for this bindable
                if (m_bindingMapping.TryGetValue(bindable, out mapping))
                {
                    // Remove from the binding mapping
                    m_bindingMapping.Remove(bindable);

                    // If there is an associated context, remove the relations
                    List<Mapping> mappings;
                    if (mapping.Context != null && m_contextMapping.TryGetValue(mapping.Context, out mappings))
                    {
                        mappings.Remove(mapping);
                        if (mappings.Count == 0)
                            m_contextMapping.Remove(mapping.Context);
                    }

                    // Stop all mapped bindings
                    foreach (var b in mapping.Bindings)
                    {
                        IBinding binding = b.Value;
                        while (binding != null)
                        {
                            binding.Stop();
                            binding = binding.Next;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the bindings for the supplied binding target, does not start new
        /// bindings or remove old binidngs
        /// </summary>
        /// <param name="bindable"></param>
        public void UpdateBindings(IBindTarget bindable, bool updateValues = true)
        {
            lock (locker)
            {
                Mapping mapping;
                if (m_bindingMapping.TryGetValue(bindable, out mapping))
                {
                    // force update context, in case it needs updating
                    if (bindable.BindContext != mapping.Context)
                    {
                        // Remove from the existing context first
                        List<Mapping> mappings = null;
                        if (mapping.Context != null && m_contextMapping.TryGetValue(mapping.Context, out mappings))
                            mappings.Remove(mapping);

                        mapping.Context = bindable.BindContext;

                        // Re-add the new mapping
                        if (mapping.Context != null)
                        {
                            if (!m_contextMapping.TryGetValue(mapping.Context, out mappings))
                            {
                                mappings = new List<Mapping>();
                                m_contextMapping[mapping.Context] = mappings;
                            }

                            mappings.Add(mapping);
                        }
                    }

                    // update the bindings with their values
                    if (updateValues)
                    {
                        foreach (var b in mapping.Bindings)
                        {
                            IBinding binding = b.Value;
                            while (binding != null)
                            {
                                binding.UpdateTarget();
                                binding = binding.Next;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Updates all the targets with a given context
        /// </summary>
        /// <param name="context"></param>
        public void UpdateTargets(object context)
        {
            lock (locker)
            {
                List<Mapping> mappings;
                if (m_contextMapping.TryGetValue(context, out mappings))
                {
                    foreach (Mapping mapping in mappings)
                    {
                        foreach (var pair in mapping.Bindings)
                        {
                            IBinding binding = pair.Value;
                            while (binding != null)
                            {
                                binding.UpdateTarget();
                                binding = binding.Next;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates a target with a given context and name
        /// </summary>
        public void UpdateTarget(object context, string name)
        {
            lock (locker)
            {
                List<Mapping> mappings;
                if (m_contextMapping.TryGetValue(context, out mappings))
                {
                    IBinding binding = null;
                    if (mappings.Count == 1)
                    {
                        if (mappings[0].Bindings.TryGetValue(name, out binding))
                        {
                            while (binding != null)
                            {
                                binding.UpdateTarget();
                                binding = binding.Next;
                            }
                        }
                    }
                    else
                    {
                        var copy = new List<Mapping>(mappings);

                        foreach (Mapping mapping in copy)
                        {
                            if (mapping.Bindings.TryGetValue(name, out binding))
                            {
                                while (binding != null)
                                {
                                    binding.UpdateTarget();
                                    binding = binding.Next;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the source binding for a given context and name
        /// </summary>
        /// <param name="context"></param>
        /// <param name="name"></param>
        public void UpdateSource(object context, string name)
        {
            lock (locker)
            {
                List<Mapping> mappings;
                if (m_contextMapping.TryGetValue(context, out mappings))
                {
                    IBinding binding = null;
                    foreach (Mapping mapping in mappings)
                    {
                        if (mapping.Bindings.TryGetValue(name, out binding))
                        {
                            while (binding != null)
                            {
                                binding.UpdateSource();
                                binding = binding.Next;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a report
        /// </summary>
        /// <returns></returns>
        public Report GetReport()
        {
            lock (locker)
            {
                return new Report()
                {
                    Bindings = new Dictionary<IBindTarget, Mapping>(m_bindingMapping),
                    Contexts = m_contextMapping.Values.SelectMany(i => i).ToList()
                };
            }
        }
    }
}
