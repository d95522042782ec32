using System;

namespace Mono.Debugging.Autofac
{
    /// <summary>
    /// Marks a class that is created once per debugger session by
    /// <see cref="ContainerBuilderEx.RegisterDebuggerSessionComponents"/>.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DebuggerSessionComponentAttribute : Attribute
    {
    }
}
