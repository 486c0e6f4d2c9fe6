/*
 * Imports the folder, document and page tree parsed from an XML message into capture storage
 * through the capture document service. ProcessXMLFolders walks the folders recursively and
 * creates each folder unless the job variable type is StringInIndexedFields. It hands each
 * folder's documents to ProcessXMLDocuments, which turns their pages into DocumentDataInput
 * entries, records rejected inputs by position and creates the documents through CreateDocuments2.
 * ProcessXMLBatchPageTags runs the same creation flow for pages that have no folder or document
 * wrapper. The caller's folderParentIdList is shared by every recursion level, and each Process
 * method records errors with SetLastError before rethrowing.
 */
using System;
using System.Collections.Generic;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Worker.ConnectorService;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.MessageConnector;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Document = DalsaTix.Core.Model.Capture.Document;
using DocumentDataInput = DalsaTix.Core.Model.Capture.DocumentDataInput;
using DocumentIdentity = DalsaTix.Core.Model.Capture.DocumentIdentity;
using FieldProperties = DalsaTix.Core.Model.Capture.FieldProperties;
using Folder = DalsaTix.Core.Model.Capture.Folder;
using Page = DalsaTix.Core.Model.Capture.Page;

namespace DalsaTix.Core.MessageConnector
{
    using DalsaTix.Core.Model.Variables;

