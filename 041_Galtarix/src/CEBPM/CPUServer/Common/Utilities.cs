using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using Microsoft.Win32;

namespace Galtarix.CEBPM.CPUServer.Common
{
    /// <summary>
    /// Helpers of the transformation server and its worker processes.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// Reads a string value of a key under HKEY_LOCAL_MACHINE; null when the key or the value is missing.
        /// </summary>
        public static string ReadRegistry(string keyPath, string valueName)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                return key == null ? null : key.GetValue(valueName) as string;
            }
        }

        /// <summary>
        /// Creates (or opens) the named manual-reset event by which processes signal each other.
        /// </summary>
        /// <param name="name">Name of the event.</param>
        /// <param name="allowEveryone">True where processes of other users (tenants, sandboxes) must be able to signal it.</param>
        public static EventWaitHandle CreateSynchronizationMutex(string name, bool allowEveryone)
        {
            if (!allowEveryone)
                return new EventWaitHandle(false, EventResetMode.ManualReset, name);

            var security = new EventWaitHandleSecurity();
            security.AddAccessRule(new EventWaitHandleAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                EventWaitHandleRights.Synchronize | EventWaitHandleRights.Modify, AccessControlType.Allow));

            bool createdNew;
            return new EventWaitHandle(false, EventResetMode.ManualReset, name, out createdNew, security);
        }

        /// <summary>
        /// Reads an appSettings value converted to the type of the default; the default where the
        /// key is missing, empty or does not convert.
        /// </summary>
        public static T GetConfigItem<T>(string name, T defaultValue)
        {
            var text = ConfigurationManager.AppSettings[name];
            if (string.IsNullOrEmpty(text))
                return defaultValue;

            try
            {
                return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return defaultValue;
            }
        }

        /// <summary>Deletes the file if there is one; a failure to delete is not an error.</summary>
        public static void RemoveFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return;

            try
            {
                File.Delete(filePath);
            }
            catch (IOException)
            {
            }
            catch (UnauthorizedAccessException)
            {
            }
        }

        /// <summary>Empties the directory, creating it where it does not exist; what cannot be deleted stays.</summary>
        public static void CleanDirectory(DirectoryInfo directory)
        {
            if (!directory.Exists)
            {
                directory.Create();
                return;
            }

            foreach (var file in directory.GetFiles())
                RemoveFile(file.FullName);

            foreach (var subDirectory in directory.GetDirectories())
            {
                try
                {
                    subDirectory.Delete(true);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        /// <summary>A new, unused file name with the extension in the folder, which is created if needed.</summary>
        public static string GetTempFileName(string folder, string extension)
        {
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, Guid.NewGuid().ToString("N") + "." + extension);
        }

        /// <summary>A short directory name (eight characters) that differs on every call.</summary>
        public static string GetNextUltraShortDirectoryName()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Writes the stream to a new file with the extension in the folder and returns its path.</summary>
        public static string StoreStreamOnDisk(Stream stream, string folder, string extension)
        {
            var fileName = GetTempFileName(folder, extension);
            using (var file = File.Create(fileName))
            {
                stream.CopyTo(file);
            }

            return fileName;
        }

        /// <summary>Extracts the zip file into the folder, replacing files there; optionally deletes the zip file after.</summary>
        public static void UncompressFile(string folder, string zipFile, bool deleteZipFile)
        {
            using (var zip = ZipFile.OpenRead(zipFile))
            {
                foreach (var entry in zip.Entries)
                {
                    var target = Path.GetFullPath(Path.Combine(folder, entry.FullName));
                    if (!target.StartsWith(Path.GetFullPath(folder), StringComparison.OrdinalIgnoreCase))
                        throw new IOException("The zip entry points outside the target folder: " + entry.FullName);

                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        Directory.CreateDirectory(target);
                        continue;
                    }

                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    entry.ExtractToFile(target, true);
                }
            }

            if (deleteZipFile)
                RemoveFile(zipFile);
        }

        /// <summary>Disposes the object if it is disposable.</summary>
        public static void TryToDispose(object value)
        {
            var disposable = value as IDisposable;
            if (disposable != null)
                disposable.Dispose();
        }
    }
}
