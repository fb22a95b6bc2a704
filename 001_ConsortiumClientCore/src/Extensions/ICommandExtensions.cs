/*
 * Executes a command and, if it fails with TargetInvocationException, rethrows the inner exception
 * through ExceptionDispatchInfo so callers catch the real exception type with its original stack
 * trace.
 */
namespace Consortium.Client.Core.Extensions
{
    using System.Reflection;
    using System.Runtime.ExceptionServices;
    using System.Windows.Input;
    
    public static class ICommandExtensions
    {
        public static void ExecuteWithRethrow(this ICommand command, object parameter)
        {
            try
            {
                command.Execute(parameter);
            }
            catch (TargetInvocationException ex)
            {
                var sourceExceptionCaptured = ExceptionDispatchInfo.Capture(ex.InnerException);
                sourceExceptionCaptured.Throw();
            }
        }
    }
}
