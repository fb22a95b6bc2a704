/*
 * Assembly-level marker attribute with no properties and no priority value.
 */
using System;

namespace Consortium.Client.Core
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ConsortiumViewProviderAttribute : Attribute
    {
        public ConsortiumViewProviderAttribute()
        {

        }
    }
}
