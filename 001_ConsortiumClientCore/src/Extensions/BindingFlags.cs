using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Consortium.Client.Core.Extensions
{
    [Flags]
    public enum BindingFlags {
        None = 0,               // No members
        Instance = 1,              // Instance members.
        Public = 2,                // Public members.
        Static = 4,                // Static members.
        FlattenHierarchy = 8,          // Return inherited members.
        SetProperty = 0x00002000,
    }
}
