namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The SDK folder type identity
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "FolderTypeIdentity")]
    public class FolderTypeIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.FolderTypeIdentity>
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
        public DalsaTix.Core.Model.Integration.PerceptiveContent.FolderTypeIdentity ConvertToCoreModel()
        {
            // Returns a new server-side identity with the same Id and Name. Nothing is validated.
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.FolderTypeIdentity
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
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.FolderTypeIdentity coreModelObject)
        {
            // Throws on null before Id or Name is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Both values are copied directly, null included.
            this.Id = coreModelObject.Id;

            this.Name = coreModelObject.Name;
        }
    }
}
