/*
 * Keeps one process-wide cache of opened release controllers, keyed by an export mapping id built
 * from the process, document type, connector and mapping order. LoadController opens a
 * controller's release script once per id and caches it. UnloadController closes the script,
 * releases the COM object and drops the entry, and UnloadAllControllers does this for every cached
 * id. Only one controller loaded without remainLoaded is tracked: loading another such id first
 * unloads the tracked one, while remainLoaded controllers stay until UnloadAllControllers. All
 * access goes through instanceLock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Threading;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Export.AscReleaseLib;

namespace DalsaTix.Core.Capture.Export
{
    [System.CLSCompliant(false)]
    public class ReleaseControllerLoader
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames", Justification = "This is ok")]
        private static ReleaseControllerLoader instance = null;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1504:ReviewMisleadingFieldNames", Justification = "This is ok")]
        private static readonly object instanceLock = new object();

        private const string ExportMappingIDSeparator = "@";

        private Dictionary<string, ReleaseControllerInfo> releaseInfoMap;
        /// <summary>
        /// Id of the cached controller loaded with remainLoaded false, or null when none is
        /// tracked; LoadController unloads it before opening another such controller.
        /// </summary>
        private string currentNonRemainLoadedExportMappingId;        

        private ReleaseControllerLoader()
        {
            releaseInfoMap = new Dictionary<string, ReleaseControllerInfo>();
            currentNonRemainLoadedExportMappingId = null;
        }

        public static ReleaseControllerLoader Instance
        {
            get
            {
                // Double-checked: the outer test skips the lock once the instance exists, and the
                // inner test stops two threads that both saw null from each creating one.
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            instance = new ReleaseControllerLoader();
                        }
                    }
                }

                return instance;
            }
        }

        public static string CreateExportMappingId(ReleaseExportConnectorInputs input)
        {
            // Joins the four parts with @: for example, process 3, document type 7, connector 12
            // and mapping order 0 give "3@7@12@0". A null input gives null, which LoadController
            // ignores.
            return input != null
                ? input.ProcessID.Id + ExportMappingIDSeparator
                    + input.Document.DocumentType.Identity.Id + ExportMappingIDSeparator
                    + input.ConnectorInfo.Identity.Id + ExportMappingIDSeparator
                    + input.MappingOrder.ToString()
                : null;
        }

        public ReleaseControllerInfo GetReleaseControllerInfo(string mappingId)
        {
            lock (instanceLock)
            {
                // A null id returns null before reaching the dictionary, which would throw on a
                // null key; lookups use the default case-sensitive ordinal comparer.
                return mappingId != null && releaseInfoMap.ContainsKey(mappingId)
                    ? releaseInfoMap[mappingId]
                    : null;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Constant")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        public void LoadController(string mappingId,
                                   DalsaTix.Export.ReleaseAdapter.ReleaseDataAdapter
                                   data,
                                   bool remainLoaded)
        {
            lock (instanceLock)
            {
                ReleaseControllerInfo info;

                if (mappingId != null)
                {
                    // First, get the release controller.
                    info = GetReleaseControllerInfo(mappingId);

                    if (info == null)
                    {
                        // Runs only on a cache miss for a non-remain id other than the tracked
                        // one; when nothing is tracked, null is passed and UnloadController only
                        // logs.
                        if (!remainLoaded &&
                            !mappingId.Equals(currentNonRemainLoadedExportMappingId, StringComparison.OrdinalIgnoreCase))
                        {
                            Logger.LogMessage("Export: unload the previous none-remain-loaded controller.", LogCategory.Current);
                            UnloadController(currentNonRemainLoadedExportMappingId);
                        }

                        Logger.LogMessage("Export: load controller for the mapping " + mappingId + ". RemainLoaded = " + remainLoaded.ToString(), LogCategory.Current);

                        // The UI culture is saved so the finally block restores it however the COM
                        // controller leaves it, on success or failure.
                        CultureInfo orgUCC = Thread.CurrentThread.CurrentUICulture;

                        try
                        {
                             ReleaseController controller = new ReleaseControllerClass();
                             // The OpenReleaseScript will find the corresponding export object using the
                             // doc class specified. Then it load the associated stub files.
                             switch (controller.OpenReleaseScript(null, null, null, data))
                             {
                                 case DorvolinReturnValue.DORVOLIN_OK:
                                 // An already-opened script counts as success and is cached the
                                 // same way.
                                 case DorvolinReturnValue.DORVOLIN_RUNSCRIPT_ALREADYOPENED:
                                     info = new ReleaseControllerInfo(controller, data);
                                     info.Opened = true;
                                     releaseInfoMap.Add(mappingId, info);
                                     if (!remainLoaded)
                                     {
                                         currentNonRemainLoadedExportMappingId = mappingId;
                                     }
                                     break;
                                 default:
                                    // Failed to open release script
                                    Marshal.FinalReleaseComObject(controller);
                                    throw ExceptionHandler.CreateUserException(ErrorCode.FailedToOpenReleaseScript, null);
                             }
                        }
                        finally
                        {
                            Thread.CurrentThread.CurrentUICulture = orgUCC;
                        }
                    }
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        public void UnloadAllControllers()
        {
            Logger.LogMessage("Export: Unload all controllers", LogCategory.Current);
            lock (instanceLock)
            {
                // The keys are copied first because UnloadController removes entries, and changing
                // a Dictionary while enumerating it throws.
                List<string> exportMappingIds = new List<string>(releaseInfoMap.Keys);

                foreach (string exportMappingId in exportMappingIds)
                {
                    UnloadController(exportMappingId);
                }
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        private void UnloadController(string mappingId)
        {
            lock (instanceLock)
            {
                Logger.LogMessage("Export: Unload controller for the mapping " + mappingId, LogCategory.Current);
                ReleaseControllerInfo info = GetReleaseControllerInfo(mappingId);
                if (info != null && info.Opened)
                {
                    switch (info.ReleaseController.CloseReleaseScript())
                    {
                        case DorvolinReturnValue.DORVOLIN_OK:
                        case DorvolinReturnValue.DORVOLIN_RUNSCRIPT_ALREADYOPENED:
                            // just go ahead
                            break;
                        // Any other result throws before Opened is cleared, leaving the entry
                        // cached and still marked open.
                        default:
                            // Failed to close
                            throw ExceptionHandler.CreateUserException(ErrorCode.FailedToCloseReleaseScript, null);
                    }

                    info.Opened = false;

                    // Fix the issue that the export process file lock still exists after export finished.
                    Marshal.FinalReleaseComObject(info.ReleaseController);
                    releaseInfoMap.Remove(mappingId);
                    info = null;

                    // Clearing the tracked id stops the next non-remain load from trying to unload
                    // an entry that is already gone.
                    if (mappingId.Equals(currentNonRemainLoadedExportMappingId, StringComparison.OrdinalIgnoreCase))
                    {
                        currentNonRemainLoadedExportMappingId = null;
                    }
                }
            }
        }
    }
}
