/*
 * The known types as resolved for one frame, here only System.Array.
 */
namespace Mono.Debugging.TypeSystem.KnownTypes
{
    public interface IFrameKnownTypes
    {
        /// <summary>System.Array</summary>
        IKnownType Array { get; }
    }
}