    public partial class MessageConnectorImporter
    {
        /// <summary>
        /// Returns different objects depending on the mode. When folders are created, the result
        /// holds only the level 0 folders. Under StringInIndexedFields it holds the created
        /// documents, collected from every level through the recursion.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private List<ImportCaptureObject> ProcessXMLFolders(tsl1Service service, int folderLevel, DalsaTix.Core.Model.Capture.FolderType rootFolderType, DalsaTix.Core.Model.Capture.CaptureObject parentObject, Folder[] folders, List<RecMessageAttachmentType> attachments, MessageImportInterior messageImport, JobVariable processInitializationVariable, short xmlPageTagProcessingLevel, RuntimeFieldCollection mappedFolderFieldsFromProcess, RuntimeFieldCollection mappedDocumentFieldsFromProcess, DalsaTix.Core.Model.StringCollection processedFiles, Dictionary<int, string> folderParentIdList)
        {
            var allCreatedObjects = new List<ImportCaptureObject>();

            if (parentObject != null)
            {
                // The dictionary is shared by all recursive calls. A later subtree that reaches
                // the same level overwrites the entry, so each level keeps the parent of the
                // branch being walked.
                if (!folderParentIdList.ContainsKey(folderLevel))
                {
                    folderParentIdList.Add(folderLevel, parentObject.FolderId);
                }
                else
                {
                    folderParentIdList[folderLevel] = parentObject.FolderId;
                }
            }

            try
            {
                foreach (var folder in folders)
                {
                    // Stays null under StringInIndexedFields, where no folder is created, so the
                    // documents below get a null folder type id.
                    DalsaTix.Core.Model.Capture.FolderType folderType = null;

                    // if we aren't selecting a document type from the main entity list, then
                    // we haven't fully identified the folder type for the folder, for import purposes,
                    // so we need more information in order to populate the folder's (or child folder's)
                    // runtime fields.
                    if ((int)JobVariableType.StringInIndexedFields != (int)processInitializationVariable.VariableType)
                    {
                        // the runtime fields need to be populated, in order to create the folder
                        ImportFolder importFolder = new ImportFolder(folder, GetGaltarixXmlImportMode(messageImport));

                        // Only top-level folders resolve their type from the job variable. Deeper
                        // folders resolve it from the root type and their class name.
                        if (folderLevel == 0)
                        {
                            try
                            {
                                folderType = importFolder.FindFolderType(processInitializationVariable);
                            }
                            catch (XmlMappingException e)
                            {
                                // Under MapFieldsAndIgnoreMismatch a folder type that is not found
                                // is only logged, and the folder is created with an unnamed type,
                                // as when no fields are mapped.
                                Logger.LogMessage(e.Message, LogCategory.Error);
                                folderType = new DalsaTix.Core.Model.Capture.FolderType();
                            }

                            // Each top-level folder starts its own reporting activity with a fresh
                            // GUID job id. Deeper folders start none, so they reuse the top-level
                            // job id when it is read later from ActivityContext.
                            var contextData = CaptureContextData.Current;
                            var jobId = BinaryConverter.GenerateGuid();
                            contextData.BeginActivityExecution(new TaldeRoActivityContextBase { ActivityType = ReportingActivityType.CreateFolder, JobId = jobId.ToString() });
                        }
                        else
                        {
                            // rootFolderType is the level 0 folder's type here, because the
                            // recursive call below passes folderType down when no root is set yet.
                            folderType = importFolder.FindChildFolderType(rootFolderType, folder.FolderClassName);
                        }

                        // Recreated for every folder, so it holds at most the one folder created
                        // in this pass.
                        List<ImportCaptureObject> createdFolders = new List<ImportCaptureObject>();

                        CoreServiceChannelFactory<ICaptureDocumentService> cscdf = null;

                        try
                        {
                            // A new channel factory is opened for each folder. The finally block
                            // disposes it even when mapping or CreateFolder throws.
                            cscdf = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();

                            ICaptureDocumentService cscdService = cscdf.CreateChannel();

                            var runtimeFieldCollection = importFolder.MapFolderFields(mappedFolderFieldsFromProcess, folder, folderType);

                            if (folderLevel == 0)
                            {
                                // Clearing parentObject makes the CreateFolder call below pass a
                                // null parent, so level 0 folders are created as roots.
                                parentObject = null;
                            }

                            string folderParentId = string.Empty;

                            if (folderLevel != 0)
                            {
                                // The parent id comes from the dictionary, not from parentObject.
                                // After the first sibling, parentObject holds that sibling's new
                                // folder, so using it would nest each sibling under the previous
                                // one.
                                folderParentId = folderParentIdList[folderLevel];
                            }

                            var createdFolderID = cscdService.CreateFolder(GlobalSettings.SystemSessionId, null, (parentObject == null) ? null : folderParentId, runtimeFieldCollection, -1, null, folderType.Identity);

                            // parentObject is null, if the folder being iterated over is at level 0. In cases where it is not, we
                            // need to save the parent folderId in the capture object, so that it can be used as a parameter when calling CreateDocuments2
                            // to create any document(s) located within 'folders'.
                            parentObject = new DalsaTix.Core.Model.Capture.CaptureObject { FolderId = createdFolderID };
                            // The job id comes from the activity begun for the top-level folder
                            // above, so every folder in one tree shares it.
                            createdFolders.Add(new ImportCaptureObject
                            {
                                FolderId = createdFolderID,
                                JobId = CaptureContextData.Current.ActivityContext.JobId
                            });
                        }
                        finally
                        {
                            if (cscdf != null)
                            {
                                cscdf.Dispose();
                            }
                        }

                        // If we have created the folder(s) for the xml, then store the list of all created folders.
                        // We can use the list of created folders to load the folders in the viewport at any level.
                        if (folderLevel == 0)
                        {
                            // Folders created deeper than level 0 are never added here, so in this
                            // mode the result lists only the top-level folders.
                            allCreatedObjects.AddRange(createdFolders);
                        }
                    }

                    // The documents go under parentObject. In folder-creating mode that is the
                    // folder just created. Under StringInIndexedFields it is the parent passed
                    // into this call, because no folder was made.
                    if (folder.Documents != null && folder.Documents.Length > 0)
                    {
                        var documentData = ProcessXMLDocuments(service,
                            parentCaptureObject: parentObject,
                            documents: folder.Documents,
                            folderTypeId: (folderType == null) ? null : folderType.Identity.Id,
                            folderFields: null,
                            attachments,
                            messageImport,
                            processInitializationVariable,
                            xmlPageTagProcessingLevel,
                            mappedDocumentFieldsFromProcess,
                            processedFiles);

                        // Document results are returned only in this mode. Otherwise the documents
                        // are still created, but the caller sees only the folders.
                        if ((int)JobVariableType.StringInIndexedFields == (int)processInitializationVariable.VariableType)
                        {
                            allCreatedObjects.AddRange(documentData);
                        }
                    }

                    if (folder.Folders != null && folder.Folders.Length > 0)
                    {
                        // An int overflow throws OverflowException, which the catch below records
                        // and rethrows.
                        int nextFolderLevel = checked(folderLevel + 1);
                        // The first top-level type becomes the root type for the whole subtree.
                        // parentObject carries the folder just created, so children attach to it.
                        allCreatedObjects.AddRange(ProcessXMLFolders(
                            service,
                            folderLevel: nextFolderLevel,
                            rootFolderType: rootFolderType == null ? folderType : rootFolderType,
                            parentObject: parentObject,
                            folders: folder.Folders,
                            attachments,
                            messageImport,
                            processInitializationVariable,
                            xmlPageTagProcessingLevel,
                            mappedFolderFieldsFromProcess,
                            mappedDocumentFieldsFromProcess,
                            processedFiles,
                            folderParentIdList));
                    }
                }

            }
            catch (System.Exception e)
            {
                // Every recursion level catches and records the error before rethrowing, so one
                // failure deep in the tree is recorded once per enclosing level.
                this.SetLastError(e.ToString(), true);
                throw;
            }

            return allCreatedObjects;
        }

