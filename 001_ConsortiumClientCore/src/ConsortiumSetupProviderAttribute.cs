/*
 * Assembly-level marker attribute with an inherited, settable priority defaulting to 100.
 */
using System;

namespace Consortium.Client.Core
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ConsortiumSetupProviderAttribute : PriorityAttribute
    {
        public ConsortiumSetupProviderAttribute()
        {

        }
    }
}
