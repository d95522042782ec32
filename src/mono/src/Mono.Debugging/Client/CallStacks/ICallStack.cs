/*
 * Exposes only the top frame of a call stack.
 */
namespace Mono.Debugging.Client.CallStacks
{
    public interface ICallStack
    {
        IStackFrame TopFrame { get; }
    }
}
