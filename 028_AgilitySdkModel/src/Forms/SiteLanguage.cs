namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.SiteLanguage"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SiteLanguage", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SiteLanguage : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.SiteLanguage>
    {
        /// <summary>
        /// Gets or sets the language.
        /// </summary>
        [DataMember(Name = "Language", Order = 1, IsRequired = false)]
        public string Language { get; set; }

        /// <summary>
        /// Gets or sets the is neutral.
        /// </summary>
        [DataMember(Name = "IsNeutral", Order = 2, IsRequired = false)]
        public bool IsNeutral { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.SiteLanguage ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.SiteLanguage();
            coreModelObject.Language = this.Language;
            coreModelObject.IsNeutral = this.IsNeutral;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.SiteLanguage coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Language = coreModelObject.Language;
            this.IsNeutral = coreModelObject.IsNeutral;
        }
    }
}