        /// <summary>
        /// When no error handling settings exist, fields are not mapped. Otherwise the stored
        /// integer option is cast directly to the enum, so it must match a GaltarixXmlImportMode
        /// value.
        /// </summary>
        private GaltarixXmlImportMode GetGaltarixXmlImportMode(MessageImportInterior messageImport)
        {
            var xmlImportMode = GaltarixXmlImportMode.DoNotMapFields;

            if (messageImport.ImportDestinationMappings.ErrorHandlingSettings != null)
            {
                xmlImportMode = (GaltarixXmlImportMode)messageImport.ImportDestinationMappings.ErrorHandlingSettings.XmlErrorHandlingOption;
            }

            return xmlImportMode;
        }

        /// <summary>
        /// Works in two passes. First the page inputs of all documents are collected into one
        /// collection. Then settings and rejection are applied by position in that collection, and
        /// the documents are created with one CreateDocuments2 call per input or one call for all.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
        private List<ImportCaptureObject> ProcessXMLDocuments(tsl1Service service, DalsaTix.Core.Model.Capture.CaptureObject parentCaptureObject, Document[] documents, string folderTypeId, RuntimeFieldCollection folderFields, List<RecMessageAttachmentType> attachments, MessageImportInterior messageImport, JobVariable processInitializationVariable, short xmlPageTagProcessingLevel, RuntimeFieldCollection mappedDocumentFieldsFromProcess, DalsaTix.Core.Model.StringCollection processedFiles)
        {
            DocumentDataInputCollection documentData = new DocumentDataInputCollection();
            CoreServiceChannelFactory<ICaptureDocumentService> cscdf = null;
            var importCaptureObjects = new List<ImportCaptureObject>();

            try
            {
                cscdf = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();

                ICaptureDocumentService cscdService = cscdf.CreateChannel();
                foreach (Document document in documents)
                {
                    // Read once per document, although the settings it reads do not change inside
                    // the loop.
                    GaltarixXmlImportMode xmlImportMode = GetGaltarixXmlImportMode(messageImport);

                    // the runtime fields need to be populated, in order to create the folder
                    var importDocument = new ImportDocument(document, xmlImportMode);

                    var documentTypeId = new DocumentTypeIdentity();
                    var docRuntimeFieldCollection = new RuntimeFieldCollection();

                    // If GetDocumentType throws, the type and fields stay empty. If only
                    // MapTableFields throws, the document keeps its mapped fields without table
                    // fields. Either way the document is still imported.
                    try
                    {
                        documentTypeId = importDocument.GetDocumentType(processInitializationVariable);

                        docRuntimeFieldCollection = importDocument.MapDocumentFields(mappedDocumentFieldsFromProcess);
                        RuntimeFieldCollection tableFields = importDocument.MapTableFields();

                        docRuntimeFieldCollection.AddRange(tableFields);
                    }
                    catch (XmlMappingException e)
                    {
                        Logger.LogMessage(e.Message, LogCategory.Error);
                    }

                    // A document without pages adds no inputs, so nothing is created for it.
                    if (document.Pages != null)
                    {
                        // Inputs from every document accumulate in this one collection. Positions
                        // in it are what the rejection keys below refer to.
                        documentData.AddRange(ProcessXMLPages(service, document.Pages, attachments, xmlPageTagProcessingLevel, messageImport, documentTypeId, docRuntimeFieldCollection, processedFiles));
                    }
                }

                // Replaces each input's field properties before creation, which marks every mapped
                // field as valid.
                this.SetCapturePropertiesValid(documentData);

                // Keyed by the input's position in documentData. For example, with three inputs
                // where the second is rejected, the map is {1: source}.
                Dictionary<int, DocumentSourceFile> rejectedList = new Dictionary<int, DocumentSourceFile>();

                int i = 0;

                foreach (DocumentDataInput di in documentData)
                {
                    // Both settings are applied before the rejection check, so IsRejected sees
                    // each input after they have changed it.
                    this.AddVRSProfileSetting(messageImport, di);

                    this.ApplyNormalizeAndSplitImagesSetting(messageImport, di);

                    if (this.IsRejected(di))
                    {
                        // CreateDsfForUpdate clears the input's inline data. The rejected content
                        // travels in the returned source record and is applied after creation.
                        var dsf = this.CreateDsfForUpdate(di);
                        rejectedList.Add(i, dsf);
                    }

                    ++i;
                }

                this.SetFolderReviewValid(folderFields);

                // In StringInIndexedFields mode each input is created by its own CreateDocuments2
                // call, using a one-item collection. Each call receives only the rejected entry for
                // its own input, keyed by position 0.
                if ((int)JobVariableType.StringInIndexedFields == (int)processInitializationVariable.VariableType)
                {
                    // Counts positions in documentData to match the rejection keys. With {1:
                    // source}, the second call receives {0: source} and the other calls receive an
                    // empty map.
                    int docIndex = 0;
                    foreach (DocumentDataInput doc in documentData)
                    {
                        DocumentDataInputCollection docdata = new DocumentDataInputCollection();
                        docdata.Add(doc);

                        var importCaptureObjectsWithDocuments = this.CreateImportCaptureObjectsWithDocuments(folderFields, folderTypeId, docdata, SelectRejectedForSingleInput(rejectedList, docIndex++), parentCaptureObject, captureDocumentService: cscdService);
                        importCaptureObjects.AddRange(importCaptureObjectsWithDocuments);
                    }
                }
                else
                {
                    // One call for all inputs. The rejection keys already match the positions in
                    // the collection passed.
                    var importCaptureObjectsWithDocuments = this.CreateImportCaptureObjectsWithDocuments(folderFields, folderTypeId, documentData, rejectedList, parentCaptureObject, captureDocumentService: cscdService);
                    importCaptureObjects.AddRange(importCaptureObjectsWithDocuments);
                }
            }
            catch (System.Exception e)
            {
                // Records only the message, unlike the other Process methods, which record the
                // full exception text.
                this.SetLastError(e.Message, true);
                throw;
            }
            finally
            {
                // Disposed only after every CreateDocuments2 call has finished, because the
                // channel created from this factory is passed into them.
                if (cscdf != null)
                {
                    cscdf.Dispose();
                }
            }

            return importCaptureObjects;
        }

