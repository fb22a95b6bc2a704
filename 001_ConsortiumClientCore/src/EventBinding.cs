/*
 * Connects an event on a target object to a parameterless method on the current binding context,
 * so raising the event calls that method. UpdateTarget creates one handler delegate pointing at
 * OnEvent and attaches it. Stop detaches the handler and drops every reference. The source
 * direction reports false and does nothing.
 */
using System.Reflection;
using Consortium.Client.Core.Binding.Source;
using Consortium.Client.Core.Extensions;

namespace Consortium.Client.Core
{
    public class EventBinding : IBinding
    {
        #region Constructors

        public EventBinding(BindingMember member)            
        {
            m_target = member.Target;
            m_bindTarget = member.BindTarget;
            m_sourceMethod = member.SourceMember as MethodInfo;
            m_targetEvent = member.TargetMember as EventInfo;
        }

        #endregion

        #region Properties

        public IBinding Next { get; set; }

        public string SourceName
        {
            get { return m_sourceMethod == null ? null : m_sourceMethod.Name; }
        }

        #endregion

        #region Methods

        public virtual void Start ()
        {
            UpdateTarget();
        }

        public virtual void Stop ()
        {
            ClearTarget();

            m_sourceMethod = null;
            m_targetEvent = null;
            m_eventHandler = null;
            m_bindTarget = null;
            m_target = null;
            Next = null;
        }

        /// <summary>
        /// Removing before re-adding keeps repeated calls from attaching the same handler twice; a
        /// null context detaches the handler instead.
        /// </summary>
        public bool UpdateTarget()
        {
            if (m_target == null || m_targetEvent == null) return false;

            // if no source then remove hander
            if (m_bindTarget.BindContext == null)
            {
                ClearTarget();
                return true;
            }

            if (m_eventHandler != null)
            {
                m_targetEvent.RemoveEventHandler(m_target, m_eventHandler);
            }
            else
            {
                // Created once per binding. The event's handler type must be compatible with
                // OnEvent's (object, EventArgs) signature, or CreateDelegate throws.
                m_eventHandler = s_onEventInfo.CreateDelegate(m_targetEvent.EventHandlerType, this);
            }

            m_targetEvent.AddEventHandler(m_target, m_eventHandler);

            return true;
        }

        /// <summary>
        /// Nothing flows from the source back to the event, so this reports false.
        /// </summary>
        public bool UpdateSource()
        {
            return false;
        }

        public bool ClearTarget()
        {
            if (m_target == null) return false;

            if (m_eventHandler != null)
            {
                m_targetEvent.RemoveEventHandler(m_target, m_eventHandler);
                m_eventHandler = null;
            }
            return true;
        }

        public bool ClearSource()
        {
            return false;
        }

        #endregion

        /// <summary>
        /// The context is read when the event fires, so a changed context is used without
        /// rebinding. The source method is invoked with no arguments.
        /// </summary>
        private void OnEvent(object sender, System.EventArgs args)
        {
            object ctx = m_bindTarget.BindContext;
            if (ctx == null)
                return;

            if (m_sourceMethod != null)
            {
                m_sourceMethod.Invoke(ctx, null);
            }
        }

		protected object m_target;
		protected IBindTarget m_bindTarget;
        protected MethodInfo m_sourceMethod;

        protected EventInfo m_targetEvent;
        protected System.Delegate m_eventHandler;

        /// <summary>
        /// Looked up by name, so renaming OnEvent breaks every event binding.
        /// </summary>
        private static MethodInfo s_onEventInfo = typeof(EventBinding).GetMethod("OnEvent", Extensions.BindingFlags.Instance);

	}
}
