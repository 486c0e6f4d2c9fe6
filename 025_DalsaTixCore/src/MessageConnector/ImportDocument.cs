/*
 * Maps one document read from an import XML file onto a Capture document type and that type's
 * index and table fields, by querying the capture configuration service. GetDocumentType must run
 * first: it opens the service channel and sets the document type identity that both mapping
 * methods read, and those methods return empty collections while that identity has no Id. Name
 * mismatches are collected into one comma-joined message, logged at Debug, and then thrown or
 * ignored according to the import mode. Other unexpected errors in the public methods are logged
 * and rethrown as a UserException.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.Text;
using VariableType = DalsaTix.Core.Model.Enumerations.VariableType;

namespace DalsaTix.Core.MessageConnector
{
    public class ImportDocument
    {
        private Document document;
        private GaltarixXmlImportMode galtarixXmlImportMode;
        /// <summary>
        /// Set only by Initialization, so the channel and its factory are null until
        /// GetDocumentType has run, and each later call replaces them.
        /// </summary>
        private ICaptureConfigurationService captureConfigurationService = null;
        private CoreServiceChannelFactory<ICaptureConfigurationService> channelFactoryConfiguration = null;
        /// <summary>
        /// Reset by GetDocumentType and read by both mapping methods, which treat a null identity
        /// or an empty Id as meaning no document type was found.
        /// </summary>
        private DocumentTypeIdentity documentTypeIdentity;

        /// <summary>
        /// Maps the identified document object from a Galtarix Import Connector XML file into Capture server document object.
        /// </summary>
        /// <param name="documentObj">Document object read from the Galtarix Import Connector XML file.</param>
        /// <param name="galtarixXmlImportMode">Galtarix XML import mode.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "galtarix", Justification = "OK")]
        public ImportDocument(Document documentObj, GaltarixXmlImportMode galtarixXmlImportMode)
        {
            this.document = documentObj;
            this.galtarixXmlImportMode = galtarixXmlImportMode;
        }

        /// <summary>
		/// Destructor for ImportDocument.
		/// </summary>
		~ImportDocument()
        {
            // The class is not IDisposable, so the factory stays open until the next
            // GetDocumentType call replaces it or until the finalizer runs.
            if (channelFactoryConfiguration != null)
            {
                channelFactoryConfiguration.Dispose();
            }
        }

        /// <summary>
        /// Gets / sets Document Type Identity,
        /// </summary>
        public DocumentTypeIdentity DocTypeIdentity
        {
            get { return documentTypeIdentity; }
            // Setting this does not create the service channel, so the mapping methods still need
            // GetDocumentType to have run before they can make service calls.
            set { documentTypeIdentity = value; }
        }

        /// <summary>
        /// Gets Document object.
        /// </summary>
        public Document DocumentObj
        {
            get { return document; }
            set { document = value; }
        }

        /// <summary>
        /// Gets document type by document type object.
        /// </summary>
        /// <returns>Document type identity object.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.MessageConnector.ImportDocument.ThrowXmlMappingException(System.String)", Justification = "OK")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        public DocumentTypeIdentity GetDocumentType(JobVariable jobVariable)
        {
            // Opens a fresh configuration channel, which this call and the later mapping calls
            // use.
            this.Initialization();

            // Starts from an empty identity so that a result from an earlier call is never kept;
            // if no lookup below sets an Id, the caller gets this empty identity back.
            this.documentTypeIdentity = new DocumentTypeIdentity();

            try
            {
                // InsertDocumentOnly skips the form type lookup entirely, which leaves the job
                // variable below as the only source of a document type.
                if (this.galtarixXmlImportMode != GaltarixXmlImportMode.InsertDocumentOnly && this.document.FormTypeName != null && this.document.FormTypeName != string.Empty)
                {
                    // The name holds the classification group and the document type, separated by
                    // '|'; for example "Invoices|Supplier" gives group Invoices and type Supplier,
                    // and any parts after the second are ignored.
                    string[] formtypefilters = this.document.FormTypeName.Split('|');
                    ClassificationGroupIdentity clfGroupIdentity = new ClassificationGroupIdentity();

                    // A name without '|' splits into one part and is reported as a mapping error
                    // in the else branch.
                    if (formtypefilters != null && formtypefilters.Length > 1)
                    {
                        string exceptionMessage = string.Empty;

                        clfGroupIdentity.Name = formtypefilters[0]; // Classification group name (form group name).

                        ClassificationGroup clfGroup = null;

                        try
                        {
                            // A service fault is caught so that its text can be added to the
                            // not-found message below, instead of escaping as a generic error.
                            clfGroup = this.captureConfigurationService.GetClassificationGroup(GlobalSettings.SystemSessionId, clfGroupIdentity);
                        }
                        catch (FaultException fe)
                        {
                            exceptionMessage = fe.Message;
                        }

                        if (clfGroup == null)
                        {
                            // Reports the missing group together with any service fault text; what
                            // gets thrown depends on the import mode, as set out in
                            // ThrowXmlMappingException.
                            this.ThrowXmlMappingException("Cannot find classification group: " + clfGroupIdentity.Name + " ;" + exceptionMessage);
                        }

                        DocumentType docType = null;

                        try
                        {
                            List<DocumentType> docTypeCollection = new DocumentTypeCollection();

                            docTypeCollection.AddRange(this.captureConfigurationService.GetDocumentTypes(GlobalSettings.SystemSessionId, clfGroup.Identity));

                            // The document type name is matched case-insensitively against the
                            // types of the group that was found, and the first match wins.
                            docType = docTypeCollection.Find(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, formtypefilters[1]));
                        }
                        catch (FaultException fe)
                        {
                            exceptionMessage = fe.Message;
                        }

                        if (docType == null)
                        {
                            this.ThrowXmlMappingException("Cannot find document type: " + formtypefilters[1] + " ;" + exceptionMessage);
                        }

                        this.documentTypeIdentity = docType.Identity;
                    }
                    else
                    {
                        this.ThrowXmlMappingException(@"Cannot find classification group and document type: " + this.document.FormTypeName);
                    }
                }

                // Fallback for a document job variable: its value is XML for a
                // DocumentVariableValue, and it is used only when the form type lookup left no Id.
                if (jobVariable != null && jobVariable.VariableType == VariableType.Document)
                {
                    if (documentTypeIdentity == null || string.IsNullOrEmpty(documentTypeIdentity.Id))
                    {
                        DocumentVariableValue value = (DocumentVariableValue)XmlConverter.ConvertFromXml(jobVariable.Value.ToString(), typeof(DocumentVariableValue));
                        documentTypeIdentity.Id = value.DocumentType;
                        documentTypeIdentity.Name = value.DocumentName;
                    }
                }
            }
            catch (UserException)
            {
                // User exceptions, including the one ThrowXmlMappingException raises in reject
                // mode, pass through unchanged.
                throw;
            }
            catch (System.Exception ex)
            {
                // Any other failure, such as a conversion error from the job variable XML, is
                // logged with the form type name and the exception message, then rethrown as a
                // processed UserException.
                StringBuilder message = new StringBuilder(@"An exception has been thrown during document type look up. FormTypeName = " + this.document.FormTypeName + ", " + ex.Message);
                Logger.LogMessage(message.ToString(), LogCategory.Error);
                UserException userException = ExceptionHandler.CreateUserException(message.ToString());
                ExceptionHandler.ProcessException(true, userException);
                throw userException;
            }

            return documentTypeIdentity;
        }

        /// <summary>
        /// Maps the table objects from a Galtarix Import Connector XML file into Capture server table fields objects.
        /// </summary>
        /// <returns>Mapped document fields.</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.MessageConnector.ImportDocument.ThrowXmlMappingException(System.String)", Justification = "OK")]
        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "ok")]
        public RuntimeFieldCollection MapTableFields()
        {
            try
            {
                RuntimeFieldCollection mappedDocumentTableFields = new RuntimeFieldCollection();

                List<string> errors = new List<string>();

                // InsertDocumentOnly imports the document without any fields, so no service call
                // is made.
                if (this.galtarixXmlImportMode == GaltarixXmlImportMode.InsertDocumentOnly)
                {
                    // No mapping, return empty.
                    return mappedDocumentTableFields;
                }

                // Relies on the identity set earlier through GetDocumentType or DocTypeIdentity.
                if (this.documentTypeIdentity == null || string.IsNullOrEmpty(documentTypeIdentity.Id)) // No document type is identified.
                {
                    return mappedDocumentTableFields;
                }

                // The full document type definition is fetched so that the table fields in all of
                // its field groups can be found.
                DocumentType docType = captureConfigurationService.GetDocumentType(GlobalSettings.SystemSessionId, this.documentTypeIdentity);

                // Maps each table name to a map from column name to column position. Both caches
                // use case-sensitive keys, unlike the index field matching in MapDocumentFields,
                // and Add throws on a repeated table or column name, which ends up in the generic
                // catch below.
                Dictionary<string, Dictionary<string, int>> tableColumnCache = new Dictionary<string, Dictionary<string, int>>();

                Dictionary<string, TableField> tableCache = new Dictionary<string, TableField>();

                foreach (FieldGroup fieldGroup in docType.FieldGroups)
                {
                    foreach (CaptureField field in fieldGroup.Fields)
                    {
                        if (field is TableField)
                        {
                            Dictionary<string, int> columns = new Dictionary<string, int>();

                            TableField tableField = field as TableField;

                            for (int i = 0; i < tableField.FieldColumns.Count; i++)
                            {
                                columns.Add(tableField.FieldColumns[i].Name, i);
                            }

                            tableColumnCache.Add(field.Name, columns);

                            tableCache.Add(field.Name, tableField);
                        }
                    }
                }

                if (document.Tables != null)
                {
                    foreach (Table table in document.Tables)
                    {
                        // An unknown table is recorded as an error and skipped, so its rows
                        // produce no fields.
                        if (!tableCache.ContainsKey(table.Name))
                        {
                            errors.Add("Cannot find table definition: " + table.Name);
                            continue;
                        }

                        // Find the table field by table name.
                        Dictionary<string, int> columns = tableColumnCache[table.Name];

                        TableField tableField = tableCache[table.Name];

                        // This entry stands for the table itself: it carries the table field's Id
                        // and name but no row, column or value.
                        RuntimeField runtimeTableField = new RuntimeField
                        {
                            Id = tableField.Identity.Id,
                            Name = tableField.Name,
                        };

                        mappedDocumentTableFields.Add(runtimeTableField);

                        // Row numbers follow the order of the rows in the XML, starting at 0.
                        for (int i = 0; i < table.TableRows.Length; i++)
                        {
                            foreach (IndexField indexField in table.TableRows[i].IndexFields)
                            {
                                if (!columns.ContainsKey(indexField.Name))
                                {
                                    errors.Add("Cannot find table column definition: " + indexField.Name);
                                    continue;
                                }

                                int index = columns[indexField.Name];

                                // Each cell reuses the table field's Id; for example, a value in
                                // row 0 under the column defined second gives TableRow 0 and
                                // TableColumn 1.
                                RuntimeField runtimeTableCell = new RuntimeField
                                {
                                    Id = tableField.Identity.Id,
                                    Name = indexField.Name,
                                    TableRow = i,
                                    TableColumn = index,
                                    Value = indexField.Value
                                };

                                mappedDocumentTableFields.Add(runtimeTableCell);
                            }
                        }
                    }
                }

                // All mismatches are reported together, once the whole document has been scanned.
                if (errors.Count > 0)
                {
                    string error = string.Join(",", errors.ToArray());
                    Logger.LogMessage(error, LogCategory.Debug);

                    // In ignore mode the mismatches are only logged, and the fields that did map
                    // are returned.
                    if (this.galtarixXmlImportMode != GaltarixXmlImportMode.MapFieldsAndIgnoreMismatch)
                    {
                        this.ThrowXmlMappingException(error);
                    }
                }

                return mappedDocumentTableFields;
            }
            catch (UserException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                // Unlike GetDocumentType, the message here carries the full exception text, stack
                // trace included.
                StringBuilder message = new StringBuilder(@"An exception has been thrown during table fields mapping. FormTypeName = " + this.document.FormTypeName + ", " + ex.ToString());
                Logger.LogMessage(message.ToString(), LogCategory.Error);
                UserException userException = ExceptionHandler.CreateUserException(message.ToString());
                ExceptionHandler.ProcessException(true, userException);
                throw userException;
            }
        }

        /// <summary>
        /// Maps the index objects from a Galtarix Import Connector XML file into Capture server index fields objects.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "logging")]
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.MessageConnector.ImportDocument.ThrowXmlMappingException(System.String)", Justification = "OK")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        public RuntimeFieldCollection MapDocumentFields(RuntimeFieldCollection mappedDocumentFieldsFromProcess)
        {
            RuntimeFieldCollection mappedDocumentIndexFields = new RuntimeFieldCollection();

            List<string> errors = new List<string>();

            // These are the same early exits as in MapTableFields, but they sit outside the try
            // block, so nothing here is logged or wrapped.
            if (this.galtarixXmlImportMode == GaltarixXmlImportMode.InsertDocumentOnly)
            {
                // No mapping, return empty.
                return mappedDocumentIndexFields;
            }

            if (this.documentTypeIdentity == null || string.IsNullOrEmpty(documentTypeIdentity.Id)) // No document type is identified.
            {
                return mappedDocumentIndexFields;
            }

            FieldSummaryCollection documentTypeFieldsSummary = new FieldSummaryCollection();

            try
            {
                // Collects the field definitions of every field group except the one named System
                // (compared case-insensitively), so fields in that group are never matched.
                foreach (FieldGroupSummary fieldGroupSummary in this.captureConfigurationService.GetDocumentTypeFieldGroups(GlobalSettings.SystemSessionId, documentTypeIdentity))
                {
                    if (!string.Equals(fieldGroupSummary.Name, "System", StringComparison.OrdinalIgnoreCase))
                    {
                        FieldGroupIdentity fieldGroupIdentity = new FieldGroupIdentity();
                        fieldGroupIdentity.Id = fieldGroupSummary.Id;

                        documentTypeFieldsSummary.AddRange(this.captureConfigurationService.GetDocumentTypeFields(GlobalSettings.SystemSessionId, documentTypeIdentity, fieldGroupIdentity));
                    }
                }

                // XML index fields are mapped only when the document has a form type name, so a
                // type found solely through the job variable gets process fields only.
                if (this.document != null && this.document.IndexFields != null && !string.IsNullOrEmpty(this.document.FormTypeName))
                {
                    foreach (IndexField docXmlFieldInfo in this.document.IndexFields.ToList())
                    {
                        // Matching is case-insensitive and takes the first field with that name
                        // across all collected groups.
                        FieldSummary mappedField = documentTypeFieldsSummary.Find(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, docXmlFieldInfo.Name));

                        if (mappedField == null)
                        {
                            errors.Add("Cannot find document field: " + docXmlFieldInfo.Name);
                            continue;
                        }

                        RuntimeField runtimeDocIndexField = new RuntimeField
                        {
                            Id = mappedField.Id,
                            Name = mappedField.Name,
                            Value = docXmlFieldInfo.Value
                        };

                        mappedDocumentIndexFields.Add(runtimeDocIndexField);
                    }
                }

                if (errors.Count > 0)
                {
                    string error = string.Join(",", errors.ToArray());
                    Logger.LogMessage(error, LogCategory.Debug);

                    if (this.galtarixXmlImportMode != GaltarixXmlImportMode.MapFieldsAndIgnoreMismatch)
                    {
                        this.ThrowXmlMappingException(error);
                    }
                }

                // Process fields then fill in document fields that the XML did not supply; a name
                // already mapped from the XML keeps its XML value.
                if (mappedDocumentFieldsFromProcess != null)
                {
                    // The loop runs backwards because matched items are removed from this same
                    // collection inside the loop.
                    for (int i = mappedDocumentFieldsFromProcess.Count - 1; i >= 0; i--)
                    {
                        var mappedProcessField = mappedDocumentFieldsFromProcess[i];

                        // Fields added in this loop join mappedDocumentIndexFields, so a repeated
                        // process field name is taken only once: the last occurrence in the list
                        // wins, and the earlier ones stay in the caller's collection.
                        var newAddedField = mappedDocumentIndexFields.Find(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, mappedProcessField.Name));

                        if (newAddedField == null)
                        {
                            var processDocPageField = documentTypeFieldsSummary.Find(x => StringComparer.OrdinalIgnoreCase.Equals(x.Name, mappedProcessField.Name));

                            if (processDocPageField != null)
                            {
                                RuntimeField runtimeDocIndexField = new RuntimeField
                                {
                                    Id = processDocPageField.Id,
                                    Name = processDocPageField.Name,
                                    Value = mappedProcessField.Value,
                                };

                                mappedDocumentIndexFields.Add(runtimeDocIndexField);
                                // After the call, the caller's collection holds only the process
                                // fields that were not placed on the document.
                                mappedDocumentFieldsFromProcess.Remove(mappedProcessField);
                            }
                        }
                    }
                }

                return mappedDocumentIndexFields;
            }
            catch (UserException)
            {
                throw;
            }
            catch (System.Exception ex)
            {
                StringBuilder message = new StringBuilder(@"An exception has been thrown during index fields mapping. FormTypeName = " + this.document.FormTypeName + ", " + ex.ToString());
                Logger.LogMessage(message.ToString(), LogCategory.Error);
                UserException userException = ExceptionHandler.CreateUserException(message.ToString());
                ExceptionHandler.ProcessException(true, userException);
                throw userException;
            }
        }

        /// <summary>
        /// Reject mode throws a UserException, which the public methods pass through; ignore mode
        /// throws XmlMappingException; any other mode returns without throwing.
        /// </summary>
        private void ThrowXmlMappingException(string message)
        {
            if (this.galtarixXmlImportMode == GaltarixXmlImportMode.MapFieldsAndRejectOnMismatch)
            {
                throw new UserException(message);
            }
            else if (this.galtarixXmlImportMode == GaltarixXmlImportMode.MapFieldsAndIgnoreMismatch)
            {
                throw new XmlMappingException(message);
            }
        }

        /// <summary>
        /// A new channel factory is created on each call, and the one before it is disposed.
        /// </summary>
        private void Initialization()
        {
            // The previous factory is disposed before it is replaced, so repeated GetDocumentType
            // calls do not leave factories open.
            if (channelFactoryConfiguration != null)
            {
                channelFactoryConfiguration.Dispose();
            }

            channelFactoryConfiguration = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory();
            // Every service call in this class goes through the channel created here.
            captureConfigurationService = channelFactoryConfiguration.CreateChannel();
        }
    }
}