        /// <summary>
        /// Creates the documents in one service call and then updates the sources of rejected
        /// inputs. It wraps each returned document identity in an ImportCaptureObject that carries
        /// its folder id and job id.
        /// </summary>
        private List<ImportCaptureObject> CreateImportCaptureObjectsWithDocuments(RuntimeFieldCollection runtimeFolderFieldCollection, string folderTypeId, DocumentDataInputCollection runtimeCollection, Dictionary<int, DocumentSourceFile> rejectedList, DalsaTix.Core.Model.Capture.CaptureObject parentCaptureObject, ICaptureDocumentService captureDocumentService)
        {
            List<ImportCaptureObject> importCaptureObjects = new List<ImportCaptureObject>();

            string jobId = string.Empty;

            // create a reporting context which will be passed in to the
            // scripting context.
            if (parentCaptureObject != null)
            {
                // With a parent, the job id of the activity already running is reused. That
                // activity was begun for the top-level folder.
                jobId = CaptureContextData.Current.ActivityContext.JobId;
            }
            else
            {
                // Without a parent, a new activity is started here. In per-input mode this happens
                // once per input, so each document gets its own job id.
                var contextData = CaptureContextData.Current;
                var id = BinaryConverter.GenerateGuid();
                contextData.BeginActivityExecution(
                    new TaldeRoActivityContextBase
                    {
                        ActivityType = ReportingActivityType.CreateFolder,
                        JobId = id.ToString()
                    });

                jobId = id.ToString();
            }

            // The parent and folder type may both be null when no folder was created for these
            // documents.
            var docs = captureDocumentService.CreateDocuments2(
                GlobalSettings.SystemSessionId, // token
                null, // reportingData
                parentCaptureObject,
                runtimeFolderFieldCollection,
                folderTypeId,
                ActivityType.CreateFolder,
                runtimeCollection, // collection
                false // processInBackground
            );

            // Runs after creation because it needs the returned document identities. It is given
            // the position-keyed rejected entries alongside them.
            this.UpdateSourceForRejectedDocuments(rejectedList, captureDocumentService, docs);

            foreach (DocumentIdentity createdDoc in docs)
            {
                // this is used in the scenario where we want to load the
                // batch into the viewport.  We need to supply the FolderId
                // of the parent folder, in order for that to occur correctly.
                var importCaptureObject = new ImportCaptureObject();
                importCaptureObject.RuntimeDocumentCollection = new RuntimeDocumentCollection();
                importCaptureObject.CreatedDoc = createdDoc;
                // Taken from the created document, so a folder created by the service itself is
                // reported correctly when no parent was passed.
                importCaptureObject.FolderId = createdDoc.FolderId;
                importCaptureObject.ParentCaptureObject = new DalsaTix.Core.Model.Capture.CaptureObject();
                importCaptureObject.ParentCaptureObject.FolderId = createdDoc.FolderId;
                importCaptureObject.JobId = jobId;
                importCaptureObjects.Add(importCaptureObject);
            }

            return importCaptureObjects;
        }

