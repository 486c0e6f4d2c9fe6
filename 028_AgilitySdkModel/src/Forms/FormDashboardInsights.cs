namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.FormDashboardInsights"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FormDashboardInsights", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FormDashboardInsights : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.FormDashboardInsights>
    {
        /// <summary>
        /// Gets or sets the provider name.
        /// </summary>
        [DataMember(Name = "ProviderName", Order = 1, IsRequired = false)]
        public string ProviderName { get; set; }

        /// <summary>
        /// Gets or sets the persist conversation.
        /// </summary>
        [DataMember(Name = "PersistConversation", Order = 2, IsRequired = false)]
        public bool PersistConversation { get; set; }

        /// <summary>
        /// Gets or sets the use response profile.
        /// </summary>
        [DataMember(Name = "UseResponseProfile", Order = 3, IsRequired = false)]
        public bool UseResponseProfile { get; set; }

        /// <summary>
        /// Gets or sets the response profile.
        /// </summary>
        [DataMember(Name = "ResponseProfile", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem ResponseProfile { get; set; }

        /// <summary>
        /// Gets or sets the use seed.
        /// </summary>
        [DataMember(Name = "UseSeed", Order = 5, IsRequired = false)]
        public bool UseSeed { get; set; }

        /// <summary>
        /// Gets or sets the seed.
        /// </summary>
        [DataMember(Name = "Seed", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem Seed { get; set; }

        /// <summary>
        /// Gets or sets the use seed dynamic.
        /// </summary>
        [DataMember(Name = "UseSeedDynamic", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.MappedItem UseSeedDynamic { get; set; }

        /// <summary>
        /// Gets or sets the response formatting.
        /// </summary>
        [DataMember(Name = "ResponseFormatting", Order = 8, IsRequired = false)]
        public Int16 ResponseFormatting { get; set; }

        /// <summary>
        /// Gets or sets the audit conversation.
        /// </summary>
        [DataMember(Name = "AuditConversation", Order = 9, IsRequired = false)]
        public bool AuditConversation { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.FormDashboardInsights ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.FormDashboardInsights();
            coreModelObject.ProviderName = this.ProviderName;
            coreModelObject.PersistConversation = this.PersistConversation;
            coreModelObject.UseResponseProfile = this.UseResponseProfile;
            if (this.ResponseProfile != null)
            {
                coreModelObject.ResponseProfile = this.ResponseProfile.ConvertToCoreModel();
            }
            coreModelObject.UseSeed = this.UseSeed;
            if (this.Seed != null)
            {
                coreModelObject.Seed = this.Seed.ConvertToCoreModel();
            }
            if (this.UseSeedDynamic != null)
            {
                coreModelObject.UseSeedDynamic = this.UseSeedDynamic.ConvertToCoreModel();
            }
            coreModelObject.ResponseFormatting = (DalsaTix.Core.Model.Enumerations.AIResponseFormatting)this.ResponseFormatting;
            coreModelObject.AuditConversation = this.AuditConversation;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.FormDashboardInsights coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ProviderName = coreModelObject.ProviderName;
            this.PersistConversation = coreModelObject.PersistConversation;
            this.UseResponseProfile = coreModelObject.UseResponseProfile;
            if (coreModelObject.ResponseProfile != null)
            {
                this.ResponseProfile = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.ResponseProfile.ConvertFromCoreModel(coreModelObject.ResponseProfile);
            }
            this.UseSeed = coreModelObject.UseSeed;
            if (coreModelObject.Seed != null)
            {
                this.Seed = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.Seed.ConvertFromCoreModel(coreModelObject.Seed);
            }
            if (coreModelObject.UseSeedDynamic != null)
            {
                this.UseSeedDynamic = new Agility.Sdk.Model.Forms.Controls.MappedItem();
                this.UseSeedDynamic.ConvertFromCoreModel(coreModelObject.UseSeedDynamic);
            }
            this.ResponseFormatting = (Int16)coreModelObject.ResponseFormatting;
            this.AuditConversation = coreModelObject.AuditConversation;
        }
    }
}
