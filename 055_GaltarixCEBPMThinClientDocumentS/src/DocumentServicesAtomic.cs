namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using global::Galtarix.CEBPM.DataLayer.Api;
    using global::Galtarix.CEBPM.ThinClient.DocumentServices.Common;
    using global::Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
    using global::Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
    using global::Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
    using global::Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
    using global::Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
    using global::Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
    using global::Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
    using global::Galtarix.CEBPM.ThinClient.DocumentServices.Session;
    using global::Galtarix.Reporting.Integration;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using IDocument = Galtarix.CEBPM.DataLayer.Api.IDocument;

    /// <summary>
    ///     This is an internal class for Document Services CEBPM Server component that allows stateless interface with the data layer. Clients should
    ///     NOT use this class directly but rather use the <see cref="IDocumentServicesAtomic" /> interface that is transparently provided by Document Services
    ///     CEBPM Server.
    /// </summary>
    internal class DocumentServicesAtomic : IDocumentServicesAtomic, IDocumentValidationServices, IDocumentServicesCommon, IDisposable
    {
        #region Fields

        internal readonly SessionDataManager SessionDataManager;
        private readonly DocumentServices _ds;
        private readonly LicensingManager LicensingManager;

        private readonly ReportingManager ReportingManager;

        private static readonly Logger Logger = Logger.GetInstance();

        #endregion Fields

        #region Constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DocumentServicesAtomic" /> class.
        /// </summary>
        /// <param name="ds">An object of type <see cref="DocumentServices" />.</param>
        public DocumentServicesAtomic(DocumentServices ds)
        {
            _ds = ds;
            SessionDataManager = _ds.SessionDataManager;
            ReportingManager = _ds.ReportingManager;
            LicensingManager = _ds.LicensingManager;
        }

        #endregion Constructors

        #region Methods

        public Folder GetFolder(CommonInfo info, string folderId)
        {
            return _ds.GetFolder(info, folderId);
        }

        public string CreateFolder(CommonInfo info, string parentId,
            IEnumerable<FieldIdentityValuePair> properties, int insertIndex = -1)
        {
            IList<Folder> subfolders = new List<Folder>();
            IList<Document> documents = new List<Document>();
            IList<Field> fields = new List<Field>();
            // An empty parentId is turned into null, so an empty string and null are both passed
            // on as no parent.
            var folder = new Folder("", parentId == string.Empty ? null : parentId, subfolders, documents, fields, 0);

            //Fill the fields
            if (properties != null)
            {
                if (folder.Fields == null)
                {
                    folder.Fields = new List<Field>();
                }
                foreach (FieldIdentityValuePair keyVal in properties)
                {
                    // Ids that name a system property are applied straight to the folder. All
                    // other ids become user fields, so a system id never appears as a field as
                    // well.
                    if (!Folder.SetSystemPropertyValue(folder, keyVal.FieldIdentity.FieldId, keyVal.Value))
                    {
                        var field = new Field { Id = keyVal.FieldIdentity.FieldId, Value = keyVal.Value };
                        folder.Fields.Add(field);
                    }
                }
            }

            BatchEditResults batchEditResults = _ds.CreateFolder(info, folder, insertIndex);

            // The id comes back from the created folder, because the local folder object was built
            // with an empty id.
            return batchEditResults.SourceResult.Folder.Id;
        }

        public void DeleteFolder(CommonInfo info, string folderId)
        {
            _ds.DeleteFolder(info, folderId);
        }

        public void MergeFolder(CommonInfo info, string folderId, string toFolderId)
        {
            _ds.MergeFolder(info, folderId, toFolderId);
        }

        public string SplitFolder(CommonInfo info, string folderId, int index)
        {
            BatchEditResults results = _ds.SplitFolder(info, folderId, index);
            return results.DestinationResult.Folder.Id;
        }

        public void MoveFolder(CommonInfo info, string folderId, string toFolderId, int insertIndex)
        {
            // Times where this function is used in CMU is in 3 operations only at the moment:
            //   1. move folder from MANUAL CE project to AUTO CE project -> manual review with/without classification
            //   2. move folder from AUTO CE project to MANUAL CE project -> classification
            //   3. move folder from AUTO CE project to FAILED_PAGES project -> page rejection

            IRepository rep = _ds.Repository;
            var s = new InternalSessionData(info);
            var docs = new List<IDocument>();

            // The folder is loaded before the move so that its original root is known. That root
            // decides whether the move stays inside one batch or crosses between batches.
            var folder = rep.GetFolderById(folderId);
            rep.MoveFolders(new[] { folderId }, toFolderId, insertIndex);

            // All documents of the folder and its subfolders are gathered, read-only ones too.
            Utils.GetFolderDocuments(folder, docs, skipReadOnly: false);

            // The reporting session opens on the source batch root. If the folder is itself a
            // root, RootFolder is null and the folder is used instead.
            var reporting = ReportingManager.OpenReportingBatchSession(s, folder.RootFolder ?? folder);

            IFolderInfo toFolder = rep.GetFolderInformation(toFolderId);

            var batchRootFolderId = (folder.RootFolder ?? folder).Id;
            // If the target folder has no root id, it is a root itself, so its own id stands in
            // for the root.
            var toFolderRootFolderId = toFolder.RootFolderId ?? toFolderId;
            // When both roots match, the move happened inside one batch and is reported once as a
            // move. Otherwise it is reported as leaving the source batch and entering the target
            // batch, and each batch gets its own session.
            if (batchRootFolderId == toFolderRootFolderId)
            {
                reporting.ReportMoveFolder(docs);
                ReportingManager.SaveReportingBatchSession(s, reporting, true);

                return;
            }

            // The source batch session is saved before the target session opens, so that each
            // batch records only its own side of the move.
            reporting.ReportMoveFolderOut(docs);
            ReportingManager.SaveReportingBatchSession(s, reporting, true);

            var toFolderRootFolder = rep.GetFolderById(toFolderRootFolderId);
            reporting = ReportingManager.OpenReportingBatchSession(s, toFolderRootFolder);
            reporting.ReportMoveFolderIn(docs);
            ReportingManager.SaveReportingBatchSession(s, reporting, true);
        }

        public Document GetDocument(CommonInfo info, string docId)
        {
            return _ds.GetDocument(info, docId);
        }

        public IEnumerable<DocumentIdentity> CreateDocuments(CommonInfo info, string parentId, string folderTypeXml,
            IEnumerable<FieldIdentityValuePair> folderProps, IEnumerable<DocumentDataInput> documentDataList, int insertIndex = -1)
        {
            return _ds.DocumentManager.CreateDocuments(SessionDataManager.GetSessionData(info), parentId, folderTypeXml, folderProps, documentDataList, insertIndex);
        }

        public BatchEditResults UpdateDocument(CommonInfo info, Document document)
        {
            return _ds.UpdateDocument(info, document);
        }

        public void DeleteDocument(CommonInfo info, string docId)
        {
            DeleteDocuments(info, new List<string>() { docId });
        }

        public void DeleteDocuments(CommonInfo info, IEnumerable<string> docIds)
        {
            var log = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServicesAtomic.DeleteDocuments[" + info.BatchId + "] docIds = " + Utils.ToString(docIds)) : null;

            // Convert to list for speed
            IList<string> ids = docIds as IList<string> ?? docIds.ToList();
            // An empty id list does nothing beyond logging. The repository and reporting sessions
            // are never touched.
            if (ids.Any())
            {
                IRepository rep = _ds.Repository;
                string rootFolderId = null;
                var dlDocs = new Dictionary<string, IEnumerable<string>>();
                foreach (string docId in ids)
                {
                    IDocumentInfo dlDoc = rep.GetDocumentInformation(docId);
                    // The page ids are read while the document still exists, because the report of
                    // each deletion needs them after the delete has run.
                    dlDocs.Add(dlDoc.Id, dlDoc.LoadPages().Select(p => p.Id)); // Gets page ids while the doc is still valid
                    // The root folder is taken from the first document only. Every id in one call
                    // is treated as belonging to that same batch root.
                    rootFolderId = rootFolderId ?? dlDoc.RootFolderId;
                }

                // The delete runs under the current repository session. Reporting happens only
                // after it succeeds, so a failed delete leaves no report behind.
                rep.DeleteDocuments(rootFolderId, ids, rep.SessionId);

                var s = new InternalSessionData(info);
                var rootFolder = rep.GetFolderById(rootFolderId);
                var reporting = ReportingManager.OpenReportingBatchSession(s, rootFolder);
                foreach (var d in dlDocs)
                {
                    reporting.ReportDeleteDocument(d.Key, d.Value);
                }

                ReportingManager.SaveReportingBatchSession(s, reporting, true);

                // Orphan cleanup of the hierarchy runs only in the Azure configuration.
                if (ConfigurationManager.IsAzure)
                {
                    _ds.DataLayerManager.RemoveHierarchyOrphans(rootFolderId);
                }
            }

            Logger.LogEnd(log);
        }

        public void MergeDocument(CommonInfo info, string docId, string toDocId)
        {
            MergeDocuments(info, new[] { toDocId, docId }); //// SDK's signature was MergeDocument(info, srcDocId, targetDocId) but we actually merge a srcDocId INTO a targetDocId changing the target ID;
        }

        public void MergeDocuments(CommonInfo info, IEnumerable<string> docIds)
        {
            try
            {
                // At least two ids are required, because the first is the target and the rest are
                // sources. Fewer ids throw before any repository call.
                Check.Parameter(docIds, "docIds").IsNotNull().ContainsAtLeast(2);

                IList<string> docIdsList = docIds as IList<string> ?? docIds.ToList();

                IRepository repository = _ds.Repository;

                // The first id is the merge target. Every later id is a source document merged
                // into it.
                string targetDocId = docIdsList.First();
                IDocument targetDocument = repository.GetDocumentById(targetDocId);
                DocumentManager.ValidateDocumentForMerge(targetDocument, targetDocId);
                var rootFolderIdsForPageIds = new Dictionary<string, IEnumerable<string>>();
                // Source information is loaded before the merge, because the source documents no
                // longer exist as separate documents afterwards.
                List<IDocumentInfo> sourceDocumentsInfo = docIdsList.Skip(1).Select(d => repository.GetDocumentInformation(d)).ToList();

                // Find path from the deepest subfolder
                string closestSubFolderId = Utils.FindClosestSubfolderForMerge(repository, targetDocument, sourceDocumentsInfo);

                foreach (IDocumentInfo sourceDocInfo in sourceDocumentsInfo)
                {
                    // The page ids are read now, while each source document is still valid. The
                    // lazy Select is built over pages that are already loaded, so reporting can
                    // still list them after the merge.
                    rootFolderIdsForPageIds.Add(sourceDocInfo.Id, sourceDocInfo.LoadPages().Select(p => p.Id)); // Gets page ids while the doc is still valid
                }

                // The merge is performed within the closest common subfolder found above. The
                // folder it returns is then used as the reporting scope.
                IFolder mergeFolder = repository.MergeDocuments(closestSubFolderId, docIdsList, repository.SessionId);

                // Reporting merge
                var s = new InternalSessionData(info);
                IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(s, mergeFolder);

                foreach (var d in rootFolderIdsForPageIds)
                {
                    reporting.ReportMergeDocument(d.Key, targetDocId, d.Value);
                }

                // The target document is looked up in the merged folder, so the save is given the
                // document as it is after the merge.
                ReportingManager.SaveReportingBatchSession(s, reporting, true, mergeFolder.FindDocument(targetDocId));
            }
            catch (Exception ex)
            {
                // The error is logged and passed to the generic handler, and the original
                // exception is then rethrown with its stack trace intact.
                Logger.LogError(ex.Message, ex);
                ExceptionHandler.HandleGenericException(ex, DSErrorCode.ERROR_MERGE_DOCUMENTS, "ERROR_MERGE_DOCUMENTS");
                throw;
            }
        }

        public string SplitDocument(CommonInfo info, string docId, int pageIndex, bool inheritData = false)
        {
            BatchEditResults results = _ds.SplitDocument(info, docId, pageIndex, inheritData);
            return results.DestinationResult.Document.Id;
        }

        public IEnumerable<string> SplitDocumentAndClassify(CommonInfo info, string docId, IEnumerable<SplitDocumentInfo> documentSplittingInfo)
        {
            IList<BatchEditResults> results = _ds.SplitDocumentAndClassify(info, docId, documentSplittingInfo).ToList();
            return results.Select(result => result.DestinationResult.Document.Id);
        }

        public void MoveDocument(CommonInfo info, string docId, string toFolderId, int insertIndex)
        {
            // Times where this function is used in CMU is in 3 operations only at the moment:
            //   1. move document from MANUAL CE project to AUTO CE project -> manual review
            //   2. move document from AUTO CE project to MANUAL CE project -> classification
            //   3. move document from AUTO CE project to FAILED_PAGES project -> page rejection
            DocumentServices ds = _ds;
            IRepository rep = ds.Repository;

            // The document information is read before the move so that the original root folder id
            // is kept for reporting.
            IDocumentInfo doc = rep.GetDocumentInformation(docId);
            rep.MoveDocuments(new[] { docId }, toFolderId, insertIndex);
            // The document is reloaded after the move so that the reported page ids reflect its
            // state after the move.
            IDocument newDoc = rep.GetDocumentById(docId);

            IFolder toFolder = rep.GetFolderById(toFolderId);

            var s = new InternalSessionData(info);
            IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(s, rep.GetFolderById(doc.RootFolderId));
            // A move inside the same batch root is reported once. A move between roots is reported
            // as an out on the source batch and an in on the target batch, each saved in its own
            // session.
            if (doc.RootFolderId == (toFolder.RootFolder ?? toFolder).Id)
            {
                reporting.ReportMoveDocument(newDoc.Id, newDoc.Pages.Select(page => page.Id));
                ReportingManager.SaveReportingBatchSession(s, reporting, true);
            }
            else
            {
                reporting.ReportMoveDocumentOut(newDoc.Id, newDoc.Pages.Select(page => page.Id));
                ReportingManager.SaveReportingBatchSession(s, reporting, true);
                reporting = ReportingManager.OpenReportingBatchSession(s, toFolder.RootFolder ?? toFolder);
                reporting.ReportMoveDocumentIn(newDoc.Id, newDoc.Pages.Select(page => page.Id));
                ReportingManager.SaveReportingBatchSession(s, reporting, true, newDoc);
            }
        }

        public DocumentContentSummary GetDocumentContentSummary(CommonInfo info, string documentId)
        {
            IDocumentInfo documentInfo = _ds.Repository.GetDocumentInformation(documentId);

            var documentContentSummary = new DocumentContentSummary();

            if (documentInfo.SourceFile != null)
            {
                documentContentSummary.IsSourceFileAssigned = true;
                documentContentSummary.SourceFileLength = documentInfo.SourceFile.Length;
            }

            // The length and flag stay at their defaults when no generated PDF extension exists.
            IBinaryData generatedDocumentBinaryData = documentInfo.LoadBinaryExtension("Galtarix.CEBPM.PdfRepresentation");

            if (generatedDocumentBinaryData != null)
            {
                documentContentSummary.IsGeneratedPdfAssigned = true;
                documentContentSummary.GeneratedPdfLength = generatedDocumentBinaryData.Length;
            }

            // Pages without a source file give an empty string, so the list keeps one entry per
            // page in page order.
            documentContentSummary.PageImageIdsCollection = documentInfo.LoadPages().Select(page => (page.SourceFile != null) ? page.SourceFile.Id : string.Empty);

            return documentContentSummary;
        }

        public string CopyDocument(CommonInfo info, string docId, string folderId, int insertIndex = -1)
        {
            BatchEditResults results = _ds.CopyDocument(info, docId, folderId, insertIndex);

            return results.SourceResult.Document.Id;
        }

        public string CopyDocument(CommonInfo info, string srcDocId, ref string targetDocId, IEnumerable<string> fieldNames, CopyOptions copyOptions = CopyOptions.Default)
        {
            BatchEditResults results = _ds.CopyDocument(info, srcDocId, ref targetDocId, fieldNames, copyOptions);

            return results.SourceResult.Document.Id;
        }

        public void SaveTextExtension(CommonInfo info, string docId, string name, string text)
        {
            _ds.SaveTextExtension(info, docId, name, text);
        }

        public string GetTextExtension(CommonInfo info, string docId, string name)
        {
            return _ds.GetTextExtension(info, docId, name);
        }

        public void DeleteExtension(CommonInfo info, string docId, string name)
        {
            _ds.DeleteExtension(info, docId, name);
        }

        public void SaveBinaryExtension(CommonInfo info, string docId, string name, string mimeType, Stream data)
        {
            _ds.SaveBinaryExtension(info, docId, name, mimeType, data);
        }

        public Stream GetBinaryExtension(CommonInfo info, string docId, string name, out string mimeType)
        {
            return _ds.GetBinaryExtension(info, docId, name, out mimeType);
        }

        public void SavePageTextExtension(CommonInfo info, string docId, string pageId, string name, string text)
        {
            _ds.SavePageTextExtension(info, docId, pageId, name, text);
        }

        public string GetPageTextExtension(CommonInfo info, string docId, string pageId, string name)
        {
            return _ds.GetPageTextExtension(info, docId, pageId, name);
        }

        public void SavePageBinaryExtension(CommonInfo info, string docId, string pageId, string name, string mimeType, Stream data)
        {
            _ds.SavePageBinaryExtension(info, docId, pageId, name, mimeType, data);
        }

        public Stream GetPageBinaryExtension(CommonInfo info, string docId, string pageId, string name,
            out string mimeType)
        {
            return _ds.GetPageBinaryExtension(info, docId, pageId, name, out mimeType);
        }

        public void DeletePageExtension(CommonInfo info, string docId, string pageId, string name)
        {
            _ds.DeletePageExtension(info, docId, pageId, name);
        }

        public void SaveFolderTextExtension(CommonInfo info, string folderId, string name, string text)
        {
            _ds.SaveFolderTextExtension(info, folderId, name, text);
        }

        public string GetFolderTextExtension(CommonInfo info, string folderId, string name)
        {
            return _ds.GetFolderTextExtension(info, folderId, name);
        }

        public void SaveFolderBinaryExtension(CommonInfo info, string folderId, string name, string mimeType, Stream data)
        {
            _ds.SaveFolderBinaryExtension(info, folderId, name, mimeType, data);
        }

        public Stream GetFolderBinaryExtension(CommonInfo info, string folderId, string name, out string mimeType)
        {
            return _ds.GetFolderBinaryExtension(info, folderId, name, out mimeType);
        }

        public void DeleteFolderExtension(CommonInfo info, string folderId, string name)
        {
            _ds.DeleteFolderExtension(info, folderId, name);
        }

        public void SavePageTextExtensions(CommonInfo info, string docId, IEnumerable<PageTextExtension> pageTextExtensions)
        {
            _ds.SavePageTextExtensions(info, docId, pageTextExtensions);
        }

        public IEnumerable<PageTextExtension> GetPageTextExtensions(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string name)
        {
            return _ds.GetPageTextExtensions(info, docId, pageIndexes, name);
        }

        public void DeletePageExtensions(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string name)
        {
            _ds.DeletePageExtensions(info, docId, pageIndexes, name);
        }

        public DocumentSortResult GetDocumentsInOrder(string folderId, string field1NameForSort, string field2NameForSort = null,
            string field3NameForSort = null, bool ascending = true)
        {
            var result = new DocumentSortResult();
            IRepository repo = _ds.Repository;
            if (repo != null)
            {
                IFolder dataLayerFolder = repo.GetFolderById(folderId);
                if ((dataLayerFolder != null) && (dataLayerFolder.Documents != null) && (dataLayerFolder.Documents.Count > 0))
                {
                    // Documents are sorted only when the folder exists and has at least one
                    // document. Otherwise the result is returned empty and AllFieldsFound is left
                    // at its default.
                    var folder = new Folder(dataLayerFolder, ActivityType.NoActivity, true, FolderLoadOptions.AllDocs | FolderLoadOptions.AllSubfolders);
                    var sortedDocuments = new Dictionary<Document, DocumentSummary>(folder.Documents.Count);
                    foreach (Document doc in folder.Documents)
                    {
                        sortedDocuments.Add(doc, new DocumentSummary(doc));
                    }

                    // KeyValuePairComparer always returns 0. Because LINQ OrderBy is a stable
                    // sort, this keeps the folder order and gives the field sorts an
                    // IOrderedEnumerable to build on.
                    IOrderedEnumerable<KeyValuePair<Document, DocumentSummary>> orderedDocuments =
                        sortedDocuments.OrderBy(kvp => kvp, new KeyValuePairComparer());

                    var allFieldsFound = true;
                    // The sort fields are applied from the least significant to the most
                    // significant: field3, then field2, then field1. Each OrderBy is stable, so
                    // the last one applied (field1) is the primary key. For example, sorting by
                    // name and then date gives date order, and ties within a date keep name order.
                    if (!string.IsNullOrWhiteSpace(field3NameForSort))
                    {
                        allFieldsFound = SortDocuments(ref orderedDocuments, field3NameForSort, 3, ascending);
                    }
                    if (!string.IsNullOrWhiteSpace(field2NameForSort))
                    {
                        // The && keeps a false result from an earlier field, so AllFieldsFound is
                        // true only if every requested field existed on every document.
                        allFieldsFound = SortDocuments(ref orderedDocuments, field2NameForSort, 2, ascending) && allFieldsFound;
                    }
                    if (!string.IsNullOrWhiteSpace(field1NameForSort))
                    {
                        allFieldsFound = SortDocuments(ref orderedDocuments, field1NameForSort, 1, ascending) && allFieldsFound;
                    }
                    if (orderedDocuments != null)
                    {
                        // Count enumerates the whole sort chain once, and the foreach below
                        // enumerates it again.
                        result.SortedDocuments = new DocumentSummary[orderedDocuments.Count()];

                        var i = 0;
                        foreach (KeyValuePair<Document, DocumentSummary> doc in orderedDocuments)
                        {
                            result.SortedDocuments[i++] = doc.Value;
                        }

                        result.AllFieldsFound = allFieldsFound;
                    }
                }
            }

            return result;
        }

        private static bool SortDocuments(ref IOrderedEnumerable<KeyValuePair<Document, DocumentSummary>> orderedDocuments,
            string fieldName, int fieldIndex, bool ascending = true)
        {
            // The field is treated as a user or system field if at least one document has it. Only
            // when no document has it does the code fall back to a Document property.
            KeyValuePair<Document, DocumentSummary> documentWithField = orderedDocuments
                .FirstOrDefault(kvp => kvp.Key.GetFieldByName(fieldName) != null);

            var allDocumentsHasField = false;
            if (documentWithField.Key != null)
            {
                var comparer = new FieldValueComparer();
                orderedDocuments = ascending
                    ? orderedDocuments.OrderBy(kvp => kvp.Key.GetFieldByName(fieldName), comparer)
                    : orderedDocuments.OrderByDescending(kvp => kvp.Key.GetFieldByName(fieldName), comparer);

                // The documents are checked again for this field. If even one lacks it, the method
                // returns false, and the sort still goes ahead with those documents placed last.
                KeyValuePair<Document, DocumentSummary> firstDocumentWithoutFiled = orderedDocuments
                    .FirstOrDefault(kvp => kvp.Key.GetFieldByName(fieldName) == null);
                if (firstDocumentWithoutFiled.Key == null)
                {
                    allDocumentsHasField = true;
                }

                // Only display positions 1 to 3 are filled in. Any other index still sorts but
                // stores no value.
                if ((0 < fieldIndex) && (fieldIndex <= 3))
                {
                    foreach (KeyValuePair<Document, DocumentSummary> doc in orderedDocuments)
                    {
                        Field field = doc.Key.GetFieldByName(fieldName);
                        object fieldValue = null;
                        if (field != null)
                        {
                            switch (field.Type)
                            {
                                case FieldType.DateField:
                                    // A date is shown as the long date followed by the long time,
                                    // and a missing date is shown as an empty string. For example,
                                    // it reads as "Monday, 1 June 2020 10:00:00", depending on the
                                    // current culture.
                                    fieldValue = (field.DateValue != null)
                                        ? string.Format("{0} {1}", field.DateValue.Value.ToLongDateString(), field.DateValue.Value.ToLongTimeString())
                                        : "";
                                    break;
                                case FieldType.NumberField:
                                    fieldValue = field.DoubleValue.ToString();
                                    break;
                                default:
                                    fieldValue = field.Value.ToString();
                                    break;
                            }
                        }

                        switch (fieldIndex)
                        {
                            case 1:
                                doc.Value.field1Value = fieldValue;
                                break;
                            case 2:
                                doc.Value.field2Value = fieldValue;
                                break;
                            case 3:
                                doc.Value.field3Value = fieldValue;
                                break;
                        }
                    }
                }
            }
            else
            {
                // Last chance: the sort fieldname might be the name of a document property, so lets try that...
                PropertyInfo sortProperty = typeof(Document).GetProperty(fieldName);
                if (sortProperty != null)
                {
                    // Every document has a CLR property, so the field is counted as found on all
                    // documents.
                    allDocumentsHasField = true;
                    orderedDocuments = ascending
                        ? orderedDocuments.OrderBy(kvp => sortProperty.GetValue(kvp.Key, null))
                        : orderedDocuments.OrderByDescending(kvp => sortProperty.GetValue(kvp.Key, null));

                    if ((0 < fieldIndex) && (fieldIndex <= 3))
                    {
                        foreach (KeyValuePair<Document, DocumentSummary> doc in orderedDocuments)
                        {
                            switch (fieldIndex)
                            {
                                case 1:
                                    doc.Value.field1Value = Convert.ToString(sortProperty.GetValue(doc.Key, null));
                                    break;
                                case 2:
                                    doc.Value.field2Value = Convert.ToString(sortProperty.GetValue(doc.Key, null));
                                    break;
                                case 3:
                                    doc.Value.field3Value = Convert.ToString(sortProperty.GetValue(doc.Key, null));
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    Logger.LogError(
                        string.Format(
                            "The specified sort field name ({0}) does not exist in any user defined or system defined fields for this document list.",
                            fieldName), null);
                    // A name that matches neither a field nor a property stops the whole sort with
                    // INVALID_FIELD_NAME.
                    throw new DocumentServicesException(DSErrorCode.ERROR_INVALID_FIELD_NAME, "INVALID_FIELD_NAME", null, fieldName);
                }
            }

            return allDocumentsHasField;
        }

        public Stream GetSourceFile(CommonInfo info, string docId, out string mimeType)
        {
            return _ds.GetDocumentSourceFile(info, docId, null, out mimeType);
        }

        public void UpdateSourceFile(CommonInfo info, string docId, string mimeType, Stream dataStream)
        {
            _ds.UpdateSourceFile(info, docId, mimeType, dataStream);
        }

        public bool DeleteSourceFile(CommonInfo info, string docId)
        {
            return _ds.DeleteSourceFile(info, docId);
        }

        public IEnumerable<DocumentFileData> GetDocumentFilesForExport(CommonInfo info, IStreamProvider streamProvider, string docId, string renditionName, FileRetrievingOptions options)
        {
            return _ds.GetDocumentFilesForExport(info, streamProvider, docId, renditionName, options);
        }

        /// <summary>
        ///     Gets a document source file in a specific desired file type. If no file types are available, a PDF or TIFF file will be generated
        ///     the first time this is called. Subsequent calls to this method will return the same Stream to the generated document, when the document,
        ///     source file or pdf rendition name is unchanged, or a new template is created; or specified fileType is still compatible with preferredSourceFileMimeType,
        ///     or the fileType neither of default PDF nor TIFF.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Id of the document.</param>
        /// <param name="mimeType">Contains the mime type of the returned Stream.</param>
        /// <param name="fileType">
        ///     <para>Specifies the desired mime type. This can be null, and then the method will return the current </para>
        ///     <para> or a PDF file if generated.</para>
        /// </param>
        /// <param name="tiffIfNoFileType">When true, if no source file or generated PDF exists, a TIFF file will be generated instead of a PDF.</param>
        /// <returns>A seekable Stream with data.</returns>
        public Stream GetDocumentFile(CommonInfo info, string docId, out string mimeType, string fileType = null, bool tiffIfNoFileType = false)
        {
            return _ds.GetDocumentFile(info, docId, out mimeType, fileType, tiffIfNoFileType);
        }

        /// <summary>
        ///     Get a file for a rendition. The rendition must exist, otherwise an exception will be thrown.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Id of the document.</param>
        /// <param name="mimeType">Contains the mime type of the returned Stream.</param>
        /// <param name="renditionName">Name of rendition to get the file for.</param>
        /// <param name="fileType">
        ///     <para>Specifies the desired mime type. This can be null, and then the method will return the current </para>
        ///     <para> or a PDF file if generated.</para>
        /// </param>
        /// <param name="tiffIfNoFileType">When true, if no source file or generated PDF exists, a TIFF file will be generated instead of a PDF.</param>
        /// <returns>A seekable Stream with data.</returns>
        public Stream GetDocumentRenditionsFile(CommonInfo info, string docId, out string mimeType, string renditionName, string fileType = null, bool tiffIfNoFileType = false)
        {
            return _ds.GetDocumentRenditionsFile(info, docId, out mimeType, renditionName, fileType, tiffIfNoFileType);
        }

        public DocumentFileData GetDocumentFileData(CommonInfo info, string docId, string fileType = null, bool tiffIfNoFileType = false, DocumentDataType preferredDocDataType = DocumentDataType.AnyAvailable)
        {
            return _ds.GetDocumentFileData(info, docId, fileType, tiffIfNoFileType, preferredDocDataType);
        }

        public object GetFolderPropertyValue(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            return _ds.GetFolderPropertyValue(info, folderId, fieldIdentity);
        }

        public object[] GetFolderPropertyValues(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return _ds.GetFolderPropertyValues(info, folderId, fieldIdentities);
        }

        public PropertyData GetFolderProperty(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            return _ds.GetFolderProperty(info, folderId, fieldIdentity);
        }

        public PropertyData[] GetFolderProperties(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return _ds.GetFolderProperties(info, folderId, fieldIdentities);
        }

        public void SetFolderAsReviewInvalid(CommonInfo info, string folderId, string errorMsg)
        {
            // The activity type is set to review for this call and then restored. If the call
            // throws, the restore line does not run and the changed type stays on info.
            ActivityType prev = info.ActivityType;
            info.ActivityType = ActivityType.DocumentReviewActivity;
            _ds.SetFolderAsReviewInvalid(info, folderId, errorMsg);
            info.ActivityType = prev;
        }

        public void SetFolderAsReviewValid(CommonInfo info, string folderId)
        {
            ActivityType prev = info.ActivityType;
            info.ActivityType = ActivityType.DocumentReviewActivity;
            _ds.SetFolderAsReviewValid(info, folderId);
            info.ActivityType = prev;
        }

        public void UpdateFolderPropertyValue(CommonInfo info, string folderId, FieldIdentityValuePair field)
        {
            _ds.UpdateFolderPropertyValue(info, folderId, field);
        }

        public void UpdateFolderPropertyValue(CommonInfo info, string folderId, FieldIdentity fieldIdentity,
            object propertyValue, string textValue = null)
        {
            _ds.UpdateFolderPropertyValue(info, folderId, fieldIdentity, propertyValue, textValue);
        }

        public void UpdateFolderPropertyValues(CommonInfo info, string folderId, IEnumerable<FieldIdentityValuePair> fields)
        {
            _ds.UpdateFolderPropertyValues(info, folderId, fields);
        }

        public void UpdateFolderPropertyValues(CommonInfo info, string folderId, IEnumerable<FieldIdentity> fieldIdentities,
                                                IEnumerable<object> propertyValues, IEnumerable<string> textValues = null)
        {
            _ds.UpdateFolderPropertyValues(info, folderId, fieldIdentities, propertyValues, textValues);
        }

        public void SetFolderFieldAsInvalid(CommonInfo info, string folderId, FieldIdentity fieldIdentity,
            string errorMsg)
        {
            var log = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServicesAtomic.SetFolderFieldAsInvalid: folderId=" + folderId +
                " : fieldIdentity=" + fieldIdentity + " : errorMsg=" + errorMsg) : null;
            _ds.SetFolderFieldAsInvalid(info, folderId, fieldIdentity, errorMsg);
            Logger.LogEnd(log);
        }

        public void SetFolderFieldAsValid(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            var log = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServicesAtomic.SetFolderFieldAsValid: folderId=" + folderId +
                " : fieldIdentity=" + fieldIdentity) : null;
            _ds.SetFolderFieldAsValid(info, folderId, fieldIdentity);
            Logger.LogEnd(log);
        }

        public void SetFolderFieldAsConfirmed(CommonInfo info, string folderId, FieldIdentity fieldIdentity, string fieldValue)
        {
            var log = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServicesAtomic.SetFolderFieldAsConfirmed: folderId=" + folderId +
                " : fieldIdentity=" + fieldIdentity + " : fieldValue=" + fieldValue) : null;
            _ds.SetFolderFieldAsConfirmed(info, folderId, fieldIdentity, fieldValue);
            Logger.LogEnd(log);
        }

        public void SetFolderFieldAsForcedValid(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            var log = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServicesAtomic.SetFolderFieldAsForcedValid: folderId=" + folderId +
                " : fieldIdentity=" + fieldIdentity) : null;
            _ds.SetFolderFieldAsForcedValid(info, folderId, fieldIdentity);
            Logger.LogEnd(log);
        }

        public void SetFolderFieldAsUnverified(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            var log = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServicesAtomic.SetFolderFieldAsUnverified: folderId=" + folderId +
                " : fieldIdentity=" + fieldIdentity) : null;
            _ds.SetFolderFieldAsUnverified(info, folderId, fieldIdentity);
            Logger.LogEnd(log);
        }

        public void SetFolderFieldAsVerified(CommonInfo info, string folderId, FieldIdentity fieldIdentity)
        {
            var log = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServicesAtomic.SetFolderFieldAsVerified: folderId=" + folderId +
                " : fieldIdentity=" + fieldIdentity) : null;
            _ds.SetFolderFieldAsVerified(info, folderId, fieldIdentity);
            Logger.LogEnd(log);
        }

        public FieldValidationData GetFolderFieldValidationData(CommonInfo info, string folderId,
            IEnumerable<FieldIdentity> fieldIdentities)
        {
            return _ds.GetFolderFieldValidationData(info, folderId, fieldIdentities);
        }

        public void UpdateFolderFieldValidationData(CommonInfo info, string folderId,
            FieldValidationData fieldValidationData, IFolder dataLayerFolder = null, bool commitDataLayerFolder = true, bool preserveDataLayerLock = false)
        {
            _ds.UpdateFolderFieldValidationData(info, folderId, fieldValidationData, dataLayerFolder, commitDataLayerFolder, preserveDataLayerLock);
        }

        public FolderValidationSummary GetFolderValidationSummary(CommonInfo info, string folderId, bool getDocuments,
            bool getChildFolders, bool getFieldValidationResults, IFolder dataLayerFolder = null, bool lockFolder = false)
        {
            return _ds.GetFolderValidationSummary(info, folderId, getDocuments, getChildFolders, getFieldValidationResults, dataLayerFolder, lockFolder);
        }

        public void UpdateFolderReviewValidationData(CommonInfo info,
            IEnumerable<FolderReviewValidationData> folderReviewValidationData, string baseFolderId)
        {
            // The same temporary switch to the review activity applies here. The earlier type is
            // restored only after a successful call.
            ActivityType prev = info.ActivityType;
            info.ActivityType = ActivityType.DocumentReviewActivity;
            _ds.UpdateFolderReviewValidationData(info, folderReviewValidationData, baseFolderId);
            info.ActivityType = prev;
        }

        public void OverrideFolderProblem(CommonInfo info, string folderId, string reason)
        {
            _ds.OverrideFolderProblem(info, folderId, reason);
        }

        public void RestoreFolderProblem(CommonInfo info, string folderId)
        {
            _ds.RestoreFolderProblem(info, folderId);
        }

        /// <summary>
        ///     Get a property value of a document. This method uses no system or user defined properties.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Id of the folder.</param>
        /// <param name="fieldIdentity">The property to retrieve.</param>
        /// <returns>The property value, or null if the property had no value.</returns>
        public object GetDocumentPropertyValue(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            return _ds.GetDocumentPropertyValue(info, docId, fieldIdentity);
        }

        /// <summary>
        ///     Get the property values of a document. This method uses no system or user defined properties.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Id of the folder.</param>
        /// <param name="fieldIdentities">The properties to retrieve.</param>
        /// <returns>The property values, values are null if the properties had no value.</returns>
        public object[] GetDocumentPropertyValues(CommonInfo info, string docId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return _ds.GetDocumentPropertyValues(info, docId, fieldIdentities);
        }

        public PropertyData GetDocumentProperty(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            return _ds.GetDocumentProperty(info, docId, fieldIdentity);
        }

        public PropertyData[] GetDocumentProperties(CommonInfo info, string docId,
            IEnumerable<FieldIdentity> fieldIdentities)
        {
            return _ds.GetDocumentProperties(info, docId, fieldIdentities);
        }
        public void SetDocumentAsReviewInvalid(CommonInfo info, string docId, string errorMsg)
        {
            ActivityType prev = info.ActivityType;
            info.ActivityType = ActivityType.DocumentReviewActivity;
            _ds.SetDocumentAsReviewInvalid(info, docId, errorMsg);
            info.ActivityType = prev;
        }

        public void SetDocumentAsReviewValid(CommonInfo info, string docId)
        {
            ActivityType prev = info.ActivityType;
            info.ActivityType = ActivityType.DocumentReviewActivity;
            _ds.SetDocumentAsReviewValid(info, docId);
            info.ActivityType = prev;
        }

        /// <summary>
        ///     Updates the document type of the document without updating the rest of the properties.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Document ID.</param>
        /// <param name="documentTypeXml">XML with Document Type definition.</param>
        /// <param name="confidenceLevel">Confidence level of the document classification.</param>
        /// <param name="classificationConfident">If the classification is considered to be confident. Default is TRUE, ie confident by default. Useful for engines that don't explicitely set confidence levels.</param>
        public void UpdateDocumentType(CommonInfo info, string docId, string documentTypeXml, double confidenceLevel = 0.0, bool classificationConfident = true)
        {
            _ds.UpdateDocumentType(info, docId, documentTypeXml, confidenceLevel, classificationConfident);
        }

        /// <summary>
        ///     Sets the document type of the document as confirmed by a user. This is used for the user override feature, typically used by the BE component.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Document ID.</param>
        /// <param name="documentTypeXml">XML with Document Type definition.</param>
        public void SetDocumentTypeAsConfirmed(CommonInfo info, string docId, string documentTypeXml)
        {
            _ds.SetDocumentTypeAsConfirmed(info, docId, documentTypeXml);
        }

        public void UpdateDocumentPropertyValue(CommonInfo info, string docId, FieldIdentityValuePair field)
        {
            _ds.UpdateDocumentPropertyValue(info, docId, field);
        }

        public void UpdateDocumentPropertyValue(CommonInfo info, string docId, FieldIdentity fieldIdentity,
            object propertyValue, string textValue = null)
        {
            _ds.UpdateDocumentPropertyValue(info, docId, fieldIdentity, propertyValue, textValue);
        }

        public void UpdateDocumentPropertyValues(CommonInfo info, string docId, IEnumerable<FieldIdentityValuePair> fields)
        {
            _ds.UpdateDocumentPropertyValues(info, docId, fields);
        }

        public void UpdateDocumentPropertyValues(CommonInfo info, string docId, IEnumerable<FieldIdentity> fieldIdentities,
                                                IEnumerable<object> propertyValues, IEnumerable<string> textValues = null)
        {
            _ds.UpdateDocumentPropertyValues(info, docId, fieldIdentities,
                                                propertyValues, textValues);
        }

        public void SetDocumentFieldAsInvalid(CommonInfo info, string docId, FieldIdentity fieldIdentity,
            string errorMsg)
        {
            _ds.SetDocumentFieldAsInvalid(info, docId, fieldIdentity, errorMsg);
        }

        public void SetDocumentFieldAsValid(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            _ds.SetDocumentFieldAsValid(info, docId, fieldIdentity);
        }

        public void SetDocumentFieldAsConfirmed(CommonInfo info, string docId, FieldIdentity fieldIdentity,
            string fieldValue)
        {
            var log = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServicesAtomic.SetDocumentFieldAsConfirmed: docId=" + docId +
                " : fieldIdentity=" + fieldIdentity + " : fieldValue=" + fieldValue) : null;
            _ds.SetDocumentFieldAsConfirmed(info, docId, fieldIdentity, fieldValue);
            Logger.LogEnd(log);
        }

        public void SetDocumentFieldAsForcedValid(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            _ds.SetDocumentFieldAsForcedValid(info, docId, fieldIdentity);
        }

        public void SetDocumentFieldAsUnverified(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            _ds.SetDocumentFieldAsUnverified(info, docId, fieldIdentity);
        }

        public void SetDocumentFieldAsVerified(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            _ds.SetDocumentFieldAsVerified(info, docId, fieldIdentity);
        }

        public FieldValidationData GetDocumentFieldValidationData(CommonInfo info, string documentId,
            IEnumerable<FieldIdentity> fieldIdentities)
        {
            return _ds.GetDocumentFieldValidationData(info, documentId, fieldIdentities);
        }

        public void UpdateDocumentFieldValidationData(CommonInfo info, string documentId,
            FieldValidationData fieldValidationData, IDocument dataLayerDocument = null, bool commitDataLayerDocument = true, bool preserveDataLayerLock = false)
        {
            _ds.UpdateDocumentFieldValidationData(info, documentId, fieldValidationData, dataLayerDocument, commitDataLayerDocument, preserveDataLayerLock);
        }

        public DocumentValidationSummary GetDocumentValidationSummary(CommonInfo info, string docId,
            bool getFieldValidationResults, IDocument dataLayerDocument = null, bool lockDocument = false)
        {
            return _ds.GetDocumentValidationSummary(info, docId, getFieldValidationResults, dataLayerDocument, lockDocument);
        }

        public void OverrideDocumentProblem(CommonInfo info, string docId, string reason)
        {
            _ds.OverrideDocumentProblem(info, docId, reason);
        }

        public void RestoreDocumentProblem(CommonInfo info, string docId)
        {
            _ds.RestoreDocumentProblem(info, docId);
        }

        public void RejectDocument(CommonInfo info, string docId, string rejectionNote)
        {
            RejectDocuments(info, new List<string> { docId }, rejectionNote);
        }

        public void UnrejectDocument(CommonInfo info, string docId)
        {
            UnrejectDocuments(info, new List<string> { docId });
        }

        public void UnrejectDocuments(CommonInfo info, List<string> docIds)
        {
            _ds.DocumentManager.UnrejectDocuments(info, docIds);
        }

        public void UpdateDocumentVariant(CommonInfo info, string documentId, VariantInfo variantInfo)
        {
            _ds.UpdateDocumentVariant(info, documentId, variantInfo);
        }

        public void RejectDocuments(CommonInfo info, List<string> docIds, string rejectionNote)
        {
            _ds.DocumentManager.RejectDocuments(info, docIds, rejectionNote);
        }

        /// <summary>
        ///     Get a property value of a document field. This method uses no system or user defined fields.
        ///     This method must be used when retrieving system properties on fields.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="id">Id of the object containing the field.</param>
        /// <param name="isFolder">True if the <paramref name="id"/> parameter refers to a folder, false if it is a document.</param>
        /// <param name="fieldIdentityToGetField">Identifies the the field in the document that contains the property.</param>
        /// <param name="systemFieldIdentity">The property in the field to retrieve.</param>
        /// <returns>The property value, or null if the property had no value.</returns>
        public object GetFieldPropertyValue(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToGetField, FieldIdentity systemFieldIdentity)
        {
            return _ds.GetFieldPropertyValue(info, id, isFolder, fieldIdentityToGetField, systemFieldIdentity);
        }

        /// <summary>
        ///     Get property values of a document field. This method uses no system or user defined fields.
        ///     This method must be used when retrieving system properties on fields.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="id">Id of the folder.</param>
        /// <param name="isFolder">True if the <paramref name="id"/> parameter refers to a folder, false if it is a document.</param>
        /// <param name="fieldIdentityToGetField">Identifies the the field in the document that contains the property.</param>
        /// <param name="systemFieldIdentities">The property in the field to retrieve.</param>
        /// <returns>The property value, or null if the property had no value.</returns>
        public object[] GetFieldPropertyValues(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToGetField, IEnumerable<FieldIdentity> systemFieldIdentities)
        {
            return _ds.GetFieldPropertyValues(info, id, isFolder, fieldIdentityToGetField, systemFieldIdentities);
        }

        /// <summary>
        ///     Sets the value of a system property of a field based on a booleanproperty in the FieldProperties class.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="id">ID of the document or folder in which the field is contained.</param>
        /// <param name="isFolder">True to indicate that the id parameter refers to a folder, false if it is a document.</param>
        /// <param name="fieldIdentityToSetField">Identifies the field to set the value of, or fieldId must be empty to denote an index field.</param>
        /// <param name="fieldIdentitySystemPropertyPair">Specifies the property and the value to set it to.</param>
        public void SetFieldPropertyValue(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToSetField, FieldIdentitySystemPropertyPair fieldIdentitySystemPropertyPair)
        {
            _ds.SetFieldPropertyValue(info, id, isFolder, fieldIdentityToSetField, fieldIdentitySystemPropertyPair);
        }

        /// <summary>
        ///     Sets the values of multiple system properties of a field based on a booleanproperties in the FieldProperties class.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="id">ID of the document or folder in which the field is contained.</param>
        /// <param name="isFolder">True to indicate that the id parameter refers to a folder, false if it is a document.</param>
        /// <param name="fieldIdentityToSetField">Identifies the field to set the value of, or fieldId must be empty to denote an index field.</param>
        /// <param name="fieldIdentitySystemPropertyPairs">Specifies the property and the values to set it to.</param>
        public void SetFieldPropertyValues(CommonInfo info, string id, bool isFolder, FieldIdentity fieldIdentityToSetField, IEnumerable<FieldIdentitySystemPropertyPair> fieldIdentitySystemPropertyPairs)
        {
            _ds.SetFieldPropertyValues(info, id, isFolder, fieldIdentityToSetField, fieldIdentitySystemPropertyPairs);
        }

        /// <summary>
        ///     Get boolean properties values of a document field from the FieldProperties class.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="id">Id of the folder or document.</param>
        /// <param name="fieldProperties">The properties to retrieve.</param>
        /// <returns>The property values or null.</returns>
        public IEnumerable<FieldProperties> GetDocumentFieldPropertyValues(CommonInfo info, string id,
            IEnumerable<FieldProperties> fieldProperties)
        {
            return _ds.FieldManager.GetFieldPropertyValues(_ds.SessionDataManager.GetSessionData(info), id, false,
                fieldProperties);
        }

        /// <summary>
        ///     Sets a set of properties for a field in a folder or document, using the FieldProperties class to identify the properties.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="id">ID of the folder or document in which the field is contained.</param>
        /// <param name="fieldProperties">Specifies the properties and which field to update.</param>
        public void UpdateDocumentFieldPropertyValues(CommonInfo info, string id,
            IEnumerable<FieldProperties> fieldProperties)
        {
            _ds.UpdateDocumentFieldPropertyValues(info, id, fieldProperties);
        }

        /// <summary>
        ///     Retrieves an array of FieldAlternative object containing alternatives found during classification of a document.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Document ID.</param>
        /// <param name="fieldIdentity">Identifies the field to return alternatives for.</param>
        /// <returns>An IList object contained by an IFolder object.</returns>
        /// <exception cref="OperationAbortedException">Thrown if the specified document is locked, or the current session.</exception>
        public IList<FieldAlternative> GetDocumentFieldAlternatives(CommonInfo info, string docId, FieldIdentity fieldIdentity)
        {
            IDocument sourceDocument = _ds.DataLayerManager.GetDataLayerDocumentById(
                _ds.SessionDataManager.GetSessionData(info), docId);
            return FieldManager.GetDocumentFieldAlternatives(sourceDocument, fieldIdentity);
        }

        public ChangeContainer InsertTableRow(CommonInfo info, string docId, FieldIdentity fieldIdentity, int row, IEnumerable<KeyValuePair<string, object>> data = null)
        {
            return _ds.InsertTableRow(info, docId, fieldIdentity, row, data);
        }

        public void DeleteTableRow(CommonInfo info, string docId, FieldIdentity fieldIdentity, IEnumerable<int> rows)
        {
            _ds.DeleteTableRow(info, docId, fieldIdentity, rows);
        }

        public ChangeContainer Interpolate(CommonInfo info, string docId, FieldIdentity fieldIdentity, int selectedIndex)
        {
            return _ds.Interpolate(info, docId, fieldIdentity, selectedIndex);
        }

        /// <summary>
        ///     Get a property value of a page. This method uses no system or user defined properties.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Id of the document.</param>
        /// <param name="pageId">Id of the page.</param>
        /// <param name="fieldIdentity">The property to retrieve.</param>
        /// <returns>The property value, or null if the property had no value.</returns>
        public object GetPagePropertyValue(CommonInfo info, string docId, string pageId, FieldIdentity fieldIdentity)
        {
            return _ds.GetPagePropertyValue(info, docId, pageId, fieldIdentity);
        }

        /// <summary>
        ///     Get the property values of a page. This method uses no system or user defined properties.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Id of the document.</param>
        /// <param name="pageId">Id of the page.</param>
        /// <param name="fieldIdentities">The properties to retrieve.</param>
        /// <returns>The property values, values are null if the properties had no value.</returns>
        public object[] GetPagePropertyValues(CommonInfo info, string docId, string pageId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return _ds.GetPagePropertyValues(info, docId, pageId, fieldIdentities);
        }

        /// <summary>
        ///     Gets boolean properties values of a page from the PageProperties class.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Id of the document.</param>
        /// <param name="pageProperties">The properties to retrieve.</param>
        /// <returns>The property values or null if the properties had no value.</returns>
        public IEnumerable<PageProperties> GetPagePropertyValues(CommonInfo info, string docId, IEnumerable<PageProperties> pageProperties)
        {
            return _ds.GetPagePropertyValues(info, docId, pageProperties);
        }

        public object GetAnnotationPropertyValue(CommonInfo info, string docId, string pageId, int itemIndex, FieldIdentity fieldIdentity)
        {
            return _ds.GetAnnotationPropertyValue(info, docId, pageId, itemIndex, fieldIdentity);
        }

        public object[] GetAnnotationPropertyValues(CommonInfo info, string docId, string pageId, int itemIndex, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return _ds.GetAnnotationPropertyValues(info, docId, pageId, itemIndex, fieldIdentities);
        }

        public object GetBarcodePropertyValue(CommonInfo info, string docId, string pageId, int itemIndex, FieldIdentity fieldIdentity)
        {
            return _ds.GetBarcodePropertyValue(info, docId, pageId, itemIndex, fieldIdentity);
        }

        public object[] GetBarcodePropertyValues(CommonInfo info, string docId, string pageId, int itemIndex, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return _ds.GetBarcodePropertyValues(info, docId, pageId, itemIndex, fieldIdentities);
        }

        public object GetWordPropertyValue(CommonInfo info, string docId, string pageId, int itemIndex, FieldIdentity fieldIdentity)
        {
            return _ds.GetWordPropertyValue(info, docId, pageId, itemIndex, fieldIdentity);
        }

        public object[] GetWordPropertyValues(CommonInfo info, string docId, string pageId, int itemIndex, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return _ds.GetWordPropertyValues(info, docId, pageId, itemIndex, fieldIdentities);
        }

        public ICollection<string> CreatePages(CommonInfo info, string docId, IEnumerable<string> imageIds, bool skipLicensing = false)
        {
            return _ds.PageManager.CreatePagesForDORDALIX(info, docId, imageIds, skipLicensing);
        }

        public ICollection<string> CreatePages(CommonInfo info, string docId, IEnumerable<ImageIdentifier> imageIdentifiers, bool skipLicensing = false)
        {
            return _ds.PageManager.CreatePagesForDORDALIX(info, docId, imageIdentifiers, skipLicensing);
        }

        /// <summary>
        ///     Creates a new Page object, adds it to the document and creates the corresponding image objects in the database.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Id of the document to add the new page to.</param>
        /// <param name="properties">A collection of field properties to initialize the page with.</param>
        /// <param name="filePath">Path to the file that will be loaded as the page image. Must be a TIFF file or a file which the server converts to a TIFF.</param>
        /// <param name="insertIndex">
        ///     <para>-1 to insert at the end. Otherwise, a 0-based page index where the new page should be inserted.</para>
        ///     <para>This value must be in the range 0-pagecount (non-inclusive.)</para>
        /// </param>
        /// <returns>A string uniquely identifying the page.</returns>
        /// <exception cref="OperationAbortedException">Thrown if the specified document is locked, or the current session holds no lock on it.</exception>
        public string CreatePage(CommonInfo info, string docId, IEnumerable<FieldIdentityValuePair> properties,
            FilePathData filePath, int insertIndex = -1)
        {
            IList<Page> containerList = new List<Page>();
            var page = new Page(properties ?? new List<FieldIdentityValuePair>()) { FileName = filePath == null ? null : filePath.FilePath };
            containerList.Add(page);
            // Page image volume is counted against the page itself only when the file path asks
            // for it. Otherwise an empty list is passed, so no volume is counted.
            BatchEditResults result = _ds.PageManager.AddPages(SessionDataManager.GetSessionData(info), docId, containerList, insertIndex, filePath != null && filePath.DecrementImageVolumeForPages ? containerList : new List<Page>());
            // One page was added, so its id is the first page modification.
            return result.SourceResult.PageModifications[0].Id;
        }

        public ICollection<string> CreatePages(CommonInfo info, string docId, IEnumerable<PageData> pageDataList,
            int insertIndex = -1, bool generateThumbnails = true)
        {
            IList<Page> containerList = new List<Page>();
            // ToPages fills containerList with the pages whose image volume is counted. AddPages
            // then receives that list.
            IEnumerable<Page> pages = PageManager.ToPages(_ds.Repository, pageDataList, generateThumbnails, ref containerList);
            BatchEditResults result = _ds.PageManager.AddPages(SessionDataManager.GetSessionData(info), docId, pages, insertIndex, containerList);
            IList<BatchEditResult.PageModification> pageModifications = result.SourceResult.PageModifications;
            // The ids are returned in the order the modifications were made, one for each page
            // added.
            var ids = new string[pageModifications.Count];
            for (var i = 0; i < pageModifications.Count; i++)
                ids[i] = pageModifications[i].Id;
            return ids;
        }

        /// <summary>
        ///     Creates a new Page object, adds it to the document and creates the corresponding image objects in the database.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">Id of the document to add the new page to.</param>
        /// <param name="properties">
        ///     <para>A collection of field properties to initialize the page with.</para>
        ///     <para>Recognized properties are "Galtarix.CEBPM.SourceFile" (cref to PageProperty enum), which will set the SourceImageFileId property </para>
        ///     <para>using the image Id and mimetype created from the stream.</para>
        /// </param>
        /// <param name="data">A stream containing a binary representation of the image.</param>
        /// <param name="mimeType">A mime type string that identifies the format of the data. If null, the server will make a best attempt at guessing the mime type.</param>
        /// <param name="insertIndex">
        ///     <para>Optional. -1 to insert at the end. Otherwise, a 0-based page index where the new page should be inserted.</para>
        ///     <para>This value must be in the range 0-pagecount (non-inclusive.)</para>
        /// </param>
        /// <returns>A string uniquely identifying the page.</returns>
        /// <exception cref="OperationAbortedException">Thrown if the specified document is locked, or the current session holds no lock on it.</exception>
        public string CreatePage(CommonInfo info, string docId, IEnumerable<FieldIdentityValuePair> properties,
                                StreamData data, string mimeType,
                                int insertIndex = -1)
        {
            return _ds.CreatePage(info, docId, properties, data, mimeType, insertIndex);
        }

        public void UpdatePages(CommonInfo info, string docId, IDictionary<int, PageData> pageDataList)
        {
            _ds.UpdatePages(info, docId, pageDataList);
        }

        public void DeletePages(CommonInfo info, string docId, IEnumerable<int> pageIndexes)
        {
            _ds.DeletePages(info, docId, pageIndexes);
        }

        public void MovePages(CommonInfo info, string docId, string toDocId, IEnumerable<int> pageIndexes,
            int insertIndex)
        {
            // Times where this function is used in CMU is in 3 operations only at the moment:
            //   1. move page(s) from MANUAL CE project to AUTO CE project -> manual review
            //   2. move page(s) from AUTO CE project to MANUAL CE project -> classification
            //   3. move pages(s) from AUTO CE project to FAILED_PAGES project -> page rejection
            DocumentServices ds = _ds;
            IRepository rep = ds.Repository;

            // The page ids are resolved from their indexes before MovePages runs, because
            // afterwards those indexes no longer point to the same pages in the source document.
            IDocument dlDoc = rep.GetDocumentById(docId);
            IEnumerable<string> pageIds = pageIndexes
                .Select(ind => dlDoc.Pages[ind])
                .Select(page => page.Id)
                .ToList();

            rep.MovePages(docId, pageIndexes, toDocId, insertIndex);

            var s = new InternalSessionData(info);
            // Reporting is scoped to the batch of the source document only. The target document's
            // batch gets no separate entry here.
            IGaltarixReporting reporting = ReportingManager.OpenReportingBatchSession(s, dlDoc.RootFolder);
            reporting.ReportMovePages(dlDoc.Id, pageIds);
            ReportingManager.SaveReportingBatchSession(s, reporting, true, dlDoc);
        }

        public void CopyPages(CommonInfo info, string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex)
        {
            _ds.CopyPages(info, docId, toDocId, pageIndexes, insertIndex);
        }

        public void RotatePages(CommonInfo info, string docId, IList<PageImage> pageImages,
            RotationType imgRotation)
        {
            _ds.RotatePages(info, docId, pageImages, imgRotation, null, false);
        }

        public void RejectPage(CommonInfo info, string docId, string pageId, string rejectionNote)
        {
            _ds.RejectPage(info, docId, pageId, rejectionNote);
        }

        public void UnrejectPage(CommonInfo info, string docId, string pageId)
        {
            _ds.UnrejectPage(info, docId, pageId);
        }

        public void RejectPages(CommonInfo info, string docId, IEnumerable<int> pageIndexes, string rejectionNote)
        {
            _ds.RejectPages(info, docId, pageIndexes, rejectionNote);
        }

        public void UnrejectPages(CommonInfo info, string docId, IEnumerable<int> pageIndexes)
        {
            _ds.UnrejectPages(info, docId, pageIndexes);
        }

        public bool GetDocumentHasRejectedPages(CommonInfo info, string docId, out IEnumerable<int> pageIndexes)
        {
            return _ds.GetDocumentHasRejectedPages(info, docId, out pageIndexes);
        }

        /// <summary>
        ///     Gets an image associated with a piece of the document.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="docId">
        ///     <para>Document Id of the document containing the page.</para>
        ///     <para>Used to verify that the document has the page.</para>
        /// </param>
        /// <param name="pageId">Page Id to use.</param>
        /// <param name="mimeType">Contains the mime type of the returned Stream.</param>
        /// <param name="desiredWidth">Desired width of the image.</param>
        /// <param name="desiredHeight">Desired height of the image.</param>
        /// <param name="desiredFormat">Desired format of the image (e.g. "image/jpeg").</param>
        /// <returns>Seekable Stream with requested data.</returns>
        public Stream GetImage(CommonInfo info, string docId, string pageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null)
        {
            // The image id is looked up through the document first, so only a page that belongs to
            // docId can have its image read.
            string imageId = _ds.GetImageIdForPage(info, docId, pageId);
            return _ds.GetImage(info, imageId, out mimeType, desiredWidth, desiredHeight, desiredFormat);
        }

        /// <summary>
        ///     Creates a stream of an image stored as an ImageServices image.
        /// </summary>
        /// <param name="info">Information about the authentication session.</param>
        /// <param name="imageId">
        ///     <para>Id of the image to get.</para>
        ///     <para>To ensure that the access control checks are performed on access to a document's image, use the document id as the image id.</para>
        /// </param>
        /// <param name="mimeType">Contains the mime type of the returned Stream.</param>
        /// <param name="desiredWidth">Desired width of the image.</param>
        /// <param name="desiredHeight">Desired height of the image.</param>
        /// <param name="desiredFormat">Desired format of the image (e.g. "image/jpeg").</param>
        /// <returns>
        ///     <para>A seekable Stream with the requested information.</para>
        ///     <para>Unless the caching mechanism in the service implementation can not possibly have the complete stream in cache, it will be fully or partly buffered to disk.</para>
        /// </returns>
        public Stream GetImage(CommonInfo info, string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null)
        {
            return _ds.GetImage(info, imageId, out mimeType, desiredWidth, desiredHeight, desiredFormat);
        }

        /// <summary>
        ///     Saves an image to the database and stores it in the binary cache.
        /// </summary>
        /// <param name="stream">A stream containing a binary representation of the image.</param>
        /// <param name="mimeType">A mime type string that identifies the format of the data. If null, the server will make a best attempt at guessing the mime type.</param>
        /// <param name="generateThumbnail">
        ///     <para>True to generate thumbnail image, false to skip it.</para>
        /// </param>
        /// <param name="includeImageInfo">True to include compression type and other information, AFTER the thumbnail has been created.</param>
        /// <returns>
        ///     <para>An ImageIdentifier that contains the imageId used internally, required to identify the saved image,</para>
        ///     <para>and a thumbnail id.</para>
        /// </returns>
        public ImageIdentifier SaveBinary(Stream stream, string mimeType, bool generateThumbnail = false, bool includeImageInfo = false)
        {
            return _ds.SaveBinary(stream, mimeType, generateThumbnail, includeImageInfo);
        }

        public string SaveBinaryData(Stream stream, string mimeType)
        {
            return _ds.SaveBinaryData(stream, mimeType);
        }

        public ImageIdentifier SaveBinaryDataAndThumbnail(Stream stream, string mimeType, bool includeImageInfo = false)
        {
            return _ds.SaveBinaryDataAndThumbnail(stream, mimeType, includeImageInfo);
        }

        public void StoreImageChunk(string chunkId, int chunkIndex, byte[] buffer, int offset, int count)
        {
            _ds.StoreImageChunk(chunkId, chunkIndex, buffer, offset, count);
        }

        public string CommitImageChunks(string chunkId, string mimeType)
        {
            return _ds.CommitImageChunks(chunkId, mimeType);
        }

        public ImageIdentifier CommitImageChunksAndThumbnail(string chunkId, string mimeType, bool includeImageInfo = false)
        {
            return _ds.CommitImageChunksAndThumbnail(chunkId, mimeType, includeImageInfo);
        }

        public int GetImageChunkCount(string chunkId)
        {
            return _ds.GetImageChunkCount(chunkId);
        }

        public void DeleteImage(CommonInfo info, string imageId)
        {
            _ds.DeleteImage(imageId);
        }

        public Stream ConvertImage(Stream stream, string mimeType = null, bool tiffIfNoMimeType = false, Size? size = null, ImagePixelFormat? pixelFormat = null)
        {
            return _ds.ConvertImage(stream, mimeType, tiffIfNoMimeType, size, pixelFormat);
        }

        public Stream GetPageRendition(CommonInfo info, string docId, string pageId, string imageId, string renditionName, out string mimeType, string desiredFormat = null)
        {
            var log = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServicesAtomic.GetPageRendition[" + info.BatchId + "] docId=" + docId + " : pageId=" + pageId + " : imageId=" + imageId + " : renditionName=" + renditionName + " : desiredFormat=" + desiredFormat) : null;
            try
            {
                InternalSessionData session = SessionDataManager.GetSessionData(info);
                return _ds.PageManager.GetPageRendition(session, docId, pageId, imageId, renditionName, out mimeType, desiredFormat);
            }
            catch (Exception ex)
            {
                Logger.LogError("Error in DocumentServicesAtomic.GetPageRendition: " + ex.Message, ex);
                throw;
            }
            finally
            {
                Logger.LogEnd(log);
            }
        }

        public Rendition GetPageRenditionInfo(CommonInfo info, string docId, string pageId, string renditionName)
        {
            InternalSessionData session = SessionDataManager.GetSessionData(info);
            return _ds.PageManager.GetPageRenditionInfo(session, docId, pageId, renditionName);
        }

        public Rendition SavePageRendition(CommonInfo info, string docId, string pageId, string renditionName, string mimeType, Stream imageStream)
        {
            var log = Logger.IsInformation() ? Logger.LogInfoBegin("DocumentServicesAtomic.SavePageRendition[" + info.BatchId + "] docId=" + docId + " : pageId=" + pageId + " : renditionName=" + renditionName + " : mimeType=" + mimeType) : null;
            try
            {
                InternalSessionData session = SessionDataManager.GetSessionData(info);
                return _ds.PageManager.SavePageRendition(session, docId, pageId, renditionName, mimeType, imageStream);
            }
            catch (Exception ex)
            {
                Logger.LogError("Error in DocumentServicesAtomic.SavePageRendition: " + ex.Message, ex);
                throw;
            }
            finally
            {
                Logger.LogEnd(log);
            }
        }

        public void DeletePageRendition(CommonInfo info, string docId, string pageId, string renditionName)
        {
            InternalSessionData session = SessionDataManager.GetSessionData(info);
            _ds.PageManager.DeletePageRendition(session, docId, pageId, renditionName);
        }

        public void SetPageSourceImageFromRendition(CommonInfo info, string docId, string pageId, string renditionName)
        {
            InternalSessionData session = SessionDataManager.GetSessionData(info);
            _ds.PageManager.SetPageSourceImageFromRendition(session, docId, pageId, renditionName);
        }

        public void UpdateWords(CommonInfo info, string docId, string pageId, IEnumerable<Word> wordUpdates)
        {
            _ds.PageManager.UpdateWords(SessionDataManager.GetSessionData(info), docId, pageId, wordUpdates);
        }
        #endregion Methods

        #region implementation
        public int AvailableNewSamples(string onlineLearningFolderId)
        {
            return _ds.OnlineLearningManager.AvailableNewSamples(onlineLearningFolderId);
        }

        public Stream GetNewSamples(string onlineLearningFolderId)
        {
            return _ds.OnlineLearningManager.GetNewSamples(onlineLearningFolderId);
        }

        /// <summary>
        ///     Reads new samples from online folder buffer.
        /// </summary>
        /// <param name="onlineLearningFolderId">Unique identifier of online folder.</param>
        /// <param name="restart">Indicates whenever reader position in stream should restart from begin.</param>
        /// <param name="maxSize">
        ///     Maximum chunk size. This value defines minimum size of the result stream, but due to sample size
        ///     limitation result may be larger.
        /// </param>
        /// <param name="maxDocs">Maximum number of documents to return. No limits if not specified or less than 0.</param>
        /// <returns>Sample object, null if no samples left in the buffer.</returns>
        public byte[] GetNewSampleChunk(string onlineLearningFolderId, bool restart, int maxSize, int maxDocs)
        {
            return _ds.OnlineLearningManager.GetNewSampleChunk(onlineLearningFolderId, restart, maxSize, maxDocs);
        }

        public int ResetNewSamples(string onlineLearningFolderId)
        {
            return _ds.OnlineLearningManager.ResetNewSamples(onlineLearningFolderId);
        }

        public int DeleteDownloadedNewSamples(string onlineLearningFolderId)
        {
            return _ds.OnlineLearningManager.DeleteDownloadedNewSamples(onlineLearningFolderId);
        }

        /// <summary>
        ///     Creates online learning folder
        /// </summary>
        /// <param name="maxSamples">Maximum buffer capacity</param>
        /// <returns>Unique folder key</returns>
        public string CreateOnlineFolder(int maxSamples)
        {
            return _ds.OnlineLearningManager.CreateOnlineFolder(maxSamples);
        }

        /// <summary>
        ///     Gets online lerning folder
        /// </summary>
        public Folder GetOnlineFolder(String batchId, String onlineFolderId)
        {
            return _ds.OnlineLearningManager.GetOnlineFolder(batchId, onlineFolderId, ActivityType.NoActivity);
        }

        /// <summary>
        ///     Changes the maximum buffer capacity of the online learning folder.
        /// </summary>
        /// <param name="maxNewSamples">New maximum number of documents to be stored.</param>
        public void UpdateMaxNewSamples(string onlineLearningFolderId, int maxNewSamples)
        {
            _ds.OnlineLearningManager.UpdateMaxNewSamples(onlineLearningFolderId, maxNewSamples);
        }

        /// <summary>
        ///     Report that an export of a single document to an external system has been made.
        /// </summary>
        /// <param name="info">Batch information</param>
        /// <param name="docId">Document ID of exported document, can be NULL or empty if last document is set to TRUE</param>
        /// <param name="exportConnectorId">ID of export connector, can not be NULL or empty.</param>
        /// <param name="exportedId">ID of exported document, i.e. external system ID, can not be NULL or empty.</param>
        /// <param name="lastDocument">Is this the last export document of a batch, if TRUE the batch reporting will be finished.</param>
        /// <returns>Returns new info that needs to be passed back with each request containing serialized reporting batch session.</returns>
        /// <exception cref="DocumentServicesException">Exception if error.</exception>
        public CommonInfo ReportExportDocument(CommonInfo info, string docId, string exportConnectorId,
            string exportedId, bool lastDocument = true)
        {
            IDocument doc = null;
            IGaltarixReporting reporting;
            IRepository rep = _ds.Repository;
            var s = new InternalSessionData(info);
            IList<string> docListing = info.ReportingDocumentIds ?? new List<string>();
            // A call that has no document and is marked as last only closes the batch. If no
            // reporting state was passed in, info is returned unchanged.
            if (lastDocument && string.IsNullOrEmpty(docId))
            {
                if (s.Reporting == null && s.ReportingBatchSession == null)
                {
                    return info;
                }

                reporting = ReportingManager.OpenReportingBatchSession(s);
            }
            else
            {
                doc = rep.GetDocumentById(docId);
                reporting = ReportingManager.OpenReportingBatchSession(s, doc.RootFolder);
            }

            if (doc != null)
            {
                reporting.ReportExportDocument(doc.Id, exportConnectorId, exportedId);
                // The exported ids are built up in info between calls, so the final call can close
                // the batch with every exported document.
                docListing.Add(doc.Id);
            }

            if (lastDocument)
            {
                // Every document exported in the batch is reloaded for the close.
                IList<IDocument> documents = (from docIds in docListing select rep.GetDocumentById(docIds)).ToList();
                reporting.CloseBatchSession(s, BatchState.Finished, documents);
                // After closing, the session and document list are cleared, so the next export
                // starts a new batch.
                info.ReportingBatchSession = null;
                info.ReportingDocumentIds = null;
            }
            else
            {
                info.ReportingDocumentIds = docListing;
                // For a call that is not the last, the reporting batch is serialized into info.
                // The caller must pass that info back on the next call.
                info.ReportingBatchSession = reporting.SerializeBatch();
            }

            return info;
        }

        public void ReportCompleteDocumentProcessing(CommonInfo info, IEnumerable<string> docIds)
        {
            var s = new InternalSessionData(info);
            // Document ids are grouped by their batch root, so each batch is closed once with its
            // own documents.
            var grouped = from groupedDocs in
                from id in docIds
                let doc = _ds.Repository.GetDocumentById(id)
                group doc by doc.RootFolder.Id
                into docsInFolders
                select docsInFolders
                select groupedDocs;

            foreach (var group in grouped)
            {
                IList<IDocument> docs = group.ToList();
                IRootFolder rootFolder = docs.First().RootFolder;
                // A new reporting session is created for each root and then closed as Finished at
                // once.
                IGaltarixReporting reporting = ReportingManager.CreateReportingBatchSession(s, rootFolder, true);
                reporting.CloseBatchSession(s, BatchState.Finished, docs);
            }
        }

        public void UpdateFieldValidationData(CommonInfo info, string docId, string parentFolderId,
            FieldValidationData docFieldData, FieldValidationData folderFieldData, IDocument dataLayerDocument = null, IFolder dataLayerFolder = null, bool commitDataLayerDocumentOrFolder = true, bool preserveDataLayerLock = false)
        {
            _ds.UpdateFieldValidationData(info, docId, parentFolderId, docFieldData,
                folderFieldData, dataLayerDocument, dataLayerFolder, commitDataLayerDocumentOrFolder, preserveDataLayerLock);
        }

        public FieldValidationData UpdateFieldValidationDataWithPostValidationChanges(CommonInfo info, string docId,
            UpdateFieldValidationHandler updateFieldValidationData)
        {
            return _ds.UpdateFieldValidationDataWithPostValidationChanges(info, docId, updateFieldValidationData);
        }

        public ValidationSummary GetValidationSummary(CommonInfo info, string docId, string parentFolderId, bool getSubFolders, bool getDocuments, bool getFolderFieldValidationResults, bool getDocumentFieldValidationResults, IDocument dataLayerDocument = null, IFolder dataLayerFolder = null, bool lockObjects = false)
        {
            return _ds.GetValidationSummary(info, docId, parentFolderId, getSubFolders, getDocuments,
                getFolderFieldValidationResults, getDocumentFieldValidationResults, dataLayerDocument, dataLayerFolder, lockObjects);
        }

        public void Dispose()
        {
        }

        public IEnumerable<LockedItem> GetItemsLockStatus(CommonInfo info, IEnumerable<string> docIds,
            IEnumerable<string> folderIds)
        {
            return _ds.GetItemsLockStatus(info, docIds, folderIds);
        }

        public void ForceUnlockItems(CommonInfo info, IEnumerable<string> docIds, IEnumerable<string> folderIds)
        {
            _ds.ForceUnlockItems(info, docIds, folderIds);
        }

        /// <summary>
        /// Saves a list of objects as one entity
        /// </summary>
        /// <param name="folder">this folder to be saved</param>
        /// <param name="document">document to be saved</param>
        /// <returns>Unique id of saved folder or document</returns>
        public string SaveTransferredData(CommonInfo info, Folder folder, Document document)
        {
            IRepository rep = _ds.Repository;
            // Exactly one of folder and document must be given. Both null and both set are
            // rejected.
            if (folder == null && document == null)
            {
                throw new DocumentServicesException(DSErrorCode.INVALID_BATCH_ID,
                    "Document or folder parameters are null");
            }

            if (folder != null && document != null)
            {
                throw new DocumentServicesException(DSErrorCode.INABILITY_TO_PROCCESS_REQUEST,
                    "Document or folder parameters are both specified.");
            }

            // A lone document is wrapped in a new empty folder from the project definition and
            // created together with it.
            if (folder == null)
            {
                //get an empty folder from the project definition
                Folder parentFolder = _ds.CreateEmptyFolder(info, null, -1).SourceResult.Folder;
                IDocument doc1 = rep.GetDocumentById(document.Id);
                // If the document already exists, its id is returned and nothing is created, so a
                // repeated transfer has no effect. The empty folder has already been built by this
                // point.
                if (doc1 != null)
                {
                    return document.Id;
                }

                parentFolder.Documents.Add(document);

                // The new folder holds only this document, so its first document is the
                // transferred one.
                return _ds.CreateFolder(info, parentFolder, -1).SourceResult.Folder.Documents[0].Id;
            }

            IFolder fld = rep.GetFolderById(folder.Id);
            // A folder that already exists is returned by its id without being saved again.
            if (fld != null)
            {
                return folder.Id;
            }

            return _ds.CreateFolder(info, folder, -1).SourceResult.Folder.Id;
        }

        public AvailableVolume GetAvailablePageVolume()
        {
            // When no licensing manager is configured, the result is null.
            if (LicensingManager != null)
                return LicensingManager.GetAvailablePageVolume();
            else return null;
        }

        #endregion implementation

        #region Nested type: FieldValueComparer

        private class FieldValueComparer : IComparer<Field>
        {
            /// <summary>
            ///     Compare the two documents fields values
            /// </summary>
            /// <param x="left">Document 1 with field.</param>
            /// <param x="right">Document 2.</param>
            /// <returns>Comparison of field values. If field types are not equal return 0.</returns>
            public int Compare(Field left, Field right)
            {
                // A null field sorts after any non-null field, so documents that lack the field
                // end up last in either sort direction.
                if ((left == null) && (right != null))
                    return 1; // Second in order
                if ((left != null) && (right == null))
                    return -1; // First in order
                // Fields of different types count as equal, so the stable sort leaves their
                // relative order as it was.
                if (ReferenceEquals(left, right) ||
                    (left.Type != right.Type))
                    return 0;
                switch (left.Type)
                {
                    case FieldType.DateField:
                        // A field with a missing value sorts after one with a value. This is the
                        // same rule as for a missing field.
                        if (left.DateValue == null)
                            return 1; // Second in order
                        if (right.DateValue == null)
                            return -1; // First in order
                        return left.DateValue.Value.CompareTo(right.DateValue.Value);

                    case FieldType.NumberField:
                        if (left.DoubleValue == null)
                            return 1; // Second in order
                        if (right.DoubleValue == null)
                            return -1; // First in order
                        return left.DoubleValue.Value.CompareTo(right.DoubleValue.Value);

                    case FieldType.IntegerField:
                        int l;
                        int r;
                        // An integer field whose value does not parse as int counts as equal to
                        // the other field.
                        if (int.TryParse(left.Value.ToString(), out l) &&
                            int.TryParse(right.Value.ToString(), out r))
                            return l.CompareTo(r);
                        return 0;

                    default:
                        // For the default case, the values are compared as culture-sensitive
                        // strings.
                        return left.Value.ToString().CompareTo(right.Value.ToString());
                }
            }
        }

        #endregion Nested type: FieldValueComparer

        #region Nested type: KeyValuePairComparer

        private class KeyValuePairComparer : IComparer<KeyValuePair<Document, DocumentSummary>>
        {
            /// <summary>
            ///     Compare the two documents based on field values
            /// </summary>
            /// <param x="left">Document 1 with field.</param>
            /// <param x="right">Document 2.</param>
            /// <returns>Compare field values</returns>
            public int Compare(KeyValuePair<Document, DocumentSummary> left,
                KeyValuePair<Document, DocumentSummary> right)
            {
                // Always equal, so the ordering it starts leaves the original sequence unchanged.
                return 0;
            }
        }

        #endregion Nested type: KeyValuePairComparer
    }
}
