/*
 * Extension methods that look up instance fields, properties and methods on object roles,
 * optionally walking up the chain of base roles. Public overloads turn names into a HashSet or a
 * predicate and hand off to one of two private BaseThroughSearch overloads. One takes a finder
 * returning a single result and accepts whatever it picks; the other takes a finder returning a
 * sequence and throws when one role level has several matches. Both stop at the nearest level that
 * yields a result, so a member on a derived role hides a same-named one on a base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueRoles
{
    public static class IObjectValueRoleEx
    {
        /// <summary>
        /// Any of the given names may match; because the finder returns a sequence, two matching
        /// fields on the same level throw instead of one being picked.
        /// </summary>
        private static IFieldValueReference<TValue> GetInstanceFieldReferenceImpl<TValue>(
            [NotNull] this IObjectValueRole<TValue> role, HashSet<string> names,
            bool searchInBases = false)
            where TValue : class
        {
            return role.BaseThroughSearch(searchInBases,
                (a) => a.GetInstanceFieldReferences((field) => names.Contains(field.Name)),
                (valueRole) => valueRole.Base);
        }

        [CanBeNull]
        public static IFieldValueReference<TValue> GetInstanceFieldReference<TValue>(
            [NotNull] this IObjectValueRole<TValue> role, string[] names,
            bool searchInBases = false)
            where TValue : class
        {
            // The names array is copied into a set, so duplicate names collapse into one entry.
            return GetInstanceFieldReferenceImpl(role, new HashSet<string>(names), searchInBases);
        }

        [NotNull]
        public static IFieldValueReference<TValue> GetInstanceFieldReferenceOrThrow<TValue>(
            [NotNull] this IObjectValueRole<TValue> role, string[] names,
            bool searchInBases = false)
            where TValue : class
        {
            // Returns the field found by the nullable overload or throws with every requested name
            // listed, e.g. names "_items" and "items" appear in the message as "_items, items".
            return GetInstanceFieldReference(role, names, searchInBases) ??
                   throw new InvalidOperationException($"The requested field with names: {string.Join(", ", names)} was not found");
        }

        public static IFieldValueReference<TValue> GetInstanceFieldReference<TValue>([NotNull] this IObjectValueRole<TValue> role, string name,
            bool searchInBases = false)
            where TValue : class
        {
            // A single name becomes a one-element set and shares the multi-name search.
            return GetInstanceFieldReferenceImpl(role, new HashSet<string> { name }, searchInBases);
        }

        public static IEnumerable<IPropertyValueReference<TValue>> GetInstancePropertyReferences<TValue>(
            [NotNull] this IObjectValueRole<TValue> role, Func<IMetadataPropertyLite, bool> filter,
            bool searchInBases = false)
            where TValue : class
        {
            if (!searchInBases) return role.GetInstancePropertyReferences(filter);

            // With base search this returns matches from every level, this role's first and then
            // each base's recursively, unlike the single-reference lookups that stop at the
            // nearest level.
            var baseRole = role.Base;
            return baseRole == null
                ? role.GetInstancePropertyReferences(filter)
                : role.GetInstancePropertyReferences(filter).Concat(baseRole.GetInstancePropertyReferences(filter, true));
        }

        [CanBeNull]
        public static IPropertyValueReference<TValue> GetInstancePropertyReference<TValue>(
            [NotNull] this IObjectValueRole<TValue> role, string[] names,
            bool searchInBases = false)
            where TValue : class
        {
            // Any of the names may match; more than one matching property on one level throws.
            return GetInstancePropertyReferenceImpl(role, new HashSet<string>(names), searchInBases);
        }

        [CanBeNull]
        public static IPropertyValueReference<TValue> GetInstancePropertyReference<TValue>(
            [NotNull] this IObjectValueRole<TValue> role, string name,
            bool searchInBases = false)
            where TValue : class
        {
            return GetInstancePropertyReferenceImpl(role, new HashSet<string> { name }, searchInBases);
        }

        [CanBeNull]
        private static IPropertyValueReference<TValue> GetInstancePropertyReferenceImpl<TValue>(
            [NotNull] this IObjectValueRole<TValue> role, HashSet<string> names,
            bool searchInBases = false)
            where TValue : class
        {
            return role.BaseThroughSearch(searchInBases,
                (r) => r.GetInstancePropertyReferences((property) => names.Contains(property.Name)),
                (r) => r.Base);
        }

        [CanBeNull]
        public static IValueReference GetInstanceFieldReference(
            [NotNull] this IObjectValueRole role, string name,
            bool searchInBases = false)
        {
            // FirstOrDefault inside the finder selects the single-result search, so several
            // matching fields on one level do not throw and the first is taken.
            return role.BaseThroughSearch(searchInBases,
                (r) => r.GetInstanceFieldReferences((field) => field.Name == name).FirstOrDefault(),
                (r) => r.Base);
        }

        [NotNull]
        public static IValueReference GetInstanceFieldReferenceOrThrow(
            [NotNull] this IObjectValueRole role, string name,
            bool searchInBases = false)
        {
            return GetInstanceFieldReference(role, name, searchInBases) ??
                   throw new InvalidOperationException("The requested field with name: " + name + " was not found");
        }

        [NotNull]
        public static IFieldValueReference<TValue> GetInstanceFieldReferenceOrThrow<TValue>(
            [NotNull] this IObjectValueRole<TValue> role, string name,
            bool searchInBases = false)
            where TValue : class
        {
            return GetInstanceFieldReference(role, name, searchInBases) ??
                   throw new InvalidOperationException("The requested field with name: " + name + " was not found");
        }

        [CanBeNull]
        public static IValueReference GetInstanceFieldReference(
            [NotNull] this IObjectValueRole role, HashSet<string> names,
            bool searchInBases = false)
        {
            // Unlike the generic name-set overload, this takes the first matching field on each
            // level instead of throwing when several names match there.
            return role.BaseThroughSearch(searchInBases,
                (r) => r.GetInstanceFieldReferences((field) => names.Contains(field.Name)).FirstOrDefault(),
                (r) => r.Base);
        }

        [CanBeNull]
        public static IValueReference GetInstancePropertyReference([NotNull] this IObjectValueRole role, string name,
            bool searchInBases = false)
        {
            // The finder returns a sequence, so two properties with that name on one level throw.
            return role.BaseThroughSearch(searchInBases,
                (r) => r.GetInstancePropertyReferences((field) => field.Name == name),
                (r) => r.Base);
        }

        /// <summary>
        /// Throws if no non-static method on the role or its bases satisfies the filter.
        /// </summary>
        public static IValueReference GetInstanceMethodInvocationReference(
            [NotNull] this IObjectValueRole role,
            [NotNull] Func<IMetadataMethodLite, bool> filter,
            params IValueReference[] arguments) =>
            DoGetInstanceMethodInvocationReference(role, filter, null, arguments);

        /// <summary>
        /// Returns null when no method matches, but a filter that matches several methods on one
        /// level still throws.
        /// </summary>
        public static IValueReference GetInstanceMethodInvocationReferenceSafeIfNotFound(
            [NotNull] this IObjectValueRole role,
            [NotNull] Func<IMetadataMethodLite, bool> filter,
            params IValueReference[] arguments) =>
            DoGetInstanceMethodInvocationReference(role, filter, null, arguments, true);

        /// <summary>
        /// The matched method is made generic with the given type arguments before the invocation
        /// reference is built.
        /// </summary>
        public static IValueReference GetInstanceMethodInvocationReference(
            [NotNull] this IObjectValueRole role,
            [NotNull] Func<IMetadataMethodLite, bool> filter,
            [NotNull] IMetadataTypeLite[] methodGenericArgs,
            params IValueReference[] arguments) =>
            DoGetInstanceMethodInvocationReference(role, filter, methodGenericArgs, arguments);

        private static IValueReference DoGetInstanceMethodInvocationReference(
            [NotNull] this IObjectValueRole role,
            [NotNull] Func<IMetadataMethodLite, bool> filter,
            [CanBeNull] IMetadataTypeLite[] methodGenericArgs,
            IValueReference[] arguments, bool nullIfNotFound = false)
        {
            // Base search is forced on: the role's own type is checked first, then each base role
            // in turn until one level yields a method.
            var method =
                role.BaseThroughSearch(
                    searchInBases: true,
                    referenceFinder: (r) =>
                    {
                        // Methods come from the metadata of the role's reified type; static
                        // methods are excluded before the filter sees them.
                        var filteredFunctions = r.ReifiedType.MetadataType.GetMethods()
                            .Where(m => !m.IsStatic && filter(m))
                            .ToArray();

                        // Ambiguity is an error only within one level; a match on a derived level
                        // is returned before bases are examined.
                        if (filteredFunctions.Length > 1)
                        {
                            throw new InvalidOperationException(
                                "More than one method were selected by the filter");
                        }

                        return filteredFunctions.FirstOrDefault(m => !m.IsStatic && filter(m));
                    },
                    baseGetter: (r) => r.Base);

            if (method == null)
            {
                if (nullIfNotFound)
                    return null;

                throw new InvalidOperationException("Found no method corresponding to the filter");
            }

            // A null methodGenericArgs, as passed by the non-generic overloads, means the method
            // is used exactly as found.
            return role.GetInstanceMethodInvocationReference(
                methodGenericArgs == null ? method : method.MakeGenericMethod(methodGenericArgs), arguments);
        }

        /// <summary>
        /// Checks up the hierarchy of object roles. If <paramref name="expectedType"/> was found in hierarchy it would be returned
        /// </summary>
        /// <exception cref="ArgumentException">
        /// <paramref name="expectedType"/> was not found in the role's hierarchy
        /// </exception>
        public static IObjectValueRole<TValue> FindRoleByHierarchy<TValue>(
            this IObjectValueRole<TValue> role, IMetadataTypeLite expectedType)
            where TValue : class
        {
            // Walks from this role through Base until a role whose Type equals expectedType;
            // reaching a null base throws, so the result is never null.
            var currentRole = role;
            while (true)
            {
                if (currentRole == null)
                    throw new ArgumentException($"Can't find object role corresponding to {expectedType}");

                // The check comes before stepping to the base, so the starting role itself can be
                // returned.
                if (currentRole.Type.Equals(expectedType))
                    return currentRole;

                currentRole = currentRole.Base;
            }
        }

        /// <summary>
        /// Read value as blob of array of certain type
        /// </summary>
        /// <param name="valueRole">Role which should be read data from</param>
        /// <param name="elementType">Required type</param>
        /// <param name="countItemsToRead">Number of elements that should be read from underlying data</param>
        /// <param name="options">Presentation options</param>
        /// <returns>Array of elements</returns>
        [NotNull]
        public static IEnumerable<IValueReference<TValue>> ReadValueAsArrayBlob<TValue>(
            this IObjectValueRole<TValue> valueRole, Type elementType, int countItemsToRead,
            Client.Values.Render.IPresentationOptions options)
            where TValue : class
        {
            // Dispatch is on the CLR type's full name and covers twelve primitive types; e.g.
            // typeof(int) gives "System.Int32" and reads int elements, while any other type, such
            // as decimal or string, throws.
            var result = elementType.FullName switch
            {
                "System.Byte" => valueRole.ReadAsArrayBlobOf<byte>(options, countItemsToRead),
                "System.SByte" => valueRole.ReadAsArrayBlobOf<sbyte>(options, countItemsToRead),
                "System.Int16" => valueRole.ReadAsArrayBlobOf<short>(options, countItemsToRead),
                "System.UInt16" => valueRole.ReadAsArrayBlobOf<ushort>(options, countItemsToRead),
                "System.Int32" => valueRole.ReadAsArrayBlobOf<int>(options, countItemsToRead),
                "System.UInt32" => valueRole.ReadAsArrayBlobOf<uint>(options, countItemsToRead),
                "System.Int64" => valueRole.ReadAsArrayBlobOf<long>(options, countItemsToRead),
                "System.UInt64" => valueRole.ReadAsArrayBlobOf<ulong>(options, countItemsToRead),
                "System.Boolean" => valueRole.ReadAsArrayBlobOf<bool>(options, countItemsToRead),
                "System.Single" => valueRole.ReadAsArrayBlobOf<float>(options, countItemsToRead),
                "System.Double" => valueRole.ReadAsArrayBlobOf<double>(options, countItemsToRead),
                "System.Char" => valueRole.ReadAsArrayBlobOf<char>(options, countItemsToRead),
                _ => throw new ArgumentOutOfRangeException("Not expected type of fixed array"),
            };

            // A null from the reader is turned into an exception, so callers always get a
            // sequence.
            return result
                   ?? throw new InvalidOperationException("No ability to read an array is not expected here");
        }

        [CanBeNull]
        private static TRes BaseThroughSearch<TRes, TRole>([NotNull] this TRole role, bool searchInBases,
            Func<TRole, TRes> referenceFinder, Func<TRole, TRole> baseGetter) where TRole : IObjectValueRole
        {
            // The finder is always applied to the current role before base search is considered.
            var objectReference = referenceFinder(role);

            if (!searchInBases) return objectReference;

            // Recursion continues only while nothing was found and a base exists; a null base ends
            // the search with null.
            if (objectReference == null)
            {
                var baseRole = baseGetter(role);
                if (baseRole != null)
                {
                    return BaseThroughSearch(baseRole, true, referenceFinder, baseGetter);
                }
            }

            return objectReference;
        }

        [CanBeNull]
        private static TRes BaseThroughSearch<TRes, TRole>([NotNull] this TRole role, bool searchInBases,
            Func<TRole, IEnumerable<TRes>> referenceFinder, Func<TRole, TRole> baseGetter) where TRole : IObjectValueRole
        {
            // Materialized so the count can be checked; the finder runs once per level.
            var found = referenceFinder(role).ToList();
            if (found.Count > 1)
                throw new System.InvalidOperationException(
                    "There are more than one reference on current role that matches the criteria");
            
            // Zero matches give null here, which triggers the step to the base role below.
            var objectReference = found.FirstOrDefault();

            if (!searchInBases) return objectReference;

            if (objectReference == null)
            {
                var baseRole = baseGetter(role);
                if (baseRole != null)
                {
                    return BaseThroughSearch(baseRole, true, referenceFinder, baseGetter);
                }
            }

            return objectReference;
        }
    }
}
