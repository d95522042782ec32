/*
 * Extension helpers on array roles: an emptiness test over the dimensions and a bulk write that
 * fills elements by single index.
 */
namespace Mono.Debugging.Backend.Values.ValueRoles
{
    public static class IArrayValueRoleEx
    {
        public static bool IsEmpty<TValue>(this IArrayValueRole<TValue> array)
            where TValue : class
        {
            // Returns false at the first positive dimension; an array with no dimensions counts as
            // empty.
            foreach (var dimension in array.Dimensions)
                if (dimension > 0) return false;

            return true;
        }

        public static void SetValues<TValue>(this IArrayValueRole<TValue> arrayValueRole, TValue[] values)
            where TValue : class
        {
            for (int i = 0; i < values.Length; i++)
            {
                arrayValueRole.SetElement(values[i], new[] {i});
            }
        }
    }
}
