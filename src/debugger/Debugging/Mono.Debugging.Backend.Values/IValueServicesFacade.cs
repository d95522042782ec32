/*
 * Bundles a role factory and the known types for one value type.
 */
using Mono.Debugging.TypeSystem.KnownTypes;

namespace Mono.Debugging.Backend.Values
{
    public interface IValueServicesFacade<TValue>
        where TValue : class
    {
        IValueRoleFactory<TValue> RoleFactory { get; }
        IKnownTypes KnownTypes { get; }
    }
}
