/*
 * Adds no members to IValueRole<TValue>, so a role can be tested for it by type alone.
 */
namespace Mono.Debugging.Backend.Values.ValueRoles
{
    public interface INullReferenceRole<TValue> : IValueRole<TValue>
    {
    }
}
