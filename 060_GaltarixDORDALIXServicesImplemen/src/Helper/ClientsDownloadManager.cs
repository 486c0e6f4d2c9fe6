/*
 * Works out the folder on disk that holds a device client package, looked up by client name.
 * GetLatestClientPath first looks for a pinned version in the updated-clients file. It then
 * chooses a root: the shared folder when hosted in IIS and not in TaldeRo mode, otherwise the
 * local installation clients-resources directory. In the shared case with no pinned version, it
 * scans the version-named subfolders and takes the highest one that does not exceed the installed
 * product version. The ricoh client gets an extra client subfolder in both layouts, and
 * GetMFPClientsPath picks its root with the same environment test.
 */
using System;
using System.Linq;
using System.IO;
using System.Web;
using System.ServiceModel.Web;
using Galtarix.Common.Logging;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.Common.Utils;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.IO;

namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
    public class ClientsDownloadManager
    {
        #region Private Members

        /// <summary>
        /// Format arguments are the client name and a version segment that already carries its
        /// leading backslash or is empty, so "{0}{1}\\client" gives ricoh\5.2\client or
        /// ricoh\client.
        /// </summary>
        private const string RICOH_CLIENT_FOLDER_FROM_APP_DIR = "MFPClients\\{0}{1}\\client";
        private const string CLIENT_FOLDER_FROM_APP_DIR = "MFPClients\\{0}{1}";

        /// <summary>
        /// These formats are resolved against the installation clients-resources directory, which
        /// is why they lack the MFPClients prefix used for the shared folder.
        /// </summary>
        private const string KTA_RICOH_CLIENT_FOLDER_FROM_APP_DIR = "{0}{1}\\client";
        private const string KTA_CLIENT_FOLDER_FROM_APP_DIR = "{0}{1}";

        private const string MfpClientsLocation = "MFPClients";

        /// <summary>
        /// Lines in this file are read as "name,version"; it is looked up in the installation
        /// clients-resources directory.
        /// </summary>
        internal const string UPDATED_CLIENTS_FILE = "UpdatedClients.txt";

        internal const string RICOH = "ricoh";

        #endregion Private Members


        #region Internal / Public  Methods

        #region GetLatestClientPath

        /// <summary>
        /// Returns an absolute client folder path: pinned version from the file if present, else
        /// (shared root only) the best folder found on disk, else the bare client folder.
        /// </summary>
        internal static string GetLatestClientPath(string clientName)
        {
            // Read updated clients from file
            string updateFilePath = Path.Combine(DordalixPathUtil.GetInstallationClientsResourcesDirectory(), 
                UPDATED_CLIENTS_FILE);
            // Stays empty when the file is missing or no line matches, which selects the fallback
            // paths below.
            string updatedVersion = string.Empty;

            if (File.Exists(updateFilePath))
            {
                using (StreamReader sr = new StreamReader(updateFilePath))
                {
                    string line = string.Empty;

                    while ((line = sr.ReadLine()) != null)
                    {
                        // Blank lines and lines starting with # are treated as comments and
                        // skipped.
                        if (!string.IsNullOrEmpty(line) && !line.StartsWith("#"))
                        {
                            // Rewrites the spaced name to the unspaced form so a line such as "MFP
                            // Emulator, 3.0" matches a client named MFPEmulator.
                            if (line.StartsWith("MFP Emulator", StringComparison.OrdinalIgnoreCase))
                            {
                                line = line.Replace("MFP Emulator", "MFPEmulator");
                            }

                            // Only the first two comma fields are used; extra fields are ignored
                            // and lines with a single field are skipped.
                            string[] client = line.Split(',');
                            if (client != null && client.Length >= 2)
                            {
                                // Names are trimmed and compared case-insensitively, and the break
                                // means the first matching line wins over later ones.
                                if (string.Equals(client[0].Trim(), clientName, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    updatedVersion = client[1].Trim();
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (!string.IsNullOrEmpty(updatedVersion))
            {
                // The leading backslash lets the value be appended straight after the client name
                // in the format strings; an empty value adds no separator.
                updatedVersion = "\\" + updatedVersion;
            }

            //it means the server is running in TransformationServer - IIS  
            if (DordalixEnvironment.IsRunningInIIS && !DordalixEnvironment.IsTaldeRo)
            {
                if (string.IsNullOrEmpty(updatedVersion))
                {
                    // If no suitable subfolder exists the helper returns empty, so only the
                    // separator is appended.
                    updatedVersion = "\\" + GetLatestDownloadableDordalixClientVersion(clientName);
                }

                // Relative to the shared folder, e.g. client "scan" with segment "\5.2" gives
                // MFPClients\scan\5.2.
                string folderPath = string.Format(CLIENT_FOLDER_FROM_APP_DIR, clientName, updatedVersion);
                // Special Case for Ricoh, since the coordinator has its own folder structure
                if (RICOH.Equals(clientName, StringComparison.OrdinalIgnoreCase))
                {
                    folderPath = string.Format(RICOH_CLIENT_FOLDER_FROM_APP_DIR, clientName, updatedVersion);
                }

                return Path.Combine(DordalixPathUtil.GetDordalixSharedFolder(), folderPath);
            }
               
            // Outside the shared-folder case no directory scan happens, so with no pinned version
            // the result is the client's own folder.
            string localFolderPath = string.Format(KTA_CLIENT_FOLDER_FROM_APP_DIR, clientName, updatedVersion);
            if (RICOH.Equals(clientName, StringComparison.OrdinalIgnoreCase))
            {
                localFolderPath = string.Format(KTA_RICOH_CLIENT_FOLDER_FROM_APP_DIR, clientName, updatedVersion);
            }

            return Path.Combine(DordalixPathUtil.GetInstallationClientsResourcesDirectory(), localFolderPath);
        }

        /// <summary>
        /// Gets the latest client version available on the disk
        /// </summary>
        /// <param name="clientName">Name of the client</param>
        /// <returns>The latest client version, empty if no client found</returns>
        private static string GetLatestDownloadableDordalixClientVersion(string clientName)
        {
            // An empty version segment yields the client's root folder, whose subfolders are the
            // candidate versions.
            string rootPath = Path.Combine(DordalixPathUtil.GetDordalixSharedFolder(), string.Format(CLIENT_FOLDER_FROM_APP_DIR, clientName, string.Empty));
            DirectoryInfo di = new DirectoryInfo(rootPath);
            if (di != null && di.Exists)
            {
                DirectoryInfo[] versions = di.GetDirectories();
                if (versions != null && versions.Length > 0)
                {
                    // The installed version is cut to four parts because Version.TryParse accepts
                    // at most four; if it still fails to parse, the method returns empty.
                    Version currentVersion = ParseClientVersion(TruncateClientVersion(DordalixUpdateService.GetARPVersion()));
                    if (currentVersion != null)
                    {
                        DirectoryInfo latestSubFolderOfRoot = versions.Where(x =>
                        {
                            Version fileVersion = ParseClientVersion(x.Name);
                            return fileVersion != null && currentVersion.CompareTo(fileVersion) >= 0;
                        }).OrderByDescending(x => ParseClientVersion(x.Name)).FirstOrDefault();

                        if (latestSubFolderOfRoot != null)
                        {
                            return latestSubFolderOfRoot.Name;
                        }
                    }
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Turns a parse failure into null so callers filter instead of catching exceptions.
        /// </summary>
        private static Version ParseClientVersion(string clientVersion)
        {
            Version version;
            if (!Version.TryParse(clientVersion, out version))
            {
                return null;
            }

            return version;
        }

        /// <summary>
        /// Truncate MFP client version to at most four parts: V.v.m.b, remaining parts will be removed
        /// </summary>
        private static string TruncateClientVersion(string clientVersion)
        {
            if (!string.IsNullOrEmpty(clientVersion))
            {
                int count = clientVersion.Count(x => x == '.');
                while (count > 3)
                {
                    int index = clientVersion.LastIndexOf('.');
                    clientVersion = clientVersion.Substring(0, index);
                    count = clientVersion.Count(x => x == '.');
                }
                
                return clientVersion;
            }

            return string.Empty;
        }

        #endregion

        #region GetMFPClientsPath
        /// <summary>
        /// Gets the MFPClients resources downloads endpoint
        /// </summary>
        internal static string GetMFPClientsPath()
        {
            // Uses the same environment test as GetLatestClientPath so both methods resolve under
            // the same root.
            if (DordalixEnvironment.IsRunningInIIS && !DordalixEnvironment.IsTaldeRo)
            {
                return Path.Combine(DordalixPathUtil.GetDordalixSharedFolder(), MfpClientsLocation);
            }

            return DordalixPathUtil.GetInstallationClientsResourcesDirectory();
        }
        #endregion

        #endregion
    }
}
