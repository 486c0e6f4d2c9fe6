/*
 * Maps file extensions to display icons and text, splits backslash paths and dotted names into
 * parts, shortens file names to fit a configured path length, and reads whole files into byte
 * arrays. Each splitting method walks every occurrence of its separator and keeps the piece next
 * to the last one. When the separator is absent, it returns null. GetSafePathFileName uses
 * GetFileExtension and GetFileName to split the name before measuring it. Only
 * GetFileTypeImageDetails is static; the other methods need an instance but share no state.
 */
using Agility.Common.Validation;
using System;
using System.Configuration;
using System.Globalization;
using System.IO;

namespace DalsaTix.Core.Model.Integration
{
    /// <summary>
    /// File helper class.
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// Constant declaration.
        /// </summary>
        private const int PositionNotFound = -1;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="FileHelper"/> class.
        /// </summary>
        public FileHelper ()
        {
                   
        }        

        /// <summary>
        /// Gets the file type image details.
        /// </summary>
        /// <param name="fileExtension">The file extension.</param>
        /// <param name="imageLocation">The image location.</param>
        /// <param name="imageText">The image text.</param>
        /// <exception cref="Agility.Common.Validation.ArgumentNullException">fileExtension</exception>
        public static void GetFileTypeImageDetails (string fileExtension, ref string imageLocation, ref string imageText)
        {
            // Validation runs before ToLower is called on the extension.
            ArgumentValidator.ValidateForNotNull("fileExtension", fileExtension);
            // Matching uses the lowercased extension without a leading dot, so "PDF" takes the pdf
            // branch while ".pdf" falls to the default; every branch assigns both ref outputs.
            switch (fileExtension.ToLower(CultureInfo.InvariantCulture))
            {
                case "doc":
                    imageLocation = @"~/images/doc.gif";
                    imageText = "Microsoft Word";
                    break;
                case "docx":
                    imageLocation = @"~/images/docx.gif";
                    imageText = "Microsoft Word 2007";
                    break;
                case "xls":
                    imageLocation = @"~/images/xls.gif";
                    imageText = "Microsoft Excel";
                    break;
                case "txt":
                    imageLocation = @"~/images/txt.gif";
                    imageText = "Notepad";
                    break;
                case "pdf":
                    imageLocation = @"~/images/pdf.gif";
                    imageText = "Adobe Reader";
                    break;
                case "msg":
                    imageLocation = @"~/images/msg.gif";
                    imageText = "Email";
                    break;
                // Both tif and tiff spellings share one image and one text.
                case "tif":
                case "tiff":
                    imageLocation = @"~/images/tif.gif";
                    imageText = "Document Imaging";
                    break;
                default:
                    imageLocation = @"~/images/other.gif";
                    imageText = "Other";
                    break;
            }
        }

        /// <summary>
        /// Gets the safe name of the path file.
        /// </summary>
        /// <param name="destinationDirectory">The destination directory.</param>
        /// <param name="destinationFileName">Name of the destination file.</param>
        /// <returns></returns>
        /// <exception cref="Agility.Common.Validation.ArgumentNullException">destinationDirectory;destinationFileName</exception>
        public string GetSafePathFileName(string destinationDirectory, ref string destinationFileName)
        {
            ArgumentValidator.ValidateForNotNull("destinationDirectory", destinationDirectory);
            ArgumentValidator.ValidateForNotNull("destinationFileName", destinationFileName);

            // The limit comes from the PathFileNameLimit app setting and caps the length of the
            // whole returned path.
            int endOfPath = Convert.ToInt32(ConfigurationManager.AppSettings["PathFileNameLimit"], CultureInfo.InvariantCulture);
            string fileExt = GetFileExtension(destinationFileName);
            // When the name contains a dot, GetFileName cuts it at the last dot; otherwise the
            // whole name is the base.
            string baseName = fileExt == null ? destinationFileName : GetFileName(destinationFileName);

            // This is the room left for the base name after the directory, the joining backslash
            // and, if there is an extension, its dot. For example, a limit of 20, directory
            // C:\docs (7 characters) and file longreportname.pdf give 20 - 7 - 1 - 4 = 8.
            int remaining = endOfPath - destinationDirectory.Length - 1 - (fileExt == null ? 0 : 1 + fileExt.Length);

            // Continuing the example, the 14-character base becomes longrepo and the extension is
            // appended again, so C:\docs\longrepo.pdf is exactly 20 characters. A name that
            // already fits keeps its original form.
            if (baseName.Length > remaining)
            {
                // truncate rest of chars, albeit unedifying.
                destinationFileName = baseName.Substring(0, remaining);
                if (fileExt != null)
                {
                    destinationFileName += "." + fileExt;
                }
            }

            // Because destinationFileName is passed by ref, the caller also receives the shortened
            // name that matches this path.
            return destinationDirectory + @"\" + destinationFileName;
        }

        /// <summary>
        /// Gets the file directory.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public string GetFileDirectory(string filePath)
        {
            string temp = null;
            if (filePath != null)
            {
                // Each pass moves to the next backslash until IndexOf returns -1, so temp ends as
                // everything before the last one. C:\a\b.txt gives C:\a, and a path with no
                // backslash gives null.
                for (int index = filePath.IndexOf(@"\", StringComparison.OrdinalIgnoreCase);
                    index > PositionNotFound;
                    index = filePath.IndexOf(@"\", index + 1, StringComparison.OrdinalIgnoreCase))
                {
                    temp = filePath.Substring(0, index);
                }
            }
            return temp;
        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public string GetFileFullName(string filePath)
        {
            string temp = null;
            if (filePath != null)
            {
                for (int index = filePath.IndexOf(@"\", StringComparison.OrdinalIgnoreCase);
                    index > PositionNotFound;
                    index = filePath.IndexOf(@"\", index + 1, StringComparison.OrdinalIgnoreCase))
                {
                    // This keeps the text after the last backslash, so C:\a\b.txt gives b.txt. A
                    // path without a backslash returns null, not the input.
                    temp = filePath.Substring(index + 1);
                }
            }
            return temp;
        }
        
        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <param name="fullFileName">Full name of the file.</param>
        /// <returns></returns>
        public string GetFileName(string fullFileName)
        {
            string temp = null;
            if (fullFileName != null)
            {
                for (int index = fullFileName.IndexOf(@".", StringComparison.OrdinalIgnoreCase);
                    index > PositionNotFound;
                    index = fullFileName.IndexOf(@".", index + 1, StringComparison.OrdinalIgnoreCase))
                {
                    // This keeps the part before the last dot, so a.b.txt gives a.b and a name
                    // without a dot gives null.
                    temp = fullFileName.Substring(0, index);
                }
            }
            return temp;
        }

        /// <summary>
        /// Gets the file extension.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public string GetFileExtension(string fileName)
        {
            string extension = null;
            if (fileName != null)
            {
                for (int index = fileName.IndexOf(@".", StringComparison.OrdinalIgnoreCase);
                    index > PositionNotFound;
                    index = fileName.IndexOf(@".", index + 1, StringComparison.OrdinalIgnoreCase))
                {
                    // This keeps the part after the last dot: a.b.txt gives txt, "name." gives an
                    // empty string, and a name with no dot gives null.
                    extension = fileName.Substring(index + 1);
                }
            }
            return extension;
        }

        /// <summary>
        /// Gets the file content.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public byte[] GetFileContent (string filePath)
        {
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                // The buffer is sized to the full stream length, and the using block closes the
                // file once the array is returned.
                byte[] data = new byte[fs.Length];
                fs.Read(data, 0, (int)fs.Length);
                return data;
            }
        }
    }
}
