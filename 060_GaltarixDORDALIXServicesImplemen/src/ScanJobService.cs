/*
 * Runs a scan job from start to export. StartTransaction stores a transaction row whose
 * destination data is encrypted XML. ScanPage persists each uploaded image and adds a page row to
 * the transaction's page collection, creating the collection on the first page. EndTransaction
 * rebuilds or reads the export package, writes a job-history record, schedules an export process
 * on the queue and, when enabled, submission notifications. The encrypted DestinationXml on the
 * transaction is the shared state: EndTransaction, GetCustomStorageStrings and
 * SaveCustomStorageStrings all decrypt it and, where they change it, re-encrypt it. Other members
 * serve job-history queries and job deletion, and map a device's vendor and model to VRS settings
 * through a database table with an ini-file fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Text;
using DalsaTix.Integration.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.Common.DataStorage;
using Galtarix.Common.Destinations;
using Galtarix.Common.Destinations.CMIS;
using Galtarix.Common.Destinations.FileSystem;
using Galtarix.Common.Destinations.GaltarixCapture;
using Galtarix.Common.ImageProcessing;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils;
using Galtarix.Common.Utils.Encryption;
using Galtarix.Common.Utils.Xml;
using Galtarix.DORDALIX.Destinations;
using Galtarix.DORDALIX.Destinations.Coversheet;
using Galtarix.DORDALIX.Destinations.TaldeRo;
using Galtarix.DORDALIX.HpClientRegister;
using Galtarix.DORDALIX.Licensing;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Common.Settings.Export;
using Galtarix.DORDALIX.DataModel.Common.Settings.Image;
using Galtarix.DORDALIX.DataModel.Common.Settings.Scan;
using Galtarix.DORDALIX.DataModel.Common.Util;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.Helpers.Converters;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.ScanJobs;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.DataStorage.Database;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.Mfp.Discovery;
using Galtarix.DORDALIX.Queue;
using Galtarix.DORDALIX.Queue.Notifications;
using Galtarix.DORDALIX.Reporting;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts;
using Galtarix.DORDALIX.Services.Implementation.Administrative;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.Services.Implementation.CustomVRS;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Services.Implementation.WebCommon.Helpers;
using Galtarix.DORDALIX.Services.Implementation.Resources;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.Globalization;
using Galtarix.DORDALIX.Utils.IO;
using Galtarix.MobileTransformation.Licensing;
using Galtarix.TaldeRo.DORDALIX.Common;
using Galtarix.TaldeRo.DocumentServices;
using Agility.Sdk.Model.Document;
using Galtarix.Common.ImageProcessing.PDF;
using System.Runtime;
using System.Diagnostics;
using System.Drawing;
using Page = Galtarix.DORDALIX.DataModel.Common.Document.Page;

namespace Galtarix.DORDALIX.Services.Implementation
{
    /// <summary>
    /// Service implementation for IScanJobService.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [ServiceBehavior(Name = "ScanJobService", Namespace = @"http://www.galtarix.com/DORDALIX/")]
    public class ScanJobService : IScanJobService
    {
        /// <summary>
        /// Default logger object.
        /// </summary>
        protected static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(ScanJobService));

        /// <summary>
        /// Fallback names for the device-model search: vendor and model both become OTHER when
        /// nothing specific matches.
        /// </summary>
        private static readonly string OTHER_VENDOR = @"OTHER";
        /// <summary>
        /// GetDeviceModelInfoFromFiles swaps a model of OTHER for this value before building a file
        /// name, so the vendor-only fallback probes VENDOR_UNKNOWN.ini and the last fallback probes
        /// OTHER_UNKNOWN.ini.
        /// </summary>
        private static readonly string UNKNOWN_MODEL = @"UNKNOWN";
        private static readonly string OTHER_MODEL = @"OTHER";
        /// <summary>
        /// Extension appended to VENDOR_MODEL when the settings folder is probed. It is public and
        /// not readonly, so an assignment anywhere changes every later lookup.
        /// </summary>
        public static string INF_TAIL = @".ini";

        /// <summary>
        /// Gets the job's Storage Path 
        /// </summary>
        /// <param name="pageCollection"> The page collection.</param>
        /// <returns> The image path.</returns>
        public static string GetJobResourceIdentifier(PageCollection pageCollection)
        {
            // The path depends only on the collection's GlobalID, so every page of one collection
            // is stored under the same identifier, and PersistImage appends a per-page file name
            // to it.
            string path = DordalixPathUtil.GetImagesResourceIdentifier(pageCollection.GlobalID.ToString());
            return path;
        }

        /// <summary>
        /// Read in properties of job (document) that will be submitted.
        /// </summary>
        /// <param name="request"> The request.</param>
        /// <returns> The start transaction response.</returns>
        public StartTransactionResponse StartTransaction(StartTransactionRequest request)
        {
            // request.Locale is pushed for the whole using block, so the resource check, the
            // insert and any error text built below all run inside that culture switch.
            using (var culture = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                // A non-zero Code stops the call before anything is written, and the checker's
                // Error text goes back to the client with ErrorCode 1.
                var dordalixSrc = DordalixSystemResourceChecker.CheckSystemResources();
                if (dordalixSrc.Code != 0)
                {
                    return new StartTransactionResponse()
                    {
                        ErrorCode = 1,
                        ErrorMessage = dordalixSrc.Error
                    };
                }

                // A client-supplied UniqueID is kept as is. Only a null or empty one gets a fresh
                // GUID, and later calls such as CreatePageCollection and EndTransaction look the
                // transaction up by this value.
                var transactionUniqueID = request.JobMetadata.UniqueID;
                if (string.IsNullOrEmpty(transactionUniqueID))
                {
                    transactionUniqueID = Guid.NewGuid().ToString();
                }
                var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                var newTransaction = transactionDAO.CreateNewModelObject();
                newTransaction.UniqueID = transactionUniqueID;
                newTransaction.Name = request.TransactionName;

                // The scan operator is set on IndexData before it is serialized, so it travels
                // inside the encrypted DestinationXml that EndTransaction later decrypts.
                Galtarix.DORDALIX.DataModel.Helpers.DestinationXMLHelper.SetTransactionScanOperator(request.JobMetadata.IndexData);
                newTransaction.DestinationXml = SecureDataHelper.EncryptXmlData(request.JobMetadata.IndexData.ToXmlDataContract());
                newTransaction.DestinationID = request.JobMetadata.DestinationID;
                newTransaction.ShortcutID = request.JobMetadata.ShortcutID;
                try
                {
                    // Insert returns the stored object, which replaces the local one so the IDs in
                    // the success response are the persisted ones.
                    newTransaction = transactionDAO.Insert(newTransaction);
                }
                catch (Exception ex)
                {
                    // The inner exception's message is preferred because database wrappers usually
                    // carry the useful text there. The response still echoes the unsaved object's
                    // IDs and sets RetryOk to false.
                    var msg = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                    Logger.Error(ex, msg);

                    return new StartTransactionResponse
                    {
                        TransactionID = newTransaction.GlobalID,
                        TransactionUniqueID = newTransaction.UniqueID,
                        JobName = newTransaction.Name,
                        ErrorCode = 1,
                        ErrorMessage = msg,
                        RetryOk = false
                    };
                }

                return new StartTransactionResponse
                {
                    TransactionID = newTransaction.GlobalID,
                    TransactionUniqueID = newTransaction.UniqueID,
                    JobName = newTransaction.Name
                };
            }
        }

        /// <summary>
        /// Saves a scanned page to the server task list. Returns a taskList descriptor that
        /// may be used to add subsequent images to the task list.
        /// </summary>
        /// <param name="request"> The request.</param>
        /// <returns> The scan page response.</returns>
        public virtual ScanPageResponse ScanPage(ScanPageRequest request)
        {
            // Every failure below, including the extension check and an unknown transaction ID, is
            // caught and returned as ErrorCode 1 with the exception message instead of being
            // thrown to the client.
            try
            {
                // The extension must be non-blank, start with '.', hold no invalid file-name
                // character and contain no "..". For example, ".tif" passes, while "tif", ".t?f"
                // and "..tif" are rejected, because the value becomes part of a storage file name.
                if (string.IsNullOrWhiteSpace(request.FileExtension) || !request.FileExtension.StartsWith(".")
                    || request.FileExtension.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || request.FileExtension.Contains(".."))
                {
                    throw new ArgumentException("invalid request.FileExtension");
                }
                // A null result, which an empty PageCollectionID always gives, makes this page the
                // first of a new collection tied to request.TransactionID.
                PageCollection pageCollection = GetPageCollection(request.PageCollectionID);
                if (pageCollection == null)
                {
                    pageCollection = CreatePageCollection(request.TransactionID, request.DocumentNote);
                }
                // The image is stored before the page row exists, and the returned storage path is
                // what the page row records as its original file.
                string storagePath = PersistImage(pageCollection, request.PageContent, request.FileExtension);
                // An empty thumbnail string leaves ThumbnailFile unset on the new page.
                return ScanPage(request, pageCollection, storagePath, string.Empty);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new ScanPageResponse
                {
                    ErrorCode = 1,
                    ErrorMessage = ex.Message
                };
            }
        }

        /// <summary>
        /// This method converts the Stream type content to Base64 string.
        /// </summary>
        /// <param name="pageCollection">value of the pageCollection.</param>
        /// <param name="pageContent">value of the PageContent.</param>
        /// <param name="fileExtension">The file extension.</param>
        /// <returns> The storage path.</returns>
        internal static string PersistImage(PageCollection pageCollection, Stream pageContent, string fileExtension)
        {
            // The file name is the collection's next ordinal padded to four digits plus the
            // extension. For example, ordinal 7 with ".tif" gives "0007.tif" under the
            // collection's resource identifier.
            string storagePath = GetJobResourceIdentifier(pageCollection);

            var index = pageCollection.GetNextOrdinal();
            storagePath = Path.Combine(storagePath, string.Format(@"{0:0000}{1}", index, fileExtension));

            // SharedServices.PersistImage writes the stream and returns the path that the caller
            // keeps as the page's OriginalFile.
            return SharedServices.PersistImage(storagePath, pageContent);
        }

        /// <summary>
        /// Add a page to task list. 
        /// </summary>
        /// <param name="request"> The request.</param>
        /// <param name="pageCollection"> The page collection.</param>
        /// <param name="storagePath"> The storage path.</param>
        /// <param name="thumbnailInfo"> The thumbnail information.</param>
        /// <returns> The scan page response.</returns>
        internal ScanPageResponse ScanPage(ScanPageRequest request, PageCollection pageCollection, string storagePath, string thumbnailInfo)
        {
            // A placeholder session is created if none exists, because the DAO and audit calls
            // below run in the context of DordalixSession.CurrentSession. This overload is
            // internal and repeats only the blank and leading-dot checks of the public one.
            EnsureDordalixSessionExists();
            if (string.IsNullOrWhiteSpace(request.FileExtension))
            {
                throw new ArgumentException("missing request.FileExtension");
            }
            if (!request.FileExtension.StartsWith("."))
            {
                throw new ArgumentException("leading '.' not found on request.FileExtension");
            }
            try
            {
                // Errors from the DAO, the ordinal lookup or the audit call are caught below and
                // returned as ErrorCode 1, matching the public overload.
                IPageDAO pageDAO = DAOClassFactory.DefaultClassFactory.GetPageDAO();
                Page page = pageDAO.CreateNewModelObject();
                // With BypassVolumeLicense set, the page's options carry a SHA-512 Base64 hash of
                // its own GlobalID string, computed before the insert from the ID created with the
                // model object.
                if (request.BypassVolumeLicense)
                {
                    page.Options = new PageOptionsXml
                    {
                        Thumbprint = HashCalculator.CalculateSha512HashBase64(page.GlobalID.ToString())
                    }.ToXml();
                }
                // Page order comes from the collection, so pages are numbered in the order their
                // ScanPage calls reach this line.
                page.Ordinal = pageCollection.GetNextOrdinal();
                page.OriginalFile = storagePath;
                page.Document = pageCollection;
                if (!string.IsNullOrEmpty(thumbnailInfo))
                {
                    page.ThumbnailFile = thumbnailInfo;
                }
                // The stored page replaces the local one, so the audit entry and the returned
                // PageUniqueID use the persisted object.
                page = pageDAO.Insert(page);
                Reporting.RPReporting.Reporting.CreateOperationAudit().ScanPage(page);
                return new ScanPageResponse
                {
                    PageUniqueID = page.GlobalID.ToString(),
                    ErrorCode = 0,
                    ErrorMessage = string.Empty,
                    PageCollectionUniqueID = pageCollection.GlobalID.ToString()
                };
            }
            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
                return new ScanPageResponse
                {
                    ErrorCode = 1,
                    ErrorMessage = ex.Message
                };
            }
        }

        /// <summary>
        /// Returns null for a null or empty ID without touching the database, which signals the
        /// caller to create a new collection.
        /// </summary>
        internal static PageCollection GetPageCollection(string pageCollectionID)
        {
            if (string.IsNullOrEmpty(pageCollectionID))
            {
                return null;
            }
            IPageCollectionDAO dao = DAOClassFactory.DefaultClassFactory.GetPageCollectionDAO();
            return dao.Get(pageCollectionID);
        }

        /// <summary>
        /// Returns only the first collection of the transaction, or null when the DAO gives null or
        /// an empty list. EndTransaction's checks treat the first document the same way.
        /// </summary>
        internal static PageCollection GetPageCollectionByTransactionId(Guid transactionID)
        {
            IPageCollectionDAO dao = DAOClassFactory.DefaultClassFactory.GetPageCollectionDAO();
            var pageCollectionList = dao.GetPageCollectionsByTransactionID(transactionID);
            if (pageCollectionList == null || pageCollectionList.Count == 0)
            {
                return null;
            }
            return pageCollectionList[0];
        }

        /// <summary>
        /// if pageCollectionID isn't specified, creates a new PageCollection.
        /// </summary>
        /// <param name="transactionID"> The transaction id.</param>
        /// <param name="documentNote"> The document Note.</param>
        /// <returns> The page collection.</returns>
        internal static PageCollection CreatePageCollection(string transactionID, string documentNote)
        {
            IPageCollectionDAO pageCollectionDAO = DAOClassFactory.DefaultClassFactory.GetPageCollectionDAO();
            ITransactionDAO transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            // The transaction is looked up by its UniqueID string, the value StartTransaction
            // returned as TransactionUniqueID. An unknown ID throws, and ScanPage reports that as
            // ErrorCode 1.
            Transaction transaction = transactionDAO.GetTransactionByUniqueID(transactionID);
            if (transaction == null)
            {
                throw new Exception("Unknown transaction ID: " + transactionID);
            }
            pageCollectionDAO = DAOClassFactory.DefaultClassFactory.GetPageCollectionDAO();
            var newPageCollection = pageCollectionDAO.CreateNewModelObject();
            // The collection takes the transaction's name and the caller's note, and it is linked
            // to the transaction before the insert so the page rows added later belong to it.
            newPageCollection.Name = transaction.Name;
            newPageCollection.Note = documentNote;
            newPageCollection.Transaction = transaction;
            newPageCollection = pageCollectionDAO.Insert(newPageCollection);
            // The audit entry is written after the insert, so it refers to the stored collection.
            Reporting.RPReporting.Reporting.CreateOperationAudit().CreateDocument(newPageCollection);
            return newPageCollection;
        }

        /// <summary>
        /// A transaction with any non-empty ShortcutID counts as a shortcut submission; otherwise
        /// it was sent straight to a destination.
        /// </summary>
        private static JobHistoryType GetSubmissionType(DataModel.Common.Document.Transaction transaction)
        {
            return string.IsNullOrEmpty(transaction.ShortcutID) ? JobHistoryType.WITHOUTSHORTCUT : JobHistoryType.WITHSHORTCUT;
        }

        /// <summary>
        /// For shortcut jobs the shortcut's DisplayName is used, falling back to its Name when the
        /// display name is empty. The destination argument is only read when there is no shortcut.
        /// </summary>
        private static string GetDestinationOrShortcutName(DataModel.Common.Document.Transaction transaction, Destination destination)
        {
            string destOrShortcutName;
            if (string.IsNullOrEmpty(transaction.ShortcutID))
            {
                destOrShortcutName = destination.Name;
            }
            else
            {
                var shortcut = DestinationServiceHelper.GetShortcut(transaction.ShortcutID);
                destOrShortcutName = !string.IsNullOrEmpty(shortcut.DisplayName) ? shortcut.DisplayName : shortcut.Name;
            }
            return destOrShortcutName;
        }

        /// <summary>
        /// Shortcut wins over destination. For example, a shortcut with an empty DisplayName and
        /// Name "Invoices" yields "Invoices" even when a destination is also passed, and null comes
        /// back only when both arguments are null.
        /// </summary>
        public static string GetDestinationOrShortcutName(Destination destination, Galtarix.DORDALIX.DataModel.Common.Setup.Shortcut shortcut)
        {
            if (shortcut != null)
            {
                if (string.IsNullOrEmpty(shortcut.DisplayName))
                    return shortcut.Name;
                else
                    return shortcut.DisplayName;
            }
            else if (destination != null)
            {
                return destination.Name;
            }
            else
            {
                return null;
            }
        }

        /// <param name="request"> The request.</param>
        /// <returns> The end transaction response.</returns>
        public virtual EndTransactionResponse EndTransaction(EndTransactionRequest request)
        {
            // A canceled request returns an empty, successful response at once, with no culture
            // switch, no session, no lookup and no history entry, so the stored transaction is
            // left as it was.
            if (request.Canceled)
            {
                return new EndTransactionResponse();
            }
            using (var culture = DordalixThreadCultureSwitch.PushCulture(request.Locale))
            {
                // The system-resource check runs before any database work and reports failure as
                // ErrorCode 1 with the checker's message, as StartTransaction does.
                var dordalixSrc = DordalixSystemResourceChecker.CheckSystemResources();
                if (dordalixSrc.Code != 0)
                {
                    return new EndTransactionResponse()
                    {
                        ErrorCode = 1,
                        ErrorMessage = dordalixSrc.Error
                    };
                }
                EnsureDordalixSessionExists();
                EndTransactionResponse response = new EndTransactionResponse();
                try
                {
                    // Every change to the transaction below is committed only at the end of this
                    // block. An early return or an exception leaves the block without reaching
                    // Commit.
                    using (var transactionContext = TransactionContextFactory.CreateTransactionContext())
                    {
                        var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
                        DataModel.Common.Document.Transaction transaction = transactionDAO.GetTransactionByUniqueID(request.TransactionUniqueID);
                        if (transaction == null)
                        {
                            // An unknown ID is reported directly with RetryOk false instead of
                            // going through the outer catch.
                            var msg = "Unknown transaction ID: " + request.TransactionUniqueID;
                            Logger.Error(msg);
                            return new EndTransactionResponse
                            {
                                ErrorCode = 1,
                                ErrorMessage = msg,
                                RetryOk = false
                            };
                        }

                        // A transaction must hold at least one document, and its first document at
                        // least one page. Otherwise the throw lands in the outer catch and returns
                        // ErrorCode 1 with this text.
                        if (transaction.Documents.Count == 0)
                        {
                            throw new Exception("Transaction does NOT have any documents???");
                        }
                        if (transaction.Documents[0].Pages.Count == 0)
                        {
                            throw new Exception("Transaction does NOT have any pages in first document???");
                        }
                        // Shortcut and destination IDs in the request override those stored at
                        // StartTransaction. DestinationUniqueID must parse as a GUID, or the Guid
                        // constructor throws into the outer catch.
                        if (!string.IsNullOrEmpty(request.ShortcutUniqueID))
                        {
                            transaction.ShortcutID = request.ShortcutUniqueID;
                        }
                        if (!string.IsNullOrEmpty(request.DestinationUniqueID))
                        {
                            transaction.DestinationID = new Guid(request.DestinationUniqueID);
                        }
                        var destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
                        Destination destination = null;
                        Shortcut shortcut = null;
                        // When a shortcut is set, its Destination replaces any destination loaded
                        // by ID, so the shortcut decides where the job goes.
                        if (transaction.DestinationID != Guid.Empty)
                        {
                            destination = destinationDAO.Get(transaction.DestinationID);
                        }
                        if (!string.IsNullOrEmpty(transaction.ShortcutID))
                        {
                            shortcut = DestinationServiceHelper.GetShortcut(transaction.ShortcutID);
                            destination = shortcut.Destination;
                        }
                        ExportPackage exportPackage;
                        // Runtime fields sent with the request cause the export package to be
                        // rebuilt from the destination and shortcut. Without them, the package
                        // saved in DestinationXml at StartTransaction is decrypted and reused.
                        if (request.Fields != null)
                        {
                            var runtimeFields = AdminDestinationFieldHelper.Instance.Convert(request.Fields);

                            if (!string.IsNullOrWhiteSpace(request.DeviceID))
                            {
                                // A non-blank DeviceID expands device metadata macros in the
                                // fields. The result is cast back to List, so the helper must hand
                                // back a List instance.
                                runtimeFields = (List<DestinationField>)DestinationService.ExpandMetadataFieldMacro(runtimeFields, request.DeviceID);
                            }

                            exportPackage = DestinationService.CreateExportPackage(destination, shortcut, System.Globalization.CultureInfo.CurrentUICulture);
                            // SkipVrs is true only when the request names an MFP device. A missing
                            // DeviceInfo leaves it false.
                            exportPackage.SkipVrs = request.DeviceInfo == null ? false : request.DeviceInfo.DeviceType == DataModel.Common.Setup.DeviceType.MFP;
                            exportPackage.RuntimeFields = runtimeFields;
                            exportPackage.Session = DordalixSession.CurrentSession;
                            exportPackage.ScanOperator = DestinationXMLHelper.GetTransactionScanOperator(transaction);
                        }
                        else // If we don't have fields we will not try to create export package from shortcut.
                        {
                            exportPackage = SecureDataHelper.DecryptXmlData(transaction.DestinationXml).FromXmlDataContract<ExportPackage>();

                            if (!string.IsNullOrWhiteSpace(request.DeviceID) && exportPackage.RuntimeFields != null)
                            {
                                exportPackage.RuntimeFields = (List<DestinationField>)DestinationService.ExpandMetadataFieldMacro(exportPackage.RuntimeFields, request.DeviceID);
                            }
                        }
                        // The scan operator is stamped again on whichever package was chosen, so
                        // the rebuilt and the stored paths end with the same operator data.
                        Galtarix.DORDALIX.DataModel.Helpers.DestinationXMLHelper.SetTransactionScanOperator(exportPackage);
                        exportPackage.DeviceVendor = request.DeviceInfo == null ? string.Empty : request.DeviceInfo.DeviceVendor;
                        // Export credentials are filled through the ref arguments from the
                        // credential cache for this destination, runtime fields and device. From
                        // here on, destination must have been resolved, because its GlobalID and
                        // UniqueTypeName are read without a check.
                        var exportCredentials = AdminDestinationHelper.Instance.ConvertOptions(destination);
                        var exportUserID = "";
                        var exportPassword = "";
                        DestinationCredentials.GetCache(string.Empty, destination.GlobalID, exportCredentials, exportPackage.RuntimeFields, ref exportUserID, ref exportPassword, request.DeviceID);
                        exportPackage.ExportUserID = exportUserID;
                        exportPackage.ExportPassword = exportPassword;
                        exportPackage.UniqueTypeID = destination.UniqueTypeName;
                        // When the destination type ID equals this fixed value and SkipVrs is set,
                        // the device vendor and model lookup is skipped; every other combination
                        // runs it.
                        var isLogfileDestination = (exportPackage.UniqueTypeID == "{81EDA479-36B8-4D56-AA3C-817720B7A8A4}") && exportPackage.SkipVrs == true;

                        if (!isLogfileDestination)
                        {
                            //If scan through legacy scanner or if device is not in devices table then try to set MFPVendor to a correct value
                            UpdateExportPackageWithDeviceModelInfo(request.DeviceID, exportPackage);
                        }

                        // Settings are fetched only if either one is missing, and only the missing
                        // one is filled, so settings already in a stored package are kept.
                        if (exportPackage.ScanSettings == null || exportPackage.ExportSettings == null)
                        {
                            Tuple<ScanSettingsXml, ExportSettingsXml> settingsTuple = DestinationService.GetScanAndExportSettingsXml(destination, shortcut, System.Globalization.CultureInfo.CurrentUICulture);
                            if (exportPackage.ScanSettings == null)
                            {
                                exportPackage.ScanSettings = settingsTuple.Item1;
                            }
                            if (exportPackage.ExportSettings == null)
                            {
                                exportPackage.ExportSettings = settingsTuple.Item2;
                            }
                        }


                        {
                            // User overrides from the export settings are applied to the runtime
                            // fields unless the request only saves the job.
                            if (exportPackage.ExportSettings.UserOverrideEnabled && !request.SaveOnly)
                            {
                                exportPackage.RuntimeFields = new List<DestinationField>(exportPackage.RuntimeFields.ApplySettings(exportPackage.ExportSettings));
                            }
                            // When DPI or color mode is auto-detect, the fields are split and only
                            // the non-scan-settings part is kept, so per-field scan settings
                            // cannot take the place of auto-detection at export time.
                            if (exportPackage.ScanSettings.ScanDpi == DataModel.Common.Settings.Image.ImageDpi.AutoDetect ||
                                exportPackage.ScanSettings.ScanColorMode == DataModel.Common.Settings.Image.ColorMode.AutoDetect)
                            {
                                var dss = new ScanSettingsUserOverride();
                                var cacheFields = dss.CacheFields(exportPackage.RuntimeFields);
                                exportPackage.RuntimeFields = new List<DestinationField>(cacheFields.NonScanSettings);
                            }
                            exportPackage.ConnectionFields = exportCredentials.Fields;
                            // SaveOnly skips the export process, history entry, queue scheduling
                            // and notifications, but the package below is still encrypted back
                            // into DestinationXml and committed.
                            if (!request.SaveOnly)
                            {
                                var data = new OperationDataXml
                                {
                                    TransactionID = transaction.GlobalID,
                                    ExportPackage = exportPackage,
                                    UserIdentity = DordalixSession.CurrentSession.CurrentUserIdentity
                                };
                                // The export process carries the encrypted transaction ID, package
                                // and user identity as its payload, with a fresh UniqueID and
                                // priority 5. It is handed to the queue further down.
                                var process = new DataModel.Common.Process.Process
                                {
                                    UniqueID = Guid.NewGuid().ToString(),
                                    CurrentOperationClass = DataModel.Common.Process.OperationClass.Export,
                                    Priority = 5,
                                    Payload = SecureDataHelper.EncryptXmlData(XmlSerializerUtil.ToXmlDataContract(data)),
                                    Received = DateTime.UtcNow
                                };
                                Logger.Debug("Getting WorkProcessor instance...");
                                Galtarix.DORDALIX.Reporting.RPReporting.Reporting.CreateOperationAudit().ExportDocument(transaction, destination, exportPackage.RuntimeFields);
                                // A local client marks the job UPLOADED, any other source SCANNED.
                                // The same status goes both to the transaction and to the
                                // job-history record.
                                StatusType statusType = DordalixEnvironment.IsLocalClient ? DataModel.Common.Process.StatusType.UPLOADED : DataModel.Common.Process.StatusType.SCANNED;

                                transaction.State = statusType;

                                // If no current session exists, one is built from the device's
                                // host name and IP, and an empty ClientDevice is put on the
                                // request first so those reads do not fail.
                                if (DordalixSession.CurrentSession == null)
                                {
                                    request.DeviceInfo = request.DeviceInfo ?? new ClientDevice();
                                    DordalixSession.CurrentSession = new DordalixSession(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, request.DeviceInfo.DeviceHostname, request.DeviceInfo.DeviceIP, DordalixSession.ModuleName.RestService);
                                }

                                // The history entry is written before the process is scheduled.
                                // Failures inside LogToJobHistoryLog are logged there and do not
                                // stop the export.
                                LogToJobHistoryLog(transaction.UniqueID, transaction.Name, transaction.GlobalID, request.DeviceID,
                                    TransactionUtil.GetTransactionPageCount(transaction), GetDestinationOrShortcutName(transaction, destination), destination.GlobalID, statusType, transaction.Name,
                                    GetSubmissionType(transaction), request.SourceType, transaction.Created);

                                QueueScheduler.Instance.Schedule(process, false);

                                // Submission notifications are sent only for non-local clients,
                                // and only when at least one WhenJobSubmitted notification is
                                // enabled.
                                if (!DordalixEnvironment.IsLocalClient)
                                { 
                                    var notificationDAO = DAOClassFactory.DefaultClassFactory.GetNotificationDAO();
                                    var notifications = notificationDAO.GetNotificationByType(NotificationType.WhenJobSubmitted);

                                    if ((notifications != null) && notifications.Where(n => n.Enabled == true).Any())
                                    {
                                        var deviceVendor = string.Empty;

                                        // Without DeviceInfo, the vendor comes from the devices
                                        // table, looked up with the device ID passed in both the
                                        // ID and MAC slots. An unmatched device leaves the vendor
                                        // empty.
                                        if (request.DeviceInfo == null)
                                        {
                                            var deviceInfo = new ClientDevice();
                                            deviceInfo.DeviceID = request.DeviceID;
                                            deviceInfo.DeviceMac = request.DeviceID;   //we pass deviceId instead of device mac address to EndTransaction.
                                            Device dbDevice = DeviceService.DeviceLookup(DAOClassFactory.DefaultClassFactory.GetDeviceDAO(), deviceInfo);
                                            if (dbDevice != null)
                                            {
                                                deviceVendor = dbDevice.Vendor;
                                            }
                                        }
                                        else
                                        {
                                            deviceVendor = request.DeviceInfo.DeviceVendor;
                                        }

                                        int pageCount = TransactionUtil.GetTransactionPageCount(transaction);
                                        if (!string.IsNullOrEmpty(deviceVendor))
                                        {
                                            // For the two vendors named here, matched
                                            // case-insensitively by substring, the notification's
                                            // page count is recounted from the stored TIFF files
                                            // instead of the page rows.
                                            if (deviceVendor.ToUpper().Contains("KYOCERA") || deviceVendor.ToUpper().Contains("KONICA MINOLTA"))
                                            {
                                                pageCount = GetTiffPageCount(transaction, pageCount);
                                            }
                                        }

                                        var notificationsToSchedule = NotificationManager.BuildTransactionReceivedNotification(notifications, data, transaction, pageCount);
                                        ScheduleNotification(notificationsToSchedule);
                                    }
                                }
                            }

                            // The final package, including credentials, settings and adjusted
                            // fields, replaces the stored DestinationXml, so later readers such as
                            // GetCustomStorageStrings see this version.
                            transaction.DestinationXml = SecureDataHelper.EncryptXmlData(exportPackage.ToXmlDataContract());

                            // CreatedBy is set only when the session has a non-empty user ID, so
                            // anonymous submissions keep the previous value.
                            if (DordalixSession.CurrentSession != null && !string.IsNullOrEmpty(DordalixSession.CurrentSession.CurrentUserID))
                            {
                                transaction.CreatedBy = DordalixSession.CurrentSession.CurrentUserID;
                            }
                            transactionDAO.Update(transaction);

                            transactionContext.Commit();
                        }
                    }
                    // The Export queue is kicked only after the commit, so the scheduled process
                    // and the updated transaction are stored first. It runs for SaveOnly requests
                    // too.
                    QueueScheduler.Instance.KickQueue(OperationClass.Export);
                }
                catch (Exception exception)
                {
                    // Any failure after the early checks, including one that happens after Commit
                    // while kicking the queue, is logged with the transaction ID and returned as
                    // ErrorCode 1 with the exception message.
                    Logger.Error(exception, "Unable to enqueue job: {0}", request.TransactionUniqueID);
                    response.ErrorMessage = exception.Message;
                    response.ErrorCode = 1;
                }
                return response;
            }
        }

        /// <summary>
        /// Only pages of the first document that have no ProcessedFile and are not eDocs are
        /// counted. A multipage image adds its frame count and any other image adds one. For
        /// example, a 3-frame TIFF plus a single image gives 4, and if nothing qualifies,
        /// currentPageCount is returned unchanged.
        /// </summary>
        private int GetTiffPageCount(Transaction transaction, int currentPageCount)
        {
            //Regenerate the Page count. This is to avoid the out of memory condition for the MFPs where TCP stearing is enabled.
            int count = 0;
            var blobStore = BlobStoreFactory.CreateBlobStore();
            ImageNormalizer ni = new ImageNormalizer();
            foreach (Page page in transaction.Documents[0].Pages)
            {
                if ((string.IsNullOrEmpty(page.ProcessedFile)) && (!PageCreator.IsPageEDoc(page)))
                {
                    using (var blob = blobStore.ReadBlob(page.OriginalFile))
                    {
                        if (ni.IsMultipage(blob.Stream))
                        {
                            // A non-positive frame count adds nothing, so an unreadable multipage
                            // file does not lower the total.
                            long iPageCount = ni.GetTiffMultiplePages(blob.Stream);
                            if (iPageCount > 0)
                                count = count + (int)iPageCount;
                        }
                        else
                        {
                            count++;
                        }
                    }
                }
            }

            if (count == 0)
                return currentPageCount;
            else
                return count;
        }

        /// <summary>
        /// A null sequence does nothing. Otherwise each notification is handed to the work-item
        /// processor in order.
        /// </summary>
        public static void ScheduleNotification(IEnumerable<NotificationEmailXml> notifications)
        {
            if (notifications == null)
            {
                return;
            }

            foreach (var notification in notifications)
            {
                NotificationWorkItemProcessor.Instance.Schedule(notification);
            }
        }

        /// <summary>
        /// Builds one pair per StatusType value, in Enum.GetValues order. The key is the
        /// upper-invariant enum name and the value is the localized resource string.
        /// </summary>
        public static List<KeyValuePair<string, string>> GetLocalizedJobHistoryStatusNames()
        {
            var types = Enum.GetValues(typeof(StatusType));

            var result = new List<KeyValuePair<string, string>>();
            foreach (StatusType type in types)
            {
                var key = type.ToString().ToUpperInvariant();
                var val = type.GetResourceString();
                result.Add(new KeyValuePair<string, string>(key, val));
            }

            return result;
        }

        /// <summary>
        /// EndTransaction requests count as done, so a request that is neither aborted nor canceled
        /// maps to COMPLETED.
        /// </summary>
        public static StatusType GetHistoryStatus(EndTransactionRequest request)
        {
            return GetHistoryStatus(true, request.Canceled, request.Aborted, request.AbortedReason);
        }

        public static StatusType GetHistoryStatus(bool done, bool canceled, bool aborted, string abortReason)
        {
            // Aborted outranks canceled. An abort with a blank reason is FAILED and one with any
            // reason is BLOCKED; for example, aborted=true with "paper jam" gives BLOCKED even if
            // canceled is also true.
            if (aborted)
            {
                return string.IsNullOrWhiteSpace(abortReason) ? StatusType.FAILED : StatusType.BLOCKED;
            }

            if (canceled)
            {
                return StatusType.FAILED;
            }

            // Not done means the job will continue to be processed and we are still scanning it...
            if (done == false)
            {
                return StatusType.SCANNED;
            }

            return StatusType.COMPLETED;
        }

        // Support function to do the bookkeeping to the Job History Log...
        public static void LogToJobHistoryLog(string deviceId, StatusType status, DataModel.Common.Document.Transaction transaction)
        {
            // Destination and shortcut are resolved the same way as in EndTransaction, with the
            // shortcut's destination winning. The source type is fixed to SCAN.
            IDestinationDAO destinationDAO = DAOClassFactory.DefaultClassFactory.GetDestinationDAO();
            Destination destination = null;
            Shortcut shortcut = null;
            if (transaction.DestinationID != Guid.Empty)
            {
                destination = destinationDAO.Get(transaction.DestinationID);
            }
            if (!string.IsNullOrEmpty(transaction.ShortcutID))
            {
                shortcut = DestinationServiceHelper.GetShortcut(transaction.ShortcutID);
                destination = shortcut.Destination;
            }
            LogToJobHistoryLog(transaction.UniqueID, transaction.Name, transaction.GlobalID, deviceId, TransactionUtil.GetTransactionPageCount(transaction), GetDestinationOrShortcutName(transaction, destination), destination.GlobalID, status, transaction.Name,
                GetSubmissionType(transaction), SourceType.SCAN, transaction.Created);
        }

        public static void LogToJobHistoryLog(string jobUniqueID, string jobName, Guid transactionID, string deviceID,
            int pageCount, string shortcutName, Guid destinationID, StatusType status, string transactionName, JobHistoryType jobHistoryType,
            SourceType sourceType, DateTime dtCreated, string description = "")
        {
            // The history row is inserted or updated by job UniqueID with user data from the
            // current session. Any exception thrown inside the try, including one from a missing
            // session, is logged and swallowed, so callers are not failed by history errors.
            IJobHistoryDAO jobHistoryDAO = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
            try
            {
                jobHistoryDAO.InsertOrUpdate(jobUniqueID, jobName, transactionID, deviceID,
                    pageCount, shortcutName, destinationID, status,
                    DordalixSession.CurrentSession.CurrentUserID, DordalixSession.CurrentSession.CurrentUserName,
                    DordalixSession.CurrentSession.CurrentUserIdentity,
                    transactionName, jobHistoryType, sourceType,
                    description, DateTime.UtcNow, dtCreated,
                    DordalixSession.CurrentSession.RemoteHostName, DordalixSession.CurrentSession.Module.ToString());
            }
            catch (Exception exc)
            {
                Logger.Error(exc, "Error creating or updating job history record for transaction {0}", jobUniqueID);
            }
        }


        /// <summary>
        /// Returns the log history (non-detailed) based upon a given specification.
        /// Since the list of all jobs will grow indefinitely, the calling client can specify more specific
        /// queries to limit the jobs that will be returned.
        /// </summary>
        /// <param name="request"> Request object with the Fetch specification as well as the item ranges to return.</param>
        /// <returns>
        /// Response with a list of jobs filling out the specification and
        /// information about how to retrieve the remaining parts of that list.
        /// </returns>
        public GetJobHistoryLogsResponse GetJobHistoryLogs(GetJobHistoryLogsRequest request)
        {
            // Rows are capped at the system ScanHistoryDisplayLimit for every query type. A
            // missing required filter sets ErrorCode 2 with a localized message and leaves the
            // list null.
            var locale = request.Language;
            var getJobHistoryLogsResponse = new GetJobHistoryLogsResponse();
                int displayCount = SettingsManager.Instance.DordalixSystem.ScanHistoryDisplayLimit;

                IJobHistoryDAO jobHistoryDAO = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
                IList<DataModel.Common.Process.JobHistory> displayList = null;
                // A query type not listed here falls through with ErrorCode 0 and a null display
                // list, so the result depends on how JobHistoryLogHelper.Convert treats null.
                switch (request.QueryType)
                {
                    case JobHistoryLogQuery.PER_DEVICE:
                        if (string.IsNullOrEmpty(request.DeviceID))
                        {
                            getJobHistoryLogsResponse.ErrorCode = 2;
                            getJobHistoryLogsResponse.ErrorMessage = ThinClientResources.Error_DeviceID_Invalid;
                        }
                        else
                        {
                            displayList = jobHistoryDAO.GetItemsByDeviceID(request.DeviceID, displayCount);
                        }
                        break;
                    case JobHistoryLogQuery.PER_SOURCE:
                        if (string.IsNullOrEmpty(request.Source))
                        {
                            getJobHistoryLogsResponse.ErrorCode = 2;
                            getJobHistoryLogsResponse.ErrorMessage = ThinClientResources.Error_Source_Invalid;
                        }
                        else
                        {
                            displayList = jobHistoryDAO.GetItemsBySource(request.Source, displayCount);
                        }
                        break;
                    case JobHistoryLogQuery.PER_USER:
                        if (string.IsNullOrEmpty(request.User))
                        {
                            getJobHistoryLogsResponse.ErrorCode = 2;
                            getJobHistoryLogsResponse.ErrorMessage = ThinClientResources.Error_User_Invalid;
                        }
                        else
                        {
                            displayList = jobHistoryDAO.GetItemsByUser(request.User, displayCount);
                        }
                        break;
                    case JobHistoryLogQuery.PER_USER_BY_SOURCE:
                        if (string.IsNullOrEmpty(request.User))
                        {
                            getJobHistoryLogsResponse.ErrorCode = 2;
                            getJobHistoryLogsResponse.ErrorMessage = ThinClientResources.Error_User_Invalid;
                        }
                        else if (string.IsNullOrEmpty(request.Source))
                        {
                            getJobHistoryLogsResponse.ErrorCode = 2;
                            getJobHistoryLogsResponse.ErrorMessage = ThinClientResources.Error_Source_Invalid;
                        }
                        else
                        {
                            displayList = jobHistoryDAO.GetItemsByUserBySource(request.User, request.Source, displayCount);
                        }
                        break;
                }

                // Logs are converted even when a filter was missing; the device enrichment below
                // runs only for ErrorCode 0.
                getJobHistoryLogsResponse.Logs = new List<JobHistoryLogItem>(JobHistoryLogHelper.Convert(displayList, locale));

                if (getJobHistoryLogsResponse.ErrorCode == 0)
                {
                    var deviceDAO = DAOClassFactory.DefaultClassFactory.GetDeviceDAO();

                    foreach (var item in getJobHistoryLogsResponse.Logs)
                    {
                        //Force UTC time to local time
                        var localDate = item.Date.ToLocalTime();
                        // The stored date is converted to server local time and formatted
                        // invariantly. For example, 14:05:09 UTC on a server at UTC+2 becomes
                        // "16:05:09" after the date part.
                        var localDateString = localDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                        item.LocalDate = localDateString;
                        //Support for LOCAL_CLIENT: The device ID for LOCAL_CLIENT job history will not be a MacAddress but the WiaDeviceId.
                        //And should be in the device table. If it is, then just display the device name and device description.
                        if (item.DeviceID != null)
                        {
                            // The history device ID is tried as a device UniqueID first and, if
                            // that lookup throws, as a MAC address. A second failure is ignored
                            // and leaves the row unchanged.
                            Device device = null;
                            try
                            {
                                device = deviceDAO.GetDeviceByUniqueID(item.DeviceID);
                            }
                            catch (Exception)
                            {
                                try
                                {
                                    device = deviceDAO.GetDeviceByMACAddress(item.DeviceID);
                                }
                                catch (Exception)
                                {
                                }
                            }

                            //if the job has a corresponding device in the device table, the device vendor/model should already have been retrieved.
                            if (device != null)
                            {
                                // When a device is found, DeviceID is overwritten with the device
                                // name, so clients see the name rather than the raw identifier.
                                var deviceInfo = DataModel.Helpers.Converters.DeviceConverter.Convert(device);
                                item.DeviceID = deviceInfo.DeviceName;
                                item.DeviceName = deviceInfo.DeviceName;
                                item.DeviceModel = deviceInfo.DeviceModel;
                            }
                        }
                    }
                }

                return getJobHistoryLogsResponse;
        }

        /// <summary>
        /// Deletion is handed to the queue scheduler instead of running inline.
        /// </summary>
        private void DeleteTransaction(DataModel.Common.Document.Transaction transaction)
        {
            QueueScheduler.Instance.ScheduleTransactionDeletion(transaction);
        }


        // Support function to remove the data for an individual entry/job.
        public void UpdateDeletedTransaction(string jobId)
        {
            try
            {
                using (var transactionContext = TransactionContextFactory.CreateTransactionContext())
                {
                    ITransactionDAO transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();

                    Guid guidJobId;
                    // A parsable GUID is rewritten into the lowercase hyphenated form. For
                    // example, "6F9619FF8B86D011B42D00C04FC964FF" becomes
                    // "6f9619ff-8b86-d011-b42d-00c04fc964ff", so lookups match however the client
                    // formatted the ID.
                    if (Guid.TryParse(jobId, out guidJobId))
                    {
                        jobId = guidJobId.ToString();
                    }

                    DataModel.Common.Document.Transaction transaction = transactionDAO.GetTransactionByUniqueID(jobId);

                    // The environment flag chooses the path: when it is false, deletion goes
                    // through the queue scheduler; when it is true, the row is deleted directly
                    // inside this context.
                    if (!DordalixEnvironment.IsTaldeRo)
                    {
                        // TA 5.5 We need the Delete Thread to remove the TA Job.
                        DeleteTransaction(transaction);
                    }
                    else
                    {
                        transactionDAO.Delete(transaction);
                    }

                    // Delete job history for this item.
                    IJobHistoryDAO jobHistoryDAO = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();

                    // History rows for the job are deleted in the same transaction context, so
                    // they are committed together with the transaction change.
                    jobHistoryDAO.Delete(jobHistoryDAO.GetByJobUniqueID(transaction.UniqueID));

                    // close the transaction
                    transactionContext.Commit();
                }
            }
            catch (Exception exc)
            {
                // The error is logged with the job ID and rethrown, so callers see the failure;
                // nothing was committed.
                Logger.Error(exc, "Unable to delete job: {0}", jobId);
                throw;
            }
        }

        /// <summary>
        /// Retrieves the custom storage string that was last retrieved for this transaction.
        /// </summary>
        /// <param name="jobID"> The transaction UniqueID that we are querying against.</param>
        /// <param name="key"> The user-defined name of the custom data item.</param>
        /// <returns> The string that should be stored - it will be appended to the process name.</returns>
        public string GetCustomStorageStrings(string jobID, string key)
        {
            // The result is an empty string when the key is absent, when the package has no
            // options, or when any lookup or decrypt step throws.
            var storage = string.Empty;
            try
            {
                {
                    ITransactionDAO transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();

                    Guid guidJobId;
                    if (Guid.TryParse(jobID, out guidJobId))
                    {
                        jobID = guidJobId.ToString();
                    }

                    DataModel.Common.Document.Transaction transaction = transactionDAO.GetTransactionByUniqueID(jobID);
                    // The value comes from the PackageOptions dictionary inside the decrypted
                    // export package. Packages from local clients may have no options, which is
                    // why null is tolerated.
                    var package = SecureDataHelper.DecryptXmlData(transaction.DestinationXml).FromXmlDataContract<ExportPackage>();
                    //transaction sent from a Local Client might not have its PackageOptions set.
                    Dictionary<string, string> packageOptions = package.PackageOptions;
                    if (packageOptions != null && packageOptions.ContainsKey(key))
                        storage = packageOptions[key];
                }
            }
            catch (Exception exc)
            {
                Logger.Error(exc, "Unable to lookup job: {0}", jobID);
            }
            return storage;
        }

        /// <summary>
        /// Creates a default DordalixSession if none exists.
        /// </summary>
        private void EnsureDordalixSessionExists()
        {
            // The placeholder session has empty user fields and the RestService module, giving the
            // DAO and history code a current session to read.
            if (DordalixSession.CurrentSession == null)
                DordalixSession.CurrentSession = new DordalixSession(null, null, null, "", "" /*userId, userName*/, "", "", DordalixSession.ModuleName.RestService /*module*/);
        }

        /// <summary>
        /// Stores a user-defined string packet in a specific job.
        /// The string should be prepended with a user-defined alphanumeric component that shouldn't change after it is set.
        /// The string will be appended to the Process Name in the Job History and in the Transaction name.
        /// </summary>
        /// <param name="jobID"> The transaction UniqueID that we are logging against.</param>
        /// <param name="key"> The user-defined name of the custom data item.</param>
        /// <param name="value"> The data in string form to store in the job.</param>
        public void SaveCustomStorageStrings(string jobID, string key, string value)
        {
            try
            {
                // The job ID is normalized like in UpdateDeletedTransaction, then the
                // transaction's encrypted package is decrypted to reach its options.
                ITransactionDAO transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();

                Guid guidJobId;
                if (Guid.TryParse(jobID, out guidJobId))
                {
                    jobID = guidJobId.ToString();
                }

                var transaction = transactionDAO.GetTransactionByUniqueID(jobID);
                var exportPackageData = SecureDataHelper.DecryptXmlData(transaction.DestinationXml).FromXmlDataContract<ExportPackage>();
                //get PackageOptions
                //transaction sent from a Local Client might not have its PackageOptions set.
                Dictionary<string, string> packageOptions = exportPackageData.PackageOptions;
                {
                    // A missing dictionary is created, and the key is added or overwritten. For
                    // example, saving ("ref", "A2") over an existing ("ref", "A1") leaves one
                    // entry holding "A2".
                    if (packageOptions == null)
                        packageOptions = new Dictionary<string, string>();
                    if (!packageOptions.ContainsKey(key))
                        packageOptions.Add(key, value);
                    else
                        packageOptions[key] = value;
                }
                //hold temporarily
                var exportPackage = SecureDataHelper.DecryptXmlData(transaction.DestinationXml).FromXmlDataContract<ExportPackage>();
                // A second decrypted copy of the package receives the merged options, and that
                // copy is re-encrypted and stored.
                exportPackage.PackageOptions = packageOptions;//update with the latest packageOptions

                //update the Destination xml
                transaction.DestinationXml = SecureDataHelper.EncryptXmlData(exportPackage.ToXmlDataContract());
                transactionDAO.Update(transaction);
            }
            catch (Exception exc)
            {
                // Unlike GetCustomStorageStrings, failures here are logged and rethrown, so a
                // write that did not happen is not silent.
                Logger.Error(exc, "Unable to lookup job: {0}", jobID);
                throw;
            }
        }

        /// <summary>
        /// Every call throws NotSupportedException.
        /// </summary>
        public virtual UpdateTransactionResponse UpdateTransaction(UpdateTransactionRequest request)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Update ExportPackage with device model info
        /// This function attempts to find the mapping vendor and model 
        /// to the the one used by Virtual Repository Service.
        /// </summary>
        /// <param name="strDeviceID"> The device ID.</param>
        /// <param name="package"> The package.</param>
        /// <remarks>
        /// This function attemps to decide whether the mapping vrs configuration
        /// exist in the mapping vrs database or files under the xmlpacths/VsService folder,
        /// such as 'OBREFEN_PHASER 6128MFP D.ini.
        /// File name pattern is:  
        /// VENDOR_MODEL.INI
        /// OTHER_OTHER is not mapped into any another configuration file
        /// This function supports fall back to VENDOR_OTHER from VENDOR_MODEL if VENDOR_MODEL cannot be found from 
        /// xmlpaths/VSService folder, and vendor and model are found from mapping DB and are matched to the model 
        /// in VENDOR_MODEL.INI.
        /// </remarks>
        private void UpdateExportPackageWithDeviceModelInfo(string strDeviceID, DataModel.Common.Process.ExportPackage package)
        {
            // A blank device ID skips the lookup, leaving the package's MFP fields as they were.
            if (!string.IsNullOrWhiteSpace(strDeviceID))
            {
                try
                {
                    var devSvc = new DeviceService();
                    var clientDevice = new ClientDevice() {DeviceID = strDeviceID};
                    var device = devSvc.DeviceLookup(clientDevice);
                    // MFPId is saved as soon as the device is found, even if no VRS settings match
                    // below.
                    if (device != null)
                    {//save MFPId regardless vrs configuration files can be found or not.
                        package.MFPId = device.DeviceID;

                        // Vendor and model are trimmed, and missing values stay empty, which
                        // decides which search steps below can run.
                        var sVendor = string.Empty;
                        var sModel = string.Empty;
                        if (!String.IsNullOrEmpty(device.Vendor))
                        {
                            sVendor = device.Vendor.Trim();
                        }
                        if (!String.IsNullOrEmpty(device.Model))
                        {
                            sModel = device.Model.Trim();
                        }

                        var modelInfo = new DeviceModelInfo() { Vendor = sVendor, Model = sModel };
                        // Search order is exact vendor and model, then vendor with OTHER, then
                        // OTHER with OTHER. Each step returns as soon as GetDeviceModelInfo writes
                        // a match into the package.
                        if (!string.IsNullOrEmpty(modelInfo.Vendor) && !string.IsNullOrEmpty(modelInfo.Model))
                        {
                            //search with vendor and model (default)
                            if (GetDeviceModelInfo(modelInfo, package))
                            {//vendor and model are set to VRS configuration file is found from the above search.
                                return;
                            }
                        }

                        if (!string.IsNullOrEmpty(modelInfo.Vendor))
                        {
                            //search with vendor and OTHER ((fall back to vendor OTHER, model OTHER itself can be found)
                            modelInfo.Model = OTHER_MODEL;
                            if (GetDeviceModelInfo(modelInfo, package))
                            {//vendor is set to vendor and model is set to OTHER
                                return;
                            }
                        }

                        //search with OTHER and OTHER 
                        modelInfo = new DeviceModelInfo() { Vendor = OTHER_VENDOR, Model = OTHER_MODEL };
                        // The last step's result is ignored. If it also fails, MFPVendor and
                        // MFPModel keep whatever the package already held.
                        GetDeviceModelInfo(modelInfo, package);
                        //vendor and model are sent to DLP regardless they matche a VRS configuration file or not.
                    }
                }
                catch (Exception exc)
                {
                    // Lookup errors are logged as warnings and not rethrown, so EndTransaction
                    // continues without device model data.
                    Logger.Warn(exc, "Error finding the device with ID {0}", strDeviceID);
                }
            }
        }

        /// <summary>
        /// Get Device Model Info returns a vrs configuration file based on the given model.
        /// </summary>
        /// <param name="oModelInfo"> The Model information.</param>
        /// <param name="package"> The package.</param>
        /// <returns> True if a vrs configuration file is found from either mapping vrs database or ENUM list; false otherwise.</returns>
        /// <remarks>
        /// get device model with the specified vendor and model from Database first
        /// then fall back to ENUM list
        /// </remarks>
        private bool GetDeviceModelInfo(DeviceModelInfo oModelInfo, DataModel.Common.Process.ExportPackage package)
        {
            // The database mapping is tried first. It counts only if its mapped vendor and model
            // also have a settings file, because GetDeviceModelInfoFromDB checks that before
            // returning.
            DeviceModelInfo oNewModelInfo = GetDeviceModelInfoFromDB(oModelInfo);
            if (oNewModelInfo != null)
            {
                package.MFPVendor = oNewModelInfo.Vendor;
                package.MFPModel = oNewModelInfo.Model;
                return true;
            }

            // The file fallback uses the original vendor and model, uppercased with underscores.
            oNewModelInfo = GetDeviceModelInfoFromFiles(oModelInfo);
            if (oNewModelInfo != null)
            {
                package.MFPVendor = oNewModelInfo.Vendor;
                package.MFPModel = oNewModelInfo.Model;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get the device model info
        /// </summary>
        /// <param name="oModelInfo"> The model info.</param>
        /// <returns> The device model info.</returns>
        /// <remarks>
        /// get device model from enum list
        /// if it exists, return model, otherwise return 'Unknown_Model'
        /// </remarks> 
        private static DeviceModelInfo GetDeviceModelInfoFromFiles(DeviceModelInfo oModelInfo)
        {
            // A model of OTHER is replaced by UNKNOWN on the caller's object before the name is
            // built, so the argument is modified as well.
            if (oModelInfo.Model.ToUpper().Equals(OTHER_MODEL))
            {
                // Vendor specified, but model is not found, use 'Unknown_Model'
                oModelInfo.Model = UNKNOWN_MODEL;
            }

            // Spaces become underscores and both parts are uppercased. For example, vendor "Abc
            // Co" and model "X 100" produce "ABC_CO" and "X_100", and the file probed is
            // ABC_CO_X_100.ini.
            DeviceModelInfo oNewModelInfo = new DeviceModelInfo()
            {
                Model = oModelInfo.Model.ToUpper().Replace(' ', '_'),
                Vendor = oModelInfo.Vendor.ToUpper().Replace(' ', '_')
            };

            // Verify the vendor/model can be found from MFP's VSService directory
            var vrsSettingLocation = DordalixPathUtil.getVRSPatchFolder();
            bool fileExist = false;

            string sFullPath;
            sFullPath = Path.Combine(vrsSettingLocation, oNewModelInfo.Vendor + "_" + oNewModelInfo.Model + INF_TAIL);

            // Only the file's presence is checked; its content is not read here.
            fileExist = File.Exists(sFullPath);

            if (fileExist)
            {
                Logger.Warn("Found non-default vrs settings file for " + oNewModelInfo.Vendor + "-" + oNewModelInfo.Model + ":" + sFullPath);
                // The normalized vendor and model, not the caller's originals, are returned and
                // end up in the package.
                return oNewModelInfo;
            }


            // A missing file returns null so the caller can try the next fallback.
            Logger.Warn("Unable to find non-default vrs settings file for " + oNewModelInfo.Vendor + "-" + oNewModelInfo.Model + ":" + sFullPath);

            //vendor and model can not be matched in the enum file.
            return null;
        }

        /// <summary>
        /// Get the device model info from the DB
        /// </summary>
        /// <param name="deviceInfo"> The device info.</param>
        /// <returns> The device model info.</returns>
        private DeviceModelInfo GetDeviceModelInfoFromDB(DeviceModelInfo deviceInfo)
        {
            try
            {
                ICustomVrsMappingDAO customVrsMappingDAO = DAOClassFactory.DefaultClassFactory.GetCustomVrsMappingDAO();

                //the engine is supposed to get a match from the DB.
                CustomVrsMapping mappingCofig = customVrsMappingDAO.SearchByVendorAndModel(deviceInfo.Vendor, deviceInfo.Model);
                // A match is passed through GetDeviceModelInfoFromFiles, so a mapping whose target
                // file is missing returns null and the caller falls back to the file search.
                if (mappingCofig != null)
                {
                    Logger.Warn("Found non-default vrs settings file for " + deviceInfo.Vendor + "-" + deviceInfo.Model + ": Database");
                    DeviceModelInfo oNewModelInfo = new DeviceModelInfo()
                    {
                        Vendor = mappingCofig.MAPPINGVENDOR,
                        Model = mappingCofig.MAPPINGMODEL,
                    };
                    oNewModelInfo = GetDeviceModelInfoFromFiles(oNewModelInfo);
                    return oNewModelInfo;
                }
            }
            catch
            {//don't return null as the search should proceed with ENUM list.
                // Exceptions from the mapping lookup are logged as warnings and turned into null,
                // so the file-based search still runs.
                Logger.Warn("Unable to find non-default vrs settings file for " + deviceInfo.Vendor + "-" + deviceInfo.Model + ": Database");
            }
            return null;
        }
    }
}
