using System.Linq;
using System.Reflection;
using Autofac;

namespace Mono.Debugging.Autofac
{
    public static class ContainerBuilderEx
    {
        /// <summary>
        /// Registers every class of <paramref name="assemblies"/> marked <see cref="DebuggerSessionComponentAttribute"/>
        /// as itself and its interfaces, one instance per session (lifetime scope), with its
        /// <see cref="InjectedAttribute"/> properties injected.
        /// </summary>
        public static void RegisterDebuggerSessionComponents(this ContainerBuilder builder, params Assembly[] assemblies)
        {
            // GetTypes throws ReflectionTypeLoadException if any type fails to load, which stops
            // all registration. A subclass of a marked class is registered only if marked itself.
            foreach (var type in assemblies.SelectMany(assembly => assembly.GetTypes())
                         .Where(type => type.IsDefined(typeof(DebuggerSessionComponentAttribute), false)))
            {
                // Open generic definitions need RegisterGeneric so closed types are built on
                // request. Within a scope, all services of one type share one instance.
                if (type.IsGenericTypeDefinition)
                    builder.RegisterGeneric(type).AsSelf().AsImplementedInterfaces().InstancePerLifetimeScope()
                        .PropertiesAutowired(IsInjected);
                else
                    builder.RegisterType(type).AsSelf().AsImplementedInterfaces().InstancePerLifetimeScope()
                        .PropertiesAutowired(IsInjected);
            }
        }

        /// <summary>
        /// Only properties marked Injected are set after construction; others keep their
        /// constructor values.
        /// </summary>
        private static bool IsInjected(PropertyInfo property, object instance) =>
            property.IsDefined(typeof(InjectedAttribute), true);
    }
}
