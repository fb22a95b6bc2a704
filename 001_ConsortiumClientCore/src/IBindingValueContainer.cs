/*
 * Returns a named value, asked for as a given type.
 */
namespace Consortium.Client.Core
{
    using System;

    public interface IBindingValueContainer
    {
        object GetValueByName(string name, Type requestType);
    }
}
