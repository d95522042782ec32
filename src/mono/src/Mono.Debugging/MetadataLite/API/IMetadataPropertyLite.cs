/*
 * A property's metadata reduced to its name, as property filters receive it.
 */
namespace Mono.Debugging.MetadataLite.API
{
    public interface IMetadataPropertyLite
    {
        string Name { get; }
    }
}
