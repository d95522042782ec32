/*
 * Lets a stack frame give its method as lite metadata.
 */
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client.CallStacks
{
    public interface IStackFrame
    {
        IMetadataMethodLite GetMetadataMethodLite();
    }
}
