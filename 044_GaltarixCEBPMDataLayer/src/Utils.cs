namespace Galtarix.CEBPM.DataLayer
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Implementation;

    /// <summary>
    /// Helpers shared by the repository implementation.
    /// </summary>
    internal static class Utils
    {
        /// <summary>
        /// Gets how many levels of subfolders the folder type of the given folder allows below it.
        /// </summary>
        public static int CountAllowedSubfoldersDepth(IFolder folder)
        {
            var rootFolder = folder as RootFolder ?? folder.RootFolder as RootFolder;
            if (rootFolder == null || folder.FolderType == null)
            {
                return 0;
            }

            int depth = 0;
            for (var type = rootFolder.GetSubfolderXmlType(folder.FolderType.Name); type != null; type = type.SubfolderType)
            {
                depth++;
            }

            return depth;
        }

        /// <summary>
        /// Gets the depth of the deepest branch of the trees given, counted from <paramref name="depth"/>.
        /// </summary>
        public static int CountTreeDepth<T>(IEnumerable<T> items, Func<T, IEnumerable<T>> children, int depth)
        {
            return items.Any() ? items.Max(item => CountTreeDepth(children(item), children, depth + 1)) : depth;
        }

        /// <summary>
        /// Writes the public properties of an object with their values, for logging.
        /// </summary>
        public static string ToString(object obj)
        {
            if (obj == null)
            {
                return "null";
            }

            return obj.GetType().Name + " {" + string.Join(", ", obj.GetType()
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.GetIndexParameters().Length == 0)
                .Select(p => string.Format(CultureInfo.InvariantCulture, "{0}: {1}", p.Name, p.GetValue(obj, null)))) + "}";
        }
    }
}
