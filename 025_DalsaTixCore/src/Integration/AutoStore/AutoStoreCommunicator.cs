/*
 * Pushes captured documents and their metadata to a remote capture service through
 * AutostoreClient, either a single document by id or every eligible document of a folder. Each
 * entry point opens one AutostoreClient, tests the connection and throws a user exception if the
 * test fails. Metadata reads, file data, rejection and unrejection each go through their own core
 * capture service channel, opened and disposed per call. Field collections are built from runtime
 * fields and system fields, while table fields go into the shared tableCollection as a side
 * effect, and PopulateDocumentInfo attaches that collection to each DocumentInfo. A folder run
 * loads the folder and its fields before any document, because every document then reuses
 * folderFields and folderTables.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;

using Agility.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;

using RuntimeField = DalsaTix.Core.Model.Capture.RuntimeField;

namespace DalsaTix.Core.Integration.AutoStore
{
    /// <summary>
    /// One instance holds the state of one run. The constructor supplies the session, site, ids and
    /// file type, and the folder, field and table members are filled in and changed as the run
    /// proceeds, with no locking.
    /// </summary>
    public class AutoStoreCommunicator
    {
        private string sessionId = string.Empty;
        private string integrationSitePath;
        /// <summary>
        /// Marks the document whose tables are being read. It starts empty and is only set just
        /// before a document's fields are built.
        /// </summary>
        private string documentId = string.Empty;
        /// <summary>
        /// Selects where table rows come from. While it is empty, PopulateFolderOrDocumentFields
        /// builds them from the folder's own table field; once it holds a document id, it asks the
        /// service for that document's table values.
        /// </summary>
        private string tableDocumentId = string.Empty;
        private string folderId = string.Empty;
        private AutoStoreAuthenticationType authenticationType;

        /// <summary>
        /// Invalid means no file type is requested. GetDocumentStreamAndMimeType then passes an
        /// empty string to GetDocumentFileData.
        /// </summary>
        private DocumentFileType fileType = DocumentFileType.Invalid;

        //AutoStore Values
        private bool submitRejectedDocuments = false;
        /// <summary>
        /// Set only by SendFolderAndMetadataToAutoStore. While it is null, PopulateDocumentInfo
        /// leaves BatchFields unset, as happens in the single-document path on a fresh instance.
        /// </summary>
        private AsOccContract.FieldCollection folderFields;

        /// <summary>
        /// Shared by every document of a folder run. SubmitDocumentInFolder clears it first so
        /// tables from one document do not go out with the next, and then puts the folder's own
        /// tables back.
        /// </summary>
        private AsOccContract.TableCollection tableCollection = new AsOccContract.TableCollection();
        /// <summary>
        /// Holds the tables made from the folder's own table fields. They are copied back into
        /// tableCollection before each folder document is built.
        /// </summary>
        private AsOccContract.TableCollection folderTables = new AsOccContract.TableCollection();
        private Folder folder;

        /// <summary>
        /// connectionMode is stored as the authentication type handed to every AutostoreClient.
        /// When submitRejectedDocuments is on, both entry points send only documents with the
        /// resubmit rejection reason; when it is off, they send only unrejected documents.
        /// </summary>
        public AutoStoreCommunicator(string sessionId, string integrationSitePath, string documentId, string folderId, DocumentFileType fileType, bool submitRejectedDocuments, AutoStoreAuthenticationType connectionMode)
        {
            this.sessionId = sessionId;
            this.integrationSitePath = integrationSitePath;
            this.documentId = documentId;
            this.folderId = folderId;
            this.fileType = fileType;
            this.submitRejectedDocuments = submitRejectedDocuments;
            this.authenticationType = connectionMode;
        }

        public void SendFolderAndMetadataToAutoStore()
        {
            // One client serves the whole run. AutostoreClient rebuilds its channel on each call,
            // so this object only carries the address and authentication type.
            using (var autostoreClient = new AutostoreClient(integrationSitePath, this.authenticationType))
            {
                if (autostoreClient.TestConnection())
                {
                    // Must run first, because folder is used by the field population below, by
                    // GetFolderHasRejectionsFieldValue and by both submit loops.
                    GetFolderWithMetadata();

                    // On a fresh instance tableDocumentId is still empty here, so folder table
                    // fields are read from the folder itself and land in tableCollection.
                    folderFields = PopulateFolderOrDocumentFields(folder.Fields);
                    folderFields.AddRange(PopulateSystemFields(folder.SystemFields, true));
                    // Keeps the folder's tables so that SubmitDocumentInFolder can restore them
                    // after it clears the tables of the previous document.
                    foreach (AsOccContract.Table table in tableCollection)
                    {
                        folderTables.Add(table);
                    }

                    // The resubmit path needs both the folder's rejection field to be true and the
                    // option to be on. With the option on but no rejections recorded, the run
                    // takes the normal path and sends every unrejected document.
                    if (GetFolderHasRejectionsFieldValue() && submitRejectedDocuments)
                    {
                        ResubmitFailedDocumentsInFolderToAutoStore(autostoreClient);
                    }
                    else
                    {
                        SubmitAllDocumentsInFolderToAutoStore(autostoreClient);
                    }
                }
                else
                {
                    // The failed test was already processed inside AutostoreClient.TestConnection;
                    // this throw stops the run.
                    throw ExceptionHandler.CreateUserException(ErrorCode.FailedTestConnectionToAutoStore, null);
                }
            }
        }

        /// <summary>
        /// Sends a document and its metadata from Agility Capture to AutoStore
        /// </summary>
        public void SendDocumentAndMetadataToAutoStore()
        {
            using (var autostoreClient = new AutostoreClient(integrationSitePath, this.authenticationType))
            {
                if (autostoreClient.TestConnection())
                {
                    // Null means the file could not be read. GetDocumentStreamAndMimeType has then
                    // already rejected the document, so nothing more is done with it.
                    DocumentSourceFile documentFile = GetDocumentStreamAndMimeType(documentId);
                    if (documentFile != null)
                    {
                        Document document = GetDoumentWithMetadata(documentId);
                        AsOccContract.FieldCollection documentFields = new AsOccContract.FieldCollection();

                        // Set before the fields are built so that table fields are read from this
                        // document and not from a folder.
                        tableDocumentId = document.Id;
                        documentFields = PopulateFolderOrDocumentFields(document.Fields);
                        documentFields.AddRange(PopulateSystemFields(document.SystemFields, false));
                        // The document's Name is passed as the document class, and its FileName is
                        // the source of the created file name.
                        AsOccContract.DocumentInfo docInfo = PopulateDocumentInfo(document.Name, document.FileName, documentFile.MimeType, documentFields);

                        //if rejected and only submit rejected
                        if ((this.submitRejectedDocuments && document.RejectionReason == Strings.GetString(StringName.DOCUMENT_REJECTION_RESUBMIT_TO_AUTOSTORE)) ||
                            (!this.submitRejectedDocuments && !document.Rejected))
                        {
                            //Submit Document
                            if (autostoreClient.SendDocument(documentFile.SourceFile, docInfo, document.Id))
                            {
                                //Unreject document
                                if (document.RejectionReason ==
                                    Strings.GetString(StringName.DOCUMENT_REJECTION_RESUBMIT_TO_AUTOSTORE))
                                {
                                    // Uses the constructor's documentId, which is the id this
                                    // document was loaded by.
                                    UnrejectDocument(this.documentId);
                                }
                            }
                            else
                            {
                                // A failed send rejects the document with the resubmit reason, so
                                // a later run with submitRejectedDocuments on picks it up.
                                // Example: with the option off, an unrejected document whose send
                                // returns false is rejected; the next run with the option on sends
                                // it and, if that succeeds, unrejects it.
                                RejectFailedDocument(this.documentId, false);
                            }
                        }
                    }
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FailedTestConnectionToAutoStore, null);
                }
            }
        }

        /// <summary>
        /// Documents with any rejection are skipped, whatever their reason.
        /// </summary>
        private void SubmitAllDocumentsInFolderToAutoStore(AutostoreClient client)
        {
            foreach (var document in folder.Documents)
            {
                if (!document.Rejected)
                {
                    SubmitDocumentInFolder(client, document);
                }
            }
        }

        /// <summary>
        /// Only the rejection reason is compared, with the resubmit string. Documents rejected by
        /// RejectFailedDocument with isFileError set carry the other reason string and are not
        /// matched, unless the two strings are equal.
        /// </summary>
        private void ResubmitFailedDocumentsInFolderToAutoStore(AutostoreClient client)
        {
            foreach (var document in folder.Documents)
            {
                if (document.RejectionReason == Strings.GetString(StringName.DOCUMENT_REJECTION_RESUBMIT_TO_AUTOSTORE))
                {
                    SubmitDocumentInFolder(client, document);
                }
            }
        }

        /// <summary>
        /// The order of steps matters. The file is fetched first, so a missing file skips the
        /// document after it has been rejected. Tables are reset next, and only then are fields
        /// built, because building fields appends this document's tables to tableCollection.
        /// </summary>
        private void SubmitDocumentInFolder(AutostoreClient client, Document document)
        {
            var documentFile = GetDocumentStreamAndMimeType(document.Id);

            if (documentFile != null)
            {
                // Clears tables from the previous document and keeps the folder's tables before this
                // document's table fields add theirs.
                tableCollection.Clear();
                foreach (AsOccContract.Table table in folderTables)
                {
                    tableCollection.Add(table);
                }
                // A non-empty id makes table fields come from GetDoumentTableFieldWithColumnName
                // for this document.
                tableDocumentId = document.Id;

                //Document Fields
                var documentFields = PopulateFolderOrDocumentFields(document.Fields);
                documentFields.AddRange(PopulateSystemFields(document.SystemFields, false));

                AsOccContract.DocumentInfo docInfo = PopulateDocumentInfo(document.Name, document.FileName, documentFile.MimeType, documentFields);

                //Submit Document
                if (client.SendDocument(documentFile.SourceFile, docInfo, document.Id))
                {
                    //Unreject document
                    if (document.RejectionReason == Strings.GetString(StringName.DOCUMENT_REJECTION_RESUBMIT_TO_AUTOSTORE))
                    {
                        UnrejectDocument(document.Id);
                    }
                }
                else
                {
                    RejectFailedDocument(document.Id, false);
                }
            }
        }

        /// <summary>
        /// CreatedFileName keeps the base name of fileName and adds the extension MimeAssistant
        /// gives for mimeType. For example, "scan.tif" yields "scan" followed by that extension,
        /// whatever the original extension was. Tables is always tableCollection, so it contains
        /// whatever was added since the last clear.
        /// </summary>
        private AsOccContract.DocumentInfo PopulateDocumentInfo(string documentClass, string fileName, string mimeType, AsOccContract.FieldCollection documentFields)
        {
            var documentInfo = new AsOccContract.DocumentInfo();

            documentInfo.DocumentClass = documentClass;
            documentInfo.CreatedFileName = Path.GetFileNameWithoutExtension(fileName) + MimeAssistant.GetFileExtension(mimeType);
            documentInfo.DocumentFields = documentFields;

            if (folderFields != null)
            {
                documentInfo.BatchFields = folderFields;
            }

            documentInfo.Tables = tableCollection;
            return documentInfo;
        }

        /// <summary>
        /// Loads the folder named by folderId into the folder member, with its fields, system
        /// fields and documents as the service returns them.
        /// </summary>
        private void GetFolderWithMetadata()
        {
            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                var serviceChannel = channelFactory.CreateChannel();
                
                folder = serviceChannel.GetFolder(sessionId, null, new CaptureObject { FolderId = folderId });
            }
        }

        /// <summary>
        /// Returns only the non-table fields, each value converted with the invariant culture.
        /// Table fields are not returned: a table with at least one row becomes a Table appended to
        /// tableCollection, and a null or empty table is dropped.
        /// </summary>
        private AsOccContract.FieldCollection PopulateFolderOrDocumentFields(RuntimeFieldDataCollection runtimeFields)
        {
            var documentFields = new AsOccContract.FieldCollection();

            foreach (RuntimeFieldData runtimeField in runtimeFields)
            {
                if (runtimeField.FieldType != (int)CaptureFieldType.Table)
                {
                    var documentField = new AsOccContract.Field();
                    documentField.Name = runtimeField.Name;
                    documentField.Content = Convert.ToString(runtimeField.Value, CultureInfo.InvariantCulture);

                    documentFields.Add(documentField);
                }
                else
                {
                    if (runtimeField.Table != null && runtimeField.Table.Rows.Count > 0)
                    {
                        var tableField = new AsOccContract.Table();
                        tableField.tableName = runtimeField.Name;

                        var tableFieldIdentity = new TableFieldIdentity();
                        tableFieldIdentity.Name = runtimeField.Name;
                        tableFieldIdentity.Id = runtimeField.Id;

                        // Folder fields are populated before any document id is set; their table rows
                        // come from the folder's own table field.
                        using (var tableValues = string.IsNullOrEmpty(tableDocumentId) ? GetFolderTableField(runtimeField.Table) : GetDoumentTableFieldWithColumnName(tableFieldIdentity))
                        {
                            // Only the first DataTable of the set is read.
                            var tableDataTable = tableValues.Tables[0];
                            foreach (DataColumn dataColumn in tableDataTable.Columns)
                            {
                                // The header lists column names in DataTable column order, and
                                // each data row below follows the same order. A table with three
                                // columns therefore gives a header of three items and three items
                                // per row.
                                tableField.headerRow.AddItem(dataColumn.ColumnName);
                            }

                            foreach (DataRow tableRows in tableDataTable.Rows)
                            {
                                var tableRow = new AsOccContract.Table.Row();

                                for (var i = 0; i < tableDataTable.Columns.Count; i++)
                                {
                                    // Each cell is looked up by its column's name and converted
                                    // with the invariant culture.
                                    tableRow.AddItem(Convert.ToString(tableRows[tableDataTable.Columns[i].ColumnName], CultureInfo.InvariantCulture));
                                }
                                tableField.TableRows.Add(tableRow);
                            }
                            tableCollection.Add(tableField);
                        }
                    }
                }
            }

            return documentFields;
        }

        /// <summary>
        /// isFolder picks the folder or the document system-field configuration, which supplies
        /// each output field's name by matching the runtime field id. Array system fields, as
        /// IsArraySystemField decides for that isFolder, are skipped.
        /// </summary>
        private AsOccContract.FieldCollection PopulateSystemFields(RuntimeFieldCollection systemFields, bool isFolder)
        {
            var docAssistantFields = new AsOccContract.FieldCollection();

            CaptureFieldCollection configFields = isFolder ? CaptureConfigurationConstants.GetFolderTypeSystemFields() :
                CaptureConfigurationConstants.GetDocumentTypeSystemFields();

            foreach (RuntimeField systemField in systemFields)
            {
                if (!CaptureConfigurationConstants.IsArraySystemField(systemField.Id, isFolder))
                {
                    var docAssistantField = new AsOccContract.Field();

                    docAssistantField.Name = configFields.FirstOrDefault(x => x.Identity.Id == systemField.Id).Name;
                    docAssistantField.Content = Convert.ToString(systemField.Value, CultureInfo.InvariantCulture);
                    docAssistantFields.Add(docAssistantField);
                }
            }

            return docAssistantFields;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Here the job should not suspend.")]
        private DocumentSourceFile GetDocumentStreamAndMimeType(string docId)
        {
            DocumentSourceFile retVal = null;
            var rejectFailedDocument = false;
            
            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {

                var serviceChannel = channelFactory.CreateChannel();
                var fileTypeString = string.Empty;
                if (this.fileType != DocumentFileType.Invalid)
                {
                    fileTypeString = this.fileType.ToString();
                }

                try
                {
                    retVal = serviceChannel.GetDocumentFileData(sessionId, null, docId, fileTypeString);
                    if (retVal == null)
                    {
                        rejectFailedDocument = true;
                    }
                }
                catch (System.Exception ex)
                {
                    ExceptionHandler.ProcessException(ex);
                    rejectFailedDocument = true;
                }

                if (rejectFailedDocument)
                {
                    // The rejection runs outside the try, so an exception raised by RejectDocument
                    // itself still reaches the caller.
                    RejectFailedDocument(docId, true);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Loads one document's fields and system fields for the single-document path.
        /// </summary>
        private Document GetDoumentWithMetadata(string docId)
        {
            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                var serviceChannel = channelFactory.CreateChannel();
                return serviceChannel.GetDocument(sessionId, null, new CaptureObject { DocumentId = docId }, false);
            }
        }

        /// <summary>
        /// Reads the table values of tableDocumentId rather than of a passed id, so tableDocumentId
        /// must be set before this is called.
        /// </summary>
        private DataSet GetDoumentTableFieldWithColumnName(TableFieldIdentity tableFieldIdentity)
        {
            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                var serviceChannel = channelFactory.CreateChannel();
                var captureObject = new CaptureObject { DocumentId = tableDocumentId };
                using (DataSet dataSet = serviceChannel.GetDocumentTableFieldValue(sessionId, null, captureObject, tableFieldIdentity, null))
                {
                    return dataSet;
                }
            }
        }

        /// <summary>
        /// GetDocumentTableFieldValue reads document fields only, so a folder table is built from
        /// the folder's table field: column names from its column mappings, and each row's cell
        /// values in column order.
        /// </summary>
        private static DataSet GetFolderTableField(RuntimeTableField table)
        {
            var dataSet = new DataSet { Locale = CultureInfo.InvariantCulture };
            DataTable dataTable = dataSet.Tables.Add();
            foreach (ColumnMapping column in table.ColumnMappings)
            {
                // Columns are typed object, so cell values go in without conversion.
                dataTable.Columns.Add(column.Name, typeof(object));
            }

            foreach (RuntimeTableRow row in table.Rows)
            {
                // Cells map to columns by position, so each row's cell order must match the order
                // of ColumnMappings.
                dataTable.Rows.Add(row.Cells.Select(cell => cell.Value).ToArray());
            }

            return dataSet;
        }

        //returns document to Fix Document Errors Queue
        private void RejectFailedDocument(string documentToReject, bool isFileError)
        {
            // isFileError picks the reason text. True means the file could not be read, and false
            // means the send failed; only the false reason is the resubmit string that the submit
            // filters look for.
            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                var serviceChannel = channelFactory.CreateChannel();

                serviceChannel.RejectDocument(sessionId, documentToReject, isFileError ? Strings.GetString(StringName.DOCUMENT_REJECTION_RESUBMIT_TO_AUTOSTORE_AFTER_FILE_ERROR) : Strings.GetString(StringName.DOCUMENT_REJECTION_RESUBMIT_TO_AUTOSTORE));
            }
        }

        /// <summary>
        /// Wraps the single id in a StringCollection, because UnrejectDocuments takes a list of
        /// ids.
        /// </summary>
        private void UnrejectDocument(string documentToUnreject)
        {
            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                var serviceChannel = channelFactory.CreateChannel();

                var documentIds = new StringCollection();
                documentIds.Add(documentToUnreject);

                serviceChannel.UnrejectDocuments(sessionId, documentIds, null);
            }
        }

        /// <summary>
        /// Reads one folder field by its fixed runtime id and converts its value to bool with the
        /// invariant culture. The folder must already be loaded, because its Id is used.
        /// </summary>
        private bool GetFolderHasRejectionsFieldValue()
        {
            using (var channelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
            {
                var serviceChannel = channelFactory.CreateChannel();

                var captureObject = new CaptureObject { FolderId = folder.Id };
                var runtimeFieldIdentity = new RuntimeFieldIdentity { Id = "A26F4EB254824DBFB181B698AAE15605" }; //Rejected

                return Convert.ToBoolean(serviceChannel.GetFolderFieldValue(sessionId, null, captureObject, runtimeFieldIdentity, null).Value, CultureInfo.InvariantCulture);
            }
        }
    }
}
