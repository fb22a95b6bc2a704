/*
 * Base attribute holding a settable integer priority that starts at 100.
 */
using System;

namespace Consortium.Client.Core
{
    public class PriorityAttribute : Attribute
    {
        public int Priority { get; set; }

        public PriorityAttribute()
        {
            Priority = 100;
        }
    }
}
