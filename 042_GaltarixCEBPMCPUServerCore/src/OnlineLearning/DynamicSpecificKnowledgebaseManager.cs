using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Core.Model;
using Galtarix.CEBPM.CPUServer.Core.Projects;
using Galtarix.CEBPM.CPUServer.Core.ScriptSecurity;
using Galtarix.CEBPM.DataLayer.Api;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.CPUServer.Core.OnlineLearning
{
    /// <summary>
    /// Keeps the dynamic specific knowledge bases of online learning. A project's online learning
    /// folder carries its knowledge base as a zipped binary extension and a text extension with its
    /// version; each (folder, version, tenant) is unpacked once into a local folder, separately for
    /// readers and for the one writer. An update packs the written folder back as the next version.
    /// </summary>
    public class DynamicSpecificKnowledgebaseManager : IDynamicSpecificKnowledgebaseManager
    {
        internal const string KnowledgebaseExtensionName = "DynamicSpecificKnowledgebase";
        internal const string KnowledgebaseVersionExtensionName = "DynamicSpecificKnowledgebaseVersion";

        private static readonly Logger Logger = Logger.GetAssemblyLogger<DynamicSpecificKnowledgebaseManager>();

        private readonly DynamicSpecificKnowledgebaseCache _readCache = new DynamicSpecificKnowledgebaseCache(false);
        private readonly DynamicSpecificKnowledgebaseCache _writeCache = new DynamicSpecificKnowledgebaseCache(true);

        /// <summary>
        /// Null when the project has no online learning folder.
        /// </summary>
        public DynamicSpecificKnowledgebaseData GetLatestDskbExtensionForRead(IRepository repository, string ollFolderId, TenantInformation tenant)
        {
            return GetLatest(_readCache, repository, ollFolderId, tenant);
        }

        public DynamicSpecificKnowledgebaseData GetLatestDskbExtensionForUpdate(IRepository repository, string ollFolderId, TenantInformation tenant)
        {
            return GetLatest(_writeCache, repository, ollFolderId, tenant);
        }

        /// <summary>
        /// Stores the knowledge base folder of oldInfo as the next version of the folder's extension.
        /// Fails when someone stored another version since oldInfo was read.
        /// </summary>
        public void UpdateDskbFromFolder(IRepository repository, string ollFolderId, DynamicSpecificKnowledgebaseData oldInfo)
        {
            if (repository == null) throw new ArgumentNullException("repository");
            if (oldInfo == null) throw new ArgumentNullException("oldInfo");

            IFolder folder = repository.GetFolderById(ollFolderId, FolderLockType.Exclusive, CPUServerOptions.ThisInstanceOfTs);
            try
            {
                double storedVersion = GetVersion(folder);
                if (Math.Abs(storedVersion - oldInfo.Identity.Version) >= 0.001)
                {
                    throw new CPUServerException(string.Format(CultureInfo.InvariantCulture,
                        "Knowledge base of online learning folder {0} was changed to version {1} while version {2} was being updated",
                        ollFolderId, storedVersion, oldInfo.Identity.Version));
                }

                using (var packed = new MemoryStream())
                {
                    using (var archive = new ZipArchive(packed, ZipArchiveMode.Create, true))
                    {
                        foreach (string file in Directory.GetFiles(oldInfo.FolderPath, "*", SearchOption.AllDirectories))
                        {
                            archive.CreateEntryFromFile(file, file.Substring(oldInfo.FolderPath.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
                        }
                    }

                    packed.Position = 0;
                    folder.SetBinaryExtension(KnowledgebaseExtensionName, packed);
                }

                folder.SetTextExtension(KnowledgebaseVersionExtensionName, (storedVersion + 1).ToString(CultureInfo.InvariantCulture));
                folder.Commit();
                Logger.LogInfo("Knowledge base of online learning folder {0} stored as version {1}", ollFolderId, storedVersion + 1);
            }
            finally
            {
                repository.UnlockFolder(folder);
            }
        }

        /// <summary>
        /// A new empty folder under the server's temporary folder of the tenant.
        /// </summary>
        public string GetEmptyTempFolder(string tenantCode)
        {
            string tenantTemp = Path.Combine(Singleton<TenantFileSystem>.Instance.TempFolder, tenantCode ?? string.Empty);
            string folder;
            do
            {
                folder = Path.Combine(tenantTemp, Utilities.GetNextUltraShortDirectoryName());
            } while (Directory.Exists(folder));

            Directory.CreateDirectory(folder);
            return folder;
        }

        public void TryToClearCache()
        {
            _readCache.TryToClearCache();
            _writeCache.TryToClearCache();
        }

        public void Cleanup()
        {
            _readCache.ClearCache();
            _writeCache.ClearCache();
        }

        /// <summary>
        /// Unpacks the knowledge base extension of the identified folder into a new local folder; a
        /// folder without the extension gives an empty knowledge base.
        /// </summary>
        internal static DynamicSpecificKnowledgebaseData CreateAndPrepareDskbFolder(IRepository repository, TransformationObjectIdentity identity, bool forWriting)
        {
            using (Logger.StartNewActivity("Prepare knowledge base of online learning folder {0} version {1} for {2}", identity.Id, identity.Version, forWriting ? "writing" : "reading"))
            {
                var manager = new DynamicSpecificKnowledgebaseManager();
                string folderPath = manager.GetEmptyTempFolder(identity.Tenant.TenantCode);

                IFolder folder = repository.GetFolderById(identity.Id);
                if (folder.ExtensionNames.Contains(KnowledgebaseExtensionName))
                {
                    using (Stream packed = folder.GetBinaryExtension(KnowledgebaseExtensionName))
                    using (var archive = new ZipArchive(packed, ZipArchiveMode.Read))
                    {
                        archive.ExtractToDirectory(folderPath);
                    }
                }

                return new DynamicSpecificKnowledgebaseData(folderPath, identity);
            }
        }

        private static DynamicSpecificKnowledgebaseData GetLatest(DynamicSpecificKnowledgebaseCache cache, IRepository repository, string ollFolderId, TenantInformation tenant)
        {
            if (string.IsNullOrEmpty(ollFolderId) || repository == null)
            {
                return null;
            }

            double version = GetVersion(repository.GetFolderById(ollFolderId));
            return cache.GetFolderData(new TransformationObjectIdentity(ollFolderId, version, tenant), repository);
        }

        private static double GetVersion(IFolder folder)
        {
            double version;
            return folder.ExtensionNames.Contains(KnowledgebaseVersionExtensionName) &&
                   double.TryParse(folder.GetTextExtension(KnowledgebaseVersionExtensionName), NumberStyles.Float, CultureInfo.InvariantCulture, out version)
                ? version
                : 0;
        }
    }
}
