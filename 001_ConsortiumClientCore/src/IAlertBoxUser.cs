/*
 * Declares one contract for objects that can dismiss their alerts; implementers decide what
 * dismissing means.
 */
namespace Consortium.Client.Core
{
    public interface IAlertBoxUser
        {
            void DismissAlerts();
        }
}
