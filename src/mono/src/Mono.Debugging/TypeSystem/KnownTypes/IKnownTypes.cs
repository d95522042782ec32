using Mono.Debugging.Client.CallStacks;

namespace Mono.Debugging.TypeSystem.KnownTypes
{
    public interface IKnownTypes
    {
        /// <summary>
        /// The known types as seen from the given frame's domain.
        /// </summary>
        IFrameKnownTypes ForFrame(IStackFrame frame);
    }
}
