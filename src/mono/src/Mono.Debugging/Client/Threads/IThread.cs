/*
 * A thread known by a 64-bit Id, its only member.
 */
namespace Mono.Debugging.Client.Threads
{
    public interface IThread
    {
        long Id { get; }
    }
}
