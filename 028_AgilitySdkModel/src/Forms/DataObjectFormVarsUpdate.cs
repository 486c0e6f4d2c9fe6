namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.DataObjectFormVarsUpdate"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DataObjectFormVarsUpdate", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DataObjectFormVarsUpdate : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.DataObjectFormVarsUpdate>
    {
        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the site identity.
        /// </summary>
        [DataMember(Name = "SiteIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Forms.SiteIdentity SiteIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.DataObjectFormVarsUpdate ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.DataObjectFormVarsUpdate();
            if (this.FormIdentity != null)
            {
                coreModelObject.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }
            if (this.SiteIdentity != null)
            {
                coreModelObject.SiteIdentity = this.SiteIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.DataObjectFormVarsUpdate coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.FormIdentity != null)
            {
                this.FormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }
            if (coreModelObject.SiteIdentity != null)
            {
                this.SiteIdentity = new Agility.Sdk.Model.Forms.SiteIdentity();
                this.SiteIdentity.ConvertFromCoreModel(coreModelObject.SiteIdentity);
            }
        }
    }
}
