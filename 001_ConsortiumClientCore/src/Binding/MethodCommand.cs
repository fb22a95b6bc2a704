using System;
using System.Reflection;
using System.Windows.Input;

namespace Consortium.Client.Core.Binding.Source
{
    /// <summary>
    /// The command a command binding hands to its target: executing it calls the source method on
    /// the bind target's current context, with the command's parameter when the method takes one.
    /// </summary>
    public class MethodCommand : ICommand
    {
        readonly IBindTarget m_bindTarget;
        readonly MethodInfo m_method;

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public MethodCommand(IBindTarget bindTarget, MethodInfo method)
        {
            m_bindTarget = bindTarget;
            m_method = method;
        }

        public bool CanExecute(object parameter)
        {
            return m_bindTarget.BindContext != null;
        }

        public void Execute(object parameter)
        {
            object ctx = m_bindTarget.BindContext;
            if (ctx == null)
                return;

            var arguments = m_method.GetParameters().Length == 0 ? null : new[] { parameter };
            m_method.Invoke(ctx, arguments);
        }
    }
}
