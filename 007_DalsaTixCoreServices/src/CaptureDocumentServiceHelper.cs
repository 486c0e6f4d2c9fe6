using System;
using System.Collections.Generic;
using DalsaTix.Core.Model;
using System.Linq;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Synchronous;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Variables;
using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// Creates the capture documents and folders that the job and activity operations receive with
    /// their input (<see cref="RuntimeDocument"/>s), through the capture document service, and ties
    /// them to the job's document or folder variable: a Document variable holds one document, a
    /// Folder variable a folder of documents. The variable's value becomes the document or folder
    /// variable value (type and instance id) of what was created.
    /// </summary>
    internal static class CaptureDocumentServiceHelper
    {
        /// <summary>
        /// Finds the document or folder variable that the documents go into: one of the given input
        /// variables, else one of the process's input variables (then added to the input variables
        /// so that the job is created with its value). Several documents prefer a Folder variable,
        /// one document a Document variable. Null when no document is given or the process has no
        /// such variable. isMultiDocument tells whether a Folder variable was chosen.
        /// </summary>
        public static JobVariable GetJobVariable(string sessionId, ProcessIdentity processIdentity, RuntimeDocumentCollection documents, JobVariableCollection inputVariables, ref bool isMultiDocument)
        {
            if (documents == null || documents.Count == 0)
            {
                return null;
            }

            JobVariable variable = ChooseVariable(inputVariables, documents.Count);
            if (variable == null && processIdentity != null)
            {
                variable = ChooseVariable(new VariableReader().GetProcessInputVariables(processIdentity), documents.Count);
                if (variable != null && inputVariables != null)
                {
                    inputVariables.Add(variable);
                }
            }

            isMultiDocument = variable != null && variable.VariableType == VariableType.Folder;
            return variable;
        }

        /// <summary>
        /// The document or folder variable among an activity's output variables that the documents
        /// completed with the activity go into; null when there is none or no document is given.
        /// </summary>
        public static Variable GetVariable(JobActivityIdentity jobActivityIdentity, RuntimeDocumentCollection documents, VariableCollection outputVariables, ResourceIdentity resourceIdentity)
        {
            if (documents == null || documents.Count == 0 || outputVariables == null)
            {
                return null;
            }

            List<Variable> candidates = outputVariables.Where(v => v != null && (v.VariableType == VariableType.Document || v.VariableType == VariableType.Folder)).ToList();
            VariableType preferred = documents.Count > 1 ? VariableType.Folder : VariableType.Document;
            return candidates.FirstOrDefault(v => v.VariableType == preferred) ?? candidates.FirstOrDefault();
        }

        /// <summary>
        /// Creates the first document (in its folder when it names one) and sets the variable's value
        /// to it. The created object is added to captureObjects when given.
        /// </summary>
        public static CaptureObject CreateDocument(string sessionId, RuntimeDocumentCollection documents, RuntimeFieldCollection folderFields, JobVariable variable, ActivityType activityType, List<CaptureObject> captureObjects = null, bool isCreateJobSync = false)
        {
            if (variable == null || documents == null || documents.Count == 0)
            {
                return null;
            }

            RuntimeDocument document = documents[0];
            CaptureObject parent = string.IsNullOrEmpty(document.FolderId) ? null : new CaptureObject { FolderId = document.FolderId };
            CaptureObject created = CreateOne(sessionId, document, parent, folderFields, activityType);
            if (captureObjects != null)
            {
                captureObjects.Add(created);
            }

            variable.Value = new DocumentVariableValue { DocumentType = document.DocumentTypeId, InstanceId = created.DocumentId }.GetValue(DataFormat.Xml);
            return created;
        }

        public static CaptureObject CreateDocument(string sessionId, RuntimeDocumentCollection documents, RuntimeFieldCollection folderFields, Variable variable, ActivityType activityType, List<CaptureObject> captureObjects = null, bool isCreateJobSync = false)
        {
            if (variable == null)
            {
                return null;
            }

            JobVariable jobVariable = new JobVariable(variable);
            CaptureObject created = variable.VariableType == VariableType.Folder
                ? CreateDocuments(sessionId, documents, folderFields, jobVariable, activityType, captureObjects, isCreateJobSync)
                : CreateDocument(sessionId, documents, folderFields, jobVariable, activityType, captureObjects, isCreateJobSync);
            variable.Value = jobVariable.Value;
            return created;
        }

        /// <summary>
        /// Creates a folder (or uses the one the first document names) and every document in it, and
        /// sets the variable's value to the folder. Returns the folder with the first document.
        /// </summary>
        public static CaptureObject CreateDocuments(string sessionId, RuntimeDocumentCollection documents, RuntimeFieldCollection folderFields, JobVariable variable, ActivityType activityType, List<CaptureObject> captureObjects = null, bool isCreateJobSync = false)
        {
            if (variable == null || documents == null || documents.Count == 0)
            {
                return null;
            }

            string folderTypeId = documents[0].FolderTypeId;
            if (string.IsNullOrEmpty(folderTypeId))
            {
                folderTypeId = FolderValueOf(variable.Value).FolderType;
            }

            string folderId = documents[0].FolderId;
            if (string.IsNullOrEmpty(folderId))
            {
                folderId = NewFolder(sessionId, folderFields, folderTypeId);
            }

            var result = new CaptureObject { FolderId = folderId };
            foreach (RuntimeDocument document in documents)
            {
                CaptureObject created = CreateOne(sessionId, document, new CaptureObject { FolderId = folderId }, null, activityType);
                if (captureObjects != null)
                {
                    captureObjects.Add(created);
                }

                if (string.IsNullOrEmpty(result.DocumentId))
                {
                    result.DocumentId = created.DocumentId;
                }
            }

            variable.Value = new FolderVariableValue { FolderType = folderTypeId, InstanceId = folderId }.GetValue(DataFormat.Xml);
            return result;
        }

        /// <summary>
        /// With folder fields and no documents, creates the folder of the process's folder variable
        /// (typed by the variable's folder type) and sets the variable to it. Returns the folder id,
        /// or null when no folder fields are given or the process has no folder variable.
        /// </summary>
        public static string CreateFolder(string sessionId, ProcessIdentity processIdentity, ProcessWithDocumentsInitialization processWithDocumentsInitialization)
        {
            if (processWithDocumentsInitialization == null || processWithDocumentsInitialization.FolderFields == null || processWithDocumentsInitialization.FolderFields.Count == 0)
            {
                return null;
            }

            JobVariableCollection inputVariables = processWithDocumentsInitialization.InputVariables;
            JobVariable variable = inputVariables == null ? null : inputVariables.FirstOrDefault(v => v != null && v.VariableType == VariableType.Folder);
            if (variable == null && processIdentity != null)
            {
                variable = new VariableReader().GetProcessInputVariables(processIdentity).FirstOrDefault(v => v != null && v.VariableType == VariableType.Folder);
                if (variable == null)
                {
                    return null;
                }

                if (inputVariables == null)
                {
                    processWithDocumentsInitialization.InputVariables = inputVariables = new JobVariableCollection();
                }

                inputVariables.Add(variable);
            }

            if (variable == null)
            {
                return null;
            }

            string folderTypeId = FolderValueOf(variable.Value).FolderType;
            string folderId = NewFolder(sessionId, processWithDocumentsInitialization.FolderFields, folderTypeId);
            variable.Value = new FolderVariableValue { FolderType = folderTypeId, InstanceId = folderId }.GetValue(DataFormat.Xml);
            return folderId;
        }

        /// <summary>
        /// The fields asked for with each created document (its FieldsToReturn, or with
        /// ReturnAllFields the fields it was sent with), read back from the stored document. The ids
        /// of documents marked DeleteDocument are added to documentsToDelete.
        /// </summary>
        public static DocumentFieldsCollection GetDocumentFieldValues(string sessionId, RuntimeDocumentCollection documents, List<CaptureObject> captureObjects, ResourceIdentity resourceIdentity, StringCollection documentsToDelete)
        {
            var result = new DocumentFieldsCollection();
            foreach (Tuple<string, List<RuntimeField>> document in ReadFields(sessionId, documents, captureObjects, resourceIdentity, documentsToDelete))
            {
                var fields = new DocumentFields { DocumentId = document.Item1, ReturnedDocumentFields = new RuntimeFieldCollection() };
                fields.ReturnedDocumentFields.AddRange(document.Item2);
                result.Add(fields);
            }

            return result;
        }

        /// <summary>
        /// Reads, for each created document, the values of the fields asked for, in the order asked.
        /// </summary>
        private static List<Tuple<string, List<RuntimeField>>> ReadFields(string sessionId, RuntimeDocumentCollection documents, List<CaptureObject> captureObjects, ResourceIdentity resourceIdentity, StringCollection documentsToDelete)
        {
            var result = new List<Tuple<string, List<RuntimeField>>>();
            if (documents == null || documents.Count == 0 || captureObjects == null)
            {
                return result;
            }

            var service = new CaptureDocumentService();
            for (int i = 0; i < captureObjects.Count; i++)
            {
                CaptureObject captureObject = captureObjects[i];
                RuntimeDocument document = documents[Math.Min(i, documents.Count - 1)];
                if (captureObject == null || string.IsNullOrEmpty(captureObject.DocumentId))
                {
                    continue;
                }

                var fieldIdentities = new RuntimeFieldIdentityCollection();
                if (document.FieldsToReturn != null)
                {
                    fieldIdentities.AddRange(document.FieldsToReturn);
                }

                if (document.ReturnAllFields && document.RuntimeFields != null)
                {
                    foreach (RuntimeField field in document.RuntimeFields.Where(f => !fieldIdentities.Any(x => (x.Id ?? x.Name) == (f.Id ?? f.Name))))
                    {
                        fieldIdentities.Add(new RuntimeFieldIdentity(field.Id, field.TableRow, field.TableColumn) { Name = field.Name });
                    }
                }

                var fields = new List<RuntimeField>();
                if (fieldIdentities.Count > 0)
                {
                    DocumentFieldValueCollection values = service.GetDocumentFieldValues(sessionId, new ReportingData(), captureObject, fieldIdentities, resourceIdentity, null);
                    for (int f = 0; f < fieldIdentities.Count; f++)
                    {
                        RuntimeFieldIdentity identity = fieldIdentities[f];
                        fields.Add(new RuntimeField2
                        {
                            Id = identity.Id,
                            Name = identity.Name,
                            TableRow = identity.TableRow,
                            TableColumn = identity.TableColumn,
                            Value = values != null && f < values.Count && values[f] != null ? values[f].Value : null
                        });
                    }
                }

                result.Add(Tuple.Create(captureObject.DocumentId, fields));
                if (document.DeleteDocument && documentsToDelete != null)
                {
                    documentsToDelete.Add(captureObject.DocumentId);
                }
            }

            return result;
        }

        /// <summary>
        /// The fields of the documents created for a synchronous job, for the job's creator; the
        /// documents marked DeleteDocument are deleted once their fields are read.
        /// </summary>
        public static DocumentFields2Collection GetDocumentFieldValuesSynchronously(string sessionId, List<CaptureObject> captureObjects, CreateJobSyncInput createJobSyncInput)
        {
            var documentsToDelete = new StringCollection();
            var result = new DocumentFields2Collection();
            foreach (Tuple<string, List<RuntimeField>> document in ReadFields(sessionId, createJobSyncInput.Documents, captureObjects, createJobSyncInput.Creator, documentsToDelete))
            {
                var fields = new DocumentFields2 { DocumentId = document.Item1 };
                fields.ReturnedDocumentFields.AddRange(document.Item2.Cast<RuntimeField2>());
                result.Add(fields);
            }

            if (documentsToDelete.Count > 0)
            {
                DeleteDocuments(sessionId, documentsToDelete);
            }

            return result;
        }

        public static void DeleteDocuments(string sessionId, StringCollection documentIds)
        {
            if (documentIds == null || documentIds.Count == 0)
            {
                return;
            }

            new CaptureDocumentService().DeleteDocuments(sessionId, documentIds, new ReportingData(), true, false);
        }

        private static JobVariable ChooseVariable(IEnumerable<JobVariable> variables, int documentCount)
        {
            if (variables == null)
            {
                return null;
            }

            List<JobVariable> candidates = variables.Where(v => v != null && (v.VariableType == VariableType.Document || v.VariableType == VariableType.Folder)).ToList();
            VariableType preferred = documentCount > 1 ? VariableType.Folder : VariableType.Document;
            return candidates.FirstOrDefault(v => v.VariableType == preferred) ?? candidates.FirstOrDefault();
        }

        private static FolderVariableValue FolderValueOf(object value)
        {
            var folderValue = new FolderVariableValue();
            string xml = value as string;
            if (!string.IsNullOrEmpty(xml) && xml.TrimStart().StartsWith("<", StringComparison.Ordinal))
            {
                folderValue.SetValue(xml);
            }

            return folderValue;
        }

        private static string NewFolder(string sessionId, RuntimeFieldCollection folderFields, string folderTypeId)
        {
            FolderTypeIdentity folderType = string.IsNullOrEmpty(folderTypeId) ? null : new FolderTypeIdentity { Id = folderTypeId };
            return new CaptureDocumentService().CreateFolder(sessionId, new ReportingData(), null, folderFields ?? new RuntimeFieldCollection(), 0, null, folderType);
        }

        /// <summary>
        /// Stores one document: from its data (or base64 data) as a stream, else from its file path
        /// with its page images and page data.
        /// </summary>
        private static CaptureObject CreateOne(string sessionId, RuntimeDocument document, CaptureObject parent, RuntimeFieldCollection folderFields, ActivityType activityType)
        {
            var service = new CaptureDocumentService();
            RuntimeFieldCollection documentFields = document.RuntimeFields ?? new RuntimeFieldCollection();
            byte[] data = document.Data;
            if (data == null && !string.IsNullOrEmpty(document.Base64Data))
            {
                data = Convert.FromBase64String(document.Base64Data);
            }

            if (data != null)
            {
                return service.CreateDocumentUsingStream(sessionId, new ReportingData(), parent, folderFields, documentFields, data, 0, document.DocumentTypeId, document.MimeType, document.FolderTypeId, activityType);
            }

            return service.CreateDocument(sessionId, new ReportingData(), parent, documentFields, folderFields, document.FilePath, 0, document.DocumentTypeId, document.FolderTypeId, activityType, document.PageImages, document.PageDataList);
        }
    }
}
