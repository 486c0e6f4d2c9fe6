/*
 * Describes one document that an export connector did not process, together with its error text,
 * and converts it to and from the core model type by copying its six strings. Unlike
 * DocumentProcessed it has no ExtensionData, so unknown elements in an incoming payload are
 * dropped.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.Export
{
    [DataContract(Name = "DocumentsNotProcessed", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentsNotProcessed : ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.DocumentsNotProcessed>
    {
        #region Public Members

        /// <summary>
        /// Every member uses Order 1 and none is required, so the wire order is alphabetical:
        /// ConnectorDisplayName, ConnectorName, DocumentId, DocumentTypeId, DocumentTypeName,
        /// ErrorMessage. An absent element leaves its property null.
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public string DocumentId
        {
            get;
            set;
        }

        [DataMember(Name = "ConnectorName", Order = 1, IsRequired = false)]
        public string ConnectorName
        {
            get;
            set;
        }

        [DataMember(Name = "ConnectorDisplayName", Order = 1, IsRequired = false)]
        public string ConnectorDisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// Carries the failure text for this document. It is copied unchanged in both directions,
        /// null included.
        /// </summary>
        [DataMember(Name = "ErrorMessage", Order = 1, IsRequired = false)]
        public string ErrorMessage
        {
            get;
            set;
        }

        [DataMember(Name = "DocumentTypeId", Order = 1, IsRequired = false)]
        public string DocumentTypeId
        {
            get;
            set;
        }

        [DataMember(Name = "DocumentTypeName", Order = 1, IsRequired = false)]
        public string DocumentTypeName
        {
            get;
            set;
        }
        #endregion

        #region Private Methods
        public DalsaTix.Core.Model.Capture.Export.DocumentsNotProcessed ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.Export.DocumentsNotProcessed
            {
                DocumentId = DocumentId,
                ConnectorName = ConnectorName,
                ErrorMessage = ErrorMessage,
                DocumentTypeId = DocumentTypeId,
                DocumentTypeName = DocumentTypeName,
                ConnectorDisplayName = ConnectorDisplayName,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.DocumentsNotProcessed coreModelObject)
        {
            // The argument is validated before the first assignment, so a rejected argument leaves
            // all six properties as they were.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);


            DocumentId = coreModelObject.DocumentId;
            ConnectorName = coreModelObject.ConnectorName;
            ErrorMessage = coreModelObject.ErrorMessage;
            DocumentTypeId = coreModelObject.DocumentTypeId;
            DocumentTypeName = coreModelObject.DocumentTypeName;
            ConnectorDisplayName = coreModelObject.ConnectorDisplayName;
        }
        #endregion
    }
}
