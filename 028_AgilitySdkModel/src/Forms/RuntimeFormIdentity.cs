namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.RuntimeFormIdentity"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "RuntimeFormIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RuntimeFormIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.RuntimeFormIdentity>
    {
        /// <summary>
        /// Gets or sets the site identity.
        /// </summary>
        [DataMember(Name = "SiteIdentity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.SiteIdentity SiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        [DataMember(Name = "FormIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the is default site.
        /// </summary>
        [DataMember(Name = "IsDefaultSite", Order = 3, IsRequired = false)]
        public bool IsDefaultSite { get; set; }

        /// <summary>
        /// Gets or sets the is debug.
        /// </summary>
        [DataMember(Name = "IsDebug", Order = 4, IsRequired = false)]
        public bool IsDebug { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.RuntimeFormIdentity ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.RuntimeFormIdentity();
            if (this.SiteIdentity != null)
            {
                coreModelObject.SiteIdentity = this.SiteIdentity.ConvertToCoreModel();
            }
            if (this.FormIdentity != null)
            {
                coreModelObject.FormIdentity = this.FormIdentity.ConvertToCoreModel();
            }
            coreModelObject.IsDefaultSite = this.IsDefaultSite;
            coreModelObject.IsDebug = this.IsDebug;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.RuntimeFormIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.SiteIdentity != null)
            {
                this.SiteIdentity = new Agility.Sdk.Model.Forms.SiteIdentity();
                this.SiteIdentity.ConvertFromCoreModel(coreModelObject.SiteIdentity);
            }
            if (coreModelObject.FormIdentity != null)
            {
                this.FormIdentity = new Agility.Sdk.Model.Forms.FormIdentity();
                this.FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }
            this.IsDefaultSite = coreModelObject.IsDefaultSite;
            this.IsDebug = coreModelObject.IsDebug;
        }
    }
}
