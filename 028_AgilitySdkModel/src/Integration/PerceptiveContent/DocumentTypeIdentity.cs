namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The SDK document type identity
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "DocumentTypeIdentity")]
    public class DocumentTypeIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentTypeIdentity>
    {
        #region Data Members

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        #endregion

        #region IExtensibleDataObject
        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// The convert to coremodel.
        /// </summary>
        /// <returns>The core model.</returns>
        public DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentTypeIdentity ConvertToCoreModel()
        {
            // Maps Id and Name one to one into a new server-side identity; ExtensionData is left
            // behind.
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentTypeIdentity    
            {
                Id = this.Id,
                Name = this.Name,
            };
        }


        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">Null argument exception</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.DocumentTypeIdentity coreModelObject)
        {
            // Throws on null before assignment, so the object is never half-filled.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Values are copied as they stand, with no trimming or null substitution.
            Id = coreModelObject.Id;

            Name = coreModelObject.Name;
        }
    }
}
