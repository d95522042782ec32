/*
 * Types a value reference by its value type, adding no members.
 */
namespace Mono.Debugging.Backend.Values.ValueReferences
{
    public interface IValueReference<TValue> : IValueReference
    {
    }
}
