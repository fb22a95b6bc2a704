/*
 * Copies a source value to a target property, and in two-way mode copies it back. PropertySource
 * reads and writes the source, applies the converter and the cast to the source, and can say
 * whether a context exists. The binding itself applies the cast to the target. A single m_updating
 * flag stops a write in one direction from starting a write in the other.
 */
using System;
using System.Reflection;

namespace Consortium.Client.Core
{
    /// <summary>
    /// Keeps a target property in step with a source property (or a value container): the source
    /// value, through the converter and the implicit cast, is set on the target; when two-way, the
    /// target's change event writes the target value back to the source.
    /// </summary>
    public class PropertyBinding : IBinding
    {
        public PropertyBinding(BindingMember member, MethodInfo sourceToTargetCast, MethodInfo targetToSourceCast, EventInfo twoWayEvent)
        {
            m_target = member.Target;
            m_targetProperty = (PropertyInfo)member.TargetMember;
            m_source = new PropertySource(member, targetToSourceCast);
            // A container binding reports the container key as its source name; otherwise the name
            // comes from the source.
            m_sourceName = member.Container != null ? member.SourceName : m_source.SourceName;
            m_sourceToTargetCast = sourceToTargetCast;
            m_twoWayEvent = twoWayEvent;
        }

        public IBinding Next { get; set; }

        public string SourceName
        {
            get { return m_sourceName; }
        }

        public void Start()
        {
            UpdateTarget();

            // The handler is attached after the first target update, so the initial value does not
            // come back to the source.
            if (m_twoWayEvent != null)
            {
                // The event's handler type must be compatible with (object, EventArgs), or
                // CreateDelegate throws.
                m_eventHandler = s_onTargetChangedInfo.CreateDelegate(m_twoWayEvent.EventHandlerType, this);
                m_twoWayEvent.AddEventHandler(m_target, m_eventHandler);
            }
        }

        public void Stop()
        {
            // The handler is removed before the source is disposed, so a late target change cannot
            // reach a disposed source.
            if (m_eventHandler != null)
            {
                m_twoWayEvent.RemoveEventHandler(m_target, m_eventHandler);
                m_eventHandler = null;
            }

            if (m_source != null)
            {
                m_source.Dispose();
            }

            m_source = null;
            m_target = null;
            m_twoWayEvent = null;
            Next = null;
        }

        public bool UpdateTarget()
        {
            // Returns false after Stop, during an update already in progress, or while there is no
            // context.
            if (m_target == null || m_updating || !m_source.HasContext) return false;

            var value = m_source.GetSourceValue(m_targetProperty.PropertyType);
            if (m_sourceToTargetCast != null)
            {
                value = m_sourceToTargetCast.Invoke(null, new[] { value });
            }

            // Setting the target can raise the two-way event; the flag makes the resulting
            // UpdateSource return false instead of writing the value back.
            m_updating = true;
            try
            {
                m_targetProperty.SetValue(m_target, value);
            }
            finally
            {
                m_updating = false;
            }
            return true;
        }

        public bool UpdateSource()
        {
            if (m_target == null || m_updating) return false;

            m_updating = true;
            try
            {
                return m_source.SetSourceValue(m_targetProperty.GetValue(m_target));
            }
            finally
            {
                m_updating = false;
            }
        }

        public bool ClearTarget()
        {
            if (m_target == null) return false;

            var type = m_targetProperty.PropertyType;
            // Value types get their default value: an int target becomes 0 and a bool target
            // false, because null cannot be set on them.
            m_targetProperty.SetValue(m_target, type.IsValueType ? Activator.CreateInstance(type) : null);
            return true;
        }

        public bool ClearSource()
        {
            // Returns false after Stop, because the source has been released.
            return m_source != null && m_source.ClearSourceValue();
        }

        private void OnTargetChanged(object sender, EventArgs args)
        {
            UpdateSource();
        }

        object m_target;
        PropertyInfo m_targetProperty;
        PropertySource m_source;
        string m_sourceName;
        MethodInfo m_sourceToTargetCast;
        EventInfo m_twoWayEvent;
        Delegate m_eventHandler;
        bool m_updating;

        static MethodInfo s_onTargetChangedInfo = typeof(PropertyBinding).GetTypeInfo().GetDeclaredMethod("OnTargetChanged");
    }
}
