/*
 * A type's metadata: its short name and its methods.
 */
namespace Mono.Debugging.MetadataLite.API
{
    public interface IMetadataTypeLite
    {
        string ShortName { get; }

        IMetadataMethodLite[] GetMethods();
    }
}
