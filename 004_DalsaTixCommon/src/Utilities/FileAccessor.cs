using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Common.Utilities
{
    /// <summary>
    /// The program's folders and the file operations on them. Everything the platform writes
    /// lies under the output folder beside the program: deployed forms, images, documents and
    /// generated assemblies; a multitenant deployment keeps each tenant's files in a folder of
    /// its own. The folder properties end with a directory separator.
    /// </summary>
    public static class FileAccessor
    {
        private const string DefaultXpdlContentMaxSizeInMb = "10";

        #region Folders

        public static string GetRootOutputFolderPath
        {
            get { return WithSeparator(AppDomain.CurrentDomain.BaseDirectory); }
        }

        public static string GetWebFolder
        {
            get { return GetRootOutputFolderPath; }
        }

        public static string GetOutputFolder
        {
            get { return WithSeparator(Path.Combine(GetRootOutputFolderPath, "Output")); }
        }

        public static string GetTenantFolderPath
        {
            get { return WithSeparator(Path.Combine(GetOutputFolder, ApplicationSettings.TenantCode + "_" + ApplicationSettings.EnvironmentName)); }
        }

        public static string GetImagesOutputFolder
        {
            get { return WithSeparator(Path.Combine(GetOutputFolder, "Images")); }
        }

        public static string GetAssembliesOutputFolder
        {
            get { return WithSeparator(Path.Combine(GetOutputFolder, "Generated Assemblies")); }
        }

        public static string GetFormAssembliesOutputFolder
        {
            get { return WithSeparator(Path.Combine(GetAssembliesOutputFolder, "Forms")); }
        }

        /// <summary>
        /// Where the keys that generated assemblies are signed with lie: beside the program's
        /// assemblies (see WriteAssemblySignFileToReferencePath).
        /// </summary>
        public static string GetAssemblySnkOutputFolder
        {
            get { return WithSeparator(Path.GetDirectoryName(GetAssemblyReferencePath("x"))); }
        }

        public static string GetScriptAssemblyPath
        {
            get { return WithSeparator(Path.Combine(GetAssembliesOutputFolder, "Scripts")); }
        }

        public static string GetDotNetAssemblyPath
        {
            get { return WithSeparator(Path.Combine(GetAssembliesOutputFolder, "DotNet")); }
        }

        public static string GetDeployedFormsFolderPath()
        {
            return WithSeparator(Path.Combine(ApplicationSettings.IsMultitenantDeployment ? GetTenantFolderPath : GetOutputFolder, "Deployed"));
        }

        /// <summary>
        /// Where the program's own assemblies lie, which generated code is compiled against. The
        /// parts' own assemblies (DalsaTix.Common.dll, DalsaTix.Core.Model.dll, ...) are all built
        /// into this library, so a name of theirs that is not beside the program gives this library.
        /// </summary>
        public static string GetAssemblyReferencePath(string assemblyFileName)
        {
            string binFolder = AppDomain.CurrentDomain.RelativeSearchPath;
            if (string.IsNullOrEmpty(binFolder))
            {
                binFolder = AppDomain.CurrentDomain.BaseDirectory;
            }

            string path = Path.Combine(binFolder, assemblyFileName);
            return !File.Exists(path) && IsOwnAssembly(Path.GetFileNameWithoutExtension(assemblyFileName)) ? typeof(FileAccessor).Assembly.Location : path;
        }

        public static string GetAssemblyVersion()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// The full name of a document file in the folder given (the documents folder when it is
        /// empty), which is created; with an empty file name, the folder itself.
        /// </summary>
        public static string GetDocumentOutputFilePath(string folderPath, string fileName)
        {
            if (string.IsNullOrEmpty(folderPath))
            {
                folderPath = Path.Combine(GetOutputFolder, "Documents");
            }

            CreateDirectory(folderPath);
            return string.IsNullOrEmpty(fileName) ? folderPath : Path.Combine(folderPath, fileName);
        }

        /// <summary>
        /// The file's full name in the folder, numbered "name (2).ext", "name (3).ext" ... when
        /// a file of that name is already there.
        /// </summary>
        public static string GetUniqueFullFilePath(string folderPath, string fileName)
        {
            string fullPath = Path.Combine(folderPath, fileName);
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            for (int number = 2; File.Exists(fullPath); number++)
            {
                fullPath = Path.Combine(folderPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1}){2}", name, number, extension));
            }

            return fullPath;
        }

        /// <summary>
        /// The sub folders of path whose names end with the extension given (all of them when it
        /// is empty): their full paths, or only their names.
        /// </summary>
        public static List<string> GetDirectoryList(string path, string extension, bool returnedPath)
        {
            return Directory.GetDirectories(path, "*" + extension)
                .Select(directory => returnedPath ? directory : Path.GetFileName(directory))
                .ToList();
        }

        #endregion

        #region Files

        public static bool DoesDirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public static bool DoesFileExists(string path)
        {
            return File.Exists(path);
        }

        public static void CreateDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public static void RenameFile(string sourcePath, string destinationPath, bool overwrite)
        {
            if (overwrite && File.Exists(destinationPath))
            {
                File.Delete(destinationPath);
            }

            File.Move(sourcePath, destinationPath);
        }

        public static string ReadFile(string folderPath, string fileName)
        {
            return File.ReadAllText(Path.Combine(folderPath, fileName));
        }

        public static void WriteFile(string folderPath, string fileName, string content)
        {
            CreateDirectory(folderPath);
            File.WriteAllText(Path.Combine(folderPath, fileName), content);
        }

        /// <summary>
        /// Writes the bytes to the file at filePath, replacing it.
        /// </summary>
        public static void WriteFile(string filePath, byte[] content)
        {
            File.WriteAllBytes(filePath, content);
        }

        /// <summary>
        /// Writes the strong-name key that generated assemblies are signed with next to the
        /// program's assemblies, once.
        /// </summary>
        public static void WriteAssemblySignFileToReferencePath(string fileName, byte[] content)
        {
            string path = GetAssemblyReferencePath(fileName);
            if (!File.Exists(path))
            {
                File.WriteAllBytes(path, content);
            }
        }

        /// <summary>
        /// True when the file can be opened for reading (it exists and no one writes it).
        /// </summary>
        public static bool IsFileReadyForReading(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// True when another process holds the assembly file open.
        /// </summary>
        public static bool IsAssemblyLocked(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }

            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        /// <summary>
        /// Refuses a package larger than the PackageContentMaxSizeInMb setting.
        /// </summary>
        public static void CheckPackageContentMaxSize(string filePath)
        {
            CheckContentMaxSize(filePath, ConfigurationManager.AppSettings[ConfigSetting.PackageContentMaxSizeInMb.ToString()]);
        }

        /// <summary>
        /// Refuses a process definition file larger than the XpdlContentMaxSizeInMb setting.
        /// </summary>
        public static void CheckXpdlContentMaxSize(string filePath)
        {
            CheckContentMaxSize(filePath, ConfigurationManager.AppSettings["XpdlContentMaxSizeInMb"] ?? DefaultXpdlContentMaxSizeInMb);
        }

        #endregion

        private static void CheckContentMaxSize(string filePath, string maxSizeInMb)
        {
            if (string.IsNullOrEmpty(maxSizeInMb))
            {
                return;
            }

            long maxSize = long.Parse(maxSizeInMb, CultureInfo.InvariantCulture) * 1024 * 1024;
            if (new FileInfo(filePath).Length > maxSize)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.PackageContentSizeExceeded, null, maxSizeInMb);
            }
        }

        /// <summary>
        /// Assembly-qualified type names in code and configuration files name the parts' own
        /// assemblies ("...DataLayerConfiguration,Galtarix.CEBPM.DataLayer"): they load from this
        /// library, which is hooked up as soon as it loads.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void ResolveOwnAssemblies()
        {
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => IsOwnAssembly(args.Name.Split(',')[0]) ? typeof(FileAccessor).Assembly : null;
        }

        private static bool IsOwnAssembly(string assemblyName)
        {
            return new[] { "DalsaTix.", "Agility.", "Galtarix.", "TaldeRo." }.Any(prefix => assemblyName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
        }

        private static string WithSeparator(string path)
        {
            return path.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal) ? path : path + Path.DirectorySeparatorChar;
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The attribute of .NET 5 that marks a module initializer (net48 lacks it; the compiler knows
    /// it by name).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
