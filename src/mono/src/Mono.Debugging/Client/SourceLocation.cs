/*
 * An empty class with no members or state.
 */
namespace Mono.Debugging.Client
{
    public class SourceLocation
    {
    }
}
