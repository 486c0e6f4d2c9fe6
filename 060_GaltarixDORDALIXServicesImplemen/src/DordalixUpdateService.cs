/*
 * Answers update requests from child sites and, when run locally, pulls and installs updates from
 * the parent site. The version comes from the Windows Installer patch registered against a fixed
 * product code, or from the service executable's file version when no patch is found. On the
 * server, GetUpdates compares the caller's version with its own and maps the difference to .msp
 * file names, which must exist in the Updates folder under the current directory. GetFile then
 * streams one of those files. On the client, DoWork sends its version to the parent, downloads
 * each named file into TEMP, and runs DordalixPatcher.exe once with all downloaded paths.
 */
namespace Galtarix.DORDALIX.Services.Implementation
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Net.Security;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;

    using Galtarix.Common.Logging;
    using Galtarix.Common.Utils;
    using Galtarix.Common.Utils.CertificateValidator;
    using Galtarix.Common.Utils.Wcf;
    using Galtarix.DORDALIX.DataModel.WCF;
    using Galtarix.DORDALIX.DataModel.WCF.Synchronization;
    using Galtarix.DORDALIX.DataModel.WCF.Update;
    using Galtarix.DORDALIX.Services.Contracts;
    using Galtarix.DORDALIX.Services.Implementation.Resources;
    using Galtarix.DORDALIX.Utils;

    using Microsoft.Win32;

    /// <summary>
    /// Our actual DordalixUpdateService
    /// </summary>
    public class DordalixUpdateService : IDordalixUpdateService
    {
        #region MSI Library constants

        /// <summary>
        /// Return code from MsiEnumPatchesW once the index passes the last patch; it ends the
        /// enumeration loop in GetVersion.
        /// </summary>
        private const uint ERROR_NO_MORE_ITEMS = 259;
        /// <summary>
        /// Set on FileListResponse.ErrorCode by GetPatchList when a required file is missing, and
        /// checked by DoWork to skip installing.
        /// </summary>
        public const int PATCHES_NOT_FOUND = 404;

        #endregion
        enum MSIINSTALLCONTEXT
        {
            /// <summary>
            /// Only MSIINSTALLCONTEXT_MACHINE is passed by this class, so patch info is read from
            /// the per-machine installation.
            /// </summary>
            MSIINSTALLCONTEXT_USERMANAGED = 1, // User-managed install context
            MSIINSTALLCONTEXT_USERUNMANAGED = 2, // User-unmanaged install context
            MSIINSTALLCONTEXT_MACHINE = 4, // Per-machine install context
        }

        /// <summary>
        /// Enumerates patches applied to a product by zero-based index; the patch code is written
        /// into szPatchBuff.
        /// </summary>
        [DllImport("msi.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern uint MsiEnumPatchesW(string szProductCode, uint dwIndex, StringBuilder szPatchBuff, StringBuilder szTransformsBuff, ref uint buff);

        /// <summary>
        /// Reads one named property of an applied patch into the value buffer; buff carries the
        /// buffer size in.
        /// </summary>
        [DllImport("msi.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode, ExactSpelling = true)]
        private static extern uint MsiGetPatchInfoExW(string szPatchCode, string szProductCode, string szUserId, MSIINSTALLCONTEXT dwContext, string property, StringBuilder value, ref uint buff);

        private string _galtarixVersionPattern = @"(?<maj>\d+)\.(?<min>\d+)\.(?<SP>\d+)(\.(?<FP>\d+))?([^\.]|$)";
        /// <summary>
        /// Resolved against Environment.CurrentDirectory, so the folder depends on the process
        /// working directory.
        /// </summary>
        private const string UpdatesFolder = "Updates";

        private static readonly IGaltarixLogger _logger = GaltarixLogger.GetLoggerFor(typeof(DordalixUpdateService));

        #region IDordalixUpdateService Members

        /// <summary>
        /// Get the list of updates
        /// </summary>
        /// <param name="value">The client's version</param>
        /// <returns></returns>
        public FileListResponse GetUpdates(string value)
        {
            // Server side: the response is also passed into GetPatchList, which may set ErrorCode
            // and ErrorMessage on it.
            FileListResponse response = new FileListResponse();

            try
            {
                string serverVersion = this.GetVersion();
                response.FileList = this.GetPatchList(value, serverVersion, response);
            }
            catch (Exception ex)
            {
                // Any failure while reading the version or building the list is returned to the
                // caller as text rather than thrown across the service boundary.
                response.ErrorMessage = ex.Message;
            }

            return response;
        }

        /// <summary>
        /// Result is relative to the current directory at call time, not to the executable's
        /// location.
        /// </summary>
        private string GetUpdatesFolder()
        {
            return System.IO.Path.Combine(Environment.CurrentDirectory, UpdatesFolder);
        }

        /// <summary>
        /// Get the a specified source file
        /// </summary>
        /// <param name="path">The path of the file to get (on the server)</param>
        /// <returns>A stream to the file</returns>
        public DORDALIXPatchFile GetFile(FileIdentifierWrapper path)
        {
            DORDALIXPatchFile patchFile = new DORDALIXPatchFile();
            var temp = new DORDALIXUpdateFileInfo
                           {
                               FileName = path.FileIndentifier
                           };
            patchFile.FileName = temp;
            // The stream is opened here and returned open; on the client,
            // DownloadandInstallPatches disposes the received stream through its using block.
            // GetPathInFolder rejects identifiers that resolve outside the Updates folder.
            patchFile.Stream = new FileStream(GetPathInFolder(GetUpdatesFolder(), path.FileIndentifier), FileMode.Open, FileAccess.Read);

            return patchFile;
        }

        private static string GetPathInFolder(string folder, string fileName)
        {
            // A trailing separator is forced onto the base so the prefix test below cannot match a
            // sibling folder. For example, base "C:\Updates\" does not prefix
            // "C:\UpdatesOld\a.msp".
            string baseFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments, so "..\x.msp" resolves to the parent folder and
            // fails the check below.
            string fullPath = Path.GetFullPath(Path.Combine(baseFolder, fileName));
            // The comparison ignores case, which matches how Windows file names compare.
            if (!fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase))
            {
                throw new UnauthorizedAccessException(string.Format("The file '{0}' is not located in the folder '{1}'.", fileName, folder));
            }

            return fullPath;
        }

        #endregion


        /// <summary>
        /// Check for updates
        /// </summary>
        public void DoWork()
        {
            // Client side: the parent site's address decides which server is asked for updates.
            Uri parentURL = DordalixEnvironment.ParentUri;

            using (WcfClient<IDordalixUpdateService> client = new WcfClient<IDordalixUpdateService>("DordalixUpdateServiceHTTP", parentURL))
            {
                // Accepts the server certificate only when the SSL stack reports no policy errors.
                RemoteCertificateValidationCallback customValidationCallback = (param0, param1, param2, param3) => param3 == SslPolicyErrors.None;

                using (CustomCertificateValidator customValidator = new CustomCertificateValidator(null, customValidationCallback))
                {
                    try
                    {
                        IDordalixUpdateService service = client.OpenChannel();

                        FileListResponse response = service.GetUpdates(this.GetVersion());
                        // Set only after the remote call returns. Any exception in the try block
                        // clears the flag in the catch below.
                        DordalixEnvironment.IsParentSiteReachable = true;
                        List<string> patches = response.FileList;

                        // A missing-file error or a null list is only logged; nothing is
                        // downloaded. Other non-zero error codes fall through both branches and
                        // are ignored.
                        if (response.ErrorCode == PATCHES_NOT_FOUND || patches == null)
                        {
                            _logger.Debug(response.ErrorMessage);
                        }
                        else if (response.ErrorCode == 0)
                        {
                            if (patches.Count == 0)
                            {
                                _logger.Debug("Server and client are in sync.");
                            }
                            else
                            {
                                // Runs only when ErrorCode is 0 and the server named at least one
                                // patch.
                                this.DownloadandInstallPatches(patches, service);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.Debug("Error communicating with the server: " + ex.Message);
                        DordalixEnvironment.IsParentSiteReachable = false;
                    }
                }
            }
        }

        private void DownloadandInstallPatches(List<string> patches, IDordalixUpdateService service)
        {
            // Kept outside the try block so the catch can name the patch whose download failed.
            string currentPatch = "";
            try
            {
                string filePaths = string.Empty;
                foreach (string patch in patches)
                {
                    currentPatch = patch;

                    DORDALIXPatchFile wrapper = service.GetFile(new FileIdentifierWrapper(patch));
                    using (wrapper.Stream)
                    {
                        // Each download goes into the TEMP folder under the server-given name.
                        // GetPathInFolder throws for names that would escape TEMP, which ends the
                        // whole batch.
                        string tempPath = GetPathInFolder(Environment.GetEnvironmentVariable("TEMP"), patch);
                        // Builds a space-separated list of quoted paths for the patcher's command
                        // line. Quotes are removed from each path so they cannot break the
                        // quoting, for example ' "C:\Temp\a.msp" "C:\Temp\b.msp"'.
                        filePaths = filePaths + " \"" + tempPath.Replace("\"", string.Empty) + "\"";

                        if (File.Exists(tempPath))
                        {
                            // A file left over from an earlier run is removed before rewriting.
                            File.Delete(tempPath);
                        }

                        using (FileStream targetStream = new FileStream(tempPath, FileMode.Create))
                        {
                            wrapper.Stream.CopyTo(targetStream);
                            targetStream.Flush();
                        }
                    }
                }

                // The patcher starts only after every file has downloaded. Any exception above
                // skips it and is logged instead.
                filePaths = filePaths.Trim();
                ProcessStartInfo info = new ProcessStartInfo();
                // Resolved through WorkingDirectory, which is the service's current directory.
                info.FileName = "DordalixPatcher.exe";
                info.Arguments = filePaths;
                info.WorkingDirectory = Environment.CurrentDirectory;
                info.WindowStyle = ProcessWindowStyle.Hidden;

                using (Process p = new Process())
                {
                    p.StartInfo = info;
                    p.Start();
                    // Blocks DoWork until the patcher exits, so the next update check cannot
                    // overlap an install.
                    p.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                _logger.Error(string.Format("Error downloading Local Client Patch ‘{0}’ from the server: {1}", currentPatch, ex.Message));
            }
        }

        private string GetBaseVersion()
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo("Galtarix.DORDALIX.Service.exe");
            return string.Format("{0}.{1}", info.FileMajorPart, info.FileMinorPart);
        }

        /// <summary>
        /// Returns the executable's full FileVersion string, unlike GetBaseVersion, which keeps
        /// only major.minor.
        /// </summary>
        public string GetFullVersion()
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo("Galtarix.DORDALIX.Service.exe");
            return info.FileVersion;
        }

        public string GetVersion()
        {
            // get base version from DordalixService.exe
            // main.sp[.fp]                      - dordalix moved to patching
            // main.sp[.fp] + patches            - customer has dordalix so check for patches and install

            uint returnValue;
            // Incremented on every call, so the loop walks every applied patch until MSI reports
            // there are no more.
            uint index = 0;
            StringBuilder sbPatchCode = new StringBuilder(5120);
            StringBuilder sbTransform = new StringBuilder(5120);
            uint count = 0;

            // Each successful call overwrites sbPatchCode, so when the loop ends the buffer holds
            // the code of the last patch enumerated. The size is passed by reference and starts at
            // zero.
            while ((returnValue = MsiEnumPatchesW("{2EE21459-E8AD-45B1-817F-9797B73DC12C}", index++, sbPatchCode, sbTransform, ref count)) != ERROR_NO_MORE_ITEMS)
            {
                const long ERROR_UNKNOWN_PRODUCT = 1605; // No patches found
                if (returnValue == ERROR_UNKNOWN_PRODUCT)
                {
                    break;
                }
            }

            // An empty buffer means no patch was enumerated, so the version falls back to
            // major.minor from the executable.
            if (string.IsNullOrEmpty(sbPatchCode.ToString()))
            {
                return this.GetBaseVersion();
            }

            uint bufferSize = 1024 * 1024;
            StringBuilder sbValueBuffer = new StringBuilder((int)bufferSize);
            string property = "DisplayName";
            // The return code is not checked. If the call fails, the buffer stays empty, the regex
            // below finds no match, and an empty string is returned.
            MsiGetPatchInfoExW(sbPatchCode.ToString(), "{2EE21459-E8AD-45B1-817F-9797B73DC12C}", null, MSIINSTALLCONTEXT.MSIINSTALLCONTEXT_MACHINE, property, sbValueBuffer, ref bufferSize);


            Match match = Regex.Match(sbValueBuffer.ToString(), _galtarixVersionPattern);

            return match.Value;
        }

        /// <summary>
        /// Reads DisplayVersion from the product's Add/Remove Programs uninstall key. It tries the
        /// 32-bit registry view first, then the 64-bit view, and returns an empty string if neither
        /// has a value.
        /// </summary>
        public static string GetARPVersion()
        {
            bool bFound = false;
            string versionValue = string.Empty;
            string KEY_PATH = $@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{{2EE21459-E8AD-45B1-817F-9797B73DC12C}}";
            string propName = "DisplayVersion";
            using (RegistryKey hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
            {
                using (RegistryKey key = hive.OpenSubKey(KEY_PATH))
                if (key != null)
                {
                    versionValue = key.GetValue(propName, string.Empty).ToString();
                    bFound = !string.IsNullOrEmpty(versionValue);
                }
            }

            // The 64-bit view is consulted only when the 32-bit key is missing or its value is
            // empty.
            if (!bFound)
            {
                using (RegistryKey hive = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
                {
                    using (RegistryKey key = hive.OpenSubKey(KEY_PATH))
                    if (key != null)
                    {
                        versionValue = key.GetValue(propName, string.Empty).ToString();
                    }
                }
            }

            return versionValue;
        }

        /// <summary>
        /// get the patches required based on client version
        /// </summary>
        /// <param name="clientVersion"></param>
        /// <param name="serverVersion"></param>
        /// <returns></returns>
        private List<string> GetPatchList(string clientVersion, string serverVersion, FileListResponse response)
        {
            // Server side: the caller's version and this server's version are turned into the
            // names of the .msp files the caller still needs.
            List<string> result = new List<string>();

            // current standard update naming convention:
            // (customer name)-(product family).(Product Release).(processor type).(Galtarix Service Pack level).(Galtarix Patch level):
            // FrontOfficeServer-11.0.sp.sp.msp
            // cb-11.0.zero.sp.msp (we will not support)
            // cb_x64-11.0.14.sp.msp (we will not support)
            string patchNamePattern = "FrontOfficeServer-" + this.GetBaseVersion() + @".{0}.{1}.msp";

            _logger.Debug("in GetPatchList: " + clientVersion + ", " + serverVersion);
            // Any textual difference triggers the segment comparison below; identical strings
            // return an empty list.
            if (string.Compare(clientVersion, serverVersion) != 0)
            {
                // first segment is king
                Match clientMatch = Regex.Match(clientVersion, _galtarixVersionPattern);
                Match serverMatch = Regex.Match(serverVersion, _galtarixVersionPattern);

                // A segment missing from either version reads as an empty string, because Groups
                // returns an unsuccessful group with an empty Value.
                string serverSPVersion = serverMatch.Groups["SP"].Value;
                string serverFPVersion = serverMatch.Groups["FP"].Value;
                string clientSPVersion = clientMatch.Groups["SP"].Value;
                string clientFPVersion = clientMatch.Groups["FP"].Value;

                if (serverSPVersion.CompareTo(clientSPVersion) != 0)
                {
                    if (!string.IsNullOrEmpty(serverSPVersion))
                    {
                        // SP 0 has no service-pack file, so only a fix-pack file can be listed.
                        if (serverSPVersion != "0")
                        {
                            result.Add(string.Format(patchNamePattern, serverSPVersion, "0"));
                        }

                        if (!string.IsNullOrEmpty(serverFPVersion) && serverFPVersion != "0")
                        {
                            result.Add(string.Format(patchNamePattern, serverSPVersion, serverFPVersion));
                        }
                    }
                }
                else
                {
                    if (serverFPVersion.CompareTo(clientFPVersion) != 0)
                    {
                        if (!string.IsNullOrEmpty(serverFPVersion))
                        {
                            result.Add(string.Format(patchNamePattern, serverSPVersion, serverFPVersion));
                        }
                    }
                }

            }
            else
            {
                _logger.Debug("Server and client are at equal patch level");
            }

            // Files are checked in list order, and the first missing one stops the scan. Any
            // earlier, existing files are still returned, alongside the PATCHES_NOT_FOUND code.
            List<string> finalResult = new List<string>();
            foreach (string patch in result)
            {
                string filePath = Path.Combine(this.GetUpdatesFolder(), patch);
                _logger.Debug("checking for : " + filePath);
                if (!File.Exists(filePath))
                {
                    response.ErrorCode = PATCHES_NOT_FOUND;
                    response.ErrorMessage = DordalixUpdaterResources.PatchesNotFound;
                    break;
                }
                finalResult.Add(patch);
            }

            return finalResult;
        }
    }
}
