/*
 * Runs a configured export connector for one captured document. ExecuteConnector builds a fresh
 * ConnectorJob from the inputs' fields and optional serialized settings, derives an export mapping
 * id, and passes control to Release. Release gets a release data adapter from the
 * ReleaseControllerLoader cache under that id, or builds and registers one through Start. It fills
 * the adapter's values, image file list and PDF file list from the document, then runs the
 * controller's release script. The static ImageServicesAdapter.documentImageDataMap is shared
 * state: PopulateImageFiles requires it to be empty, and Release clears it on every exit path
 * after Start. Each successful run appends a timing record to DataToReport, and any temporary PDF
 * folder is deleted afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Export.AscReleaseLib;
using DalsaTix.Export.ImageAdapter;
using DalsaTix.Export.ReleaseAdapter;
using DalsaTix.Export.ReleaseSetupAdapter;
using DalsaTix.Export.UtilsAdapter;
using DalsaTix.Export.VariablesAdapter;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using Document = DalsaTix.Core.Model.Capture.Document;
using Folder = DalsaTix.Core.Model.Capture.Folder;
using FileRetrievingOptions = DalsaTix.Core.Model.Capture.FileRetrievingOptions;
using DocumentExportFormats = DalsaTix.Core.Model.Enumerations.DocumentExportFormats;

namespace DalsaTix.Core.Capture.Export
{
    [Serializable]
    public class ReleaseManager
    {
        /// <summary>
        /// Cache key for the release controller, set by ExecuteConnector and read by Start and
        /// Release; calling Release directly reuses the value from the previous ExecuteConnector
        /// call, or null on a new instance.
        /// </summary>
        private string exportMappingId;
        /// <summary>
        /// Assigned in Start, either newly built or taken from the cached controller, so every
        /// populate step clears its collections with RemoveAll before refilling them.
        /// </summary>
        private ReleaseDataAdapter releaseDataAdapter;
        /// <summary>
        /// Set in Start from the inputs; InitializeReleaseData reads it for the ProgID and setup,
        /// and the RemainLoaded flag decides how the controller is registered.
        /// </summary>
        private ExportConnector connector;
        /// <summary>
        /// Set in Start and passed with the connector to SetupManager when a new adapter is built.
        /// </summary>
        private ConnectorJob jobInfo;
        /// <summary>
        /// Temporary directory holding the downloaded PDF; it is deleted in Release's finally block
        /// and again at the start of the next PDF population, but the field is not reset
        /// afterwards, so later deletes find the path already gone.
        /// </summary>
        private string pdfFolder;

        public ReleaseManager()
        {
            // Created once per instance, so it gathers one entry for each successful Release
            // across all calls on this object.
            DataToReport = new List<ReportConnectorData>();
        }

        /// <summary>
        /// Parsed in Start from the connector's ScriptId; a string that is not a GUID makes the
        /// Guid constructor throw a FormatException.
        /// </summary>
        public Guid Id { get; private set; }

        public List<ReportConnectorData> DataToReport { get; }

        /// <summary>
        /// Copied onto the release data adapter in Start, both for a cached adapter and a new one,
        /// so callers must set it before releasing.
        /// </summary>
        public Dictionary<string, string> CustomStorageString { get; set; }

        /// <summary>
        /// Prepares the inputs for a single document and releases it. It replaces
        /// input.ConnectorJob, stores the settings under the current script id and fixes the
        /// mapping id that Start and Release use as the cache key.
        /// </summary>
        public CommonInfo ExecuteConnector(ReleaseExportConnectorInputs input, Folder folder, Dictionary<string, Folder> folderIdFolderMap)
        {
            ArgumentValidator.ValidateForNotNull("connector info", input);
            ArgumentValidator.ValidateForNotNull("document", input.Document);

            // A new job replaces any job the caller supplied, so the steps below and Release
            // always work on this instance.
            input.ConnectorJob = new ConnectorJob();
            // Must follow the job's creation because it writes DeleteFirstPageWhenReleasing onto
            // input.ConnectorJob; with empty Settings the job keeps its defaults.
            UpdateConnectorJobSettings(input);
            // Document fields and table fields are both loaded under the "IndexFields" group, and
            // batch fields under "BatchFields".
            input.ConnectorJob.SetJob(input.ConnectorInfo, input.Document.Fields, "IndexFields");
            input.ConnectorJob.SetJob(input.ConnectorInfo, input.TableFields, "IndexFields");
            input.ConnectorJob.SetJob(input.ConnectorInfo, input.BatchFields, "BatchFields");
            // Runtime folder fields are set only when a non-empty folder map is given; a null or
            // empty map skips them.
            if (folderIdFolderMap != null && folderIdFolderMap.Count > 0)
            {
                input.ConnectorJob.SetRuntimeFolderFields(folder, folderIdFolderMap);
            }

            // The script data list is replaced, not appended to, so it holds exactly one entry
            // keyed by the current release script id.
            if (!string.IsNullOrEmpty(input.Settings))
            {
                input.ConnectorJob.ReleaseScriptDataList = new SortedList<Guid, ReleaseScriptData>();
                var scriptDataInfo = new ReleaseScriptData(input.ConnectorJob.CurrentReleaseScriptId)
                {
                    IsChanged = false,
                    Settings = input.Settings
                };
                input.ConnectorJob.ReleaseScriptDataList.Add(input.ConnectorJob.CurrentReleaseScriptId, scriptDataInfo);
            }

            // Computed after the job is fully populated, because the id is derived from the whole
            // input and becomes the key for the cached controller.
            this.exportMappingId = ReleaseControllerLoader.CreateExportMappingId(input);
            return this.Release(input, folder, folderIdFolderMap);
        }

        /// <summary>
        /// Releases one document through the cached or newly loaded controller and returns
        /// input.CommonInfo unchanged. Population errors clear the image map and propagate. A
        /// script result other than OK or warning becomes an exception, and its message is taken
        /// from the document status, then LogUtil.LastError, then a generic user error.
        /// </summary>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "need to suppress reoprting failures"
        )]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "this is ok")]
        public CommonInfo Release(ReleaseExportConnectorInputs input, Folder folder, Dictionary<string, Folder> folderIdFolderMap)
        {
            ArgumentValidator.ValidateForNotNull("release connector input", input);
            ArgumentValidator.ValidateForNotNull("job", input.ConnectorJob);
            ArgumentValidator.ValidateForNotNull("doc", input.Document);
            ArgumentValidator.ValidateForNotNull("connectorInfo", input.ConnectorInfo);

            var commonInfo = input.CommonInfo;
            bool failure = false;
            string exportedId = string.Empty;

            // Runs outside the try blocks, so an exception from Start, such as an invalid setup,
            // propagates without clearing the image map or recording a failure.
            this.Start(input);

            try
            {
                // If population throws, the static map is cleared before rethrowing, because
                // PopulateImageFiles may already have added entries and the next document would
                // then fail its emptiness check.
                this.PopulateReleaseData(input, folder, folderIdFolderMap);
                // Reset here so any message read after the script run comes from this release, not
                // an earlier one.
                LogUtil.LastError = string.Empty;
                if (this.releaseDataAdapter != null)
                {
                    // The repository document id is read before the script runs, and this is the
                    // value later reported as DocumentExportedId.
                    exportedId = this.releaseDataAdapter.get_DocumentCustomStorageString("Galtarix.AC.RepositoryDocumentID");
                }
            }
            catch
            {
                ImageServicesAdapter.documentImageDataMap.Clear();
                throw;
            }

            // Times only the controller lookup and script run, not the data population above.
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            DorvolinInfoReturnValue status;

            try
            {
                var releaseController = ReleaseControllerLoader.Instance.GetReleaseControllerInfo(this.exportMappingId).ReleaseController;
                DorvolinReturnValue retVal = releaseController.RunReleaseScript(null);

                // Both the OK and warning results count as success; any other result takes the
                // failure path below.
                if (retVal != DorvolinReturnValue.DorvolinReturnvalueOk && retVal != DorvolinReturnValue.DorvolinReturnvalueWarning)
                {
                    object obj;
                    int pageNumber;
                    // A failure status uses the controller's message. Otherwise a non-empty
                    // LogUtil.LastError is used, and if that is empty a generic unknown-release
                    // user exception is thrown.
                    status = releaseController.GetADocumentStatus(out obj, out string message, out pageNumber);
                    failure = true;

                    if (status == DorvolinInfoReturnValue.DorvolinInfoReturnvalueFailure)
                    {
                        throw new System.Exception(message);
                    }

                    if (!string.IsNullOrEmpty(LogUtil.LastError))
                    {
                        throw new System.Exception(LogUtil.LastError);
                    }

                    throw ExceptionHandler.CreateUserException(ErrorCode.UNKNOWN_RELEASE_EXCEPTION);
                }
            }
            catch
            {
                // Also catches exceptions from the controller lookup or the script itself, so
                // those runs are not reported as successful.
                failure = true;
                throw;
            }
            finally
            {
                // Cleared on success and on failure, so the next document starts with the empty
                // map that PopulateImageFiles requires.
                ImageServicesAdapter.documentImageDataMap.Clear();
                if (!failure)
                {
                    stopwatch.Stop();
                    // Clamps the long millisecond count to int; for example 3,000,000,000 ms would
                    // be stored as int.MaxValue.
                    int elapsedMs = (int)(stopwatch.ElapsedMilliseconds > int.MaxValue ? int.MaxValue : stopwatch.ElapsedMilliseconds);
                    DataToReport.Add(new ReportConnectorData
                    {
                        DocumentId = input.Document.Id,
                        ConnectorName = input.ConnectorInfo.Identity.Name,
                        DocumentExportedId = exportedId,
                        TimeSpent = elapsedMs
                    });
                }

                // Any failure to delete the temporary PDF folder is ignored, so cleanup never
                // replaces the release result or its exception.
                if (!string.IsNullOrEmpty(this.pdfFolder))
                {
                    try
                    {
                        Directory.Delete(this.pdfFolder, true);
                    }
                    catch
                    {
                        // ok: if we can't delete the PDF folder, we can't do anything about it
                    }
                }
            }

            return commonInfo;
        }

        /// <summary>
        /// Copies SkipFirstPage from the serialized settings into the job's
        /// DeleteFirstPageWhenReleasing flag; when Settings is empty nothing is changed.
        /// </summary>
        private void UpdateConnectorJobSettings(ReleaseExportConnectorInputs input)
        {
            ReleaseSetupDataAdapter releaseSetup = this.DeserializeSettings(input);

            if (releaseSetup != null)
            {
                input.ConnectorJob.DeleteFirstPageWhenReleasing = releaseSetup.SkipFirstPage;
            }
        }

        /// <summary>
        /// Fills the adapter for one document. The variable interface must get the current document
        /// before PopulateValues runs, because the values are expanded and looked up through it;
        /// image files and PDF files follow.
        /// </summary>
        private void PopulateReleaseData(ReleaseExportConnectorInputs input, Folder folder, Dictionary<string, Folder> folderIdFolderMap)
        {
            var doc = input.Document;
            var tableFields = input.TableFields;
            var batchFields = input.BatchFields;

            // Index 1 because each call releases exactly one document.
            this.releaseDataAdapter.CurrentDocumentIndex = 1;
            this.releaseDataAdapter.UniqueDocumentID = input.UniqueDocumentId;

            if (!string.IsNullOrEmpty(doc.Name))
            {
                // Keeps only the file-name part and writes it back onto the input document, so a
                // name like "C:\scans\a.tif" becomes "a.tif".
                doc.Name = Path.GetFileName(doc.Name);
            }

            ((VariableInterfaceAdapter)this.releaseDataAdapter.SetupData.VariableInterface).SetCurrentDocument(doc, doc.Id, doc.Name, tableFields, folder, batchFields, folderIdFolderMap);
            this.PopulateValues();
            PopulateImageFiles(doc, input);
            this.PopulateGaltarixPDFFiles(doc, input.IncludeAnnotations);
        }

        /// <summary>
        /// Builds one value per setup link, keyed by the link's destination. Index and batch links
        /// whose field is not found are skipped. Document class links that throw, and link types
        /// not handled here, are still added with an empty value and the Unknown type.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        private void PopulateValues()
        {
            this.releaseDataAdapter.Values.RemoveAll();

            for (int index = 0; index < this.releaseDataAdapter.SetupData.Links.Count; index++)
            {
                // The links collection is indexed by a zero-based position passed by reference as
                // an object.
                object i = index;
                var link = this.releaseDataAdapter.SetupData.Links.Item(ref i);
                ValueAdapter valueAdapter = new ValueAdapter();
                valueAdapter.SourceType = link.SourceType;
                valueAdapter.SourceName = link.Source;
                valueAdapter.Destination = link.Destination;

                switch (valueAdapter.SourceType)
                {
                    case DorvolinReleaseLinkType.Variable:
                        // The braced "{RepositoryDocumentId}" variable name, compared without
                        // regard to case, maps to the stored repository document id. Any other
                        // text is expanded as a variable string.
                        if (valueAdapter.SourceName.Equals("{RepositoryDocumentId}", StringComparison.OrdinalIgnoreCase))
                        {
                            valueAdapter.Value = this.releaseDataAdapter.get_DocumentCustomStorageString("Galtarix.AC.RepositoryDocumentID");
                            valueAdapter.DataType = DataTypeCode.String;
                        }
                        else
                        {
                            // we use the variable interface to expand the value for us since
                            // users are allowed to embed variable names to literal strings
                            valueAdapter.Value = this.releaseDataAdapter.SetupData.VariableInterface.Expand(valueAdapter.SourceName);
                            valueAdapter.DataType = DataTypeCode.String;
                        }

                        break;
                    case DorvolinReleaseLinkType.DocumentIndexField:
                        // The field is looked up by the link's source name; when no such index
                        // field exists, the link is skipped and no value is added.
                        object obj1 = valueAdapter.SourceName;
                        var indexField = this.releaseDataAdapter.SetupData.IndexFields.Item(ref obj1);

                        if (indexField == null)
                        {
                            continue;
                        }

                        // The value takes the field's own data type, not String as with variables.
                        valueAdapter.DataType = (short)indexField.Type;
                        valueAdapter.Value = this.releaseDataAdapter.SetupData.VariableInterface.IndexValue(valueAdapter.SourceName);

                        break;
                    case DorvolinReleaseLinkType.BatchField:
                        object obj2 = valueAdapter.SourceName;
                        // Same rule as index fields: an unknown batch field name leaves this link
                        // without a value.
                        var batchField = this.releaseDataAdapter.SetupData.BatchFields.Item(ref obj2);

                        if (batchField == null)
                        {
                            continue;
                        }

                        valueAdapter.DataType = (short)batchField.Type;
                        valueAdapter.Value = this.releaseDataAdapter.SetupData.VariableInterface.BatchValue(valueAdapter.SourceName);

                        break;
                    case DorvolinReleaseLinkType.DocumentClassField:
                        try
                        {
                            // The name without braces is used here, matched without regard to
                            // case, for the repository document id.
                            if (valueAdapter.SourceName.Equals("RepositoryDocumentId", StringComparison.OrdinalIgnoreCase))
                            {
                                valueAdapter.Value = this.releaseDataAdapter.get_DocumentCustomStorageString("Galtarix.AC.RepositoryDocumentID");
                                valueAdapter.DataType = DataTypeCode.String;
                            }
                            else
                            {
                                valueAdapter.Value = this.releaseDataAdapter.SetupData.VariableInterface.GaltarixValue(valueAdapter.SourceName);
                                valueAdapter.DataType = DataTypeCode.String;
                            }
                        }
                        catch (System.Exception)
                        {
                            // A lookup failure still yields a value entry, but with an empty
                            // string and the Unknown type.
                            valueAdapter.Value = string.Empty;
                            valueAdapter.DataType = DataTypeCode.Unknown;
                            valueAdapter.SourceType = DorvolinReleaseLinkType.Unknown;
                        }

                        break;
                    case DorvolinReleaseLinkType.UniqueDocumentId:
                        // The numeric unique document id is formatted with the invariant culture
                        // and typed as Long.
                        valueAdapter.Value = this.releaseDataAdapter.UniqueDocumentID.ToString(CultureInfo.InvariantCulture);
                        valueAdapter.DataType = DataTypeCode.Long;
                        break;
                    default:
                        valueAdapter.Value = string.Empty;
                        valueAdapter.DataType = DataTypeCode.Unknown;
                        valueAdapter.SourceType = DorvolinReleaseLinkType.Unknown;
                        break;
                }

                this.releaseDataAdapter.Values.Add(valueAdapter, valueAdapter.Destination);
            }
        }

        /// <summary>
        /// Populates the image file information.
        /// </summary>
        /// <param name="doc">The doc.</param>
        /// <param name="input">release connector input</param>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "This is a defender code")]
        [SuppressMessage(
            "Microsoft.Naming",
            "CA2204:Literals should be spelled correctly",
            MessageId = "documentImageDataMap",
            Justification = "This is a defender code"
        )]
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling",
            Justification = "This is a defender code"
        )]
        private void PopulateImageFiles(Document doc, ReleaseExportConnectorInputs input)
        {
            // Requires the shared map to be empty on entry; Release clears it after each document,
            // so entries left over from another release stop this one.
            if (ImageServicesAdapter.documentImageDataMap.Count() > 0)
            {
                throw new System.Exception("documentImageDataMap is not empty.");
            }

            this.releaseDataAdapter.ImageFiles.RemoveAll();
            string originalFileExtension = string.Empty;
            string rawFileNameWithoutExtension = string.Empty;
            // The original file is sent as a non-image file only when the document has a source
            // file id, the caller asked for the source document, and the connector supports
            // non-image files.
            var exportNonImageFileAsNonImageFile = !string.IsNullOrEmpty(doc.SourceFileId) && input.ExportSourceDocument
                && input.ConnectorInfo.SupportsNonImageFiles;

            if (exportNonImageFileAsNonImageFile)
            {
                var file = new ImageFileAdapter();
                bool hasFileName = !string.IsNullOrEmpty(doc.FileName);
                ((ReleaseSetupDataAdapter)this.releaseDataAdapter.SetupData).ReleaseOriginalFileNames = hasFileName;
                if (hasFileName)
                {
                    // For example "report.docx" gives the extension "docx" and the raw name
                    // "report".
                    file.NonImageFileExtension = Path.GetExtension(doc.FileName).Replace(".", string.Empty);
                    file.RawOriginalFileName = Path.GetFileNameWithoutExtension(doc.FileName);
                    originalFileExtension = file.NonImageFileExtension;
                    rawFileNameWithoutExtension = file.RawOriginalFileName;
                }
                else
                {
                    // Without a file name, the extension comes from the document's MIME type and
                    // the raw name stays empty.
                    file.NonImageFileExtension = CaptureDocumentProcessor.GetDefaultExtension(doc.MimeType).Replace(".", string.Empty);
                    originalFileExtension = file.NonImageFileExtension;
                }

                ((ImageFilesAdapter)this.releaseDataAdapter.ImageFiles).ContainsNonImageFile = true;
                // The original file name is used only if the connector supports it; otherwise the
                // name becomes "1." plus the extension, for example "1.docx".
                DocumentImageData data = new DocumentImageData
                {
                    DocumentId = doc.Id,
                    SourceDocFileName = hasFileName && input.ConnectorInfo.SupportsOriginalFileName ? doc.FileName : "1." + file.NonImageFileExtension,
                    IncludeAnnotations = input.IncludeAnnotations
                };
                // Keyed by the raw name, which is empty when the document had no file name.
                ImageServicesAdapter.documentImageDataMap.Add(data, rawFileNameWithoutExtension);
            }

            var deleteFirstPageWhenReleasing = input.ConnectorJob.DeleteFirstPageWhenReleasing;
            if (input.ExportPageImage)
            {
                // A single page-image entry covers the whole document, and it is added only if at
                // least one page has a MIME type.
                if (doc.Pages.Any(a => a.MimeType != null))
                {
                    DocumentImageData data = new DocumentImageData(
                        doc.Id, input.TakePageImageFromRendition, input.PageRenditionNumber, deleteFirstPageWhenReleasing, input.IncludeAnnotations);
                    ImageServicesAdapter.documentImageDataMap.Add(data, null);
                }
            }

            if (input.ExportSourceDocument)
            {
                if (exportNonImageFileAsNonImageFile)
                {
                    // The source file is listed as "1.<ext>" unless the document itself is an
                    // image type and page images are exported, in which case the page images alone
                    // represent it.
                    if (!doc.MimeType.StartsWith("image/", StringComparison.CurrentCulture) || !input.ExportPageImage)
                    {
                        ImageFileAdapter file = new ImageFileAdapter();
                        file.NonImageFileExtension = originalFileExtension;
                        file.FileName = "1." + file.NonImageFileExtension;
                        file.RawOriginalFileName = rawFileNameWithoutExtension;
                        this.releaseDataAdapter.ImageFiles.Add(file, file.FileName);
                    }
                }
            }

            if (input.ExportPageImage)
            {
                var pages = doc.Pages;
                // The counter only advances for pages that are listed, so names stay consecutive.
                // With three image pages and first-page deletion on, page one is skipped and the
                // other two become "1.tif" and "2.tif".
                var fileNameCounter = 1;
                for (int i = 0; i < pages.Count(); i++)
                {
                    var page = pages[i];
                    // Only pages whose MIME type starts with "image/" are listed, and every listed
                    // page is named with the ".tif" extension.
                    if (!string.IsNullOrEmpty(page.MimeType) && page.MimeType.StartsWith("image/", StringComparison.OrdinalIgnoreCase))
                    {
                        // do not include the first page on a document if the user has requested to do so
                        if (deleteFirstPageWhenReleasing && i == 0)
                        {
                            continue;
                        }

                        ImageFileAdapter file = new ImageFileAdapter();
                        file.FileName = fileNameCounter.ToString() + ".tif";
                        fileNameCounter++;
                        file.RawOriginalFileName = rawFileNameWithoutExtension;
                        this.releaseDataAdapter.ImageFiles.Add(file, file.FileName);
                    }
                }
            }
        }

        private void Start(ReleaseExportConnectorInputs input)
        {
            // Stores the job and connector for InitializeReleaseData; exportMappingId must already
            // be set because it is the cache key.
            this.jobInfo = input.ConnectorJob;
            this.connector = input.ConnectorInfo;

            this.Id = new Guid(input.ConnectorInfo.ScriptId);
            ReleaseControllerInfo controller = ReleaseControllerLoader.Instance.GetReleaseControllerInfo(this.exportMappingId);

            // With no cached controller, a new adapter is built and registered, and the
            // connector's RemainLoaded flag is passed with it. Otherwise the cached adapter is
            // reused and only its custom storage strings are refreshed.
            if (controller == null)
            {
                this.InitializeReleaseData();
                ReleaseControllerLoader.Instance.LoadController(this.exportMappingId, this.releaseDataAdapter, this.connector.RemainLoaded);
            }
            else
            {
                this.releaseDataAdapter = controller.ReleaseDataAdapter;
                this.releaseDataAdapter.CustomStorageString = this.CustomStorageString;
            }
        }

        /// <summary>
        /// Initializes the release data info.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "ok")]
        private void InitializeReleaseData()
        {
            // Builds the adapter from the connector's ProgID and the setup produced by
            // SetupManager. A setup still flagged as new throws an invalid-connector-setup user
            // exception, so an unconfigured connector is never loaded.
            this.releaseDataAdapter = new ReleaseDataAdapter();
            this.releaseDataAdapter.ProgID = this.connector.ReleaseProgId;
            this.releaseDataAdapter.CurrentDocumentIndex = 1;
            this.releaseDataAdapter.CustomStorageString = this.CustomStorageString;

            var mngr = new SetupManager(this.connector, this.jobInfo);
            this.releaseDataAdapter.SetupData = mngr.SetupDataAdapter;
            if (this.releaseDataAdapter.SetupData.New)
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.INVALID_CONNECTOR_SETUP);
            }
        }

        /// <summary>
        /// Returns null when Settings is empty, so callers must check for null before reading any
        /// setting.
        /// </summary>
        private ReleaseSetupDataAdapter DeserializeSettings(ReleaseExportConnectorInputs input)
        {
            ReleaseSetupDataAdapter setupData = null;

            if (!string.IsNullOrEmpty(input.Settings))
            {
                setupData = new ReleaseSetupDataAdapter();
                setupData.DeserializeSettings(input.Settings);
            }

            return setupData;
        }

        /// <summary>
        /// An explicit skip property set to "True" or "1", ignoring case, skips the PDF. Any other
        /// value of that property means no skip, and the setup check below is then not made. Any
        /// exception returns false, so PDF population goes ahead.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Any errors thrown here should not prevent the export")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "This is OK")]
        private bool ShouldPDFPopulationBeSkipped()
        {
            bool skipPDFPopulation = false;

            try
            {
                object propertyName = "Galtarix.TA.Export.SkipPDFPopulation";
                var customProperty = this.releaseDataAdapter.SetupData.CustomProperties.Item(ref propertyName);
                if (customProperty != null)
                {
                    if (string.Compare(customProperty.Value, "True", StringComparison.OrdinalIgnoreCase) == 0 ||
                        string.Compare(customProperty.Value, "1", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        skipPDFPopulation = true;
                    }
                }

                // With no explicit property, this setup skips the PDF only when both the primary
                // and secondary image types are set and neither is "200" or "GALTARIX_PDF".
                if (customProperty == null && string.Compare(this.releaseDataAdapter.SetupData.ProgID, "Galtarix.Xml.Export.Setup.8", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    object imagePropertyName = "ImageType";
                    object secondaryImagePropertyName = "Secondary Image Type";
                    var imageTypeProperty = this.releaseDataAdapter.SetupData.CustomProperties.Item(ref imagePropertyName);
                    var secondaryImageProperty = this.releaseDataAdapter.SetupData.CustomProperties.Item(ref secondaryImagePropertyName);

                    if (imageTypeProperty != null && string.Compare(imageTypeProperty.Value, "200", StringComparison.OrdinalIgnoreCase) != 0 &&
                        string.Compare(imageTypeProperty.Value, "GALTARIX_PDF", StringComparison.OrdinalIgnoreCase) != 0 &&
                        secondaryImageProperty != null && string.Compare(secondaryImageProperty.Value, "GALTARIX_PDF", StringComparison.OrdinalIgnoreCase) != 0 &&
                        string.Compare(secondaryImageProperty.Value, "200", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        skipPDFPopulation = true;
                    }
                }
            }
            catch
            {
                // we don't really care if this fails
            }

            return skipPDFPopulation;
        }

        /// <summary>
        /// Populates the galtarix PDF files. Since there isn't a PDF mime type we need to query the document representations,
        /// if there is a document representation tage Galtarix.CEBPM.PdfRepresentation we then query the PDF using the file add method.
        /// </summary>
        /// <param name="document">The Document info</param>
        /// <param name="includeAnnotations">The annotation setting used to generate PDF</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506", Justification = "OK here")]
        private void PopulateGaltarixPDFFiles(Document document, short includeAnnotations)
        {
            // Clears the PDF list even when no PDF will be fetched, so a reused adapter never
            // keeps the previous document's PDF.
            this.releaseDataAdapter.GaltarixPDFFiles.RemoveAll();
            // Remove a PDF folder left from an earlier document by this instance, together with
            // any files still in it.
            if (!string.IsNullOrEmpty(this.pdfFolder) && Directory.Exists(this.pdfFolder))
            {
                Directory.Delete(this.pdfFolder, true);
            }

            // First throws if the document has no extension-names system field; the field's value
            // is cast to a string list and searched for the PDF representation tag.
            bool pdfRepreseatationFound = ((IList<string>)document.SystemFields.First(a => a.Id == CaptureConfigurationConstants.ExtensionNames.Key).Value)
                .Contains("Galtarix.CEBPM.PdfRepresentation");

            // A PDF is fetched only when the setup enables PDF document classes, the document has
            // the PDF representation, and no skip rule applies.
            if (this.releaseDataAdapter.SetupData.GaltarixPDFDocClassEnabled && pdfRepreseatationFound && !this.ShouldPDFPopulationBeSkipped())
            {
                string filePath = null;
                try
                {
                    string tempPath;

                    // Random names are drawn until one does not exist, so the folder is newly
                    // created for this document.
                    do
                    {
                        tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    }
                    while (Directory.Exists(tempPath));

                    Directory.CreateDirectory(tempPath);

                    // Stored before the download so that Release removes the folder even when
                    // fetching the PDF fails.
                    this.pdfFolder = tempPath;

                    // The PDF is named after the document id, for example "<id>.pdf" inside the
                    // temporary folder.
                    filePath = Path.Combine(this.pdfFolder, document.Id + ".pdf");
                    filePath = PathUtility.CanonicalizePath(filePath, false, string.Empty, string.Empty, true);

                    // When CoreServicesLocation is empty, the document service writes the PDF to
                    // filePath through the export file provider; otherwise the PDF is streamed and
                    // copied to the file here.
                    if (string.IsNullOrEmpty(ApplicationSettings.CoreServicesLocation))
                    {
                        using (var coreCaptureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                        {
                            var provider = new ExportFileProvider(string.Empty, string.Empty, filePath, false, string.Empty);
                            var service = coreCaptureDocumentServiceChannelFactory.CreateChannel();
                            FileRetrievingOptions options = new FileRetrievingOptions
                            {
                                ExportFormats = DocumentExportFormats.Pdf,
                                IncludeAnnotations = (IncludeAnnotationOption)includeAnnotations
                            };
                            service.GetDocumentFilesForExport(GlobalSettings.SystemSessionId, provider, document.Id, 0, options);
                        }
                    }
                    else
                    {
                        using (CoreServiceChannelFactory<IStreamingService> coreStreamingServiceChannelFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory())
                        {
                            IStreamingService service = coreStreamingServiceChannelFactory.CreateChannel();
                            DocumentFileOptions options = new DocumentFileOptions { FileType = ExportImageType.PDF.ToString(), IncludeAnnotations = (IncludeAnnotationOption)includeAnnotations };
                            using (Stream stream = service.GetDocumentFileStream(GlobalSettings.SystemSessionId, document.Id, options))
                            {
                                if (stream != null)
                                {
                                    // Rewinds only seekable streams; a non-seekable stream is
                                    // copied from its current position.
                                    if (stream.CanSeek)
                                    {
                                        stream.Position = 0;
                                    }

                                    try
                                    {
                                        using (var writer = File.Create(filePath))
                                        {
                                            stream.CopyTo(writer);
                                        }
                                    }
                                    catch (System.Exception)
                                    {
                                        // A partly written file is deleted before rethrowing, so
                                        // the File.Exists check below cannot pick it up.
                                        FileAccessor.DeleteFile(filePath);
                                        throw;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (FaultException ex)
                {
                    // file IDs where not found
                    if (ex.Code.Name != ((int)ErrorCode.DOCUMENT_FILE_NOT_FOUND).ToString(CultureInfo.InvariantCulture)
                        && ((int)ExceptionHandler.GetFaultExceptionCode(ex)) != (int)ErrorCode.FILEID_NOT_FOUND)
                    {
                        throw;
                    }
                }

                // The PDF is listed, keyed by its full path, only if a file was actually written.
                if (File.Exists(filePath))
                {
                    PDFFileAdapter file = new PDFFileAdapter();
                    file.FileName = filePath;
                    this.releaseDataAdapter.GaltarixPDFFiles.Add(file, file.FileName);
                }
            }
        }
    }
}
