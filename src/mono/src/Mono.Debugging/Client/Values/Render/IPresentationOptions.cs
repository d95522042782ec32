/*
 * An empty interface with no members.
 */
namespace Mono.Debugging.Client.Values.Render
{
    public interface IPresentationOptions
    {
    }
}
