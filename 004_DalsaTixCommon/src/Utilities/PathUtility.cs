using System;
using System.Globalization;
using System.IO;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// Brings a path to its canonical form before a file is opened, written or deleted: full,
    /// with "." and ".." steps resolved and one kind of separator, so that a path built from
    /// names given by a script or a document cannot point somewhere other than it reads.
    /// </summary>
    public static class PathUtility
    {
        /// <summary>
        /// Returns the canonical form of the path.
        /// </summary>
        /// <param name="path">The path of a file or folder.</param>
        /// <param name="mustExist">When true, a file or folder that does not exist is refused.</param>
        /// <param name="rootPath">When given, a path that does not lie inside this folder is refused.</param>
        /// <param name="extension">When given, a file with another extension is refused.</param>
        /// <param name="isFile">Whether the path names a file (else a folder, returned without a trailing separator).</param>
        public static string CanonicalizePath(string path, bool mustExist = false, string rootPath = "", string extension = "", bool isFile = true)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("The path is empty.", "path");
            }

            string canonicalPath = Path.GetFullPath(path);
            if (!isFile)
            {
                canonicalPath = canonicalPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            }

            if (!string.IsNullOrEmpty(rootPath))
            {
                string root = Path.GetFullPath(rootPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (!canonicalPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    throw new UnauthorizedAccessException(string.Format(CultureInfo.InvariantCulture, "The path '{0}' lies outside '{1}'.", canonicalPath, root));
                }
            }

            if (isFile && !string.IsNullOrEmpty(extension) && !string.Equals(Path.GetExtension(canonicalPath), extension, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The file '{0}' is not a {1} file.", canonicalPath, extension), "path");
            }

            if (mustExist && !(isFile ? File.Exists(canonicalPath) : Directory.Exists(canonicalPath)))
            {
                throw isFile ? (Exception)new FileNotFoundException("The file does not exist.", canonicalPath) : new DirectoryNotFoundException(canonicalPath);
            }

            return canonicalPath;
        }
    }
}
