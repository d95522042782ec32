/*
 * Typed object role: narrows the untyped role's Base and member lookups to references typed by the
 * value type, adds the metadata type, and can reinterpret the value's bytes as a run of structs.
 * Walking Base climbs the hierarchy one level at a time while keeping the typed view.
 */
using System;
using System.Collections.Generic;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
    public interface IObjectValueRole<TValue> : IObjectValueRole, IValueRole<TValue>
        where TValue : class
    {
        IMetadataTypeLite Type { get; }

        new IObjectValueRole<TValue> Base { get; }

        new IEnumerable<IFieldValueReference<TValue>> GetInstanceFieldReferences(Func<IMetadataFieldLite, bool> filter);
        new IEnumerable<IPropertyValueReference<TValue>> GetInstancePropertyReferences(Func<IMetadataPropertyLite, bool> filter);

        /// <summary>
        /// Reads the value's bytes as <paramref name="count"/> items of <typeparamref name="T"/>.
        /// </summary>
        IEnumerable<IValueReference<TValue>> ReadAsArrayBlobOf<T>(Client.Values.Render.IPresentationOptions options, int count)
            where T : struct;
    }
}
