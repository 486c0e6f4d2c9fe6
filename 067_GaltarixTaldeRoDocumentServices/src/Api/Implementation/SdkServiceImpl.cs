using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions.Logical;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Document;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Field;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Folder;
using Galtarix.TaldeRo.DocumentServices.Context;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;
using Galtarix.TaldeRo.DocumentServices.Licensing;

using Document = Galtarix.CEBPM.ThinClient.DocumentServices.Document;
using Field = Galtarix.CEBPM.ThinClient.DocumentServices.Field;
using ImageManager = Galtarix.CEBPM.ThinClient.DocumentServices.Manager.ImageManager;
using Page = Galtarix.CEBPM.ThinClient.DocumentServices.Page;
using PageData = Galtarix.CEBPM.ThinClient.DocumentServices.PageData;
using TableField = Galtarix.CEBPM.ThinClient.DocumentServices.TableField;
using TableRow = Galtarix.CEBPM.ThinClient.DocumentServices.TableRow;

namespace Galtarix.TaldeRo.DocumentServices.Api.Implementation
{
    internal partial class SdkServiceImpl : DocumentServicesBase, ISdkService, IExportService
    {
        public SdkServiceImpl(IDataAccessor accessor) : base(accessor) {}

        #region Folder Methods
        /// <summary>
        /// Updates field validation data on a document or folder
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="parentFolderId">parent folder id</param>
        /// <param name="docFieldData">document field validation data</param>
        /// <param name="folderFieldData">folder field validation data</param>
        public void UpdateFieldValidationData(string docId, string parentFolderId, FieldValidationData docFieldData,
            FieldValidationData folderFieldData)
        {
            // A null or empty parent folder id means a document on its own, so the folder's data
            // is ignored.
            if (string.IsNullOrEmpty(parentFolderId))
            {
                // single document without a folder
                UpdateDocumentFieldValidationData(docId, docFieldData);
            }
            else
            {
                DataAccessor.DefineFolderActionOperation(DSErrorCode.UpdateFolderFieldProperties,
                                                         "UpdateFieldValidationData for folder with id '{0}' and document with id '{1}'.",
                                                         parentFolderId, docId)
                    .WithValidation(check =>
                        {
                            check.Parameter(folderFieldData, "folderFieldData").IsNotNull();
                            check.Parameter(docId, "docId").IsValidId();
                            check.Parameter(docFieldData, "docFieldData").IsNotNull();
                        })
                    .ProcessFolder(parentFolderId, folder =>
                        {
                            // Update folder field data
                            FolderLogic.UpdateFolderFieldValidationData(folder, folderFieldData, DataAccessor.ContextInfo.ActivityType);

                            // Get document
                            IDocument doc = FolderLogic.FindDocument(docId, folder);

                            // Update document field data
                            DocumentLogic.UpdateDocumentFieldValidationData(doc, docFieldData, DataAccessor.ContextInfo.ActivityType);
                        })
                    .Run();
            }
        }
        #endregion

        #region Document Methods

        public FieldValidationData UpdateFieldValidationDataWithPostValidationChanges(CommonInfo info, string docId, UpdateFieldValidationHandler updateFieldValidationData)
        {
            FieldValidationData fieldValidationData = null;

            DataAccessor.DefineDocumentOperation<FieldValidationData>(DSErrorCode.UpdateDocumentFieldProperties,
                                                                      "UpdateFieldValidationDataWithPostValidationChanges for document with id '{0}'.", docId)
                .WithValidation(check => { check.Parameter(updateFieldValidationData, "updateFieldValidationData").IsNotNull(); })
                .ProcessDocument(docId, doc =>
                    {
                        // The handler runs inside the document scope and may return null. When it
                        // does, no validation state is written and null is returned.
                        fieldValidationData = updateFieldValidationData(doc);

                        if (fieldValidationData != null)
                        {
                            // Update validation states
                            DocumentLogic.UpdateDocumentFieldValidationData(doc, fieldValidationData, DataAccessor.ContextInfo.ActivityType);
                        }

                        return fieldValidationData;
                    })
                .Run();

            return fieldValidationData;
        }

        public ValidationSummary GetValidationSummary(string docId, string parentFolderId, bool getSubFolders, bool getDocuments,
                                                      bool getFolderFieldValidationResults, bool getDocumentFieldValidationResults)
        {
            // Without a folder, the summary has no folder part, only the document's.
            if (string.IsNullOrEmpty(parentFolderId))
            {
                // single document without a folder
                return new ValidationSummary(null, GetDocumentValidationSummary(docId, getDocumentFieldValidationResults));
            }

            return DataAccessor.DefineFolderOperation<ValidationSummary>(DSErrorCode.GetValidationSummary,
                                                      "GetValidationSummary for folder with id '{0}' and document with id '{1}'.", parentFolderId, docId)
                .WithValidation(check => { check.Parameter(docId, "docId").IsValidId(); })
                .ProcessFolder(parentFolderId, folder =>
                {
                    FolderValidationSummary folderValidationSummary = FolderLogic.GetFolderValidationSummary(folder, getDocuments,
                                                                                                  getSubFolders,
                                                                                                  getFolderFieldValidationResults,
                                                                                                  DataAccessor.ContextInfo.ActivityType);

                    IDocument doc = FolderLogic.FindDocument(docId, folder);

                    DocumentValidationSummary documentValidationSummary = DocumentLogic.GetDocumentValidationSummary(doc,
                                                                                                         getDocumentFieldValidationResults,
                                                                                                         DataAccessor.ContextInfo.ActivityType);

                    return new ValidationSummary(folderValidationSummary,
                        documentValidationSummary);
                }).Run();
        }

        #endregion

        #region Folder Methods

        public string CreateFolder(string parentId, IEnumerable<FieldIdentityValuePair> properties, int insertIndex = -1)
        {
            string folderTypeXml = null;
            int folderNdx = -1;
            
            return DataAccessor.DefineFolderOperation<string>(DSErrorCode.CreateFolder,
                                                      "CreateFolder for parent id ='{0}' and properties is {1} and insertIndex is {2}.",
                                                      parentId, properties != null ? properties.Count().ToString() : "NULL", insertIndex)
                .WithValidation(check =>
                {
                    // Validation returns the folder type XML. The custom retrieve step below then
                    // uses it when it has to create the parent folder.
                    folderTypeXml = FolderLogic.CheckParentFolder(check, DataAccessor is BatchDataAccessor, parentId, null, properties);
                })
                .WithBatchSaveOptions(false, false, false, null)
                .WithReporting()
                .WithCustomFolderRetrieve(loadOptions =>
                {
                    return FolderLogic.GetOrCreateFolder(DataAccessor, parentId, folderTypeXml, properties, loadOptions);
                })
                .ProcessFolder(parentId, parentFolder =>
                    {
                        //If SDK.CreateFolder is called, the folder is not valid until all documents are created for it.
                        //For certain activities, the folder will be revalidated, and rejected
                        //before it ever has a chance to be marked valid and changed to imported.
                        //Hence the need to mark the folder as Valid in advance
                        IFolder folder = insertIndex < 0 ? parentFolder.CreateSubfolder() : parentFolder.CreateSubfolder(insertIndex);
                        // The new folder's position is recorded so the post-save step can find it
                        // again by index. Appending puts it at Count - 1, which is the last slot.
                        folderNdx = insertIndex < 0 ? parentFolder.Subfolders.Count - 1 : insertIndex;
                        // Marked review-valid in advance, because some activities revalidate a new
                        // folder and reject it before all of its documents exist.
                        folder.ReviewValid = true;
                        return folder.Id;
                    })
                .WithPostSaveProcess((parentFolder, reporting) =>
                        {
                            // After the save, the id is read again from the same position, because
                            // the saved folder is a different object from the one created in the
                            // process step.
                            return parentFolder.Subfolders[folderNdx].Id;
                        })
                .Run();
        }
        
        public IEnumerable<DocumentIdentity> CreateDocuments(string parentId, string folderTypeXml, IEnumerable<FieldIdentityValuePair> folderProps, IEnumerable<DocumentDataInput> documentDataList, int insertIndex = -1)
        {
            var batchAccessor = DataAccessor as BatchDataAccessor;
            var newDocsAndPages = new List<Tuple<IDocument, IList<Page>>>();
            var delayedReports = new List<Action<IGaltarixReporting>>();

            int startIndex = -1, curNdx = -1;

            return DataAccessor.DefineFolderOperation<IEnumerable<DocumentIdentity>>(DSErrorCode.CreateDocuments,
                                                      "CreateDocuments for parent id ='{0}' and folderTypeXml is {1} and numFolderProps is {2} and numDocs is {3}.",
                                                      parentId, folderTypeXml != null ? "NOT NULL" : "NULL", folderProps != null ? folderProps.Count().ToString() : "NULL", 
                                                      documentDataList != null ? documentDataList.Count().ToString() : "NULL")
                .WithValidation(check =>
                    {
                        FolderLogic.CheckParentFolder(check, batchAccessor != null, parentId, folderTypeXml);
                        check.Parameter(documentDataList, "documentDataList").IsNotNull();
                    })
                .WithCustomSave()
                .WithCustomFolderRetrieve(loadOptions =>
                {
                    return FolderLogic.GetOrCreateFolder(DataAccessor, parentId, folderTypeXml, folderProps, loadOptions);
                })
                .ProcessFolder(folder =>
                     {
                         // A negative insertIndex appends. startIndex is then the current document
                         // count, so with 4 existing documents the new ones begin at index 4.
                         startIndex = insertIndex < 0 ? folder.Documents.Count : insertIndex;
                         curNdx = startIndex;
                         InternalSessionData sessionData = batchAccessor != null ? batchAccessor.Session : InternalSessionData.ToInternalData(new SessionData(DataAccessor.ContextInfo), false);
						 
                         // Only the first document's creation call gets a true flag, because
                         // newDocsAndPages is still empty at that point; every later call gets
                         // false.
                         bool hasNewPages = false;
                         foreach (DocumentDataInput data in documentDataList)
                         {
                             Tuple<IDocument, IList<Page>> newDocAndPages = DocumentLogic.CreateDocument(DataAccessor, sessionData, folder, 
                                    parentId, data, delayedReports, !newDocsAndPages.Any(), curNdx++);
                             newDocsAndPages.Add(newDocAndPages);
                             // Any one document with pages makes hasNewPages true. Once it is true
                             // it never goes back to false.
                             if (!hasNewPages)
                                 hasNewPages = newDocAndPages.Item2.Any();
                         }

                         // Save the folder, or its in-memory representation, so that the Folder, Documents and Pages have Ids.
                         {
                             // With a data layer accessor and new pages, the folder is saved
                             // atomically first. Licensing is then updated from the saved pages,
                             // which by this point have ids.
                             if (DataAccessor is DataLayerAccessor)
                             {
                                 if (hasNewPages)
                                 {
                                     //atomic mode: we are saving docs and pages together
                                     DataAccessor.SaveFolder(folder, new SaveOptions(true));

                                     // next update and decrement licensing if needed
                                     int numRemovedPages = PagesLogic.UpdateLicensing(newDocsAndPages);
                                     LogTool.LogDebug("SdkServiceImp.CreateDocuments => decremented {0} pages from licensing in atomic mode", numRemovedPages);
                                 }
                             }

                             // This save always runs. A batch accessor only records licensing in
                             // its session after this save, not in the atomic branch.
                             DataAccessor.SaveFolder(folder, new SaveOptions(false, new BatchSaveOptions { ToCacheOnly = false, IncludeAllDocs = true}));
                            if (batchAccessor != null)
                                PagesLogic.UpdateLicensing(batchAccessor.Session, newDocsAndPages);
                        }

                        // Write deferred reporting actions
                        IGaltarixReporting reporting = DataAccessor.GetReportingSupport().OpenReportingBatchSession(
                            DataAccessor, folder);
                        reporting.ReportDelayedOperations(delayedReports);
                        DataAccessor.GetReportingSupport().SaveReportingBatchSession(
                            DataAccessor, reporting, true, folder);

                        var docIdentities = new List<DocumentIdentity>();
                        // Documents are read back from the folder by position, from startIndex up
                        // to but not including curNdx. If documentDataList is empty, an empty list
                        // is returned.
                        for (int i = startIndex; i < curNdx; i++)
                        {
                            IDocument dlDoc = folder.Documents[i];
                            docIdentities.Add(new DocumentIdentity(dlDoc.ParentFolderId, dlDoc.Id));
                        }

                        return docIdentities;
                    })
                .Run();
        }
        
