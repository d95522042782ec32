/*
 * Extends the client thread, which has only an Id, with its call stack.
 */
using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.Backend.Threads
{
    public interface IThread<TThread> : Client.Threads.IThread
        where TThread : class
    {
        ICallStack CallStack { get; }
    }
}
