namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.RuntimeFormSummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RuntimeFormSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFormSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.RuntimeFormSummary>
    {
        /// <summary>
        /// Gets or sets the site summary.
        /// </summary>
        [DataMember(Name = "SiteSummary", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.SiteSummary SiteSummary { get; set; }

        /// <summary>
        /// Gets or sets the forms modified date.
        /// </summary>
        [DataMember(Name = "FormsModifiedDate", Order = 2, IsRequired = false)]
        public System.DateTime FormsModifiedDate { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.RuntimeFormSummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.RuntimeFormSummary();
            if (this.SiteSummary != null)
            {
                coreModelObject.SiteSummary = this.SiteSummary.ConvertToCoreModel();
            }
            coreModelObject.FormsModifiedDate = this.FormsModifiedDate;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.RuntimeFormSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.SiteSummary != null)
            {
                this.SiteSummary = new Agility.Sdk.Model.Forms.SiteSummary();
                this.SiteSummary.ConvertFromCoreModel(coreModelObject.SiteSummary);
            }
            this.FormsModifiedDate = coreModelObject.FormsModifiedDate;
        }
    }
}