        /// <summary>
        /// Get many property values from a folder
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldIdentities">field identities</param>
        /// <returns>property values</returns>
        public object[] GetFolderPropertyValues(string folderId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return GetFolderProperties(folderId, fieldIdentities).Select(p => p != null ? p.Value : null).ToArray();
        }

        /// <summary>
        /// Get many property values from a folder
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldIdentities">field identities</param>
        /// <returns>property array</returns>
        public PropertyData[] GetFolderProperties(string folderId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return DataAccessor.DefineFolderOperation<PropertyData[]>(DSErrorCode.GetFolderProperties,
                                                      "GetFolderProperties for folder id ='{0}'.", folderId)
                .WithValidation(check => { check.Parameter(fieldIdentities, "fieldIdentities").IsNotNull(); })
                .AsReadOnly().RequiresFolderInformationOnly()
                .ProcessFolderInfo(folderId, folder =>
                    {
                        return FolderManager.GetFolderProperties(folder, fieldIdentities);
                    })
                .Run();
        }

        /// <summary>
        /// Update many property values of a folder
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fields">field properties</param>
        public void UpdateFolderPropertyValues(string folderId, IEnumerable<FieldIdentityValuePair> fields)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.UpdateFolderPropertyValues,
                                                     "UpdateFolderPropertyValues for folder id ='{0}'.", folderId)
                .WithValidation(check =>
                    {
                        check.Parameter(fields, "fields").IsNotNull();
                    })
                .ProcessFolder(folderId, folder =>
                    {
                        foreach (FieldIdentityValuePair field in fields)
                        {
                            FolderManager.UpdateFolderPropertyValue(folder, field.FieldIdentity, field.Value, field.Text);
                        }
                    })
                .Run();
        }

        /// <summary>
        /// Sets a folder as review invalid (the youngest appearing if several)
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="errorMsg">error message describing a problem</param>
        public void SetFolderAsReviewInvalid(string folderId, string errorMsg)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.GetFolderReviewInvalid, "SetFolderAsReviewInvalid for folder id = {0}", folderId)
                .ProcessFolder(folderId, folder => FolderLogic.SetFolderState(folder, ActivityType.DocumentReviewActivity, false, errorMsg))
                .Run();
        }

        /// <summary>
        /// Sets a folder as review valid (the youngest appearing if several)
        /// </summary>
        /// <param name="folderId">folder id</param>
        public void SetFolderAsReviewValid(string folderId)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.GetFolderReviewInvalid, "SetFolderAsReviewValid for folder id = {0}", folderId)
                .ProcessFolder(folderId, folder => FolderLogic.SetFolderState(folder, ActivityType.DocumentReviewActivity, true))
                .Run();
        }

        /// <summary>
        /// Overrides review problem on folder
        /// </summary>
        /// <param name="folderId">folder id</param>
        public void OverrideFolderProblem(string folderId)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.GetFolderReviewInvalid,
                                                     "OverrideFolderProblem for folder with id '{0}'.", folderId)
                .ProcessFolder(folderId, FolderLogic.OverrideFolderProblem)
                .Run();
        }

        /// <summary>
        /// Restores review problem on folder
        /// </summary>
        /// <param name="folderId">folder id</param>
        public void RestoreFolderProblem(string folderId)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.GetFolderReviewInvalid,
                                                     "RestoreFolderProblem for folder with id '{0}'.", folderId)
                .ProcessFolder(folderId, FolderLogic.RestoreFolderProblem)
                .Run();
        }

        /// <summary>
        /// Splits a folder
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="index">index of document at which to split for folder</param>
        /// <returns></returns>
        public string SplitFolder(string folderId, int index)
        {
            // Get folder information
            using (new ScopeLog("SplitFolder for folder id ='{0}' at index {1}.", folderId, index))
            {
                Check.Parameter(folderId, "folderId").IsValidId();

                IFolderInfo folderInfo = DataAccessor.GetFolderInformation(folderId);
                ApiBuilder.FolderScope<string>.CheckFolderIsFound(folderInfo, folderId);

                var parentId = folderInfo.ParentFolderId;
                // A folder with no parent is the root and cannot be split. The split runs on the
                // parent, which receives the new sibling folder.
                if (parentId == null)
                {
                    // Folder is root
                    throw new DocumentServicesExceptionEx(DSErrorCode.CANNOT_SPLIT_ROOT_FOLDER);
                }
                
                // load documents
                string newFolderId = DataAccessor.DefineFolderOperation<string>(
                    DSErrorCode.SplitFolder).WithValidation(
                    check =>
                        {
                            check.Parameter(index, "index").IsPositive();
                        }).WithReporting().ForDocuments(folderInfo.DocumentIds.Skip(index).ToList()).WithBatchSaveOptions(false, false, true).ProcessFolder(
                            parentId,
                        parentFolder =>
                            {
                                IFolder folder = parentFolder.FindSubfolder(folderId);
                                IFolder newFolder = folder.Split(index);
                                return newFolder.Id;
                            }).WithPostSaveProcess(
                        (parentFolder, reporting) =>
                            {
                                // find SplitFolder
                                int idx = 0;
                                // This loop scans for the split folder's position. The new folder
                                // is assumed to sit directly after it, at idx + 1.
                                for (; idx < parentFolder.Subfolders.Count && parentFolder.Subfolders[idx].Id != folderId; ++idx) {}                                

                                // Retrieve the split documents and report
                                IFolder newFolder = parentFolder.Subfolders[idx + 1];
                                reporting.ReportSplitFolder(newFolder.Documents);
                                return newFolder.Id;
                            })
                    .Run();

                return newFolderId;
            }
        }

        /// <summary>
        /// Updates folder field validation data
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldValidationData">folder field validation data</param>
        public void UpdateFolderFieldValidationData(string folderId, FieldValidationData fieldValidationData)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.UpdateFolderFieldProperties,
                                                     "UpdateFolderFieldValidationData for folder with id '{0}'.", folderId)
                .WithValidation(check => { check.Parameter(fieldValidationData, "fieldValidationData").IsNotNull(); })
                .ProcessFolder(folderId,
                               folder =>
                               {
                                   FolderLogic.UpdateFolderFieldValidationData(folder, fieldValidationData, DataAccessor.ContextInfo.ActivityType);
                               })
                .Run();
        }

        /// <summary>
        /// Update folder review validation data
        /// </summary>
        /// <param name="folderReviewValidationData">folder review validation data</param>
        /// <param name="baseFolderId">id of base folder</param>
        public void UpdateFolderReviewValidationData(IEnumerable<FolderReviewValidationData> folderReviewValidationData, string baseFolderId = null)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.UpdateFolderPropertyValues,
                                                     "UpdateFolderReviewValidationData for baseFolderId with id '{0}'.", baseFolderId)
                .WithValidation(check => { check.Parameter(folderReviewValidationData, "folderReviewValidationData").IsNotNull(); })
                .WithReporting()
                .ProcessFolder(baseFolderId, (baseFolder, reporting) =>
                    {
                        foreach (FolderReviewValidationData reviewData in folderReviewValidationData)
                        {
                            string folderId = reviewData.FolderId;
                            // An entry whose id matches the base folder updates the base folder
                            // itself. Any other id is looked up among its subfolders.
                            IFolder folder = folderId == baseFolder.Id ? baseFolder : baseFolder.FindSubfolder(folderId);
                            switch (reviewData.Action)
                            {
                                case FolderReviewAction.SetReviewValid:
                                    FolderLogic.SetFolderState(folder, ActivityType.DocumentReviewActivity, true, reviewData.ErrorDescription);
                                    break;

                                case FolderReviewAction.SetReviewInvalid:
                                    FolderLogic.SetFolderState(folder, ActivityType.DocumentReviewActivity, false, reviewData.ErrorDescription);
                                    break;

                                case FolderReviewAction.Override:
                                    FolderLogic.OverrideFolderProblem(folder);
                                    break;

                                case FolderReviewAction.Restore:
                                    FolderLogic.RestoreFolderProblem(folder);
                                    break;
                            }
                        }
                    })
                .Run();
        }

        /// <summary>
        /// Saves a folder text extension
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="name">name</param>
        /// <param name="text">text</param>
        public void SaveFolderTextExtension(string folderId, string name, string text)
        {
            DataAccessor.DefineFolderActionOperation("SaveFolderTextExtension for folder id ='{0}' with name = '{1}' and text = '{2}'", folderId, name, text)
                .WithValidation(check =>
                    {
                        check.Parameter(name, "name").IsNotNullOrWhiteSpace();
                        check.Parameter(text, "text").IsNotNull();
                    })
                .ProcessFolder(folderId, doc => doc.SetTextExtension(name, text))
                .Run();
        }

        /// <summary>
        /// Gets a text extension of the folder
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="name">name</param>
        /// <returns>text</returns>
        public string GetFolderTextExtension(string folderId, string name)
        {
            return DataAccessor.DefineFolderOperation<string>("GetFolderTextExtension for folder id ='{0}' with name = '{1}'",
                                                      folderId, name)
                .WithValidation(check =>
                    {
                        check.Parameter(name, "name").IsNotNullOrWhiteSpace();
                    })
                .ProcessFolder(folderId, doc => doc.GetTextExtension(name))
                .Run();
        }

        /// <summary>
        /// Deletes a text extension of the folder
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="name">name</param>
        public void DeleteFolderExtension(string folderId, string name)
        {
            DataAccessor.DefineFolderActionOperation("DeleteFolderExtension for folder id ='{0}' with name = '{1}'",
                                                     folderId, name)
                .WithValidation(check =>
                    {
                        check.Parameter(name, "name").IsNotNullOrWhiteSpace();
                    })
                .ProcessFolder(folderId, doc => doc.DeleteExtension(name))
                .Run();
        }

        #endregion

        #region Document Methods

        /// <summary>
        /// Sets a document as review valid (the youngest appearing if several)
        /// </summary>
        /// <param name="docId">document id</param>
        public void SetDocumentAsReviewValid(string docId)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.GetDocumentReviewInvalid, "SetDocumentAsReviewValid for docId = {0}", docId)
                .ProcessDocument(docId, doc => DocumentLogic.SetReviewValidState(doc, true))
                .Run();
        }

        /// <summary>
        /// Sets a document as review invalid (the youngest appearing if several)
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="errorMsg">error message describing a problem</param>
        public void SetDocumentAsReviewInvalid(string docId, string errorMsg)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.GetDocumentReviewInvalid, "SetDocumentAsReviewInvalid for docId = {0}", docId)
                .ProcessDocument(docId, doc => DocumentLogic.SetReviewValidState(doc, false, errorMsg))
                .Run();
        }

        /// <summary>
        /// Overrides review problem on document
        /// </summary>
        /// <param name="docId">document id</param>
        public void OverrideDocumentProblem(string docId)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.GetDocumentReviewInvalid, 
                "OverrideDocumentProblem for doc with id '{0}'.", docId)
                .WithReporting()
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        doc.OverrideProblem();
                        reporting.ReportOverrideDocumentProblem(doc.Id);
                    })
                .Run();
        }

        /// <summary>
        /// Restores review problem on document
        /// </summary>
        /// <param name="docId">document id</param>
        public void RestoreDocumentProblem(string docId)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.GetDocumentReviewInvalid,
              "RestoreDocumentProblem for doc with id '{0}'.", docId)
                .WithReporting()
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        doc.RestoreProblem();
                        reporting.ReportRestoreDocumentProblem(doc.Id);
                    })
                .Run();
        }

        /// <summary>
        /// Updates document variant
        /// </summary>
        /// <param name="docId">doc id</param>
        /// <param name="variantInfo">variant id</param>
        public void UpdateDocumentVariant(string docId, Galtarix.TaldeRo.DocumentServices.Api.Structures.VariantInfo variantInfo)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateDocumentVariant, "UpdateDocumentVariant for doc id ='{0}'", docId)
                .WithValidation(check => { check.Parameter(variantInfo, "variantInfo").IsNotNull(); })
                .ProcessDocument(docId, doc =>
                    {
                        doc.DocumentTypeVariantName = variantInfo.Name;
                        // A null or empty variant name clears the variant instead of setting an
                        // identity.
                        if (!string.IsNullOrEmpty(variantInfo.Name))
                        {
                            doc.SetDocumentTypeVariantIdentity(variantInfo.Id, variantInfo.Version);
                        }
                        else
                        {
                            // empty variant name -> reset variant
                            doc.DocumentTypeVariantName = null;
                            doc.DropDocumentTypeVariant();
                        }
                    })
                .Run();
        }

        /// <summary>
        /// Splits the specified document into more documents using split indices lsit
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="pageIndex">index of page to split on</param>
        /// <param name="inheritData">when set to 'true' the classification data will be inited for a newly created document</param>
        /// <returns>ids of updated documents</returns>
        public BatchEditResults SplitDocument(string docId, int pageIndex, bool inheritData = false)
        {
            var documentSplittingInfo = new List<SplitDocumentInfo>
                    {
                        new SplitDocumentInfo(pageIndex)
                            {
                                InheritData = inheritData
                            }
                    };

            // A single split produces a single result, so only the first element is returned.
            return SplitDocumentAndClassify(docId, documentSplittingInfo).ElementAt(0);
        }
        
        /// <summary>
        /// Splits the specified document into more documents and classifies the new/existing documents using the provided information.
        /// </summary>
        /// <param name="docId">Document id.</param>
        /// <param name="documentSplittingInfo">Split document information.</param>
        /// <returns> A collection of BatchEditResults that can include information for the source document and for the new and/or modified documents that have resulted from the splitDocument operation.</returns>
        public IEnumerable<BatchEditResults> SplitDocumentAndClassify(string docId, IEnumerable<SplitDocumentInfo> documentSplittingInfo)
        {
            Check.Parameter(docId).IsValidId();

            var batchEditResultsList = new List<BatchEditResults>();
            IDocumentInfo docInfo = DataAccessor.GetDocumentInformation(docId);

            // run the operation
            return DataAccessor.DefineFolderOperation<IEnumerable<BatchEditResults>>(DSErrorCode.SplitDocument,
                                                      "Splitting document with id '{0}' into {1} documents",
                                                      docId, documentSplittingInfo.Count() + 1)
                .WithValidation(check => { check.Parameter(documentSplittingInfo, "documentSplittingInfo").IsNotNull(); })
                .WithValidation(check => { check.Parameter(documentSplittingInfo.Count(), "documentSplittingInfo.Count").IsGreaterThanZero(); })
                .ForDocuments(new Collection<string> { docId }).WithReporting()
                .ProcessFolder(docInfo.ParentFolderId, (folder, reporting) =>
                    {
                        IDocument doc = folder.FindDocument(docId);

                        // The result list is captured into the outer variable so the post-save
                        // step can attach the reloaded documents to it.
                        batchEditResultsList = DocumentLogic.SplitDocumentAndClassify(doc, documentSplittingInfo,
                            DataAccessor, reporting).ToList();
                        
                        return batchEditResultsList;
                    })
                .WithBatchSaveOptions(false, false, true, docId)
                .WithPostSaveProcess((folder, reporting) =>
                    {
                        IDocument doc = folder.FindDocument(docInfo.Id);
                        int ndx = folder.Documents.IndexOf(doc);
                        int numSplits = documentSplittingInfo.Count();
                        int j = 0;
                        // The new documents follow the source document. With 2 splits and the
                        // source at index 3, i = 2 reads index 5 and pairs it with the first
                        // result, and i = 1 reads index 4 and pairs it with the second. The result
                        // order therefore runs from the highest position to the lowest.
                        for (int i = numSplits; i > 0; --i)
                        {
                            IDocument newDoc = folder.Documents.ElementAt(ndx + i);
                            var newSplit = batchEditResultsList.ElementAt(j++);
                            newSplit.DestinationResult.Document = new Document(newDoc, DataAccessor.ContextInfo.ActivityType,
                                Galtarix.CEBPM.ThinClient.DocumentServices.DocumentLoadOptions.NoPages, true);

                            reporting.ReportSplitDocument(doc.Id, newDoc.Id, newDoc.Pages.Select(p => p.Id));
                        }
                        return batchEditResultsList;
                    })
                .Run();
        }
        
        /// <summary>
        /// Copy the document to the place identified by index. If index is set to -1 the document is appended to the end of the folder.
        /// </summary>
        /// <param name="documentId">document identity</param>
        /// <param name="insertIndex">insert index of the copied document. If index is set to -1 the document is appended to the end of the folder.</param>
        public string CopyDocument(string documentId, int insertIndex = -1)
        {
            Check.Parameter(documentId).IsValidId();

            IDocument sourceDoc = DataAccessor.GetDocument(documentId,
                    new Context.DocumentLoadOptions { RequiresLock = false, LoadOptions = DocumentLoadFlags.Default });

            if (sourceDoc == null)
            {
                var e = new DocumentServicesExceptionEx(DSErrorCode.DocumentNotFound, documentId);
                e.UserMessage = string.Format("Document with id '{0}' can't be found", documentId);
                throw e;
            }

            var batchDataAccessor = DataAccessor as BatchDataAccessor;
            // A negative insertIndex appends the copy to the end of the folder.
            bool appendDocument = insertIndex < 0;  
            bool hasNewPages = sourceDoc.Pages.Any();
            
            LicensingManager licMgr = LicensingManager.Instance;

            return DataAccessor.DefineFolderOperation<string>(DSErrorCode.CopyDocument,
                                                      "Copying document with id '{0}'",
                                                      documentId)
                .WithReporting()
                .WithCustomSave()
                .ProcessFolder(sourceDoc.ParentFolderId, (folder, reporting) =>
                {
                    // Add the document to the folder at the requested position
                    IDocument targetDoc;
                    if (appendDocument)
                        folder.Documents.Add(sourceDoc);
                    else
                        folder.Documents.Insert(insertIndex, sourceDoc);
                    // The copy is read back from the folder at its position. The reference that
                    // was added is the source document, so the copy's identity comes from the
                    // folder's collection.
                    targetDoc = appendDocument ? folder.Documents.Last() : folder.Documents[insertIndex];

                    if (DataAccessor is DataLayerAccessor && hasNewPages)
                    {
                        //atomic mode: we are saving docs and pages together
                        DataAccessor.SaveFolder(folder, new SaveOptions(true));

                        // next update and decrement licensing if needed
                        int pageIndex = 0;
                        int numRemovedPages = PagesLogic.UpdateLicensing(new List<Tuple<IDocument, IList<Page>>>
                        {
                            new Tuple<IDocument, IList<Page>>(targetDoc, targetDoc.Pages.Where(p => p.SourceFile != null).Select(p => new Page(p) { IndexInDoc = pageIndex++ }).ToList())
                        });
                        LogTool.LogDebug("SdkServiceImp.CopyDocument => decremented {0} pages from licensing in atomic mode", numRemovedPages);
                    }

                    // Save the changes
                    DataAccessor.SaveFolder(folder, new SaveOptions(false, new BatchSaveOptions { ToCacheOnly = false, IncludeAllDocs = true }));

                    // A batch accessor records the same charged pages in its session only after
                    // the non-atomic save.
                    if (batchDataAccessor != null && hasNewPages)
                    {
                        int pageIndex = 0;
                        PagesLogic.UpdateLicensing(batchDataAccessor.Session, new List<Tuple<IDocument, IList<Page>>>
                        {
                            new Tuple<IDocument, IList<Page>>(targetDoc,targetDoc.Pages.Where(p=>p.SourceFile != null).Select(p=>new Page(p){IndexInDoc=pageIndex++}).ToList())
                        });
                    }

                    // Notify
                    reporting.ReportCopyDocument(sourceDoc.Id, targetDoc.Id, targetDoc.Pages.Select(p=>p.Id).ToList());

                    return targetDoc.Id;
                })
                .Run();
        }

        /// <summary>
        /// Rejects documents
        /// </summary>
        /// <param name="docIds">list of document ids</param>
        /// <param name="rejectionNote">rejection note</param>
        public void RejectDocuments(IList<string> docIds, string rejectionNote)
        {
            SetDocumentRejectionStatus(docIds, isRejected: true, rejectionNote: rejectionNote,
                                       reportAction: (reporting, id) => reporting.ReportRejectDocument(id, rejectionNote));
        }
        
        /// <summary>
        /// Unrejects documents
        /// </summary>
        /// <param name="docIds">list of document ids</param>
        public void UnrejectDocuments(IList<string> docIds)
        {
            SetDocumentRejectionStatus(docIds, isRejected: false, rejectionNote: null,
                                       reportAction: (reporting, id) => reporting.ReportUnrejectDocument(id));
        }


        private void SetDocumentRejectionStatus(
            IList<string> docIds, bool isRejected, string rejectionNote, Action<IGaltarixReporting, string> reportAction)
        {
            // Every folder is accepted as having valid content here, so the rejection state is
            // never blocked by a folder check.
            Func<IFolder, bool> isContentValid = f => true;

            DocumentLogic.UpdateRejectionStates(DataAccessor, 
                docIds, isRejected, rejectionNote, reportAction, isContentValid);
        }


        /// <summary>
        /// Saves a document text extension (use this method instead of SaveTextExtension)
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="name">name</param>
        /// <param name="text">text</param>
        public void SaveDocumentTextExtension(string docId, string name, string text)
        {
            DataAccessor.DefineDocumentActionOperation("SaveDocumentTextExtension for doc id ='{0}' with name = '{1}'",
                                                       docId, name)
                .WithValidation(check =>
                    {
                        check.Parameter(name, "name").IsNotNullOrWhiteSpace();
                        check.Parameter(text, "text").IsNotNull();
                    })
                .ProcessDocument(docId, doc => doc.SetTextExtension(name, text))
                .Run();
        }

        /// <summary>
        /// Saves a document text extension (use SaveDocumentTextExtension instead)
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="name">name</param>
        /// <param name="text">text</param>
        public void SaveTextExtension(string docId, string name, string text)
        {
            SaveDocumentTextExtension(docId, name, text);
        }

        /// <summary>
        /// Gets a text extension of the document (use this method instead of GetTextExtension)
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="name">name</param>
        /// <returns>text</returns>
        public string GetDocumentTextExtension(string docId, string name)
        {
            return DataAccessor.DefineDocumentOperation<string>("GetDocumentTextExtension for doc id ='{0}' with name = '{1}'",
                                                        docId, name)
                .WithValidation(check =>
                    {
                        check.Parameter(name, "name").IsNotNullOrWhiteSpace();
                    })
                .RequiresDocInformationOnly()
                .ProcessDocumentInfo(docId, docInfo => docInfo.LoadTextExtension(name))
                .Run();
        }

        /// <summary>
        /// Gets a text extension of the document (use GetDocumentTextExtension instead)
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="name">name</param>
        /// <returns>text</returns>
        public string GetTextExtension(string docId, string name)
        {
            return GetDocumentTextExtension(docId, name);
        }

        /// <summary>
        /// Deletes a text extension of the document
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="name">name</param>
        public void DeleteDocumentExtension(string docId, string name)
        {
            DataAccessor.DefineDocumentActionOperation("DeleteDocumentExtension for doc id ='{0}' with name = '{1}'",
                                                       docId, name)
                .WithValidation(check =>
                    {
                        check.Parameter(name, "name").IsNotNullOrWhiteSpace();
                    })
                .ProcessDocument(docId, doc => doc.DeleteExtension(name))
                .Run();
        }
        #endregion

        #region Page Methods

        /// <summary>
        /// Creates new pages in the specific document at specific insert index.
        /// </summary>
        /// <param name="docId">Id of the document in which pages are added</param>
        /// <param name="pageDataList">List of pages to be added; the order is used as an order of insertion</param>
        /// <param name="insertIndex">Index within a document used to create pages;
        /// insertIndex = 0 means adding pages to the beginning of the document. When set to default value (-1) pages are appended to the end of the document.</param>
        /// <param name="generateThumbnails">Whether to generate thumbnails for the added pages. By default set to true.</param>
        /// <returns>List of added pages identities.</returns>
        public ICollection<string> CreatePages(string docId, IEnumerable<PageData> pageDataList, int insertIndex = -1, bool generateThumbnails = true)
        {
            return DataAccessor.DefineDocumentOperation<ICollection<string>>(DSErrorCode.CreatePages,
                                                                            "Creating pages for doc id '{0}'", docId)
                .WithReporting()
                .ProcessDocument(docId, (doc, reporting) =>
                     {
                         // Available page volume is checked before any page is created, so the
                         // operation fails early when the license is exhausted.
                         LicensingManager.Instance.CheckAvailablePageVolume();
                         
                         // create document pages
                         IList<Page> acceptedPages = new List<Page>();
                         IEnumerable<Page> pages = PagesLogic.ToPages(DataAccessor.GetRepository(), pageDataList, generateThumbnails, ref acceptedPages);
                         
                         // add the pages and update license info
                         IList<BatchEditResult.PageModification> pageModifications =
                             PagesLogic.AddPages(DataAccessor, doc, reporting, pages, insertIndex, acceptedPages);

                         LogTool.LogInfo(@"{0} pages created", pageModifications.Count);
                         
                         // determine licensing info
                         List<IPage> dlPagesToCharge = new List<IPage>();
                         foreach (var dlPage in doc.Pages)
                         {
                             string pageId = dlPage.Id;
                             // Only pages that are both in this call's modifications and flagged
                             // as requiring licensing are charged. Pages that already existed are
                             // never counted.
                             if (pageModifications.FirstOrDefault(pm => pm.Id == pageId && pm.RequiresLicensing) != null)
                                 dlPagesToCharge.Add(dlPage);
                         }
                         int numRemovedPages = dlPagesToCharge.UpdateImagingVolume();
                         // The volume is decremented by the count that the imaging update returns,
                         // which can be less than the number of pages charged.
                         LicensingManager.Instance.DecrementPageVolumeWithWarning(numRemovedPages);

                         return pageModifications.Select(pm => pm.Id).ToList();
                     })
                .Run();
        }
        
        /// <summary>
        /// Rejects pages in the document
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="pageIndexes">list to page indexes</param>
        /// <param name="rejectionNote">rejection note</param>
        public void RejectPages(string docId, IEnumerable<int> pageIndexes, string rejectionNote)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.RejectPages, "RejectPages with rejectionNote = {0} for doc '{1}' and page indexes = {2}", rejectionNote, docId, Utils.ToString(pageIndexes))
                .WithReporting()
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        foreach (int pageIndex in pageIndexes)
                        {
                            // The indexes are not range-checked here, so an out-of-range index
                            // fails on the page lookup.
                            IPage page = doc.Pages[pageIndex];
                            page.Reject(rejectionNote);
                            // The rejection is marked as deliberate, not caused by a failure.
                            page.RejectedByFailure = false;
                            reporting.ReportRejectPage(doc.Id, page.Id, rejectionNote);
                        }
                        // Tracking history is cleared after every rejection in the call has been
                        // applied.
                        DocumentLogic.ClearTrackingHistory(doc);
                    })
                .Run();
        }

        /// <summary>
        /// Unrejects pages in the document
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="pageIndexes">list of page indexes</param>
        public void UnrejectPages(string docId, IEnumerable<int> pageIndexes)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UnrejectPages, "UnrejectPages for doc '{0}' and page indexes = {1}", docId, Utils.ToString(pageIndexes))
                .WithReporting()
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        foreach (int pageIndex in pageIndexes)
                        {
                            IPage page = doc.Pages[pageIndex];
                            page.Unreject();
                            page.RejectedByFailure = false;
                            reporting.ReportUnrejectPage(doc.Id, page.Id);
                        }
                        DocumentLogic.ClearTrackingHistory(doc);
                    })
                .Run();
        }

        /// <summary>
        /// Gets the property value of the document property.
        /// </summary>
        /// <param name="docId">The id of the document whose property value need to get.</param>
        /// <param name="fieldIdentity">The FieldIdentity of the document property.</param>
        /// <returns>The System.Object of the document property.</returns>
        public object GetDocumentPropertyValue(string docId, FieldIdentity fieldIdentity)
        {
            return GetDocumentProperty(docId, fieldIdentity).Value;
        }



        /// <summary>
        /// Gets the property values of the document for given docId.
        /// </summary>
        /// <param name="docId">The id of the document.</param>
        /// <param name="fieldIdentities">The collection of FieldIdentity corresponding to the property values.</param>
        /// <returns>Collection of System.Object of the document properties.</returns>
        public object[] GetDocumentPropertyValues(string docId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return (from p in GetDocumentProperties(docId, fieldIdentities) select p != null ? p.Value : null).ToArray();
        }

        /// <summary>
        /// Gets the document property
        /// </summary>
        /// <param name="docId">The id of the document whose property value need to get.</param>
        /// <param name="fieldIdentity">The FieldIdentity of the document property.</param>
        /// <returns>The PropertyData of the document property.</returns>
        public PropertyData GetDocumentProperty(string docId, FieldIdentity fieldIdentity)
        {
            return DataAccessor.DefineDocumentOperation<PropertyData>(DSErrorCode.GetDocumentProperty,
                                                        "GetDocumentProperty for doc id ='{0}'.", docId)
                .WithValidation(check => { check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull(); })
                .AsReadOnly().RequiresDocInformationOnly()
                .ProcessDocumentInfo(docId, doc =>
                      {
                          Galtarix.CEBPM.DataLayer.Api.IReadOnlyCollection<IField> dlFields = null;
                          return DocumentLogic.GetDocumentProperty(doc, fieldIdentity, ref dlFields);
                     })
                .Run();
        }

        /// <summary>
        /// Gets document properties
        /// </summary>
        /// <param name="docId">doc id</param>
        /// <param name="fieldIdentities">field identities</param>
        /// <returns>document property</returns>
        public PropertyData[] GetDocumentProperties(string docId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return DataAccessor.DefineDocumentOperation<PropertyData[]>(DSErrorCode.GetDocumentProperty,
                                                        "GetDocumentProperties for doc id ='{0}'.", docId)
                .WithValidation(check => { check.Parameter(fieldIdentities, "fieldIdentities").IsNotNull(); })
                .AsReadOnly().RequiresDocInformationOnly()
                .ProcessDocumentInfo(docId, doc => DocumentLogic.GetDocumentProperties(doc, fieldIdentities))
                .Run();
        }

        /// <summary>
        /// Gets the field validation data of the folder
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldIdentities">field identities</param>
        /// <returns>field validation data</returns>
        public FieldValidationData GetFolderFieldValidationData(string folderId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return DataAccessor.DefineFolderOperation<FieldValidationData>(DSErrorCode.GetFolderProperties,
                                                      "GetFolderFieldValidationData for folder with id '{0}'.", folderId)
                .WithValidation(check => { check.Parameter(fieldIdentities, "fieldIdentities").IsNotNull(); })
                .AsReadOnly()
                .ProcessFolder(folderId, f => FieldLogic.GetFieldValidationData(f, f.Fields, fieldIdentities))
                .Run();
        }

        /// <summary>
        /// Sets the property value of the document properties. if it has no corresponding SystemProperty(DCN) then nothing happanes
        /// with the out parameters when the property does not correspond to the  system property. 
        /// </summary>
        /// <param name="docId">Id of the document whose property need to update</param>
        /// <param name="fieldIdentity">The FieldIdentity specifying the property to update.</param>
        /// <param name="propertyValue">The value of the document property.</param>
        /// <param name="textValue">The text of the document property.</param>
        public void UpdateDocumentPropertyValue(string docId, FieldIdentity fieldIdentity, object propertyValue, string textValue = null)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateDocumentPropertyValue,
                                                       "UpdateDocumentPropertyValue for doc id ='{0}'.", docId)
                .WithReporting()
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                        check.Parameter(propertyValue, "propertyValue").IsNotNull();
                    })
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        DocumentLogic.UpdateDocumentPropertyValue(doc, fieldIdentity, propertyValue, textValue);
                    })
                .Run();
        }
       
        /// <summary>
        /// Updates document property value
        /// </summary>
        /// <param name="docId">doc id</param>
        /// <param name="field">document field to update</param>
        public void UpdateDocumentPropertyValue(string docId, FieldIdentityValuePair field)
        {
            UpdateDocumentPropertyValue(docId, field.FieldIdentity, field.Value, field.Text);
        }

        
        /// <summary>
        /// Updates document property values
        /// </summary>
        /// <param name="docId">doc id</param>
        /// <param name="fields">document fields to update</param>
        public void UpdateDocumentPropertyValues(string docId, IEnumerable<FieldIdentityValuePair> fields)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateDocumentPropertyValue,
                                                       "UpdateDocumentPropertyValues for doc id ='{0}'.", docId)
                .WithReporting()
                .WithValidation(check =>
                    {
                        check.Parameter(fields, "fields").IsNotNull();
                    })
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        foreach(FieldIdentityValuePair field in fields)
                        {
                            DocumentLogic.UpdateDocumentPropertyValue(doc, field.FieldIdentity, field.Value, field.Text);
                        }
                    })
                .Run();
        }

        /// <summary>
        /// Updates document classification info: Type, Variant, Confidence Level 
        /// </summary>
        /// <param name="docId">document Id</param>
        /// <param name="documentTypeXml">document type</param>
        /// <param name="variantId">variant identity</param>
        /// <param name="confidenceLevel">confidence level</param>
        /// <param name="classificationConfident">sets the flag that indicates that classifier was certain about the classification</param>
        public void UpdateDocumentType(string docId, string documentTypeXml, Galtarix.TaldeRo.DocumentServices.Api.Structures.VariantInfo variantId,
            double confidenceLevel = 0, bool classificationConfident = true)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateDocumentType,
                                                       "UpdateDocumentType for doc id ='{0}' ", docId)
                .WithReporting()
                .ProcessDocument(docId, (doc, reporting) =>
                     DocumentLogic.UpdateDocumentType(doc, documentTypeXml, variantId, confidenceLevel,
                        classificationConfident, reporting, DataAccessor.ContextInfo.ActivityType))
                .Run();
        }

        /// <summary>
        /// Gets document field properties
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldProperties">field properties</param>
        /// <returns>field properties</returns>
        public IEnumerable<FieldProperties> GetDocumentFieldProperties(string docId, IEnumerable<FieldProperties> fieldProperties)
        {
            return DataAccessor.DefineDocumentOperation<IEnumerable<FieldProperties>>(DSErrorCode.GetDocumentFieldProperties,
                                                                                      "Get document field properties for document with id '{0}'.", docId)
                .WithValidation(check => { check.Parameter(fieldProperties, "fieldProperties").IsNotNull(); })
                .AsReadOnly()
                .ProcessDocument(docId, d =>
                     FieldManager.GetFieldProperties(d.Fields, fieldProperties))
                .Run();
        }

        /// <summary>
        /// Updates document field properties
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldProperties">field properties</param>
        public void UpdateDocumentFieldProperties(string docId, IEnumerable<FieldProperties> fieldProperties)
        {
            // The method reads its immediate caller from the stack. Calls from
            // SetDocumentFieldStatus take the unreported branch below, and inlining or renaming
            // that caller would change which branch runs.
            var methodCaller = new StackFrame(1).GetMethod().Name;
            if (methodCaller != "SetDocumentFieldStatus")
            {
                DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateDocumentFieldProperties,
                                                    "Set document field properties for document with id '{0}'.", docId)
                    .WithReporting()
                    .WithValidation(check =>
                        {
                            check.Parameter(fieldProperties, "fieldProperties").IsNotNull();
                        })
                    .ProcessDocument(docId, (doc, reporting) =>
                        {
                            FieldManager.SetFieldProperties(doc.Fields, fieldProperties);
                        })
                    .Run();
            }
            else
            {
                // calls coming from SetDocumentFieldStatus run without reporting
                DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateDocumentFieldProperties,
                                                    "Set document field properties for document with id '{0}'.", docId)
                    .WithValidation(check =>
                        {
                            check.Parameter(fieldProperties, "fieldProperties").IsNotNull();
                        })
                    .ProcessDocument(docId, doc =>
                        {
                            FieldManager.SetFieldProperties(doc.Fields, fieldProperties);
                        })
                    .Run();
            }
        }

        /// <summary>
        /// Gets folder field properties
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldProperties">field properties</param>
        /// <returns>field properties</returns>
        public IEnumerable<FieldProperties> GetFolderFieldProperties(string folderId, IEnumerable<FieldProperties> fieldProperties)
        {
            return DataAccessor.DefineFolderOperation<IEnumerable<FieldProperties>>(DSErrorCode.GetFolderProperties,
                                                                                      "Get folder field properties for folder with id '{0}'.", folderId)
                .WithValidation(check => { check.Parameter(fieldProperties, "fieldProperties").IsNotNull(); })
                .AsReadOnly()
                .ProcessFolder(folderId, f =>
                     FieldManager.GetFieldProperties(f.Fields, fieldProperties))
                .Run();
        }

        /// <summary>
        /// Updates folder field properties
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldProperties">field properties</param>
        public void UpdateFolderFieldProperties(string folderId, IEnumerable<FieldProperties> fieldProperties)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.UpdateFolderFieldProperties,
                                                    "Set folder field properties for folder with id '{0}'.", folderId)
                .WithValidation(check =>
                    {
                        check.Parameter(fieldProperties, "fieldProperties").IsNotNull();
                    })
                .ProcessFolder(folderId, f =>
                    {
                        FieldManager.SetFieldProperties(f.Fields, fieldProperties);
                    })
                .Run();
        }

        /// <summary>
        /// Gets page properties
        /// </summary>
        /// <param name="docId">doc id</param>
        /// <param name="pageProperties">page properties</param>
        /// <returns>page properties</returns>
        public IEnumerable<PageProperties> GetPageProperties(string docId, IEnumerable<PageProperties> pageProperties)
        {
            return DataAccessor.DefineDocumentOperation<IEnumerable<PageProperties>>(DSErrorCode.GetPageProperties,
                                                                                     "Get page properties for document with id '{0}'.", docId)
                .WithValidation(check => { check.Parameter(pageProperties, "pageProperties").IsNotNull(); })
                .AsReadOnly()
                .ProcessDocument(docId, d => PageManager.GetPageProperties(d.Pages, pageProperties))
                .Run();
        }

        /// <summary>
        /// Create new pages into the document at the specific index using single multipage TIFF
        /// </summary>
        /// <param name="docId">Id of the document in which pages are added.</param>
        /// <param name="streamData">List of streams to be added; the order is used as an order of insertion</param>
        /// <param name="insertIndex">Index within a document used to create pages;
        /// insertIndex = 0 means adding pages to the beginning of the document. When set to default value (-1) pages are appended to the end of the document.</param>
        /// <param name="generateThumbnails">Whether to generate thumbnails for the added pages. By default set to true.</param>
        /// <returns>List of added pages identities.</returns>        
        public ICollection<string> CreatePagesUsingMultiPageTif(string docId, StreamData streamData, int insertIndex = -1, bool generateThumbnails = true)
        {
            bool isAtomic = DataAccessor is DataLayerAccessor;
            var dlPagesToCharge = new List<IPage>();
            var delayedReports = new List<Action<IGaltarixReporting>>();
            IList<BatchEditResult.PageModification> pageModifications = null;

            return DataAccessor.DefineDocumentOperation<ICollection<string>>(DSErrorCode.CreatePages,
                                                                            "Creating pages for doc id '{0}'", docId)
                .WithReporting()
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        LicensingManager.Instance.CheckAvailablePageVolume();

                        IRepository repository = DataAccessor.GetRepository();
                        IList<Page> pagesUsed = new List<Page>();
                        IList<Page> pages = new List<Page>();

                        // Every frame of the multipage TIFF becomes one page. Each page stores a
                        // TIFF image and a PNG thumbnail in binary storage.
                        using (var multiPageTiffFile = new MultipageFile(streamData.Stream))
                        {
                            foreach (ImageFile imageFile in multiPageTiffFile.Pages)
                            {
                                ImageIdentifier imageIdentifier = null;

                                using (ImageFile thumbnailImage = ImageManager.CreateThumbnail(imageFile))
                                using (Stream tiffStream = imageFile.ToStream(RepositoryImageFormat.Tiff))
                                using (Stream pngStream = thumbnailImage.ToStream(RepositoryImageFormat.Png))
                                {
                                    imageIdentifier = new ImageIdentifier
                                    {
                                        ImageId = repository.BinaryStorage.Store(tiffStream, MimeType.Tiff.ContentType).Id,
                                        ThumbnailId = repository.BinaryStorage.Store(pngStream, MimeType.Png.ContentType).Id
                                    };
                                }

                                var resultPage = new Page(imageIdentifier)
                                {
                                    MimeType = MimeType.Tiff.ContentType,
                                    Size = imageFile.Size,
                                    HorizontalResolution =
                                        imageFile.HorizontalResolution,
                                    VerticalResolution = imageFile.VerticalResolution,
                                    SheetId = Guid.NewGuid().ToString(),
                                    Front = true
                                };
                                pages.Add(resultPage);

                                // Only when the stream data asks for it are pages charged against
                                // image volume.
                                if (streamData.DecrementImageVolumeForPages)
                                {
                                    pagesUsed.Add(resultPage);
                                }
                            }
                        }

                        pageModifications = PagesLogic.AddPages(DataAccessor, doc, reporting, pages, insertIndex, pagesUsed);

                        // defer reporting of the added pages until after the save
                        delayedReports.Add(r => 
                            r.ReportAddPages(doc.Id, pages.Select(page => page.Id)));

                        LogTool.LogInfo(@"{0} pages created", pageModifications.Count);

                        // determine licensing info
                        foreach (var dlPage in doc.Pages)
                        {
                            string pageId = dlPage.Id;
                            if (pageModifications.FirstOrDefault(pm => pm.Id == pageId && pm.RequiresLicensing) != null)
                                dlPagesToCharge.Add(dlPage);
                        }

                        // update and decrement LM if needed
                        if (isAtomic && dlPagesToCharge.Any())
                        {
                            int numRemovedPages = dlPagesToCharge.UpdateImagingVolume();
                            LicensingManager.Instance.DecrementPageVolumeWithWarning(numRemovedPages);
                        }

                        // The real result is produced by the post-save step. This null is never
                        // returned to the caller.
                        return null;
                    })
                .WithPostSaveProcess((doc, reporting) =>
                     {
                         // If batching, register the charged pages as not yet licensed in the session
                         var batchDataAccesor = DataAccessor as BatchDataAccessor;
                         if (batchDataAccesor != null)
                         {
                             foreach (IPage dlPage in dlPagesToCharge)
                                 batchDataAccesor.Session.NewPagesNotLicensed.Add(dlPage.Id);
                         }

                         reporting.ReportDelayedOperations(delayedReports); 

                         return pageModifications.Select(pm => pm.Id).ToList();
                     })
                .Run();
        }

        /// <summary>
        /// Gets page property values
        /// </summary>
        /// <param name="docId">doc id</param>
        /// <param name="pageId">page id</param>
        /// <param name="fieldIdentities">field identities</param>
        /// <returns>page properties</returns>
        public object[] GetPagePropertyValues(string docId, string pageId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return DataAccessor.DefineDocumentOperation<object[]>(
                DSErrorCode.GetPageProperties,
                "Get page property values for document with id '{0}' and page with id '{1}'.",
                docId, pageId)
                .WithValidation(check =>
                    {
                        check.Parameter(pageId, "pageId").IsValidId();
                        check.Parameter(fieldIdentities, "fieldIdentities").IsNotNull();
                    })
                .AsReadOnly()
                .ProcessDocument(docId, delegate(IDocument d)
                {
                    // Page ids are compared without regard to case.
                    IPage page = d.Pages.FirstOrDefault(p => p.Id.Equals(pageId, StringComparison.InvariantCultureIgnoreCase));

                    if (page == null)
                    {
                        throw new DocumentServicesExceptionEx(DSErrorCode.GetPageProperties)
                        {
                            UserMessage = string.Format("Page with id '{0}' can't be found", pageId)
                        };
                    }

                    var values = new List<object>();

                    // Loop over all field identities to get the correct page values
                    foreach (FieldIdentity fieldIdentity in fieldIdentities)
                    {
                        object value;
                        Type type;
                        // Only system properties are read. The type that comes back is ignored.
                        Page.GetSystemPropertyValue(page, fieldIdentity.FieldId, out value, out type);
                        values.Add(value);
                    }

                    return values.ToArray();
                })
                .Run();
        }

        #endregion

        /// <summary>
        /// Gets document field alternatives
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldIdentity">field identity</param>
        /// <returns>field alternatives</returns>
        public IList<FieldAlternative> GetDocumentFieldAlternatives(string docId, FieldIdentity fieldIdentity)
        {
            return DataAccessor.DefineDocumentOperation<IList<FieldAlternative>>(DSErrorCode.GetFieldAlternatives,
                                                                                 "GetDocumentFieldAlternatives for doc id ='{0}' with field id = '{1}'",
                                                                                 docId, fieldIdentity != null ? fieldIdentity.FieldId : string.Empty)
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                    })
                .AsReadOnly()
                .ProcessDocument(docId, doc =>
                    {
                        IField field = Field.GetDataLayerFieldById(doc.Fields, fieldIdentity.FieldId, false);

                        var result = new List<FieldAlternative>();

                        if (field != null)
                        {
                            result.AddRange(field.Alternatives.Select(dlAlternative => new FieldAlternative(dlAlternative)));
                        }
                        else
                        {
                            // A missing field is reported as an error rather than as an empty list
                            // of alternatives.
                            throw new DocumentServicesException(DSErrorCode.GetFieldAlternatives,
                                                                fieldIdentity.FieldId ?? string.Empty);
                        }

                        return result;
                    })
                .Run();
        }

        /// <summary>
        /// Sets document field as confirmed
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldIdentity">field identity</param>
        /// <param name="fieldValue">text value of the field</param>
        public void SetDocumentFieldAsConfirmed(string docId, FieldIdentity fieldIdentity, string fieldValue)
        {
            var fieldId = fieldIdentity != null ? fieldIdentity.FieldId : string.Empty;
            DataAccessor.DefineDocumentActionOperation("SetDocumentFieldAsConfirmed for doc id = {0} with FieldIdentity id of {1}, and a value of {2})",
                                                       docId, fieldId, fieldValue)
                .WithReporting()
                .WithValidation(check =>
                    {
                        check.Parameter(docId, "docId").IsValidId();
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                    })
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        //Field Name may bo passed too because the reporting action can't be performed by FieldId for the fields that is not yet created and hence has no assigned Id
                        var field = Field.GetDataLayerFieldByIdOrName(doc.Fields, fieldIdentity.FieldId, true);
                        // For a table field, the row and column in the identity pick a cell. Only
                        // that cell is confirmed, not the whole field.
                        if (field.FieldType == FieldType.Table)
                        {
                            var cell = field.Table.Rows[fieldIdentity.TableRow].Cells[fieldIdentity.TableColumn];
                            cell.Text = fieldValue;
                            cell.ExtractionConfident = true;
                            doc.SetTableCellValid(field.Id, fieldIdentity.TableRow, fieldIdentity.TableColumn);
                        }
                        else
                        {
                            field.Text = fieldValue;
                            field.ExtractionConfident = true;
                            doc.SetFieldValid(field.Id);
                        }
                    })
                .Run();
        }

        /// <summary>
        /// Sets document field as invalid
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldIdentity">field identity</param>
        /// <param name="errorMsg">the error message</param>
        public void SetDocumentFieldAsInvalid(string docId, FieldIdentity fieldIdentity, string errorMsg)
        {
            DataAccessor.DefineDocumentActionOperation("SetDocumentFieldAsInvalid for doc id = {0} with FieldIdentity id of {1})",
                                                       docId, fieldIdentity != null ? fieldIdentity.FieldId : string.Empty)
                .WithReporting()
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                    })
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        DocumentLogic.SetDocumentFieldState(doc, fieldIdentity, DataAccessor.ContextInfo.ActivityType, false, errorMsg);
                    })
                .Run();
        }

        /// <summary>
        /// Sets document field as valid
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldIdentity">field identity</param>
        public void SetDocumentFieldAsValid(string docId, FieldIdentity fieldIdentity)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.SetDocumentFieldAsValid,
                                                       "SetDocumentFieldAsValid for doc id = {0} with FieldIdentity id of {1})",
                                                       docId, fieldIdentity != null ? fieldIdentity.FieldId : string.Empty)
                .WithReporting()
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                    })
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        DocumentLogic.SetDocumentFieldState(doc, fieldIdentity, DataAccessor.ContextInfo.ActivityType, true, "");
                    })
                .Run();
        }

        /// <summary>
        /// Sets document field as verified
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldIdentity">field identity</param>
        public void SetDocumentFieldAsVerified(string docId, FieldIdentity fieldIdentity)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.SetDocumentFieldAsValid,
                                                       "SetDocumentFieldAsVerified for doc id = {0} with FieldIdentity id of {1})",
                                                       docId, fieldIdentity != null ? fieldIdentity.FieldId : string.Empty)
                .WithValidation(check =>
                {
                    check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                })
                .ProcessDocument(docId, doc =>
                {
                    DocumentLogic.SetFieldVerifiedFlag(doc, fieldIdentity.FieldId, true);
                })
                .Run();
        }

        /// <summary>
        /// Sets document field as unverified
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldIdentity">field identity</param>
        public void SetDocumentFieldAsUnverified(string docId, FieldIdentity fieldIdentity)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.SetDocumentFieldAsValid,
                                                       "SetDocumentFieldAsUnVerified for doc id = {0} with FieldIdentity id of {1})",
                                                       docId, fieldIdentity != null ? fieldIdentity.FieldId : string.Empty)
                .WithValidation(check =>
                {
                    check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                })
                .ProcessDocument(docId, doc =>
                {
                    DocumentLogic.SetFieldVerifiedFlag(doc, fieldIdentity.FieldId, false);
                })
                .Run();
        }
        
        /// <summary>
        /// Sets document field or table cell as forcedValid.
        /// </summary>
        /// <param name="docId">a documentId that will be saved for Logging purposes</param>
        /// <param name="fieldIdentity">field id</param>
        public void SetDocumentFieldAsForcedValid(string docId, FieldIdentity fieldIdentity)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.SetDocumentFieldAsValid,
                                                       "SetDocumentFieldAsForcedValid for doc id = {0} with FieldIdentity id of {1})",
                                                       docId, fieldIdentity != null ? fieldIdentity.FieldId : string.Empty)
                .WithReporting()
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                    })
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        // A table row of 0 or more means a cell. A negative row, such as -1, means
                        // the field as a whole.
                        if (fieldIdentity.TableRow >= 0)
                        {
                            doc.SetTableCellForcedValid(fieldIdentity.FieldId, fieldIdentity.TableRow, fieldIdentity.TableColumn);
                        }
                        else
                        {
                            doc.SetFieldForcedValid(fieldIdentity.FieldId);
                        }
                    })
                .Run();
        }
        
        /// <summary>
        /// Gets document field valid data
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldIdentities">field identities</param>
        /// <returns>field valid data</returns>
        public FieldValidationData GetDocumentFieldValidationData(string docId, IEnumerable<FieldIdentity> fieldIdentities)
        {
            return DataAccessor.DefineDocumentOperation<FieldValidationData>(DSErrorCode.GetDocumentFieldProperties,
                                                                             "GetDocumentFieldValidationData for document with id '{0}'.", docId)
                .WithValidation(check => { check.Parameter(fieldIdentities, "fieldIdentities").IsNotNull(); })
                .AsReadOnly()
                .ProcessDocument(docId, d =>
                     FieldLogic.GetFieldValidationData(d, d.Fields, fieldIdentities))
                .Run();
        }

        /// <summary>
        /// Updates document field validation data
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldValidationData">field validation data</param>
        public void UpdateDocumentFieldValidationData(string docId, FieldValidationData fieldValidationData)
        {

            DataAccessor.DefineDocumentActionOperation(DSErrorCode.UpdateDocumentFieldProperties,
                                                       "UpdateDocumentFieldValidationData for document with id '{0}'.", docId)
                .WithValidation(check => { check.Parameter(fieldValidationData, "fieldValidationData").IsNotNull(); })
                .ProcessDocument(docId, (doc) =>
                    {
                        DocumentLogic.UpdateDocumentFieldValidationData(doc, fieldValidationData, DataAccessor.ContextInfo.ActivityType);
                    })
                .Run();
        }
        
        /// <summary>
        /// Gets document validation summary
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="getFieldValidationResults">whether to request getting fields validation states</param>
        /// <returns>returns document validation summary</returns>
        public DocumentValidationSummary GetDocumentValidationSummary(string docId, bool getFieldValidationResults)
        {
            return DataAccessor.DefineDocumentOperation<DocumentValidationSummary>(DSErrorCode.GetValidationSummary,
                                                                  "GetDocumentValidationSummary for document with id '{0}'.", docId)
                .AsReadOnly()
                .ProcessDocument(docId, doc => DocumentLogic.GetDocumentValidationSummary(doc, getFieldValidationResults,
                                                                        DataAccessor.ContextInfo.ActivityType))
                .Run();
        }

        /// <summary>
        /// Gets folder validation summary
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="getDocuments">whether to get documents</param>
        /// <param name="getSubFolders">whether to get subfolders</param>
        /// <param name="getFieldValidationResults">whether to request getting fields validation states</param>
        /// <returns>returns folder validation summary</returns>
        public FolderValidationSummary GetFolderValidationSummary(string folderId, bool getDocuments, bool getSubFolders, bool getFieldValidationResults)
        {
            var scope = DataAccessor.DefineFolderOperation<FolderValidationSummary>(DSErrorCode.GetValidationSummary,
                                                           "GetFolderValidationSummary for folder with id '{0}'.", folderId);
            return scope.WithLoadOptions(getDocuments ? FolderLoadFlags.Documents : FolderLoadFlags.Default).AsReadOnly()
                .ProcessFolder(folderId, folder => 
                    FolderLogic.GetFolderValidationSummary(folder, getDocuments, getSubFolders, getFieldValidationResults,
                 DataAccessor.ContextInfo.ActivityType)).Run();
        }

        public FolderValidationSummary GetFolderValidationSummary(IFolder folder, bool getDocuments, bool getSubFolders, bool getFieldValidationResults)
        {
            return FolderLogic.GetFolderValidationSummary(folder, getDocuments, getSubFolders, getFieldValidationResults, DataAccessor.ContextInfo.ActivityType);
        }

        public DocumentValidationSummary GetDocumentValidationSummary(IDocument document, bool getFieldValidationResults)
        {
            return DocumentLogic.GetDocumentValidationSummary(document, getFieldValidationResults, DataAccessor.ContextInfo.ActivityType);
        }

        public ActivityType GetActivityType()
        {
            return DataAccessor.ContextInfo.ActivityType;
        }

        /// <summary>
        /// Rotates the page image on the server.
        /// </summary>
        /// <param name="docId">document identity to which the page belongs</param>
        /// <param name="pageIndexes">page indexes to rotate</param>
        /// <param name="rotationType">type of rotation: Left, 
        /// Right or Up to invert the image 180 degrees.</param>
        /// <param name="renditionToRotate">the name of the rendition to be rotated, defaults to null. When set to null the main image is rotated. </param>
        /// <param name="preserveOcrData">Whether to preserve OCR data and only modify the image file when rotating.</param>
        public void RotatePages(string docId, IEnumerable<int> pageIndexes, RotationType rotationType, string renditionToRotate = null, bool preserveOcrData = false)
        {
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.RotatePages, "RotatePages for doc '{0}' to {1}", docId, rotationType)
                .WithValidation(checker =>
                {
                    checker.Parameter(pageIndexes, "pageIndexes").IsNotNull()
                        .IsNotEmpty().WithMsg("You need to specify at least one page index for rotation");
                })
                .WithReporting()
                .ProcessDocument(docId, (doc, reporting) =>
                {
                    // Indivisible documents reject any rotation, before a single page is touched.
                    if (doc.Indivisible)
                    {
                        throw new DocumentServicesExceptionEx("Document is indivisible. Rotation is impossible");
                    }

                    var rotatedPages = new List<string>();
                    foreach (int pageIndex in pageIndexes)
                    {
                        // Indexes are checked one by one, so pages before a bad index in the
                        // sequence have already been rotated when the exception is thrown.
                        if (pageIndex < 0 || pageIndex >= doc.Pages.Count)
                        {
                            string msg = string.Format("pageIndex '{0}' is outside allowed range for this document", pageIndex);
                            throw new DocumentServicesExceptionEx(msg);
                        }
                        IPage targetPage = doc.Pages[pageIndex];
                        PageManager.RotatePageImageImpl(DataAccessor.GetRepository(), rotationType, renditionToRotate, preserveOcrData, targetPage, pageIndex);
                        rotatedPages.Add(targetPage.Id);
                    }

                    reporting.ReportRotatePages(docId, rotatedPages);

                })
                .Run();
        }

        /// <summary>
        /// Gets images from the repository
        /// </summary>
        /// <param name="imageIds">images identitites to retrieve.</param>
        /// <param name="mimeTypes">returned mimeTypes of the images, the ordering corresponds to the ordering of images</param>
        /// <param name="loadOptions">load options.</param>
        /// <returns>
        /// images retrieved from the repository in the provided size and image format
        /// the images are returned in the same ordering as provided in the parameter.
        /// </returns>
        public IEnumerable<Stream> GetImages(IEnumerable<string> imageIds, out IList<string> mimeTypes, ImageLoadOptions loadOptions)
        {
            using (new ScopeLog("ISdkService.GetImages with ids {0} and load options {1}", string.Join(", ", imageIds), loadOptions.ToString()))
            {
                try
                {
                    Validation.Run(checker =>
                    {
                        // At least one id is required, which is why the stream list and the mime
                        // type list are never empty.
                        checker.Parameter(imageIds, "imageIds").IsNotNull().ContainsAtLeast(1)
                            .WithMsg("You need to specify at least one image id to get");
                        checker.Parameter(loadOptions, "loadOptions").IsNotNull();
                    });

                    List<Stream> result = new List<Stream>();
                    mimeTypes = new List<string>();

                    IRepository repository = DataAccessor.GetRepository();
                    foreach (string imageId in imageIds)
                    {
                        IBinaryData binaryData = repository.BinaryStorage.Find(imageId);
                        string mimeType;

                        Stream binaryStream = ImageManager.GetImage(binaryData, out mimeType,
                                loadOptions.IsThumbnail, loadOptions.Size.Width, loadOptions.Size.Height,
                                loadOptions.Format);
                        
                        result.Add(binaryStream);
                        // mimeTypes grows in step with the result, so index i in one list matches
                        // index i in the other.
                        mimeTypes.Add(mimeType);
                    }
                    return result;
                }
                catch (Exception e)
                {
                    LogTool.LogExceptionError(e);
                    throw;
                }
            }
        }
        
        #region Filed Methods
        /// <summary>
        /// Sets folder field as confirmed
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldIdentity">field identity</param>
        /// <param name="fieldValue">text value of the field</param>
        public void SetFolderFieldAsConfirmed(string folderId, FieldIdentity fieldIdentity, string fieldValue)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.SetFolderFieldAsConfirmed,
                                                     "SetFolderFieldAsConfirmed for folder id = {0} with FieldIdentity id of {1} and value = {2})",
                                                     folderId, fieldIdentity != null ? fieldIdentity.FieldId : "NULL", fieldValue)
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                        // fieldIdentity is dereferenced in the same validation block as the null
                        // check above.
                        check.Parameter(fieldIdentity.FieldId, "fieldIdentity.FieldId").IsValidId();
                    })
                .ProcessFolder(folderId, folder =>
                    {
                        // Field Name may bo passed too because the reporting action can't be performed by FieldId for the fields that is not yet created and hence has no assigned Id
                        IField field = FieldLogic.GetDataLayerFieldByIdOrName(folder.Fields, fieldIdentity.FieldId, true);
                        field.Text = fieldValue;
                        field.ExtractionConfident = true;
                        folder.SetFieldValid(field.Id);
                    })
                .Run();
        }

        /// <summary>
        /// Sets folder field as invalid
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldIdentity">field identity</param>
        /// <param name="errorMsg">the error message</param>
        public void SetFolderFieldAsInvalid(string folderId, FieldIdentity fieldIdentity, string errorMsg)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.SetFolderFieldAsInvalid,
                                                     "SetFolderFieldAsInvalid for folder id = {0} with FieldIdentity id of {1})",
                                                     folderId, fieldIdentity != null ? fieldIdentity.FieldId : "NULL")
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                        check.Parameter(fieldIdentity.FieldId, "fieldIdentity.FieldId").IsValidId();
                    })
                .ProcessFolder(folderId, folder =>
                    {
                        FolderLogic.SetFolderFieldState(folder, fieldIdentity, DataAccessor.ContextInfo.ActivityType, false, errorMsg);
                    })
                .Run();
        }

        /// <summary>
        /// Sets folder field as valid
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldIdentity">field identity</param>
        public void SetFolderFieldAsValid(string folderId, FieldIdentity fieldIdentity)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.SetFolderFieldAsInvalid,
                                                     "SetFolderFieldAsValid for folder id = {0} with FieldIdentity id of {1})",
                                                     folderId, fieldIdentity != null ? fieldIdentity.FieldId : "NULL")
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                        check.Parameter(fieldIdentity.FieldId, "fieldIdentity.FieldId").IsValidId();
                    })
                .ProcessFolder(folderId, folder =>
                    {
                        FolderLogic.SetFolderFieldState(folder, fieldIdentity, DataAccessor.ContextInfo.ActivityType, true, "");
                    })
                .Run();
        }

        /// <summary>
        /// Sets folder field as forcedValid.
        /// </summary>
        /// <param name="folderId">a folderId that will be saved for Logging purposes</param>
        /// <param name="fieldIdentity">field id</param>
        public void SetFolderFieldAsForcedValid(string folderId, FieldIdentity fieldIdentity)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.SetFolderFieldAsInvalid,
                                                     "SetFolderFieldAsForcedValid for folder id = {0} with FieldIdentity id of {1})",
                                                     folderId, fieldIdentity != null ? fieldIdentity.FieldId : "NULL")
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                        check.Parameter(fieldIdentity.FieldId, "fieldIdentity.FieldId").IsValidId();
                    })
                .ProcessFolder(folderId, folder =>
                    {
                        folder.SetFieldForcedValid(fieldIdentity.FieldId);
                    })
                .Run();
        }

        /// <summary>
        /// Sets folder field as verified
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldIdentity">field identity</param>
        public void SetFolderFieldAsVerified(string folderId, FieldIdentity fieldIdentity)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.SetFolderFieldAsInvalid,
                                                     "SetFolderFieldAsVerified for folder id = {0} with FieldIdentity id of {1})",
                                                     folderId, fieldIdentity != null ? fieldIdentity.FieldId : "NULL")
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                        check.Parameter(fieldIdentity.FieldId, "fieldIdentity.FieldId").IsValidId();
                    })
                .ProcessFolder(folderId, folder =>
                {
                    // Verification state is always written against the Verifying activity,
                    // whatever the current activity type is.
                    FolderLogic.SetFolderFieldState(folder, fieldIdentity, ActivityType.VerificationActivity, true, "");
                })
                .Run();
        }
        
        /// <summary>
        /// Sets folder field as unverified
        /// </summary>
        /// <param name="folderId">folder id</param>
        /// <param name="fieldIdentity">field identity</param>
        public void SetFolderFieldAsUnverified(string folderId, FieldIdentity fieldIdentity)
        {
            DataAccessor.DefineFolderActionOperation(DSErrorCode.SetFolderFieldAsInvalid,
                                                     "SetFolderFieldAsInvalid for folder id = {0} with FieldIdentity id of {1})",
                                                     folderId, fieldIdentity != null ? fieldIdentity.FieldId : "NULL")
                .WithValidation(check =>
                    {
                        check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
                        check.Parameter(fieldIdentity.FieldId, "fieldIdentity.FieldId").IsValidId();
                    })
                .ProcessFolder(folderId, folder =>
                {
                    FolderLogic.SetFolderFieldState(folder, fieldIdentity, ActivityType.VerificationActivity, false, "");
                })
                .Run();
        }

        /// <summary>
        /// Gets the set of table columns of the table field
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldId">id of the table field</param>
        /// <returns>
        /// returns table field properties which is the set of column properties.
        /// </returns>
        public FieldProperties GetTableFieldColumns(string docId, string fieldId)
        {
            return DataAccessor.DefineDocumentOperation<FieldProperties>(DSErrorCode.GetDocumentFieldProperties,
                                                        "Get table field columns for document with id '{0}' and fieldId {1}.", docId, fieldId)
                .WithValidation(check => { check.Parameter(fieldId, "fieldId").IsValidId(); })
                .AsReadOnly()
                .ProcessDocument(docId, d => FieldManager.GetFieldProperties(d.Fields, new List<FieldProperties>
                                                                                       {
                                                                                           new FieldProperties
                                                                                               (
                                                                                               new FieldIdentity(
                                                                                                   fieldId, -1, -1),
                                                                                               new List<FieldIdentitySystemPropertyPair>
                                                                                                   {
                                                                                                       new
                                                                                                           FieldIdentitySystemPropertyPair
                                                                                                           (
                                                                                                           new
                                                                                                               FieldIdentity
                                                                                                               (
                                                                                                               "4763DADC52F6446BB1F7D9313829C57F",
                                                                                                               -1, -1),
                                                                                                           null)
                                                                                                   }
                                                                                               )
                                                                                       }).First())
                .Run();
        }

        /// <summary>
        /// Inserts new row to the specified table field, specifying its position. Changes all values below the row at the index.
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldIdentity">identification of the table field</param>
        /// <param name="rowIndex">index of the row to insert; can be -1 that means that the row should be added at the end of table</param>
        /// <param name="data">new values for cells. When the table has columns with included to dependency set, and these columns are not present in the dictionary, new
        /// values for such cells will be calculated.</param>
        /// <param name="parseValue">indicates whether the provided string value should be parsed; if true, the matching type is inferred and parsing is attempted</param>
        /// <returns>new values which could changed during dependency calculation</returns>
        public ChangeContainer InsertTableRow(string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data = null, bool parseValue = true)
        {
            Check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
            // Both checks run before the operation is defined, because the log message reads
            // FieldId.
            Check.Parameter(fieldIdentity.FieldId, "fieldIdentity.FieldId").IsNotNull();

            // get table field
            return DataAccessor.DefineDocumentOperation<ChangeContainer>(DSErrorCode.InsertTableRow,
                                                        "InsertTableRow for document with id '{0}' and fieldId {1} and row {2}.", docId, fieldIdentity.FieldId, rowIndex)
                .WithReporting()
                .ProcessDocument(docId, doc =>
                    {
                        var result = new ChangeContainer();
                        IField dlField = Field.GetDataLayerFieldById(doc.Fields, fieldIdentity.FieldId, true);

                        if (dlField.FieldType != FieldType.Table)
                        {
                            throw new ArgumentException("The specified field is not of the table type.");
                        }

                        ITable dlTable = dlField.Table;

                        // A rowIndex equal to the row count is rejected. To append, pass any
                        // negative index.
                        if (rowIndex >= dlTable.Rows.Count)
                        {
                            throw new ArgumentException("The row index is outside of the range of total rows.");
                        }

                        ITableRow dlRow = rowIndex >= 0 ? dlTable.AddNewRow(rowIndex) : dlTable.AddNewRow();

                        if (data != null)
                        {
                            var cols = dlTable.Columns;
                            var colDict = new Dictionary<string, int>();
                            var colNdx = 0;
                            foreach (ITableColumn col in cols)
                            {
                                // Column names map to positions. If a name appears twice, the last
                                // column with that name wins.
                                colDict[col.Name] = colNdx++;
                            }
                            foreach (var kvp in data)
                            {
                                // Keys that name no column are skipped without any error.
                                if (colDict.TryGetValue(kvp.Key, out colNdx))
                                {
                                    FieldManager.UpdateFieldValue(dlRow[colNdx], cols[colNdx].ColumnType, kvp.Value, null, parseValue);
                                }
                            }
                        }

                        // Consistency is enforced after the new values are written, so dependent
                        // columns can be recalculated from them.
                        doc.EnsureConsistency(dlField);
                        ActivityStatisticsManager.AddTableRow(doc, dlField, dlRow, rowIndex);

                        result.DocumentId = docId;
                        IList<Field> tableFields = new List<Field>();

                        // Add all the actual data to the resulting field
                        var documentField = new Field(dlField, false, false);
                        IList<TableRow> fieldRows = documentField.Table.Rows;
                        fieldRows.Clear();
                        fieldRows.Add(new TableRow(dlRow, 0, false, true));
                        IList<TableCell> fieldCells = fieldRows[0].Cells;
                        // An appended row sits at the last index. Cells are renumbered to their
                        // real table row, because the returned field holds only this one row.
                        int dlTableIndex = rowIndex >= 0 ? rowIndex : dlTable.Rows.Count - 1;
                        foreach (TableCell cell in fieldCells)
                        {
                            cell.Row = dlTableIndex;
                        }

                        tableFields.Add(documentField);

                        result.DocumentFields = tableFields;
                        return result;
                    })
                .Run();
        }
        
        /// <summary>
        /// Deletes the specified row from the table.
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldIdentity">identification of the table field</param>
        /// <param name="rows">indices of the rows to remove</param>
        public void DeleteTableRow(string docId, FieldIdentity fieldIdentity, IEnumerable<int> rows)
        {
            // These are captured by the post-save step, which reports the deleted row ids after
            // the save.
            IField dlField = null;
            IEnumerable<int> deletedRowsIds = null;

            Check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
            Check.Parameter(fieldIdentity.FieldId, "fieldIdentity.FieldId").IsNotNull();

            // get table field
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.DeleteTableRow, 
                "DeleteTableRow for document with id '{0}' and fieldId {1} and rows [{2}].", docId, fieldIdentity.FieldId, Utils.ToString(rows))
                .WithReporting()
                .ProcessDocument(docId, doc =>
                    {
                        dlField = Field.GetDataLayerFieldById(doc.Fields, fieldIdentity.FieldId, true);

                        if (dlField.FieldType != FieldType.Table)
                        {
                            throw new ArgumentException("The specified field is not of the table type.");
                        }

                        // Max and Min throw when rows is empty, so at least one index is required.
                        if (rows.Max() >= dlField.Table.Rows.Count || rows.Min() < 0)
                        {
                            throw new ArgumentException("The row index is outside of the range of total rows.");
                        }

                        // Rows are removed from the highest index down, so earlier removals don't
                        // shift the indexes still waiting. With [1, 4], row 4 is removed first and
                        // then row 1.
                        IEnumerable<int> sortedIndices = rows.OrderBy(b => b).Reverse();
                        // Row ids are captured before any removal, because reporting after the
                        // save needs them.
                        deletedRowsIds = sortedIndices.Select(ind => dlField.Table.Rows[ind].Id).ToList();
                        foreach (int rowIndex in sortedIndices)
                        {
                            dlField.Table.Rows.RemoveAt(rowIndex);
                            ActivityStatisticsManager.DeleteTableRow(doc, dlField, rowIndex);
                        }

                        doc.EnsureConsistency(dlField);
                    })
                .WithPostSaveProcess((doc, reporting) =>
                {
                    reporting.ReportDeleteRowsFromTableField(doc.Id, dlField.Name, deletedRowsIds);
                })
                .Run();
        }
        
        /// <summary>
        /// Modifies values in the table using dependency data starting from the selected row.
        /// </summary>
        /// <param name="docId">document id</param>
        /// <param name="fieldIdentity">identification of the table field to modify</param>
        /// <param name="selectedIndex">index of the selected row</param>
        /// <returns>new dependency values</returns>
        public ChangeContainer Interpolate(string docId, FieldIdentity fieldIdentity, int selectedIndex, int endIndex = -1)
        {
            IField dlField;
            Check.Parameter(fieldIdentity, "fieldIdentity").IsNotNull();
            Check.Parameter(fieldIdentity.FieldId, "fieldIdentity.FieldId").IsNotNull();

            var changes = new ChangeContainer();

            // get table field
            DataAccessor.DefineDocumentActionOperation(DSErrorCode.InsertTableRow, 
                "Interpolate for document with id '{0}' and fieldId {1} and row {2}.", docId, fieldIdentity.FieldId, selectedIndex)
                .WithReporting()
                .ProcessDocument(docId, (doc, reporting) =>
                    {
                        dlField = Field.GetDataLayerFieldById(doc.Fields, fieldIdentity.FieldId, true);

                        if (dlField.FieldType != FieldType.Table)
                        {
                            throw new ArgumentException("The specified field is not of the table type.");
                        }

                        // A negative selectedIndex is not rejected here.
                        if (selectedIndex >= dlField.Table.Rows.Count)
                        {
                            throw new ArgumentException("The row index is outside of the range of total rows.");
                        }

                        // mark all existing rows, newly added rows will have Tag == 0
                        ITable tbl = dlField.Table;
                        ITableRowsCollection tblRows = tbl.Rows;
                        // Existing rows are tagged -1000. Rows added by interpolation keep any
                        // other tag and are the only ones returned.
                        foreach (ITableRow dlRow in tblRows)
                        {
                            dlRow.Tag = -1000;
                        }

                        // Do the interpolation
                        doc.InterpolateFromTableRow(fieldIdentity.FieldId, selectedIndex, endIndex);

                        changes.DocumentId = docId;
                        var fields = new List<Field>();

                        // Add all the actual data to the resulting field
                        var documentField = new Field(dlField, false, false);
                        IList<TableRow> fieldRows = documentField.Table.Rows;
                        fieldRows.Clear();

                        for (int i = 0, j = tblRows.Count; i < j; i++)
                        {
                            ITableRow dlRow = tblRows[i];
                            if (dlRow.Tag != -1000)
                            {
                                ActivityStatisticsManager.AddTableRow(doc, dlField, dlRow, i);
                                fieldRows.Add(new TableRow(dlRow, 0, false, true));
                                IList<TableCell> fieldCells = fieldRows[fieldRows.Count - 1].Cells;
                                foreach (TableCell cell in fieldCells)
                                {
                                    cell.Row = i;
                                }
                            }
                            else
                            {
                                // Marked rows are reset to 0 so the -1000 tag doesn't stay on the
                                // saved data.
                                dlRow.Tag = 0;
                            }
                        }

                        fields.Add(documentField);
                        changes.DocumentFields = fields;
                    })
                .Run();
            return changes;
        }
        #endregion

        /// <summary>
        /// Finds documents processed at or after the specified UTC time.
        /// </summary>
        /// <param name="fromTime">
        /// A UTC value. Only documents processed after this time must be returned. 
        /// The time is considered to be inclusive, so a document that was changed exactly at this time should also be returned.
        /// </param>
        /// <param name="maxDocumentCount">Maximum amount of documents to return; -1 means all documents.</param>
        /// <returns>
        /// A collection of document identities for the matching documents, ordered in the date processed order.
        /// If the amount of matching documents exceeds the limit (<paramref name="maxDocumentCount"/>),
        /// the first documents that were processed in the matching interval are returned.
        /// Another call to the same method with the latest document time will return the rest of the documents.
        /// The documents that are processed at the same time are <b>all</b> returned; this can make the amount of returned documents
        /// exceed the limit specified in <paramref name="maxDocumentCount"/>.
        /// </returns>
        public IEnumerable<DocumentIdentity> FindDocuments(DateTime fromTime, int maxDocumentCount)
        {
            return MaintenanceServiceImpl.FindDocuments(DataAccessor, fromTime, maxDocumentCount);
        }

        /// <summary>
        /// Deletes the specified documents from the folder.
        /// </summary>
        /// <param name="folderId">The folder ID.</param>
        /// <param name="docIds">The document IDs.</param>
        public void DeleteFolderDocuments(string folderId, IEnumerable<string> docIds)
        {
            MaintenanceServiceImpl.DeleteFolderDocuments(DataAccessor, folderId, docIds);
        }

        /// <summary>
        /// Checks the existence of document types by their names.
        /// </summary>
        /// <param name="documentTypeIdentities">The document type identities to check for.</param>
        /// <returns>
        /// True if all document types exist, false otherwise.
        /// </returns>
        public bool CheckDocumentTypeExistence(IEnumerable<Tuple<string, double>> documentTypeIdentities)
        {
            return MaintenanceServiceImpl.CheckDocumentTypeExistence(DataAccessor, documentTypeIdentities);
        }

        /// <summary>
        /// Returns the available page volume from the licensing manager.
        /// </summary>
        /// <returns>
        /// Returns the page volume available from the licensing manager.
        /// </returns>
        public AvailableVolume GetAvailablePageVolume()
        {
            return LicensingManager.Instance.GetAvailablePageVolume();
        }
    }
}
