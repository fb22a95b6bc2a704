/*
 * Generic counterpart of the parameterless command, in which the object a binding passes in is
 * cast to T before it reaches the predicate or the action. Execute(object) consults
 * CanExecute(object) first, so the predicate sees exactly the value the action will receive. The
 * parameterless overloads forward null as the parameter. The owner must call
 * RaiseCanExecuteChanged whenever the predicate's inputs change.
 */
using System;
using System.Windows.Input;
using JetBrains.Annotations;

namespace Consortium.Client.Core
{
    /// <summary>
    /// Implementation of <see cref="ICommand"/> where a paramter is/can be passed.
    /// </summary>
    /// <typeparam name="T">The object you expect to be passed.</typeparam>
    public class ConsortiumCommand<T> : ICommand
    {
        /// <summary>
        /// (See <see cref="ICommand.CanExecuteChanged"/> for details on usage)
        /// Which should be invoked when <see cref="CanExecute(object)"/> is changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// A null predicate makes every parameter acceptable.
        /// </summary>
        private readonly Func<T, bool> _canExecute;
        private readonly Action<T> _execute;

        /// <summary>
        /// Creates a generic command whose <see cref="CanExecute(object)"/> method will always return true.
        /// </summary>
        /// <param name="execute">What to execute when invoked.</param>
        public ConsortiumCommand([NotNull] Action<T> execute) : this(execute, null)
        {
        }

        /// <summary>
        /// Creates a generic command with a distinct canExecute method.
        /// </summary>
        /// <param name="execute">What to execute when invoked.</param>
        /// <param name="canExecute">The method who's result determines <see cref="CanExecute(object)"/></param>
        public ConsortiumCommand([NotNull] Action<T> execute, Func<T, bool> canExecute)
        {
            // Neither delegate is validated here; both are only used through CanExecute and
            // Execute.
            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Whether this command can be executed. Equivalent to <see cref="CanExecute()"/>.
        /// </summary>
        /// <param name="parameter">The paramter passed to the Execute method. Must be of type <typeparamref name="T"/></param>
        /// <returns>result of <see cref="_canExecute"/>. True if <see cref="_canExecute"/> is null</returns>
        public bool CanExecute(object parameter)
        {
            // The cast only happens when a predicate exists. An argument that is not a T then
            // throws InvalidCastException rather than returning false.
            return _canExecute == null || _canExecute((T)parameter);
        }

        /// <summary>
        /// Whether this command can be executed. Equivalent to <see cref="CanExecute(object)"/>.
        /// </summary>
        /// <returns>result of <see cref="CanExecute(object)"/> with a null parameter.</returns>
        public bool CanExecute()
        {
            // Forwards null, so when T is a reference or nullable type the predicate receives
            // null.
            return CanExecute(null);
        }

        /// <summary>
        /// The method invoked when UI elements request to execute it
        /// </summary>
        /// <param name="parameter">The parameter passed; pass null if the action to be taken does not need a paramter.</param>
        public void Execute(object parameter)
        {
            // If the predicate rejects the value, the action is skipped silently. With no
            // predicate, the cast below is the first point at which the argument's type is
            // checked.
            if (CanExecute(parameter))
                _execute((T)parameter);
        }


        /// <summary>
        /// The method invoked when UI elements request to execute it
        /// </summary>
        public void Execute()
        {
            // The action receives null here, so it must cope with a null T.
            Execute(null);
        }

        /// <summary>
        /// Should be invoked on <see cref="Execute(object)"/> is complete, to invoke any <see cref="CanExecuteChanged"/> listeners.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // The event is raised only when this method is called, never automatically after
            // Execute.
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
