using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Galtarix.Transformation.Product
{
    /// <summary>
    /// Finds the OEM product assembly beside the entry assembly and checks that assemblies carry the
    /// product's public key token. An unsigned assembly never passes.
    /// </summary>
    public static class AssemblyResolver
    {
        private const string ProductPublicKeyToken = "d86c87abe4a71948";

        // Hosts without a signed entry assembly declare the entry token in the application domain.
        private const string EntryPublicKeyTokenKey = "Galtarix.EntryPublicKeyToken";

        private const string OemProductAssemblyPattern = "Galtarix.Transformation.Licensing.*.dll";

        /// <summary>
        /// True when the process was started by a product assembly: the entry assembly carries the
        /// product token or, without an entry assembly, the domain declares that token.
        /// </summary>
        public static bool AllowExecution()
        {
            var entryAssembly = Assembly.GetEntryAssembly();
            if (entryAssembly != null)
            {
                return ValidatePublicKeyToken(entryAssembly);
            }

            return string.Equals(AppDomain.CurrentDomain.GetData(EntryPublicKeyTokenKey) as string, ProductPublicKeyToken, StringComparison.OrdinalIgnoreCase);
        }

        public static bool ValidatePublicKeyToken(Assembly assembly)
        {
            return assembly != null && ValidatePublicKeyToken(assembly.GetName());
        }

        /// <summary>
        /// The folder of the given assembly; the application base folder when there is none (hosted code).
        /// </summary>
        public static string GetAssemblyDirectory(Assembly assembly)
        {
            if (assembly == null || string.IsNullOrEmpty(assembly.Location))
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }

            return Path.GetDirectoryName(assembly.Location);
        }

        /// <summary>
        /// The first licensing plug-in assembly of the folder that carries the product token, or null.
        /// </summary>
        public static Assembly GetOemProductAssembly(string directory)
        {
            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return null;
            }

            return Directory.GetFiles(directory, OemProductAssemblyPattern)
                .OrderBy(file => file, StringComparer.OrdinalIgnoreCase)
                .Select(file => AssemblyName.GetAssemblyName(file))
                .Where(name => ValidatePublicKeyToken(name))
                .Select(Assembly.Load)
                .FirstOrDefault();
        }

        private static bool ValidatePublicKeyToken(AssemblyName name)
        {
            var publicKeyToken = name.GetPublicKeyToken();
            return publicKeyToken != null && publicKeyToken.Length > 0
                && string.Equals(BitConverter.ToString(publicKeyToken).Replace("-", string.Empty), ProductPublicKeyToken, StringComparison.OrdinalIgnoreCase);
        }
    }
}
