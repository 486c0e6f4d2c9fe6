namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The SDK create folder input
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "CreateFolderInput")]
    public class CreateFolderInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.CreateFolderInput>
    {
        #region Data Members

        /// <summary>
        /// Gets or sets the destination location.
        /// </summary>
        /// <value>The destination location.</value>
        [DataMember(Name = "DestinationLocation", Order = 1, IsRequired = false)]
        public short DestinationLocation { get; set; }

        /// <summary>
        /// Gets or sets the parent id.
        /// </summary>
        /// <value>The parent id.</value>
        [DataMember(Name = "ParentId", Order = 2, IsRequired = false)]
        public string ParentId { get; set; }

        /// <summary>
        /// Gets or sets the name of the folder.
        /// </summary>
        /// <value>The name of the folder.</value>
        [DataMember(Name = "FolderName", Order = 3, IsRequired = false)]
        public string FolderName { get; set; }

        /// <summary>
        /// Gets or sets the folder type id.
        /// </summary>
        /// <value>The folder type id.</value>
        [DataMember(Name = "FolderTypeId", Order = 4, IsRequired = false)]
        public string FolderTypeId { get; set; }

        /// <summary>
        /// Gets or sets the custom properties.
        /// </summary>
        /// <value>The custom properties.</value>
        [DataMember(Name = "CustomProperties", Order = 5, IsRequired = false)]
        public IntegrationDataCollection CustomProperties { get; set; }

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
        public DalsaTix.Core.Model.Integration.PerceptiveContent.CreateFolderInput ConvertToCoreModel()
        {
            // The server-side object is created first because CustomProperties is filled into its
            // existing collection rather than assigned.
            var createFolderInput = new DalsaTix.Core.Model.Integration.PerceptiveContent.CreateFolderInput();

            // A null CustomProperties skips the copy, leaving the target collection as the
            // server-side constructor set it up.
            if (this.CustomProperties != null)
            {
                // Items are written into the target's own collection; this depends on that
                // collection already existing on a freshly constructed server object.
                this.CustomProperties.ConvertCollectionToCoreModel(createFolderInput.CustomProperties);
            }

            // The short is copied without any range check, so any value, including zero, goes
            // through unchanged.
            createFolderInput.DestinationLocation = this.DestinationLocation;

            createFolderInput.FolderName = this.FolderName;

            createFolderInput.FolderTypeId = this.FolderTypeId;

            createFolderInput.ParentId = this.ParentId;

            return createFolderInput;
        }


        /// <summary>
        /// The convert from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException">Null argument exception</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.CreateFolderInput coreModelObject)
        {
            // Throws on null before anything is assigned, so no fields are partly overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Properties are copied back into this object's collection, which is created first
            // when a newly constructed instance has none and the server object holds some.
            if (this.CustomProperties == null && coreModelObject.CustomProperties != null)
            {
                this.CustomProperties = new IntegrationDataCollection();
            }

            if (this.CustomProperties != null)
            {
                this.CustomProperties.ConvertFromCoreModel(coreModelObject.CustomProperties);
            }

            // The scalar fields below are assigned whether or not the collection step above ran.
            this.DestinationLocation = coreModelObject.DestinationLocation;

            this.FolderName = coreModelObject.FolderName;

            this.FolderTypeId = coreModelObject.FolderTypeId;

            this.ParentId = coreModelObject.ParentId;
        }
    }
}
