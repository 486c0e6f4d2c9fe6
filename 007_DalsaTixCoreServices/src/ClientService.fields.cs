namespace DalsaTix.Core.Services
{
    using System;
    using System.IO;
    using System.Linq;
    using DalsaTix.Core.Client;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Constants;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;

    /// <summary>
    /// The client service's reads of the capture fields that document and folder variables, and
    /// a process's document container, make available to the designer (for example to conditions).
    /// </summary>
    public partial class ClientService
    {
        /// <summary>
        /// The fields of the document types of the document variables. Each field is named by its
        /// own id and display name; callers put the variable's in front.
        /// </summary>
        /// <param name="documentVariables">Document variables; the value of each is its document variable value (XML) or document type id.</param>
        /// <param name="includeAllFields">Whether a field whose id was already returned is listed again.</param>
        public VariableSummaryCollection GetDocumentFields(VariableCollection documentVariables, bool includeAllFields)
        {
            var documentTypes = new DocumentTypeIdentityCollection();
            foreach (Variable variable in documentVariables ?? new VariableCollection())
            {
                string typeId = GetCaptureTypeId(variable.Value, typeof(DocumentVariableValue));
                if (!string.IsNullOrEmpty(typeId))
                {
                    documentTypes.Add(new DocumentTypeIdentity { Id = typeId });
                }
            }

            var fields = new VariableSummaryCollection();
            if (documentTypes.Count > 0)
            {
                DocumentTypeSummary2Collection summaries = new ClientReader().GetDocumentTypesForProcess(documentTypes);
                foreach (DocumentTypeSummary2 summary in summaries ?? new DocumentTypeSummary2Collection())
                {
                    AddFields(fields, summary.FieldGroups, includeAllFields);
                }
            }

            return fields;
        }

        /// <summary>
        /// The fields of the folder types of the folder variables. Each field is named by its own
        /// id and display name; callers put the variable's in front.
        /// </summary>
        /// <param name="folderVariables">Folder variables; the value of each is its folder variable value (XML) or folder type id.</param>
        /// <param name="includeAllFields">Whether a field whose id was already returned is listed again.</param>
        public VariableSummaryCollection GetFolderFields(VariableCollection folderVariables, bool includeAllFields)
        {
            var folderTypes = new FolderTypeIdentityCollection();
            foreach (Variable variable in folderVariables ?? new VariableCollection())
            {
                string typeId = GetCaptureTypeId(variable.Value, typeof(FolderVariableValue));
                if (!string.IsNullOrEmpty(typeId))
                {
                    folderTypes.Add(new FolderTypeIdentity { Id = typeId });
                }
            }

            var fields = new VariableSummaryCollection();
            if (folderTypes.Count > 0)
            {
                FolderTypeSummary2Collection summaries = new ClientReader().GetFolderTypesForProcess(folderTypes);
                foreach (FolderTypeSummary2 summary in summaries ?? new FolderTypeSummary2Collection())
                {
                    AddFields(fields, summary.FieldGroups, includeAllFields);
                }
            }

            return fields;
        }

        /// <summary>
        /// The fields of the document types a process with a document container works on, named
        /// "DocumentContainer." and the field's name. A process without a document container has none.
        /// </summary>
        public VariableSummaryCollection GetDocumentContainerProperties(string sessionId, Process process)
        {
            var properties = new VariableSummaryCollection();
            if (process == null || process.Data == null || !process.Data.HasDocumentContainer || process.ProcessIdentity == null)
            {
                return properties;
            }

            var documentTypes = new DocumentTypeIdentityCollection();
            foreach (var documentType in new ProcessReader().GetDocumentTypesForProcess(process.ProcessIdentity) ?? new DalsaTix.Core.Model.Capture.DocumentTypeCollection())
            {
                if (documentType.Identity != null && !string.IsNullOrEmpty(documentType.Identity.Id))
                {
                    documentTypes.Add(new DocumentTypeIdentity { Id = documentType.Identity.Id });
                }
            }

            if (documentTypes.Count == 0)
            {
                return properties;
            }

            var fields = new VariableSummaryCollection();
            foreach (DocumentTypeSummary2 summary in new ClientReader().GetDocumentTypesForProcess(documentTypes) ?? new DocumentTypeSummary2Collection())
            {
                AddFields(fields, summary.FieldGroups, false);
            }

            foreach (VariableSummary field in fields)
            {
                field.Identity.Id = "DocumentContainer_" + field.Identity.Id;
                field.Identity.Name = "DocumentContainer." + field.Identity.Name;
                field.Identity.DisplayName = "DocumentContainer." + field.Identity.DisplayName;
                properties.Add(field);
            }

            return properties;
        }

        /// <summary>
        /// Adds a variable summary for each field of the groups, typed from the capture field type.
        /// </summary>
        private static void AddFields(VariableSummaryCollection fields, FieldGroupCollection fieldGroups, bool includeAllFields)
        {
            foreach (FieldGroup group in fieldGroups ?? new FieldGroupCollection())
            {
                foreach (CaptureField field in group.Fields ?? new CaptureFieldCollection())
                {
                    string id = field.Identity == null ? field.Name : field.Identity.Id;
                    if (!includeAllFields && fields.Any(existing => existing.Identity.Id == id))
                    {
                        continue;
                    }

                    SimpleVariableType simpleType = CaptureConfigurationConstants.ConvertToVariableFromCaptureFieldType(field.FieldType);
                    fields.Add(new VariableSummary
                    {
                        Identity = new VariableIdentity { Id = id, Name = field.Name, DisplayName = field.DisplayName },
                        SimpleVariableType = simpleType,
                        VariableType = VariableConverter.GetVariableTypeFromSimpleVariableType(simpleType)
                    });
                }
            }
        }

        /// <summary>
        /// The document or folder type id a variable value names: the type of its serialized
        /// document or folder variable value, or the value itself when it is a plain id.
        /// </summary>
        private static string GetCaptureTypeId(object value, Type valueType)
        {
            string text = value == null ? null : value.ToString().Trim();
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            if (!text.StartsWith("<", StringComparison.Ordinal))
            {
                return text;
            }

            using (TextReader reader = new StringReader(text))
            {
                object parsed = new System.Xml.Serialization.XmlSerializer(valueType).Deserialize(reader);
                var documentValue = parsed as DocumentVariableValue;
                if (documentValue != null)
                {
                    return documentValue.DocumentType;
                }

                var folderValue = parsed as FolderVariableValue;
                return folderValue == null ? null : folderValue.FolderType;
            }
        }
    }
}
