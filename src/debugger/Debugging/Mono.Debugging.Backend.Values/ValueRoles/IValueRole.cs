/*
 * Common part of the array and object roles: the reference they wrap and its reified type.
 * CreationOptions is obsolete, so fetch options should be passed to methods explicitly.
 */
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.TypeSystem;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
    public interface IValueRole<TValue>
    {
        IValueReference<TValue> ValueReference { get; }
        IReifiedType ReifiedType { get; }

        [System.Obsolete("Please pass IValueFetchOptions to the method explicitly. Using CreationOptions may break NSE scenarios.")]
        Client.Values.Render.IValueFetchOptions CreationOptions { get; }
    }
}
