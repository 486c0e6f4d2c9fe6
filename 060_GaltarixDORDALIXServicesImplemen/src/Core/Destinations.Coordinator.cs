/*
 * Finds the installed destination factories once per process and caches them in a static
 * dictionary guarded by a lock. The first read of AvailableDestinations loads every DLL in the
 * installation's Destinations folder. It then scans all assemblies in the app domain for concrete
 * classes that implement IDestinationFactory and have a public parameterless constructor, creates
 * one of each, and keys it by UniqueName, ignoring case. Later reads return the same dictionary,
 * so factories added afterwards are not seen while the process runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.Utils.IO;

namespace Galtarix.DORDALIX.Destinations.Coordinator
{
    /// <summary>
    /// The kinds of destination installed: the destination factories of the assemblies in the
    /// Destinations folder of the installation and of the assemblies loaded, by unique name.
    /// </summary>
    public class DestinationCoordinator
    {
        /// <summary>
        /// Null until the first read. The field is static, so every DestinationCoordinator instance
        /// shares it.
        /// </summary>
        private static Dictionary<string, IDestinationFactory> _factories;
        private static readonly object Sync = new object();

        public Dictionary<string, IDestinationFactory> AvailableDestinations
        {
            get
            {
                lock (Sync)
                {
                    // The lock makes concurrent first reads load only once. Callers get the cached
                    // dictionary itself, so a change made by one caller is seen by all.
                    return _factories ?? (_factories = LoadFactories());
                }
            }
        }

        private static Dictionary<string, IDestinationFactory> LoadFactories()
        {
            var folder = Path.Combine(DordalixPathUtil.GetInstallationDirectory(), "Destinations");
            if (Directory.Exists(folder))
            {
                foreach (var file in Directory.GetFiles(folder, "*.dll"))
                {
                    // An assembly is loaded here only so that the scan below sees it. If a load
                    // throws, the cache stays null and the next read tries again.
                    Assembly.LoadFrom(file);
                }
            }

            var factories = new Dictionary<string, IDestinationFactory>(StringComparer.OrdinalIgnoreCase);
            foreach (var type in AppDomain.CurrentDomain.GetAssemblies().SelectMany(LoadableTypes).Where(IsDestinationFactory))
            {
                var factory = (IDestinationFactory)Activator.CreateInstance(type);
                // Two factories with the same UniqueName, ignoring case, cause no error: the one
                // found later replaces the earlier one.
                factories[factory.UniqueName] = factory;
            }

            return factories;
        }

        /// <summary>
        /// A type that can't load (its base or an interface needs an assembly not here) is no
        /// factory.
        /// </summary>
        private static bool IsDestinationFactory(Type type)
        {
            try
            {
                // GetConstructor with Type.EmptyTypes finds only public instance constructors, so
                // a factory with a non-public parameterless constructor is skipped.
                return typeof(IDestinationFactory).IsAssignableFrom(type) && type.IsClass && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException exception)
            {
                // Types that failed to load appear as null in exception.Types. Dropping them keeps
                // the types of a partly loadable assembly that did load.
                return exception.Types.Where(t => t != null);
            }
        }
    }
}
