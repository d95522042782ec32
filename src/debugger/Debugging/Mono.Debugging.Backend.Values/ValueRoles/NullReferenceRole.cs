/*
 * Role for a null reference: it only stores the value reference, its reified type and the creation
 * options it was given, with no array or object behavior.
 */
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.TypeSystem;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
    public class NullReferenceRole<TValue> :  INullReferenceRole<TValue>
    {
        [System.Obsolete("Please pass IValueFetchOptions to the method explicitly. Using CreationOptions may break NSE scenarios.")]
        public Client.Values.Render.IValueFetchOptions CreationOptions { get; }

        public IValueReference<TValue> ValueReference { get; }
        public IReifiedType ReifiedType { get; }
        
        /// <summary>
        /// All three arguments are stored as given, without checks.
        /// </summary>
        public NullReferenceRole(IValueReference<TValue> valueReference, IReifiedType reifiedType, Client.Values.Render.IValueFetchOptions creationOptions)
        {
            ValueReference = valueReference;
            ReifiedType = reifiedType;
            CreationOptions = creationOptions;
        }
    }
}
