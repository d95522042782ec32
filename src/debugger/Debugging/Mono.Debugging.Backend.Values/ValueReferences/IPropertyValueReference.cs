/*
 * Marks a value reference as pointing at a property, adding no members.
 */
namespace Mono.Debugging.Backend.Values.ValueReferences
{
    public interface IPropertyValueReference<TValue> : IValueReference<TValue>
    {
    }
}
