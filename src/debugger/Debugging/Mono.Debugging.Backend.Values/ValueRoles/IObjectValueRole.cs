using System;
using System.Collections.Generic;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.TypeSystem;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
    /// <summary>
    /// An object seen as an instance of one level of its type hierarchy.
    /// </summary>
    public interface IObjectValueRole
    {
        IReifiedType ReifiedType { get; }

        /// <summary>
        /// The same object seen as an instance of the base type, or null at the top of the hierarchy.
        /// </summary>
        IObjectValueRole Base { get; }

        IEnumerable<IValueReference> GetInstanceFieldReferences(Func<IMetadataFieldLite, bool> filter);
        IEnumerable<IValueReference> GetInstancePropertyReferences(Func<IMetadataPropertyLite, bool> filter);
        IValueReference GetInstanceMethodInvocationReference(IMetadataMethodLite method, params IValueReference[] arguments);
    }
}
