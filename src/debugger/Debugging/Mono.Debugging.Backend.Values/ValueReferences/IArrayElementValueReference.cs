namespace Mono.Debugging.Backend.Values.ValueReferences
{
    public interface IArrayElementValueReference<TValue> : IValueReference<TValue>
    {
        /// <summary>
        /// The element's indices, each offset by its dimension's base index.
        /// </summary>
        int[] Indices { get; }
    }
}
