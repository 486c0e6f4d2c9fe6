/*
 * Opens PDF documents, and prepares the Datalogics PDFL library in its static constructor, which
 * runs before any member is used. That constructor finds a Datalogics folder beside the calling
 * assembly and loads the x64 or x86 build of Datalogics.PDFL.dll to match the process bitness. It
 * then hooks AssemblyResolve so that later requests for that library resolve to an already loaded
 * copy. The OpenDocument overloads only forward the stream, password and invisible-text flag to
 * PdfDocument.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.PdfLibrary.Implementation;

namespace Galtarix.CEBPM.DataLayer.PdfLibrary
{
    public static class PdfDocumentFactory
    {
        /// <summary>
        /// PDF page units per inch; a requested dpi is divided by this value to get the pixel
        /// scale.
        /// </summary>
        internal const float PdfPageResolution = 72;

        private const string PdflNetLibName = "Datalogics.PDFL";
        private const string DatalogicsFolderName = "Datalogics";
        private static readonly Logger Log;

        internal static readonly string DatalogicsBaseFolder;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "We need this to select x86 or x64 version of the Datalogics library.")]
        static PdfDocumentFactory()
        {
            Log = Logger.GetAssemblyLogger<PdfDocument>();

            using (Log.StartNewActivity("Initializing Pdf Library"))
            {
                Log.LogAssemblyInformation();

                // The folder comes from the code base URI of Assembly.GetCallingAssembly(), turned
                // into a local file path.
                var folder = Path.GetDirectoryName(new Uri(Assembly.GetCallingAssembly().CodeBase).LocalPath);
                DatalogicsBaseFolder = Path.Combine(folder, DatalogicsFolderName);

                Log.LogInfo("Datalogics base folder: {0}", DatalogicsBaseFolder);

                var architectureAssemblyPath = Path.Combine(DatalogicsBaseFolder, Environment.Is64BitProcess ? "x64" : "x86");
                var dllName = PdflNetLibName + ".dll";
                var loadedAssembly = Assembly.LoadFrom(Path.Combine(architectureAssemblyPath, dllName));
                Log.LogInfo("Loaded {0} from {1}", loadedAssembly.FullName, architectureAssemblyPath);

                // Other assembly names get null, which leaves them to other resolvers. For names
                // containing the library name, the first loaded assembly whose full name contains
                // it is returned.
                AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                {
                    if (!args.Name.Contains(PdflNetLibName))
                    {
                        return null;
                    }

                    return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => assembly.FullName.Contains(PdflNetLibName));
                };

                // A copy of the library next to the calling assembly only triggers a warning and
                // is not loaded.
                var path = Path.Combine(folder, dllName);
                if (File.Exists(path))
                {
                    Log.LogWarning("Local Datalogics assemblies exist in calling assembly directory.");
                }
            }
        }

        public static IPdfDocument OpenDocument(Stream pdfData)
        {
            return new PdfDocument(pdfData);
        }

        /// <summary>
        /// Passes string.Empty as the password when none is given.
        /// </summary>
        public static IPdfDocument OpenDocument(Stream pdfData, bool ignoreInvisibleText)
        {
            return new PdfDocument(pdfData, string.Empty, ignoreInvisibleText);
        }
        
        public static IPdfDocument OpenDocument(Stream pdfData, string password)
        {
            return new PdfDocument(pdfData, password);
        }

        public static IPdfDocument OpenDocument(Stream pdfData, string password, bool ignoreInvisibleText)
        {
            return new PdfDocument(pdfData, password, ignoreInvisibleText);
        }
    }
}
