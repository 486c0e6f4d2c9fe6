namespace Agility.Sdk.Model.Integration.PerceptiveContent
{
    using System.Runtime.Serialization;


    using Agility.Common.Validation;

    using Agility.Sdk.Model.Integration;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;


    /// <summary>
    /// The s d k capture profile identity
    /// </summary>
    [DataContract(Namespace = "http://www.vendor.example/agility/services/sdk", Name = "CaptureProfileIdentity")]
    public class CaptureProfileIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.PerceptiveContent.CaptureProfileIdentity>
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
        public DalsaTix.Core.Model.Integration.PerceptiveContent.CaptureProfileIdentity ConvertToCoreModel()
        {
            // Creates a new server-side identity with the same Id and Name; ExtensionData is not
            // carried over.
            return new DalsaTix.Core.Model.Integration.PerceptiveContent.CaptureProfileIdentity  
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
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.PerceptiveContent.CaptureProfileIdentity coreModelObject)
        {
            // Throws on null before either property changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Id and Name are copied without checks, so empty or duplicate identities are kept as
            // they are.
            this.Id = coreModelObject.Id;

            this.Name = coreModelObject.Name;
        }
    }
}
