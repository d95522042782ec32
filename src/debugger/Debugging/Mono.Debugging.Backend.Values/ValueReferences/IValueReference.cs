/*
 * Untyped value reference exposing only the stack frame it came from.
 */
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
    public interface IValueReference
    {
        IStackFrame OriginatingFrame { get; }
    }
}
