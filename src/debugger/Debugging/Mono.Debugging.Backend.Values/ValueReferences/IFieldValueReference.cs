/*
 * Marks a value reference as pointing at a field, adding no members.
 */
namespace Mono.Debugging.Backend.Values.ValueReferences
{
    public interface IFieldValueReference<TValue> : IValueReference<TValue>
    {
    }
}
