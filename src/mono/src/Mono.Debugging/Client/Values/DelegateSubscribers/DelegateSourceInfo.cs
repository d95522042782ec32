/*
 * An empty value type with no fields.
 */
namespace Mono.Debugging.Client.Values.DelegateSubscribers
{
    public struct DelegateSourceInfo
    {
    }
}
