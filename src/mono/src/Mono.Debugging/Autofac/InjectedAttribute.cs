using System;

namespace Mono.Debugging.Autofac
{
    /// <summary>
    /// Marks a property of a session component that the container sets after creating it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class InjectedAttribute : Attribute
    {
    }
}
