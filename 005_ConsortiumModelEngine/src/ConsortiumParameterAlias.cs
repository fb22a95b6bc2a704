/*
 * Marks a property with an alternative name, read from the attribute's Name property.
 */
using System;

namespace Consortium.Model.Engine
{
    [AttributeUsage(AttributeTargets.Property)]
    public class ConsortiumParameterAlias : Attribute
    {
        public string Name { get; private set; }

        public ConsortiumParameterAlias(string name)
        {
            this.Name = name;
        }
    }
}
