// Stands in for a runtime's debugger backend (see README): values, roles and value services, with the live objects
// of this very process as the debuggee's values (TValue = object).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.TypeSystem;
using Mono.Debugging.TypeSystem.KnownTypes;

namespace Debuggee
{
    /// <summary>A value, read when asked.</summary>
    public class DebuggeeValueReference : IValueReference<object>
    {
        private readonly Func<object> myRead;

        public DebuggeeValueReference(Func<object> read, IStackFrame originatingFrame = null)
        {
            myRead = read;
            OriginatingFrame = originatingFrame;
        }

        public IStackFrame OriginatingFrame { get; }

        public object GetValue() => myRead();

        public static object Read(IValueReference reference) => ((DebuggeeValueReference) reference).GetValue();
    }

    public class DebuggeeFieldReference : DebuggeeValueReference, IFieldValueReference<object>
    {
        public DebuggeeFieldReference(FieldInfo field, IValueReference owner)
            : base(() => field.GetValue(Read(owner)), owner.OriginatingFrame)
        {
        }
    }

    public class DebuggeePropertyReference : DebuggeeValueReference, IPropertyValueReference<object>
    {
        public DebuggeePropertyReference(PropertyInfo property, IValueReference owner)
            : base(() => property.GetValue(Read(owner)), owner.OriginatingFrame)
        {
        }
    }

    /// <summary>An object seen as an instance of one level of its type hierarchy.</summary>
    public class DebuggeeObjectRole : IObjectValueRole<object>
    {
        private const BindingFlags DeclaredInstance =
            BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private readonly Type myLevel;

        public DebuggeeObjectRole(IValueReference<object> reference, Type level, IValueFetchOptions creationOptions)
        {
            ValueReference = reference;
            myLevel = level;
            CreationOptions = creationOptions;
        }

        public IValueReference<object> ValueReference { get; }
        public IReifiedType ReifiedType => new ReflectionType(myLevel);
        public IValueFetchOptions CreationOptions { get; }
        public IMetadataTypeLite Type => new ReflectionType(myLevel);

        public IObjectValueRole<object> Base =>
            myLevel.BaseType == null ? null : new DebuggeeObjectRole(ValueReference, myLevel.BaseType, CreationOptions);

        IObjectValueRole IObjectValueRole.Base => Base;

        public IEnumerable<IFieldValueReference<object>> GetInstanceFieldReferences(Func<IMetadataFieldLite, bool> filter) =>
            myLevel.GetFields(DeclaredInstance).Where(field => filter(new ReflectionMember(field)))
                .Select(field => new DebuggeeFieldReference(field, ValueReference)).ToList();

        public IEnumerable<IPropertyValueReference<object>> GetInstancePropertyReferences(Func<IMetadataPropertyLite, bool> filter) =>
            myLevel.GetProperties(DeclaredInstance)
                .Where(property => property.GetIndexParameters().Length == 0 && filter(new ReflectionMember(property)))
                .Select(property => new DebuggeePropertyReference(property, ValueReference)).ToList();

        IEnumerable<IValueReference> IObjectValueRole.GetInstanceFieldReferences(Func<IMetadataFieldLite, bool> filter) =>
            GetInstanceFieldReferences(filter);

        IEnumerable<IValueReference> IObjectValueRole.GetInstancePropertyReferences(Func<IMetadataPropertyLite, bool> filter) =>
            GetInstancePropertyReferences(filter);

        public IValueReference GetInstanceMethodInvocationReference(IMetadataMethodLite method, params IValueReference[] arguments) =>
            new DebuggeeValueReference(
                () => ((ReflectionMethod) method).Method.Invoke(DebuggeeValueReference.Read(ValueReference),
                    arguments.Select(DebuggeeValueReference.Read).ToArray()),
                ValueReference.OriginatingFrame);

        public IEnumerable<IValueReference<object>> ReadAsArrayBlobOf<T>(IPresentationOptions options, int count)
            where T : struct
        {
            var value = DebuggeeValueReference.Read(ValueReference);
            var bytes = new byte[Marshal.SizeOf(value)];
            var memory = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Marshal.StructureToPtr(value, memory, false);
                Marshal.Copy(memory, bytes, 0, bytes.Length);
            }
            finally
            {
                Marshal.FreeHGlobal(memory);
            }

            return MemoryMarshal.Cast<byte, T>(bytes).Slice(0, count).ToArray()
                .Select(item => new DebuggeeValueReference(() => item, ValueReference.OriginatingFrame)).ToList();
        }
    }

    /// <summary>A System.Array of any rank and lower bounds.</summary>
    public class DebuggeeArrayRole : ArrayValueRoleBase<object>
    {
        public DebuggeeArrayRole(DebuggeeValueReference reference, DebuggeeValueServices services,
            IValueFetchOptions creationOptions)
            : base(reference, new ReflectionType(reference.GetValue().GetType()), services, creationOptions)
        {
        }

        private Array Array => (Array) DebuggeeValueReference.Read(ValueReference);

        public override int Rank => Array.Rank;
        public override int[] Dimensions => Enumerable.Range(0, Rank).Select(Array.GetLength).ToArray();
        public override int[] BaseIndices => Enumerable.Range(0, Rank).Select(Array.GetLowerBound).ToArray();
        public override IMetadataTypeLite ElementType => new ReflectionType(Array.GetType().GetElementType());
        public override object GetElement(params int[] indices) => Array.GetValue(indices);
        public override void SetElement(object newElementValue, params int[] indices) => Array.SetValue(newElementValue, indices);
    }

    /// <summary>The role factory and the known types of this process.</summary>
    public class DebuggeeValueServices : IValueServicesFacade<object>, IValueRoleFactory<object>, IKnownTypes,
        IFrameKnownTypes, IKnownType
    {
        public IValueRoleFactory<object> RoleFactory => this;
        public IKnownTypes KnownTypes => this;

        public IObjectValueRole<object> CreateObjectRole(IValueReference<object> reference, IReifiedType reifiedType,
            IValueFetchOptions fetchOptions, bool isStatic) =>
            new DebuggeeObjectRole(reference, ((ReflectionType) reifiedType.MetadataType).Type, fetchOptions);

        /// <summary>
        /// The frame is ignored: every frame gets these same known types of this one process, while
        /// IKnownTypes describes them as seen from the frame's domain.
        /// </summary>
        public IFrameKnownTypes ForFrame(IStackFrame frame) => this;
        public IKnownType Array => this;
        public IReifiedType ReifiedType => new ReflectionType(typeof(Array));

        public IObjectValueRole<object> ObjectRole(object value) =>
            CreateObjectRole(new DebuggeeValueReference(() => value), new ReflectionType(value.GetType()), null, false);

        public DebuggeeArrayRole ArrayRole(Array array) => new DebuggeeArrayRole(new DebuggeeValueReference(() => array), this, null);
    }
}
