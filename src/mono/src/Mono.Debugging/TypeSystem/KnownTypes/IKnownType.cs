/*
 * A well-known type, given as its reified type.
 */
namespace Mono.Debugging.TypeSystem.KnownTypes
{
    public interface IKnownType
    {
        IReifiedType ReifiedType { get; }
    }
}
