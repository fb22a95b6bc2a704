/*
 * Assembly-level marker attribute that carries no data and no priority.
 */
using System;

namespace Consortium.Client.Core
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ConsortiumViewModelProviderAttribute : Attribute
    {
        public ConsortiumViewModelProviderAttribute()
        {

        }
    }
}
