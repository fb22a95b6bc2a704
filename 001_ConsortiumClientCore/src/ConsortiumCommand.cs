/*
 * Wraps a parameterless action and an optional predicate as an ICommand so UI controls can bind to
 * it. Both Execute overloads funnel into Execute(object). That method runs the action only when
 * CanExecute is true at the moment of the call, and the predicate is evaluated afresh on every
 * query. Bound controls learn that the answer may have changed only when the owner calls
 * RaiseCanExecuteChanged.
 */
using System;
using System.Windows.Input;
using JetBrains.Annotations;

namespace Consortium.Client.Core
{
    /// <summary>
    /// Implementation of <see cref="ICommand"/> where no parameter is passed.
    /// </summary>
    public class ConsortiumCommand : ICommand
    {
        /// <summary>
        /// (See <see cref="ICommand.CanExecuteChanged"/> for details on usage)
        /// Which should be invoked when <see cref="CanExecute(object)"/> is changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// A null predicate means the command is always executable.
        /// </summary>
        private readonly Func<bool> m_canExecute;
        private readonly Action m_execute;

        /// <summary>
        /// Creates a non-generic command whose <see cref="CanExecute(object)"/> method will always return true.
        /// </summary>
        /// <param name="execute">What to execute when invoked.</param>
        public ConsortiumCommand([NotNull] Action execute) : this(execute, null)
        {
        }

        /// <summary>
        /// Creates a non-generic command with a distinct canExecute method.
        /// </summary>
        /// <param name="execute">What to execute when invoked.</param>
        /// <param name="canExecute">The method who's result determines <see cref="CanExecute(object)"/></param>
        public ConsortiumCommand([NotNull] Action execute, Func<bool> canExecute)
        {
            // Neither delegate is checked here, so a null execute would only throw when Execute
            // invokes it.
            m_execute = execute;
            m_canExecute = canExecute;
        }

        /// <summary>
        /// Whether this command can be executed. Equivalent to <see cref="CanExecute()"/>.
        /// </summary>
        /// <param name="parameter">The paramter passed to the Execute method. It is ignored.</param>
        /// <returns>result of <see cref="m_canExecute"/>. True if <see cref="m_canExecute"/> is null</returns>
        public bool CanExecute(object parameter)
        {
            // The check short-circuits, so a null predicate is never called. The parameter is
            // ignored, so any argument, including null, gives the same answer.
            return m_canExecute == null || m_canExecute();
        }

        /// <summary>
        /// Whether this command can be executed. Equivalent to <see cref="CanExecute(object)"/>
        /// </summary>
        /// <returns>result of <see cref="m_canExecute"/>. True if <see cref="m_canExecute"/> is null</returns>
        public bool CanExecute()
        {
            return CanExecute(null);
        }
        
        /// <summary>
        /// The method invoked when UI elements request to execute it
        /// </summary>
        /// <param name="parameter">The parameter passed; pass null if the action to be taken does not need a paramter.</param>
        public void Execute(object parameter)
        {
            // The predicate is checked again here, so calling Execute directly while the command
            // is disabled does nothing instead of throwing.
            if (CanExecute(parameter))
                m_execute();
        }


        /// <summary>
        /// The method invoked when UI elements request to execute it
        /// </summary>
        public void Execute()
        {
            // Passing null is harmless because this class never reads the parameter.
            Execute(null);
        }

        /// <summary>
        /// Should be invoked on <see cref="Execute(object)"/> is complete, to invoke any <see cref="CanExecuteChanged"/> listeners.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // The null-conditional call makes this a no-op when nobody has subscribed.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

}
