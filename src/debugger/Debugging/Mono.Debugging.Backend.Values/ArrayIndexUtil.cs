namespace Mono.Debugging.Backend.Values
{
    /// <summary>
    /// Maps an array's elements, counted in row-major order (the last index fastest), to their indices.
    /// </summary>
    public static class ArrayIndexUtil
    {
        public static int GetAbsoluteElementCount(int[] dimensions)
        {
            var count = 1;
            foreach (var dimension in dimensions)
                count *= dimension;
            return count;
        }

        public static int[] GetIndicesForAbsoluteIndex(int absoluteIndex, int[] dimensions, int[] baseIndices)
        {
            var indices = new int[dimensions.Length];
            for (var i = dimensions.Length - 1; i >= 0; i--)
            {
                indices[i] = baseIndices[i] + absoluteIndex % dimensions[i];
                absoluteIndex /= dimensions[i];
            }

            return indices;
        }
    }
}
