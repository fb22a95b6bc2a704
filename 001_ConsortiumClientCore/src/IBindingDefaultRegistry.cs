/*
 * Records, per target type, a default bound member given by name or expression.
 */
namespace Consortium.Client.Core
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    public interface IBindingDefaultRegistry
    {
        void AddDefaultBinding<TARGET>(Expression<Func<TARGET, object>> name);

        void AddDefaultBinding<TARGET>(string name);

        MemberInfo GetDefaultBinding<TARGET>();
    }
}
