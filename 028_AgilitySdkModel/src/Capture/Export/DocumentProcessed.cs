/*
 * Describes one document that an export connector handled, by document, connector and document
 * type, and converts it to and from the core model type by copying its five strings. ExtensionData
 * keeps unknown elements for round trips but is not passed to or from the core object.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture.Export
{
    [DataContract(Name = "DocumentProcessed", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentProcessed : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Export.DocumentProcessed>
    {

        #region Public Members

        /// <summary>
        /// All members share Order 1, so they are written by name: ConnectorDisplayName,
        /// ConnectorName, DocumentId, DocumentTypeId, DocumentTypeName. None is required, and a
        /// missing element leaves its property null.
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

        #region IExtensibleDataObject Implimentation

        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// A value that is null on this object stays null on the new core object.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Export.DocumentProcessed ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Capture.Export.DocumentProcessed
            {
                DocumentId = DocumentId,
                ConnectorName = ConnectorName,
                DocumentTypeId = DocumentTypeId,
                DocumentTypeName = DocumentTypeName,
                ConnectorDisplayName = ConnectorDisplayName,
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Export.DocumentProcessed coreModelObject)
        {
            // The argument is validated before any of the five properties is overwritten, so a
            // rejected argument changes nothing.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DocumentId = coreModelObject.DocumentId;
            ConnectorName = coreModelObject.ConnectorName;
            DocumentTypeId = coreModelObject.DocumentTypeId;
            DocumentTypeName = coreModelObject.DocumentTypeName;
            ConnectorDisplayName = coreModelObject.ConnectorDisplayName;
        }
        #endregion
    }
}
