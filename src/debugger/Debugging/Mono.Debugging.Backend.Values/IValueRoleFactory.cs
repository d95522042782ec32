/*
 * Creates an object role for a value from its reference, its reified type, the fetch options and a
 * flag marking the role as static.
 */
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.TypeSystem;

namespace Mono.Debugging.Backend.Values
{
    public interface IValueRoleFactory<TValue>
        where TValue : class
    {
        IObjectValueRole<TValue> CreateObjectRole(IValueReference<TValue> reference, IReifiedType reifiedType,
            Client.Values.Render.IValueFetchOptions fetchOptions, bool isStatic);
    }
}