        /// <summary>
        /// Rebuilds each input's field properties from scratch. Each runtime field except the
        /// file-name field gets one entry that copies its id, table row, table column and name,
        /// with VALID and EXTRACTIONCONFIDENT set to true. For example, fields FileName, A and B
        /// give entries for A and B only.
        /// </summary>
        private void SetCapturePropertiesValid(DocumentDataInputCollection documentData)
        {
            foreach (DocumentDataInput docsInput in documentData)
            {
                docsInput.RuntimeFieldProperties = new FieldPropertiesCollection();

                foreach (RuntimeField rfield in docsInput.RuntimeFields)
                {
                    if (CaptureConfigurationConstants.FileName.Key != rfield.Id)
                    {
                        FieldProperties fieldProperties = new FieldProperties();
                        fieldProperties.Identity = new RuntimeFieldIdentity(rfield.Id);
                        fieldProperties.Identity.TableRow = rfield.TableRow;
                        fieldProperties.Identity.TableColumn = rfield.TableColumn;
                        fieldProperties.Identity.Name = rfield.Name;

                        fieldProperties.PropertyCollection = new FieldSystemPropertyCollection();
                        fieldProperties.PropertyCollection.Add(new FieldSystemProperty(CaptureConfigurationConstants.FieldProperties["VALID"], true));
                        fieldProperties.PropertyCollection.Add(new FieldSystemProperty(CaptureConfigurationConstants.FieldProperties["EXTRACTIONCONFIDENT"], true));

                        docsInput.RuntimeFieldProperties.Add(fieldProperties);
                    }
                }
            }
        }

