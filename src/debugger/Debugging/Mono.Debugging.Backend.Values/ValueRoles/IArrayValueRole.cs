/*
 * Array view of a value: rank, per-dimension lengths and base indices, element type, element get
 * and set by one index per dimension, and conversion to an object role.
 */
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
    public interface IArrayValueRole<TValue> : IValueRole<TValue>, IMutableToObjectValueRole
        where TValue : class
    {
        int Rank { get; }
        int[] Dimensions { get; }
        int[] BaseIndices { get; }
        IMetadataTypeLite ElementType { get; }

        TValue GetElement(params int[] indices);
        void SetElement(TValue newElementValue, params int[] indices);

        new IObjectValueRole<TValue> ToObject();
    }
}
