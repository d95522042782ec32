/*
 * A method's metadata: name, whether it is static, declaring type, and binding generic arguments
 * into a new method.
 */
namespace Mono.Debugging.MetadataLite.API
{
    public interface IMetadataMethodLite
    {
        string Name { get; }
        bool IsStatic { get; }
        IMetadataTypeLite DeclaringType { get; }

        IMetadataMethodLite MakeGenericMethod(IMetadataTypeLite[] genericArguments);
    }
}
