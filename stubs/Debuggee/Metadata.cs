// Stands in for a runtime's debugger backend (see README): the debuggee's metadata, read here by reflection
// over this very process.
using System;
using System.Linq;
using System.Reflection;
using Mono.Debugging.MetadataLite.API;
using Mono.Debugging.TypeSystem;

namespace Debuggee
{
    public class ReflectionType : IMetadataTypeLite, IReifiedType
    {
        public ReflectionType(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        public string ShortName => Type.Name;

        public IMetadataTypeLite MetadataType => this;

        public IMetadataMethodLite[] GetMethods() =>
            Type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static |
                            BindingFlags.Public | BindingFlags.NonPublic)
                .Select(method => (IMetadataMethodLite) new ReflectionMethod(method)).ToArray();

        public override bool Equals(object obj) => obj is ReflectionType other && other.Type == Type;

        public override int GetHashCode() => Type.GetHashCode();

        public override string ToString() => Type.ToString();
    }

    public class ReflectionMethod : IMetadataMethodLite
    {
        public ReflectionMethod(MethodInfo method)
        {
            Method = method;
        }

        public MethodInfo Method { get; }

        public string Name => Method.Name;

        public bool IsStatic => Method.IsStatic;

        public IMetadataTypeLite DeclaringType => new ReflectionType(Method.DeclaringType);

        public IMetadataMethodLite MakeGenericMethod(IMetadataTypeLite[] genericArguments) =>
            new ReflectionMethod(Method.MakeGenericMethod(
                genericArguments.Select(argument => ((ReflectionType) argument).Type).ToArray()));
    }

    /// <summary>A field or a property.</summary>
    public class ReflectionMember : IMetadataFieldLite, IMetadataPropertyLite
    {
        public ReflectionMember(MemberInfo member)
        {
            Member = member;
        }

        public MemberInfo Member { get; }

        public string Name => Member.Name;
    }
}
