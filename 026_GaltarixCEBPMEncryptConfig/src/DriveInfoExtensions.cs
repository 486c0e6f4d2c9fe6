using System;
using System.IO;

namespace Galtarix.CEBPM.EncryptConfig
{
    /// <summary>
    /// An extensions for DriveInfo class
    /// </summary>
    public static class DriveInfoExtensions
    {
        /// <summary>
        /// Check that the path indicated by DriveInfo instance is UNC path 
        /// </summary>
        /// <param name="info">a DriveInfo to check</param>
        /// <returns>true if UNC path indicated by DriveInfo instance</returns>
        public static bool IsUncDrive(this DriveInfo info)
        {
            // Names that do not parse as an absolute URI are treated as local.
            Uri uri;
            if (!Uri.TryCreate(info.Name, UriKind.Absolute, out uri))
            {
                return false;
            }

            return uri.IsUnc;
        }

        /// <summary>
        /// Check that the path is UNC path 
        /// </summary>
        /// <param name="path">a path to check</param>
        /// <returns>true if the given path is UNC path</returns>
        public static bool IsUncDrive(string path)
        {
            // Same test on a raw path, e.g. "\\server\share\app.config" parses as a UNC URI.
            Uri uri;
            if (!Uri.TryCreate(path, UriKind.Absolute, out uri))
            {
                return false;
            }

            return uri.IsUnc;
        }
    }
}
