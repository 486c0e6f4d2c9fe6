/*
 * Maps the server's working folders under one base directory that Initialize sets and Uninitialize
 * clears. Every folder getter builds its path from that base, creates the folder if it is missing
 * and returns the path. While no base is set, the getters throw InvalidOperationException. Tenant
 * folders sit under Tenants, one per tenant code.
 */
using System;
using System.IO;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Core.Model;

namespace Galtarix.CEBPM.CPUServer.Core.ScriptSecurity
{
    /// <summary>
    /// The working folders of the server under its base data directory: temporary files, the
    /// processing service's images, and per tenant the cached projects, the exported documents
    /// (XData) and the copies of documents that failed.
    /// </summary>
    public class TenantFileSystem : Singleton<TenantFileSystem>
    {
        private string _baseDirectory;

        public string TempFolder
        {
            get { return Folder(Path.Combine(BaseDirectory, "Temp")); }
        }

        public string TempCSPPFolder
        {
            get { return Folder(Path.Combine(BaseDirectory, "CSPP")); }
        }

        private string BaseDirectory
        {
            get
            {
                if (_baseDirectory == null)
                    throw new InvalidOperationException("The tenant file system is not initialized.");
                return _baseDirectory;
            }
        }

        public void Initialize(string baseDirectory)
        {
            // A relative path resolves against the current directory at this call, so the base
            // stays fixed if that directory changes later.
            _baseDirectory = Path.GetFullPath(baseDirectory);
            Directory.CreateDirectory(_baseDirectory);
        }

        /// <summary>Removes the temporary folders; the tenants' folders stay.</summary>
        public void Uninitialize()
        {
            if (_baseDirectory == null)
                return;

            foreach (var folder in new[] { "Temp", "CSPP" })
            {
                var path = Path.Combine(_baseDirectory, folder);
                if (Directory.Exists(path))
                    Utilities.CleanDirectory(new DirectoryInfo(path));
            }

            // From here on every getter throws until Initialize runs again.
            _baseDirectory = null;
        }

        public string GetProjectsFolder(TenantInformation tenant)
        {
            return Folder(Path.Combine(TenantFolder(tenant.TenantCode), "Projects"));
        }

        public string GetXDataFolder(string tenantCode)
        {
            return Folder(Path.Combine(TenantFolder(tenantCode), "XData"));
        }

        public string GetFailedDocumentsFolder(string tenantCode)
        {
            return Folder(Path.Combine(TenantFolder(tenantCode), "FailedDocuments"));
        }

        private string TenantFolder(string tenantCode)
        {
            // A null or empty code shares the folder _single, e.g. base\Tenants\_single\XData.
            return Path.Combine(BaseDirectory, "Tenants", string.IsNullOrEmpty(tenantCode) ? "_single" : tenantCode);
        }

        private static string Folder(string path)
        {
            // Does nothing if the folder exists, so calling a getter again succeeds.
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
