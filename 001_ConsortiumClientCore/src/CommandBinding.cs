/*
 * Fills an ICommand target property with a MethodCommand for the source method. The command is set
 * again on each update and set to null when there is no context. Nothing flows back to the source.
 */
using System.Reflection;
using Consortium.Client.Core.Binding.Source;

namespace Consortium.Client.Core
{
    /// <summary>
    /// Binds a target property of type ICommand to a source method: the target holds a command
    /// that calls the method on the current context.
    /// </summary>
    public class CommandBinding : IBinding
    {
        public CommandBinding(BindingMember member)
        {
            m_target = member.Target;
            m_bindTarget = member.BindTarget;
            m_sourceMethod = member.SourceMember as MethodInfo;
            m_targetProperty = member.TargetMember as PropertyInfo;
        }

        public IBinding Next { get; set; }

        public string SourceName
        {
            get { return m_sourceMethod == null ? null : m_sourceMethod.Name; }
        }

        /// <summary>
        /// Starting just pushes the command, or null when there is no context yet, to the target.
        /// </summary>
        public void Start()
        {
            UpdateTarget();
        }

        public void Stop()
        {
            // The target is cleared while the references are still set; after the fields are set
            // to null, every method returns false.
            ClearTarget();

            m_sourceMethod = null;
            m_targetProperty = null;
            m_bindTarget = null;
            m_target = null;
            Next = null;
        }

        public bool UpdateTarget()
        {
            // After Stop the target or property is null, so the call does nothing.
            if (m_target == null || m_targetProperty == null) return false;

            if (m_bindTarget.BindContext == null)
                return ClearTarget();

            // A new command is made on each update; it reads BindContext itself when it runs.
            m_targetProperty.SetValue(m_target, new MethodCommand(m_bindTarget, m_sourceMethod));
            return true;
        }

        public bool UpdateSource()
        {
            // A command has no value to write back.
            return false;
        }

        public bool ClearTarget()
        {
            if (m_target == null || m_targetProperty == null) return false;

            m_targetProperty.SetValue(m_target, null);
            return true;
        }

        public bool ClearSource()
        {
            return false;
        }

        object m_target;
        IBindTarget m_bindTarget;
        MethodInfo m_sourceMethod;
        PropertyInfo m_targetProperty;
    }
}
