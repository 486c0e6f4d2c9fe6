namespace Agility.Sdk.Model.Skins
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// class that holds information about the Skin like name , identity ,version
    /// </summary>
    [DataContract(Name = "SkinIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SkinIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Skins.SkinIdentity>
    {
        /// <summary>
        /// Gets or sets the skin id which uniquely identifies the skin object
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        [Identity]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the skin name
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the skin version
        /// </summary>
        [DataMember(Name = "Version", Order = 3, IsRequired = false)]
        [Identity]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData object.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Returns the string representation of <see cref="SkinIdentity"/>.
        /// </summary>
        /// <returns>String representation of <see cref="SkinIdentity"/></returns>
        public override string ToString()
        {
            // Returns only the name, so two versions of one skin print the same, and a null Name
            // makes this return null.
            return this.Name;
        }

        /// <summary>
        /// Converts this model type into the core model equivalent.
        /// </summary>
        /// <returns>The core model equivalent of this type.</returns>
        public DalsaTix.Core.Model.Skins.SkinIdentity ConvertToCoreModel()
        {
            // Id and Version are the members marked as identity; Name is carried along but is not
            // one of them.
            var convertedObject = new DalsaTix.Core.Model.Skins.SkinIdentity();

            convertedObject.Id = this.Id;
            convertedObject.Name = this.Name;
            convertedObject.Version = this.Version;

            return convertedObject;
        }

        /// <summary>
        /// Converts the core module type into this instance.
        /// </summary>
        /// <param name="coreModelObject">The core model instance to convert this instance from.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Skins.SkinIdentity coreModelObject)
        {
            // Throws for a null source; all three members are then overwritten, including with
            // null or 0.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Version = coreModelObject.Version;
        }
    }
}
