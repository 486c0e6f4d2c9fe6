/*
 * Prepares the Atalasoft imaging libraries for this process. It loads their assemblies from an
 * Atalasoft\x64 or Atalasoft\x86 folder beside the calling assembly, sets the embedded license and
 * registers extra image decoders. Init and InitLicensing are the entry points, and licensing and
 * decoder registration run only after assembly loading. Two flags, guarded by one shared lock,
 * keep each stage from repeating once it has completed. A resolve handler added to the AppDomain
 * lets later bind requests match assemblies that are already loaded.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

using Atalasoft.Imaging.Codec;
using Atalasoft.Licensing;

using Galtarix.CEBPM.DataLayer.Common.Diagnostics;

namespace Galtarix.CEBPM.DataLayer.Imaging
{
    [SuppressMessage("Microsoft.Design", "CA1052:StaticHolderTypesShouldBeSealed", Justification = "Explicitly need to use class name in debug mode.")]
    internal static class AtalasoftLibrariesLoader
    {
        #region Constants

        /// <summary>
        /// Passed verbatim to AtalaLicense.SetAssemblyLicense; nothing else in this class reads its
        /// content.
        /// </summary>
        private const string AtalasoftLicense =
            "<?xml version='1.0' encoding='utf-8'?>\r\n" +
            "<License>\r\n" +
            "  <Assembly>Atalasoft.dotImage</Assembly>\r\n" +
            "  <Assembly>Atalasoft.dotImage.Barcoding.Reading</Assembly>\r\n" +
            "  <Assembly>Atalasoft.dotImage.Barcoding.Writing</Assembly>\r\n" +
            "  <Assembly>Atalasoft.PdfDoc</Assembly>\r\n" +
            "  <Assembly>Atalasoft.dotImage.Dicom</Assembly>\r\n" +
            "  <Assembly>Atalasoft.DotTwain</Assembly>\r\n" +
            "  <Assembly>Atalasoft.dotImage.Pdfium</Assembly>\r\n" +
            "  <Assembly>Atalasoft.dotImage.Dwg</Assembly>\r\n" +
            "  <Assembly>Atalasoft.dotImage.Jbig2</Assembly>\r\n" +
            "  <Assembly>Atalasoft.dotImage.Jpeg2000</Assembly>\r\n" +
            "  <Assembly>Atalasoft.WingScan</Assembly>\r\n" +
            "  <Version>11.5</Version>\r\n" +
            "  <Name>YOUR_LICENSE_NAME</Name>\r\n" +
            "  <ServerCPUs>2048</ServerCPUs>\r\n" +
            "  <ServerIP>*</ServerIP>\r\n" +
            "  <PublicKey>YOUR_LICENSE_PUBLIC_KEY</PublicKey>\r\n" +
            "  <Flag name='VRS' />\r\n" +
            "  <Flag name='AdvancedDocClean' />\r\n" +
            "  <Flag name='Professional' />\r\n" +
            "  <Flag name='All1Dand2D' />\r\n" +
            "  <Flag name='Document' />\r\n" +
            "  <Flag name='v2Signature' />\r\n" +
            "  <Signature>YOUR_LICENSE_SIGNATURE</Signature>\r\n" +
            "</License>\r\n";

        #endregion Constants


        #region Variables

        private static readonly Logger Log = Logger.GetDataLayerImagingLogger();
        /// <summary>
        /// Candidate assemblies, loaded in this order; names missing from the platform folder are
        /// logged and skipped rather than treated as errors.
        /// </summary>
        private static readonly string[] AtalasoftLibrariesNames = new[]
                                                                   {
                                                                       "Atalasoft.dotImage",
                                                                       "Atalasoft.dotImage.Lib",
                                                                       "Atalasoft.Shared",
                                                                       "Atalasoft.dotImage.Wpf",
                                                                       "Atalasoft.dotImage.Jbig2",
                                                                       "Atalasoft.dotImage.Jpeg2000",
                                                                       "Atalasoft.dotImage.Dicom",
                                                                       "Atalasoft.dotImage.Office",
                                                                       "Atalasoft.PdfDoc",
                                                                       "Atalasoft.dotImage.PdfDoc.Bridge"
                                                                   };
        /// <summary>
        /// Shared by both initialization paths, so assembly loading and licensing cannot run on two
        /// threads at once.
        /// </summary>
        private static readonly object _syncRoot = new object();

        /// <summary>
        /// Set only after assemblies, license and decoders are all done, so an exception in any
        /// step leaves it false and a later call tries again; on that retry, assembly loading is
        /// skipped if it already finished.
        /// </summary>
        private static bool _licenseLoaded;
        /// <summary>
        /// Tracked separately because Init(false) loads assemblies without licensing, and a later
        /// InitLicensing must then skip loading them again.
        /// </summary>
        private static bool _assembliesLoaded;

        #endregion Variables


        #region Methods

        internal static void InitLicensing()
        {
            // The outer check avoids taking the lock once initialization is done; the inner check
            // stops a thread that waited on the lock from repeating the work the first thread
            // finished.
            if (!_licenseLoaded)
            {
                lock (_syncRoot)
                {
                    if (!_licenseLoaded)
                    {
                        // Takes the same _syncRoot lock again, which does not block because a
                        // thread can re-enter a lock it already holds.
                        LoadAtalasoftAssemblies();
                        LoadAtalasoftLicense();
                        RegisterDecoders();

                        _licenseLoaded = true;
                    }
                }
            }        
        }

        /// <summary>
        /// Loads the assemblies, and with initLicensing also applies the licence and registers the
        /// decoders (both once per process).
        /// </summary>
        internal static void Init(bool initLicensing)
        {
            if (initLicensing)
            {
                InitLicensing();
            }
            else
            {
                LoadAtalasoftAssemblies();
            }
        }

        internal static void LoadAtalasoftAssemblies()
        {
            if (!_assembliesLoaded)
            {
                lock (_syncRoot)
                {
                    if (!_assembliesLoaded)
                    {
                        LoadAssemblies();
                        _assembliesLoaded = true;
                    }
                }
            }
        }

        private static void LoadAssemblies()
        {
            using (Log.StartNewActivity("Loading Atalasoft assemblies"))
            {
                Log.LogAssemblyInformation();

                // CodeBase is a URI, so it is turned into a local path before taking its
                // directory; an assembly in ...\bin gives a library folder of
                // ...\bin\Atalasoft\x64 in a 64-bit process and ...\bin\Atalasoft\x86 otherwise.
                var callingAssemblyPath = Path.GetDirectoryName(new Uri(Assembly.GetCallingAssembly().CodeBase).LocalPath);
                var baseAtalasoftLibrariesPath = Path.Combine(callingAssemblyPath, "Atalasoft", Environment.Is64BitProcess ? "x64" : "x86");

                Log.LogInfo("Atalasoft bin folder: {0}", baseAtalasoftLibrariesPath);

                // When the runtime cannot bind an assembly name, the handler returns the first
                // loaded assembly whose full name contains the requested name, or null if none
                // does. Bind requests can then resolve to the copies loaded from the platform
                // folder below.
                AppDomain.CurrentDomain.AssemblyResolve += (_, args) => AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => assembly.FullName.Contains(args.Name));

                foreach (var atalasoftLibrariesName in AtalasoftLibrariesNames)
                {
                    var dllName = atalasoftLibrariesName + ".dll";
                    var atalasoftLibraryPath = Path.Combine(baseAtalasoftLibrariesPath, dllName);
                    
                    if (File.Exists(atalasoftLibraryPath))
                    {
                        var assembly = Assembly.LoadFrom(atalasoftLibraryPath);
                        Log.LogInfo("Loaded {0} from {1}", assembly.FullName, atalasoftLibraryPath);

                        // A second copy beside the calling assembly only produces a warning; the
                        // copy in the platform folder is the one loaded.
                        if (File.Exists(Path.Combine(callingAssemblyPath, dllName)))
                        {
                            Logger.GetDataLayerImagingLogger().LogWarning("Local Atalasoft assemblies exist in calling assembly directory.");
                        }
                    }
                    else
                    {
                        Log.LogInfo("Loading of assembly '{0}' was skipped because it does not exist in '{1}'.", dllName, baseAtalasoftLibrariesPath);
                    }
                }
            }
        }

        private static void LoadAtalasoftLicense()
        {
            AtalaLicense.SetAssemblyLicense(AtalasoftLicense);
        }

        private static void RegisterDecoders()
        {
            // Runs only inside InitLicensing's guarded block, so the four decoders are added to
            // the global registry once per completed initialization.
            RegisteredDecoders.Decoders.Add(new JpegXrDecoder());
            RegisteredDecoders.Decoders.Add(new Atalasoft.Imaging.Codec.Jbig2.Jb2Decoder());
            RegisteredDecoders.Decoders.Add(new Atalasoft.Imaging.Codec.Jpeg2000.Jp2Decoder());
            RegisteredDecoders.Decoders.Add(new Atalasoft.Imaging.Codec.Dicom.DicomDecoder());

            LogDecodersInformation(RegisteredDecoders.Decoders.Cast<ImageDecoder>());
        }

        private static void LogDecodersInformation(IEnumerable<ImageDecoder> decoders)
        {
            // Builds a single log entry: a header line followed by each registered decoder's
            // ToString on its own line.
            var decodersInformation = new StringBuilder("Registered Decoders:")
                                        .AppendLine()
                                        .Append(decoders.Aggregate(new StringBuilder(), (res, decoder) => res.Append(decoder).AppendLine()));

            Log.LogInfo(decodersInformation.ToString());
        }

        #endregion Methods
    }
}