        /// <summary>
        /// Imports pages that have no folder or document wrapper. Every page is given an empty
        /// document type and no fields, and is created with no parent folder. Rejection is tracked
        /// by position, as in ProcessXMLDocuments.
        /// </summary>
        private List<ImportCaptureObject> ProcessXMLBatchPageTags(tsl1Service service, Page[] pageCollection, List<RecMessageAttachmentType> attachments, MessageImportInterior messageImport, short xmlPageTagProcessingLevel, DalsaTix.Core.Model.StringCollection processedFiles, JobVariable jobVariable)
        {
            DocumentDataInputCollection documentData = new DocumentDataInputCollection();
            CoreServiceChannelFactory<ICaptureDocumentService> cscdf = null;
            var importCaptureObjects = new List<ImportCaptureObject>();

            try
            {
                cscdf = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();

                ICaptureDocumentService cscdService = cscdf.CreateChannel();

                // The empty type and the empty field collection are shared by all pages in this
                // batch.
                documentData = this.ProcessXMLPages(service, pageCollection, attachments, xmlPageTagProcessingLevel, messageImport, new DocumentTypeIdentity(), new RuntimeFieldCollection(), processedFiles);

                Dictionary<int, DocumentSourceFile> rejectedList = new Dictionary<int, DocumentSourceFile>();

                int i = 0;

                foreach (DocumentDataInput di in documentData)
                {
                    this.AddVRSProfileSetting(messageImport, di);

                    this.ApplyNormalizeAndSplitImagesSetting(messageImport, di);

                    if (this.IsRejected(di))
                    {
                        var dsf = this.CreateDsfForUpdate(di);
                        rejectedList.Add(i, dsf);
                    }

                    ++i;
                }

                // A new empty collection is created here, so SetFolderReviewValid and the creation
                // call both receive a non-null folder field collection.
                var folderFields = new DalsaTix.Core.Model.Capture.RuntimeFieldCollection();
                this.SetFolderReviewValid(folderFields);

                // Same per-input split as in ProcessXMLDocuments, keyed by position in
                // documentData.
                if ((int)JobVariableType.StringInIndexedFields == (int)jobVariable.VariableType)
                {
                    int docIndex = 0;
                    foreach (DocumentDataInput doc in documentData)
                    {
                        var docdata = new DocumentDataInputCollection();
                        docdata.Add(doc);

                        var importCaptureObjectsWithBatchPageTags = this.CreateImportCaptureObjectsWithBatchPageTags(folderFields, docdata, SelectRejectedForSingleInput(rejectedList, docIndex++), captureDocumentService: cscdService);
                        importCaptureObjects.AddRange(importCaptureObjectsWithBatchPageTags);
                    }
                }
                else
                {
                    var importCaptureObjectsWithBatchPageTags = this.CreateImportCaptureObjectsWithBatchPageTags(folderFields, runtimeCollection: documentData, rejectedList: rejectedList, captureDocumentService: cscdService);
                    importCaptureObjects.AddRange(importCaptureObjectsWithBatchPageTags);
                }

            }
            catch (System.Exception e)
            {
                this.SetLastError(e.ToString(), true);
                throw;
            }
            finally
            {
                if (cscdf != null)
                {
                    cscdf.Dispose();
                }
            }

            return importCaptureObjects;
        }

