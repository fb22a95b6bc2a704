/*
 * Registers one-way or two-way casts between types and returns the matching cast operator.
 */
namespace Consortium.Client.Core
{
    using System;
    using System.Reflection;

    public interface IBindingImplicitRegistry
    {
        void AddOneWayCast(Type from, Type to);

        void AddTwoWayCast(Type a, Type b);

        MethodInfo GetCastOperator(Type from, Type to);
    }
}
