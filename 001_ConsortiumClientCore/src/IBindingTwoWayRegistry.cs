/*
 * Links a target property to a named event and finds that event by bind name.
 */
namespace Consortium.Client.Core
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;
    
    public interface IBindingTwoWayRegistry
    {
        void AddTwoWayEvent<TARGET>(Expression<Func<TARGET, object>> property, string name);
    
        EventInfo GetTwoWayEvent(string bindName);
    }
}
