namespace Agility.Sdk.Model.Rest.Tenants
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model.Licensing;

    /// <summary>
    /// Represents an new tenant information
    /// </summary>
    [DataContract(Name = "NewTenant", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewTenant : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.Tenant>
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [Required]
        [StringLength(20)]
        [DataMember(Name = "Name", Order = 0, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        [Required]
        [StringLength(4000)]
        [DataMember(Name = "Description", Order = 1, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the administrator user id.
        /// Holds the admin user id for that tenant
        /// </summary>
        [Required]
        [StringLength(256)]
        [DataMember(Name = "AdministratorUserId", Order = 2, IsRequired = false)]
        public string AdministratorUserId { get; set; }

        /// <summary>
        /// Gets or sets the administrator password.
        /// Holds the admin password for that tenant
        /// </summary>
        [Required]
        [MaxLength(50)]
        [MinLength(10)]
        [DataMember(Name = "AdministratorPassword", Order = 3, IsRequired = false)]
        public string AdministratorPassword { get; set; }

        /// <summary>
        /// Gets or sets TenantDBServerName
        /// /// SQL Server name where tenant database belongs to
        /// </summary>
        [Required]
        [StringLength(50)]
        [DataMember(Name = "TenantDBServerName", Order = 4, IsRequired = false)]
        public string TenantDBServerName { get; set; }

        /// <summary>
        /// Gets or sets the name of the StorageAccount for the tenant.
        /// </summary>
        [DataMember(Name = "StorageAccountName", Order = 5, IsRequired = false)]
        [Required]
        [StringLength(50)]
        public string StorageAccountName { get; set; }

        /// <summary>
        /// Gets or sets the name of the datacenter to be created in.
        /// </summary>
        [Required]
        [StringLength(50)]
        [DataMember(Name = "DatacenterName", Order = 6, IsRequired = false)]
        public string DatacenterName { get; set; }

        /// <summary>
        /// Gets or sets the name of the company of the customer the is to own the tenant.
        /// </summary>
        [Required]
        [StringLength(100)]
        [DataMember(Name = "CompanyName", Order = 7, IsRequired = false)]
        public string CompanyName { get; set; }

        /// <summary>
        /// Gets or sets the address of the company of the customer the is to own the tenant.
        /// </summary>
        [Required]
        [StringLength(500)]
        [DataMember(Name = "CompanyAddress", Order = 8, IsRequired = false)]
        public string CompanyAddress { get; set; }

        /// <summary>
        /// Gets or sets the email address of the company of the customer the is to own the tenant.
        /// </summary>
        [Required]
        [StringLength(50)]
        [DataMember(Name = "EmailAddress", Order = 9, IsRequired = false)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the phone number of the company of the customer the is to own the tenant.
        /// </summary>
        [Required]
        [StringLength(50)]
        [DataMember(Name = "PhoneNumber", Order = 10, IsRequired = false)]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the country of the company of the customer the is to own the tenant.
        /// </summary>
        [StringLength(50)]
        [Required]
        [DataMember(Name = "Country", Order = 11, IsRequired = false)]
        public string Country { get; set; }

        /// <summary>
        /// Gets or sets additional notes for the tenant.
        /// </summary>
        [StringLength(4000)]
        [DataMember(Name = "AdditionalNotes", Order = 12, IsRequired = false)]
        public string AdditionalNotes { get; set; }

        /// <summary>
        /// Gets or sets the production product licenses.
        /// </summary>
        [Required]
        [DataMember(Name = "ProductionLicense", Order = 13, IsRequired = false)]
        public TenantLicense ProductionLicense { get; set; }

        /// <summary>
        /// Gets or sets the additional environments for the licensing.
        /// </summary>
        [DataMember(Name = "AdditionalEnvironments", Order = 14, IsRequired = false)]
        public TenantEnvironmentCollection AdditionalEnvironments { get; set; }

        /// <summary>
        /// Gets or sets the tenant reporting settings.
        /// </summary>
        [DataMember(Name = "ReportingSettings", Order = 15, IsRequired = false)]
        public TenantReportingSettings ReportingSettings { get; set; }

        /// <summary>
        /// Gets or sets the data retention policies for the tenant.
        /// </summary>
        [DataMember(Name = "RetentionPolicySettings", Order = 16, IsRequired = false)]
        public RetentionPolicyServerSettings RetentionPolicySettings { get; set; }

        /// <summary>
        /// Gets or sets the expiry date for the tenant.
        /// </summary>
        [DataMember(Name = "ExpiryDate", Order = 17, IsRequired = false)]
        public DateTime? ExpiryDate { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Method to convert this instance to it's equivalent core model class.
        /// </summary>
        /// <returns>Inner converted object</returns>
        public DalsaTix.Core.Model.Tenants.Tenant ConvertToCoreModel()
        {
            // The constructor is relied on to create Identity and TenantData, since they are
            // written below without being assigned here; DataCenter, StorageAccount and the DB
            // server identity are built explicitly.
            DalsaTix.Core.Model.Tenants.Tenant tenant = new DalsaTix.Core.Model.Tenants.Tenant();

            // The REST Name becomes the tenant code, not a display name; ConvertFromCoreModel
            // reads it back from Identity.Code.
            tenant.Identity.Code = this.Name;
            tenant.AdministratorUserID = this.AdministratorUserId;
            tenant.AdministratorPassword = this.AdministratorPassword;
            tenant.Description = this.Description;
            tenant.ExpiryDate = this.ExpiryDate;
            // DataCenter, StorageAccount and TenantDBServerIdentity are always created, even when
            // their names are null, so the core tenant never carries null references for them.
            tenant.DataCenter = new DalsaTix.Core.Model.Tenants.DataCenter();
            tenant.DataCenter.Identity.Name = this.DatacenterName;
            tenant.StorageAccount = new DalsaTix.Core.Model.Tenants.StorageAccount();
            tenant.StorageAccount.Identity = new DalsaTix.Core.Model.Tenants.StorageAccountIdentity();
            tenant.StorageAccount.Identity.Name = this.StorageAccountName;

            tenant.TenantDBServerIdentity = new DalsaTix.Core.Model.Tenants.TenantDBServerIdentity();
            tenant.TenantDBServerIdentity.Name = this.TenantDBServerName;

            tenant.TenantData.CompanyName = this.CompanyName;
            tenant.TenantData.CompanyAddress = this.CompanyAddress;
            tenant.TenantData.EmailAddress = this.EmailAddress;
            tenant.TenantData.PhoneNumber = this.PhoneNumber;
            tenant.TenantData.Country = this.Country;
            tenant.TenantData.AdditionalNotes = this.AdditionalNotes;

            // A null AdditionalEnvironments leaves the core collection as constructed; an empty
            // REST collection instead yields a new empty core collection.
            if (this.AdditionalEnvironments != null)
            {
                tenant.TenantData.AdditionalEnvironments = new DalsaTix.Core.Model.Tenants.TenantEnvironmentCollection();
                foreach (var restTenantEnvrionment in this.AdditionalEnvironments.ConvertToCoreModel())
                {
                    tenant.TenantData.AdditionalEnvironments.Add(restTenantEnvrionment);
                }
            }

            // we need this for test -> int -> production upgrade use-case.
            if (this.ProductionLicense != null)
            {
                // Only LicenseDetails is filled; any other ProductLicenses members keep their
                // constructor defaults.
                tenant.ProductLicenses = new ProductLicenses();
                tenant.ProductLicenses.LicenseDetails = this.ProductionLicense.ConvertToCoreModel();
            }

            // RunDailyFrom and RunDailyTo are dereferenced without checks, so a ReportingSettings
            // object sent without them throws a NullReferenceException.
            if (this.ReportingSettings != null)
            {
                tenant.TenantReportingSettings = new DalsaTix.Core.Model.Tenants.TenantReportingSettings();
                tenant.TenantReportingSettings.RunDailyFrom = this.ReportingSettings.RunDailyFrom.ConvertToCoreModel();
                tenant.TenantReportingSettings.RunDailyTo = this.ReportingSettings.RunDailyTo.ConvertToCoreModel();
                // PurgeInterval is relied on to exist after the core settings are constructed;
                // only its Hours part is set.
                tenant.TenantReportingSettings.PurgeInterval.Hours = this.ReportingSettings.PurgeIntervalInhours;
            }

            // The instance created on the next line is replaced at once by the converted object,
            // so the converted settings are what the tenant keeps.
            if (this.RetentionPolicySettings != null)
            {
                tenant.RetentionPolicySettings = new DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings();
                tenant.RetentionPolicySettings = this.RetentionPolicySettings.ConvertToCoreModel();
            }

            // Validation attributes are not checked here; callers must validate the REST object
            // before converting if limits such as the 20-character Name matter.
            return tenant;
        }

        /// <summary>
        /// Method to convert instance from a compatible core model object class instance.
        /// </summary>
        /// <param name="coreModelObject">Object to create new instance from</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.Tenant coreModelObject)
        {
            // Only the argument itself is checked; DataCenter, StorageAccount,
            // TenantDBServerIdentity and TenantData must be non-null or the reads below throw.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Name = coreModelObject.Identity.Code;
            this.AdministratorUserId = coreModelObject.AdministratorUserID;
            // The administrator password is copied back into the REST object, so it is serialized
            // in any response built from this instance.
            this.AdministratorPassword = coreModelObject.AdministratorPassword;
            this.Description = coreModelObject.Description;
            this.ExpiryDate = coreModelObject.ExpiryDate;
            this.DatacenterName = coreModelObject.DataCenter.Identity.Name;
            this.StorageAccountName = coreModelObject.StorageAccount.Identity.Name;
            this.TenantDBServerName = coreModelObject.TenantDBServerIdentity.Name;

            this.CompanyName = coreModelObject.TenantData.CompanyName;
            this.CompanyAddress = coreModelObject.TenantData.CompanyAddress;
            this.EmailAddress = coreModelObject.TenantData.EmailAddress;
            this.PhoneNumber = coreModelObject.TenantData.PhoneNumber;
            this.Country = coreModelObject.TenantData.Country;
            this.AdditionalNotes = coreModelObject.TenantData.AdditionalNotes;

            if (coreModelObject.TenantData.AdditionalEnvironments != null)
            {
                this.AdditionalEnvironments = new TenantEnvironmentCollection();
                this.AdditionalEnvironments.ConvertFromCoreModel(coreModelObject.TenantData.AdditionalEnvironments);
            }

            // This needs LicenseDetails to be acceptable to TenantLicense.ConvertFromCoreModel
            // even when ProductLicenses exists but holds no details.
            if (coreModelObject.ProductLicenses != null)
            {
                this.ProductionLicense = new TenantLicense();
                this.ProductionLicense.ConvertFromCoreModel(coreModelObject.ProductLicenses.LicenseDetails);
            }

            if (coreModelObject.TenantReportingSettings != null)
            {
                // RunDailyFrom and RunDailyTo are used right after construction, so
                // TenantReportingSettings must create them in its constructor.
                this.ReportingSettings = new TenantReportingSettings();
                this.ReportingSettings.RunDailyFrom.ConvertFromCoreModel(coreModelObject.TenantReportingSettings.RunDailyFrom);
                this.ReportingSettings.RunDailyTo.ConvertFromCoreModel(coreModelObject.TenantReportingSettings.RunDailyTo);
                // The cast to short truncates silently; PurgeInterval.Hours above 32767 would wrap
                // to a negative value.
                this.ReportingSettings.PurgeIntervalInhours = (short)coreModelObject.TenantReportingSettings.PurgeInterval.Hours;
            }

            if (coreModelObject.RetentionPolicySettings != null)
            {
                this.RetentionPolicySettings = new RetentionPolicyServerSettings();
                this.RetentionPolicySettings.ConvertFromCoreModel(coreModelObject.RetentionPolicySettings);
            }
        }
    }
}