        /// <summary>
        /// Always begins a new activity with a fresh GUID. In per-input mode each input therefore
        /// gets its own job id. Documents are created with no parent and an empty folder type id.
        /// </summary>
        private List<ImportCaptureObject> CreateImportCaptureObjectsWithBatchPageTags(RuntimeFieldCollection runtimeFolderFieldCollection, DocumentDataInputCollection runtimeCollection, Dictionary<int, DocumentSourceFile> rejectedList, ICaptureDocumentService captureDocumentService)
        {
            List<ImportCaptureObject> importCaptureObjects = new List<ImportCaptureObject>();
            DalsaTix.Core.Model.Capture.CaptureObject batchPageCaptureObject = new DalsaTix.Core.Model.Capture.CaptureObject();

            var contextData = CaptureContextData.Current;
            var jobId = BinaryConverter.GenerateGuid();
            contextData.BeginActivityExecution(
                new TaldeRoActivityContextBase
                {
                    ActivityType = ReportingActivityType.CreateFolder,
                    JobId = jobId.ToString()
                });



            var createdDocs = captureDocumentService.CreateDocuments2(
                GlobalSettings.SystemSessionId, // token
                null, // reportingData
                null,
                runtimeFolderFieldCollection,
                string.Empty,
                ActivityType.CreateFolder,
                runtimeCollection, // collection
                false // processInBackground
            );

            this.UpdateSourceForRejectedDocuments(rejectedList, captureDocumentService, createdDocs);

            foreach (DocumentIdentity createdDoc in createdDocs)
            {
                // this is used in the scenario where we want to load the
                // batch into the viewport.  We need to supply the FolderId
                // of the parent folder, in order for that to occur correctly.
                batchPageCaptureObject.DocumentId = createdDoc.DocumentId;
                // batchPageCaptureObject is reused on every pass. Its ids are copied into a new
                // ParentCaptureObject below, so results never share one instance.
                batchPageCaptureObject.FolderId = createdDoc.FolderId;
                var importCaptureObject = new ImportCaptureObject();
                importCaptureObject.RuntimeDocumentCollection = new RuntimeDocumentCollection();
                importCaptureObject.CreatedDoc = createdDoc;
                importCaptureObject.FolderId = createdDoc.FolderId;
                importCaptureObject.JobId = jobId;
                importCaptureObject.ParentCaptureObject = new DalsaTix.Core.Model.Capture.CaptureObject();
                importCaptureObject.ParentCaptureObject.FolderId = batchPageCaptureObject.FolderId;
                // Unlike the folder path, the parent here also carries the document id of the
                // created document.
                importCaptureObject.ParentCaptureObject.DocumentId = batchPageCaptureObject.DocumentId;
                importCaptureObjects.Add(importCaptureObject);
            }

            return importCaptureObjects;
        }

        /// <summary>
        /// Moves the rejected entry for one input to key 0, so it matches a one-item collection.
        /// Index 2 with {2: x} gives {0: x}; index 2 with {1: x} gives an empty map.
        /// </summary>
        private static Dictionary<int, DocumentSourceFile> SelectRejectedForSingleInput(Dictionary<int, DocumentSourceFile> rejectedList, int index)
        {
            var single = new Dictionary<int, DocumentSourceFile>();
            DocumentSourceFile dsf;
            if (rejectedList.TryGetValue(index, out dsf))
            {
                single.Add(0, dsf);
            }

            return single;
        }

        /// <summary>
        /// Inline data takes precedence over SourceFileId. If both are null, only the mime type is
        /// set.
        /// </summary>
        private DocumentSourceFile CreateDsfForUpdate(DocumentDataInput di)
        {
            var dsf = new DocumentSourceFile();

            if (di.Data != null)
            {
                // MemoryStream wraps the input's byte array, so the bytes stay reachable after
                // di.Data is cleared below.
                dsf.SourceFile = new System.IO.MemoryStream(di.Data);
            }
            else if (di.SourceFileId != null)
            {
                dsf.SourceFileId = di.SourceFileId;
            }

            dsf.MimeType = di.MimeType;
            // Clearing the data means the input is created without inline bytes. Its content
            // reaches the document only through the returned source record.
            di.Data = null;

            return dsf;
        }
    }
}
