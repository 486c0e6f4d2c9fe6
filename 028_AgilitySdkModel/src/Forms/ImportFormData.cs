namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.ImportFormData"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ImportFormData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportFormData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.ImportFormData>
    {
        /// <summary>
        /// Gets or sets the forms.
        /// </summary>
        [DataMember(Name = "Forms", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormIdentityCollection Forms { get; set; }

        /// <summary>
        /// Gets or sets the has header forms.
        /// </summary>
        [DataMember(Name = "HasHeaderForms", Order = 2, IsRequired = false)]
        public bool HasHeaderForms { get; set; }

        /// <summary>
        /// Gets or sets the has navigations.
        /// </summary>
        [DataMember(Name = "HasNavigations", Order = 3, IsRequired = false)]
        public bool HasNavigations { get; set; }

        /// <summary>
        /// Gets or sets the has global variables.
        /// </summary>
        [DataMember(Name = "HasGlobalVariables", Order = 4, IsRequired = false)]
        public bool HasGlobalVariables { get; set; }

        /// <summary>
        /// Gets or sets the has web services.
        /// </summary>
        [DataMember(Name = "HasWebServices", Order = 5, IsRequired = false)]
        public bool HasWebServices { get; set; }

        /// <summary>
        /// Gets or sets the has business rules.
        /// </summary>
        [DataMember(Name = "HasBusinessRules", Order = 6, IsRequired = false)]
        public bool HasBusinessRules { get; set; }

        /// <summary>
        /// Gets or sets the has security tokens.
        /// </summary>
        [DataMember(Name = "HasSecurityTokens", Order = 7, IsRequired = false)]
        public bool HasSecurityTokens { get; set; }

        /// <summary>
        /// Gets or sets the has security roles.
        /// </summary>
        [DataMember(Name = "HasSecurityRoles", Order = 8, IsRequired = false)]
        public bool HasSecurityRoles { get; set; }

        /// <summary>
        /// Gets or sets the has role members.
        /// </summary>
        [DataMember(Name = "HasRoleMembers", Order = 9, IsRequired = false)]
        public bool HasRoleMembers { get; set; }

        /// <summary>
        /// Gets or sets the has entities.
        /// </summary>
        [DataMember(Name = "HasEntities", Order = 10, IsRequired = false)]
        public bool HasEntities { get; set; }

        /// <summary>
        /// Gets or sets the has static data lists.
        /// </summary>
        [DataMember(Name = "HasStaticDataLists", Order = 11, IsRequired = false)]
        public bool HasStaticDataLists { get; set; }

        /// <summary>
        /// Gets or sets the has languages.
        /// </summary>
        [DataMember(Name = "HasLanguages", Order = 12, IsRequired = false)]
        public bool HasLanguages { get; set; }

        /// <summary>
        /// Gets or sets the has scan profiles.
        /// </summary>
        [DataMember(Name = "HasScanProfiles", Order = 13, IsRequired = false)]
        public bool HasScanProfiles { get; set; }

        /// <summary>
        /// Gets or sets the solution name.
        /// </summary>
        [DataMember(Name = "SolutionName", Order = 14, IsRequired = false)]
        public string SolutionName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.ImportFormData ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.ImportFormData();
            if (this.Forms != null)
            {
                coreModelObject.Forms = new DalsaTix.Core.Model.Forms.FormIdentityCollection();
                this.Forms.ConvertCollectionToCoreModel(coreModelObject.Forms);
            }
            coreModelObject.HasHeaderForms = this.HasHeaderForms;
            coreModelObject.HasNavigations = this.HasNavigations;
            coreModelObject.HasGlobalVariables = this.HasGlobalVariables;
            coreModelObject.HasWebServices = this.HasWebServices;
            coreModelObject.HasBusinessRules = this.HasBusinessRules;
            coreModelObject.HasSecurityTokens = this.HasSecurityTokens;
            coreModelObject.HasSecurityRoles = this.HasSecurityRoles;
            coreModelObject.HasRoleMembers = this.HasRoleMembers;
            coreModelObject.HasEntities = this.HasEntities;
            coreModelObject.HasStaticDataLists = this.HasStaticDataLists;
            coreModelObject.HasLanguages = this.HasLanguages;
            coreModelObject.HasScanProfiles = this.HasScanProfiles;
            coreModelObject.SolutionName = this.SolutionName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.ImportFormData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Forms != null)
            {
                this.Forms = new Agility.Sdk.Model.Forms.FormIdentityCollection();
                this.Forms.ConvertFromCoreModel(coreModelObject.Forms);
            }
            this.HasHeaderForms = coreModelObject.HasHeaderForms;
            this.HasNavigations = coreModelObject.HasNavigations;
            this.HasGlobalVariables = coreModelObject.HasGlobalVariables;
            this.HasWebServices = coreModelObject.HasWebServices;
            this.HasBusinessRules = coreModelObject.HasBusinessRules;
            this.HasSecurityTokens = coreModelObject.HasSecurityTokens;
            this.HasSecurityRoles = coreModelObject.HasSecurityRoles;
            this.HasRoleMembers = coreModelObject.HasRoleMembers;
            this.HasEntities = coreModelObject.HasEntities;
            this.HasStaticDataLists = coreModelObject.HasStaticDataLists;
            this.HasLanguages = coreModelObject.HasLanguages;
            this.HasScanProfiles = coreModelObject.HasScanProfiles;
            this.SolutionName = coreModelObject.SolutionName;
        }
    }
}
