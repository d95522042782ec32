/*
 * Points at one element of an array through the array's reference, the element type and a role
 * factory. Indices come from a delegate that is invoked on every read, so they are computed lazily
 * and may differ between reads. The originating frame is always the array reference's own frame.
 */
using System;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
    public class ArrayElementValueReference<TValue> : IArrayElementValueReference<TValue>
        where TValue : class
    {
        private readonly IValueReference<TValue> myArrayReference;
        private readonly IMetadataTypeLite myElementType;
        private readonly IValueRoleFactory<TValue> myRoleFactory;
        private readonly Func<int[]> myIndices;

        public ArrayElementValueReference(IValueReference<TValue> arrayReference, IMetadataTypeLite elementType,
            IValueRoleFactory<TValue> roleFactory, Func<int[]> indices)
        {
            myArrayReference = arrayReference;
            myElementType = elementType;
            myRoleFactory = roleFactory;
            myIndices = indices;
        }

        public int[] Indices => myIndices();

        public IStackFrame OriginatingFrame => myArrayReference.OriginatingFrame;
    }
}
