using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
    /// <summary>
    /// The IS_SIMPLE_PROJECT value of a project version: a hash of its id and version, so that a
    /// value copied from another project or version does not mark a project as simple.
    /// </summary>
    internal static class Hasher
    {
        public static string GetSimpleProjectHash(string projectId, double version)
        {
            string text = Guid.Parse(projectId).ToString("N").ToUpperInvariant() + "|" + version.ToString("F3", CultureInfo.InvariantCulture);
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        public static bool VerifySimpleProjectHash(string projectId, double version, string storedHash)
        {
            return !string.IsNullOrEmpty(storedHash) && Guid.TryParse(projectId, out _)
                && string.Equals(storedHash, GetSimpleProjectHash(projectId, version), StringComparison.Ordinal);
        }
    }
}
