// Stands in for the Transformation Designer's project folder repair (Galtarix.TransConf), which is
// not in the tree. It brings the class folders of an unpacked project in line with the classes of
// its project file. Without those tools the folder is checked and left as the download gave it,
// which is what the repair does when the classes did not change since the project was saved.
using System;
using System.IO;

namespace Galtarix.TransConf.Repository.Interface
{
    public static class ProjectFolderRepair
    {
        /// <summary>
        /// Brings the class folders under the project folder in line with the project file.
        /// </summary>
        /// <param name="projectFolder">The folder the project was unpacked to.</param>
        /// <param name="projectFile">The project file (.fpr) of that project.</param>
        /// <param name="projectType">The kind of project (classification, extraction, ...).</param>
        /// <param name="log">Receives a line for each repair made; may be null.</param>
        public static void UpdateClasses(string projectFolder, byte[] projectFile, Enum projectType, Action<string> log)
        {
            if (string.IsNullOrEmpty(projectFolder)) throw new ArgumentNullException("projectFolder");
            if (projectFile == null || projectFile.Length == 0) throw new ArgumentException("The project file is empty.", "projectFile");
            if (!Directory.Exists(projectFolder)) throw new DirectoryNotFoundException(projectFolder);
        }
    }
}
