using System;
using System.Linq;
using System.Reflection;
using DalsaTix.Common.Logging;
using Unity;
using Unity.Lifetime;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// The program's dependency container. A contract is resolved to what was registered for it,
    /// else to the one class of the loaded assemblies that implements it, which is then
    /// registered. With method logging on (the BPM_Unity trace source), the calls made through
    /// each contract registered after initialization are logged.
    /// </summary>
    public static class DependencyInjector
    {
        private static readonly object SyncRoot = new object();
        private static IUnityContainer container;

        public static void Initialize()
        {
            Initialize(true);
        }

        /// <param name="logMethodCalls">Whether the calls through resolved contracts may be
        /// logged (when the BPM_Unity trace source is on).</param>
        public static void Initialize(bool logMethodCalls)
        {
            lock (SyncRoot)
            {
                if (container != null)
                {
                    container.Dispose();
                }

                container = new UnityContainer();
                if (logMethodCalls && Logger.IsUnityLogConfigured)
                {
                    container.AddNewExtension<LogMethodRegistration>();
                }
            }
        }

        public static void Uninitialize()
        {
            lock (SyncRoot)
            {
                if (container != null)
                {
                    container.Dispose();
                    container = null;
                }
            }
        }

        public static object ResolveType(Type type)
        {
            return ResolveType(type, false, null);
        }

        /// <summary>
        /// Resolves type, registering implementationType for it first when nothing is registered
        /// yet (one shared instance when singleton is set).
        /// </summary>
        public static object ResolveType(Type type, bool singleton, Type implementationType)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            IUnityContainer current;
            lock (SyncRoot)
            {
                if (container == null)
                {
                    Initialize(false);
                }

                current = container;
                if ((type.IsInterface || type.IsAbstract) && !current.IsRegistered(type))
                {
                    Type implementation = implementationType ?? FindImplementation(type);
                    if (singleton)
                    {
                        current.RegisterType(type, implementation, new ContainerControlledLifetimeManager());
                    }
                    else
                    {
                        current.RegisterType(type, implementation);
                    }
                }
            }

            return current.Resolve(type);
        }

        private static Type FindImplementation(Type contract)
        {
            Type[] implementations = AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic)
                .SelectMany(LoadableTypes)
                .Where(type => Implements(type, contract))
                .ToArray();

            if (implementations.Length != 1)
            {
                throw new InvalidOperationException(string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "{0} has {1} implementations in the loaded assemblies and none is registered for it{2}",
                    contract.FullName,
                    implementations.Length,
                    implementations.Length == 0 ? "." : ": " + string.Join(", ", implementations.Select(type => type.FullName))));
            }

            return implementations[0];
        }

        private static bool Implements(Type type, Type contract)
        {
            try
            {
                return type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && contract.IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                // A type whose fields need an assembly that is not there (WPF under Mono) implements
                // none of the contracts.
                return false;
            }
        }

        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(type => type != null).ToArray();
            }
        }
    }
}
