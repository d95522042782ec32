/*
 * Base for array value roles: subclasses supply the shape (rank, dimensions, base indices), the
 * element type and raw element get and set, while this class builds per-element references from
 * that shape and turns the array into an object role. Each element reference gets the array's own
 * value reference, the element type, the role factory and a delegate that yields the element's
 * indices.
 */
using System.Collections.Generic;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.TypeSystem;
using Mono.Debugging.TypeSystem.KnownTypes;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
    public abstract class ArrayValueRoleBase<TValue> : IArrayValueRole<TValue>
        where TValue : class
    {
        /// <summary>
        /// Supplies the role factory for element references and object roles, and the known types
        /// used by ToObject.
        /// </summary>
        private readonly IValueServicesFacade<TValue> myValueServicesFacade;

        public abstract int Rank { get; }
        public abstract int[] Dimensions { get; }
        public abstract int[] BaseIndices { get; }
        public abstract IMetadataTypeLite ElementType { get; }
        public abstract TValue GetElement(params int[] indices);
        public abstract void SetElement(TValue newElementValue, params int[] indices);

        protected ArrayValueRoleBase(
            IValueReference<TValue> valueReference, IReifiedType reifiedType,
            IValueServicesFacade<TValue> valueServicesFacade,
            Client.Values.Render.IValueFetchOptions creationOptions)
        {
            myValueServicesFacade = valueServicesFacade;

            CreationOptions = creationOptions;
            ReifiedType = reifiedType;
            ValueReference = valueReference;
        }

        public IEnumerable<IValueReference<TValue>> GetChildReferences()
        {
            // As an iterator, this method reads the shape and runs the length check only on first
            // enumeration, not when it is called; references are then yielded one by one in
            // absolute index order from zero.
            var dimensions = Dimensions;
            var baseIndices = BaseIndices;
            if (dimensions.Length != baseIndices.Length)
                throw new System.InvalidOperationException(
                    $"{nameof(dimensions)} and {nameof(baseIndices)} count mismatch");

            var elementsCount = ArrayIndexUtil.GetAbsoluteElementCount(dimensions);

            for (var absoluteIndex = 0; absoluteIndex < elementsCount; absoluteIndex++)
            {
                yield return GetElementReference(absoluteIndex);
            }
        }

        /// <summary>
        /// The delegate captures this instance, so Dimensions and BaseIndices are read again each
        /// time it is invoked, not when the reference is created.
        /// </summary>
        public IArrayElementValueReference<TValue> GetElementReference(int absoluteIndex) =>
            new ArrayElementValueReference<TValue>(ValueReference, ElementType, myValueServicesFacade.RoleFactory,
                () => { return ArrayIndexUtil.GetIndicesForAbsoluteIndex(absoluteIndex, Dimensions, BaseIndices); });

        /// <summary>
        /// The caller's array itself is captured, so later writes to it change the indices this
        /// reference reports.
        /// </summary>
        public IArrayElementValueReference<TValue> GetElementReference(params int[] indices) =>
            new ArrayElementValueReference<TValue>(ValueReference, ElementType, myValueServicesFacade.RoleFactory,
                () => indices);

        public IValueReference<TValue> ValueReference { get; }

        [System.Obsolete(
            "Please pass IValueFetchOptions to the method explicitly. Using CreationOptions may break NSE scenarios.")]
        public Client.Values.Render.IValueFetchOptions CreationOptions { get; }

        /// <summary>
        /// Wraps the same value reference as an object role typed as the array type known for the
        /// frame the value came from.
        /// </summary>
        public IObjectValueRole<TValue> ToObject() =>
            myValueServicesFacade.RoleFactory.CreateObjectRole(ValueReference,
                myValueServicesFacade.KnownTypes.ForFrame(ValueReference.OriginatingFrame).Array.ReifiedType,
                CreationOptions, false);

        public IReifiedType ReifiedType { get; }

        IObjectValueRole IMutableToObjectValueRole.ToObject() => ToObject();
    }
}
