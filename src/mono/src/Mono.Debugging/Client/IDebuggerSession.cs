/*
 * Gives a debugger session's active thread, its one member.
 */
using Mono.Debugging.Client.Threads;

namespace Mono.Debugging.Client
{
    public interface IDebuggerSession
    {
        IThread ActiveThread { get; }
    }
}
