/*
 * Assembly-level marker attribute with an inherited priority defaulting to 100, which Show's error
 * text asks for.
 */
using System;

namespace Consortium.Client.Core
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ConsortiumServiceProviderAttribute : PriorityAttribute
    {
        public ConsortiumServiceProviderAttribute()
        {

        }
    }
}
