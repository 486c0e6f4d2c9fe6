namespace Agility.Sdk.Model.Integration.Garrotix
{
    using System.CodeDom.Compiler;
    using DalsaTix.Core.Model.Interfaces;
    using Agility.Sdk.Model.Interfaces;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// Garrotix Template Identity
    /// </summary>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        Justification = "Needed",
        MessageId = "Garrotix")]
    [DataContract(Name = "GarrotixTemplateIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SignDocTemplateIdentity : IExtensibleDataObject, Agility.Sdk.Model.Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateIdentity>
    {
        #region Public Properties

        /// <summary>
        /// Gets and sets the Template Id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets and sets the Template Name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Converts this SDK model type to a Core Model type.
        /// </summary>
        /// <returns>Core Model</returns>
        public DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateIdentity ConvertToCoreModel()
        {
            // Only Id and Name are carried. ExtensionData does not pass to the core object.
            return new DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateIdentity()
            {
                Id = this.Id,
                Name = this.Name                                    
            };
        }

        /// <summary>
        /// Converts a Core Model type to an SDK type.
        /// </summary>
        /// <param name="coreModelObject">Core Model</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Needed", MessageId = "0")]
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateIdentity coreModelObject)
        {
            // Precondition: coreModelObject is not null. Both values are overwritten, so a null
            // core Id or Name clears the SDK value.
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }

        #endregion Public Methods
    }


    /// <summary>
    /// GarrotixTemplateIdentity Collection
    /// </summary>
    [SuppressMessage(
        "Microsoft.Naming",
        "CA1704:IdentifiersShouldBeSpelledCorrectly",
        MessageId = "Garrotix",
        Justification = "needed")]
    [CollectionDataContract(Name = "GarrotixTemplateIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SignDocTemplateIdentityCollection : BaseCollection<SignDocTemplateIdentity, DalsaTix.Core.Model.Integration.Garrotix.SignDocTemplateIdentity>
    {
    }
}
