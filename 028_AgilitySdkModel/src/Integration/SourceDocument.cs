/*
 * Carries a source document's path, document id and file type as a data contract, and copies those
 * three values to and from the core-model SourceDocument. ConvertToCoreModel builds a new core
 * object, while ConvertFromCoreModel overwrites this instance in place.
 */
namespace Agility.Sdk.Model.Integration
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    [DataContract(Name = "SourceDocument", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SourceDocument : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.SourceDocument>
    {

        [DataMember(Name = "Path", Order = 1, IsRequired = false)]
        public string Path { get; set; }

        /// <summary>
        /// On the wire this element is named DocumentVariableId, not DocumentId, so readers of the
        /// contract must use that name.
        /// </summary>
        [DataMember(Name = "DocumentVariableId", Order = 2, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public string DocumentId { get; set; }

        [DataMember(Name = "FileType", Order = 3, IsRequired = false)]
        public short FileType { get; set; }

        #region IExtensibleDataObject Members
        /// <summary>
        /// Keeps members the serializer read but this contract does not declare; the conversions
        /// below never copy it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        #region Convert to Core Model

        /// <summary>
        /// Only Path, DocumentId and FileType reach the core object.
        /// </summary>
        public DalsaTix.Core.Model.Integration.SourceDocument ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Integration.SourceDocument()
            {
                DocumentId = this.DocumentId,
                Path = this.Path,
                FileType = this.FileType
            };
        }

        #endregion

        #region Convert from Core Model

        /// <summary>
        /// To convert core to SDK model.
        /// This method converts input from core model(Server side object) 
        /// to Data contract model (SDK Object)
        /// </summary>
        /// <param name="coreModelObject">
        /// The core model object. 
        /// It should not be null.
        /// </param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.SourceDocument coreModelObject)
        {
            // Validation precedes every assignment, so if it throws, no property here has been
            // overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.DocumentId = coreModelObject.DocumentId;
            // The core value needs an explicit cast to short here, while ConvertToCoreModel
            // assigns it back without one.
            this.FileType = (short)coreModelObject.FileType;
            this.Path = coreModelObject.Path;
        }
        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the SourceDocument class.
        /// </summary>
        public SourceDocument()
        {
        }
        #endregion
    }
}
