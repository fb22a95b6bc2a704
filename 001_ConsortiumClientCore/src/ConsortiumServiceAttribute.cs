/*
 * Class-level marker attribute that may be applied several times per class, inheriting a priority
 * of 100.
 */
using System;

namespace Consortium.Client.Core
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ConsortiumServiceAttribute : PriorityAttribute
    {
        public ConsortiumServiceAttribute()
        {
            
        }
    }
}
