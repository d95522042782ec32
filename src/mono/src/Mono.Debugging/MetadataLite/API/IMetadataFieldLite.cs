/*
 * A field's metadata reduced to its name, as field filters receive it.
 */
namespace Mono.Debugging.MetadataLite.API
{
    public interface IMetadataFieldLite
    {
        string Name { get; }
    }
}
