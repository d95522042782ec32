using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.TypeSystem
{
    /// <summary>
    /// A type of the debuggee with its generic arguments bound.
    /// </summary>
    public interface IReifiedType
    {
        IMetadataTypeLite MetadataType { get; }
    }
}
