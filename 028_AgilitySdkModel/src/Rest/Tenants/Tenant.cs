/*
 * Maps the tenant data contract to the core tenant model and back. ConvertToCoreModel copies the
 * top-level fields, moves the company contact fields into the core TenantData, and converts the
 * environments, production license, reporting settings and retention settings only when each is
 * non-null, so absent members leave whatever the new core object already holds.
 * ConvertFromCoreModel reverses the mapping into freshly built nested objects, and also sets
 * AutomaticActivation on any license that has a serial number and product code but no activation
 * code. The DataAnnotations attributes carry length and required rules for validators. Every
 * DataMember is marked IsRequired false, so each may be missing on the wire, and ExtensionData
 * keeps members this contract does not map.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.RetentionPolicy;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using ArgumentValidator = Agility.Common.Validation.ArgumentValidator;

namespace Agility.Sdk.Model.Rest.Tenants
{
    /// <summary>
    /// Tenant class.
    /// </summary>
    [DataContract(Name = "Tenant", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Tenant : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.Tenant>
    {
        #region Data Members
        
        /// <summary>
        /// Gets or sets the tenant description.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(4000)]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Description", Order = 0, IsRequired = false)]
        public string Description { get; set; }
        
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MaxLength(50)]
        [System.ComponentModel.DataAnnotations.MinLength(10)]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "AdministratorPassword", Order = 1, IsRequired = false)]
        public string AdministratorPassword { get; set; }
       
        /// <summary>
        /// Gets or sets the Tenant Data CompanyName.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(100)]
        [System.Runtime.Serialization.DataMemberAttribute(Name= "CompanyName", Order = 2, IsRequired = false)]
        public string CompanyName { get; set; }

        /// <summary>
        /// Gets or sets the Company Address.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(500)]
        [System.Runtime.Serialization.DataMemberAttribute(Name= "CompanyAddress", Order = 3, IsRequired = false)]
        public string CompanyAddress { get; set; }

        /// <summary>
        /// Gets or sets the Email Address.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        [System.Runtime.Serialization.DataMemberAttribute(Name= "EmailAddress", Order = 4, IsRequired = false)]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the Phone Number.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        [System.Runtime.Serialization.DataMemberAttribute(Name= "PhoneNumber", Order = 5, IsRequired = false)]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(50)]
        [System.ComponentModel.DataAnnotations.Required]
        [System.Runtime.Serialization.DataMemberAttribute(Name= "Country", Order = 6, IsRequired = false)]
        public string Country { get; set; }

        /// <summary>
        /// Gets or sets the additional notes.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(4000)]
        [System.Runtime.Serialization.DataMemberAttribute(Name= "AdditionalNotes", Order = 7, IsRequired = false)]
        public string AdditionalNotes { get; set; }

        /// <summary>
        /// Gets or sets the production license.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ProductionLicense", Order = 8, IsRequired = false)]
        public TenantLicense ProductionLicense { get; set; }
        
        /// <summary>
        /// Gets or sets the Additional environments.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "AdditionalEnvironments", Order = 9, IsRequired = false)]
        public TenantEnvironmentCollection AdditionalEnvironments { get; set; }

        /// <summary>
        /// Gets or sets the Tenant Reporting Settings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name= "ReportingSettings", Order = 10, IsRequired = false)]
        public TenantReportingSettings ReportingSettings { get; set; }

        /// <summary>
        /// Gets or sets the retention policy settings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "RetentionPolicySettings", Order = 11, IsRequired = false)]
        public RetentionPolicyServerSettings RetentionPolicySettings { get; set; }

        /// <summary>
        /// Gets or sets the expiry date
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "ExpiryDate", Order = 12, IsRequired = false)]
        public DateTime? ExpiryDate { get; set; }

        /// <summary>
        ///  Data member used for storing extended (unmapped) data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get;  set; }

        #endregion

        #region Methods

        /// <summary>
        /// Convert Tenant to the core Model.
        /// </summary>
        /// <returns>Tenant Core Object.</returns>
        public DalsaTix.Core.Model.Tenants.Tenant ConvertToCoreModel()
        {
            // Starts from a new core tenant, so any core member not assigned below keeps the core
            // constructor's default.
            DalsaTix.Core.Model.Tenants.Tenant tenant = new DalsaTix.Core.Model.Tenants.Tenant();
            tenant.AdministratorPassword = this.AdministratorPassword;
            tenant.Description = this.Description;
            tenant.ExpiryDate = this.ExpiryDate;
            // TenantData is written through with no null check, so the core Tenant must create it
            // when constructed or a NullReferenceException follows.
            tenant.TenantData.CompanyName = this.CompanyName;
            tenant.TenantData.CompanyAddress = this.CompanyAddress;
            tenant.TenantData.EmailAddress = this.EmailAddress;
            tenant.TenantData.PhoneNumber = this.PhoneNumber;
            tenant.TenantData.Country = this.Country;
            tenant.TenantData.AdditionalNotes = this.AdditionalNotes;
            // A null environment collection skips this block and leaves the core collection as
            // constructed; a non-null empty one yields an empty new core collection.
            if (this.AdditionalEnvironments != null)
            {
                tenant.TenantData.AdditionalEnvironments = new DalsaTix.Core.Model.Tenants.TenantEnvironmentCollection();
                // Each element converted by the collection's own ConvertToCoreModel is appended in
                // enumeration order to the new core collection.
                foreach (var additionalEnvironment in this.AdditionalEnvironments.ConvertToCoreModel())
                {
                    tenant.TenantData.AdditionalEnvironments.Add(additionalEnvironment);
                }
            }
            
            // ProductLicenses is created only when a production license is present, and the
            // converted license goes into its LicenseDetails.
            if (this.ProductionLicense != null)
            {
                tenant.ProductLicenses = new DalsaTix.Core.Model.Licensing.ProductLicenses();
                tenant.ProductLicenses.LicenseDetails = this.ProductionLicense.ConvertToCoreModel();
            }
            if (this.ReportingSettings != null)
            {
                tenant.TenantReportingSettings = new DalsaTix.Core.Model.Tenants.TenantReportingSettings();
                // RunDailyFrom and RunDailyTo are dereferenced without checks, so a non-null
                // ReportingSettings must also carry both of them.
                tenant.TenantReportingSettings.RunDailyFrom = this.ReportingSettings.RunDailyFrom.ConvertToCoreModel();
                tenant.TenantReportingSettings.RunDailyTo = this.ReportingSettings.RunDailyTo.ConvertToCoreModel();
                // Only the Hours member of the core purge interval is set, and it is set from
                // PurgeIntervalInhours through an int cast.
                tenant.TenantReportingSettings.PurgeInterval.Hours = (int)this.ReportingSettings.PurgeIntervalInhours;
            }
            if (this.RetentionPolicySettings != null)
            {
                tenant.RetentionPolicySettings = new DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings();
                // The nested ConvertToCoreModel builds the whole core retention settings object,
                // which then replaces the one assigned on the line above.
                tenant.RetentionPolicySettings = this.RetentionPolicySettings.ConvertToCoreModel();
            }
            return tenant;
        }
        
        /// <summary>
        /// Convert from Core Model object to the Tenant object.
        /// </summary>
        /// <param name="coreModelObject">Core Model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.Tenant coreModelObject)
        {
            // The guard runs before any property of coreModelObject is read, so a null argument
            // fails here rather than partway through the copy.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.AdministratorPassword = coreModelObject.AdministratorPassword;
            this.Description = coreModelObject.Description;
            this.ExpiryDate = coreModelObject.ExpiryDate;
            // TenantData is read without a null check, so every core tenant passed in must have
            // it.
            this.CompanyName = coreModelObject.TenantData.CompanyName;
            this.CompanyAddress = coreModelObject.TenantData.CompanyAddress;
            this.EmailAddress = coreModelObject.TenantData.EmailAddress;
            this.PhoneNumber = coreModelObject.TenantData.PhoneNumber;
            this.Country = coreModelObject.TenantData.Country;
            this.AdditionalNotes = coreModelObject.TenantData.AdditionalNotes;
            if (coreModelObject.TenantData.AdditionalEnvironments != null)
            {
                // A fresh collection replaces any existing AdditionalEnvironments, so environments
                // held before the call are discarded, not merged.
                this.AdditionalEnvironments = new TenantEnvironmentCollection();
                this.AdditionalEnvironments.ConvertFromCoreModel(coreModelObject.TenantData.AdditionalEnvironments);

                foreach (var environment in this.AdditionalEnvironments)
                {
                    // A license qualifies for automatic activation when both SerialNumber and
                    // ProductCode are non-empty and ActivationCode is null or empty. For example,
                    // serial "S1", product "P1" and activation "" sets the flag, while a non-empty
                    // activation code leaves it as converted.
                    if (environment.TenantLicense != null && !String.IsNullOrEmpty(environment.TenantLicense.SerialNumber) &&
                        !String.IsNullOrEmpty(environment.TenantLicense.ProductCode) && String.IsNullOrEmpty(environment.TenantLicense.ActivationCode))
                    {
                        // The flag is only ever set to true here. A license that fails the test
                        // keeps whatever value the environment conversion produced.
                        environment.TenantLicense.AutomaticActivation = true;
                    }
                }
            }
            if (coreModelObject.ProductLicenses != null)
            {
                // A new TenantLicense is created whenever ProductLicenses exists, even when its
                // LicenseDetails is null.
                this.ProductionLicense = new TenantLicense();
                this.ProductionLicense.ConvertFromCoreModel(coreModelObject.ProductLicenses.LicenseDetails);
                // This repeats the environment test, but reads the core LicenseDetails directly
                // instead of the converted license.
                if (
                    coreModelObject.ProductLicenses.LicenseDetails != null && 
                    !String.IsNullOrEmpty(coreModelObject.ProductLicenses.LicenseDetails.SerialNumber) &&
                    !String.IsNullOrEmpty(coreModelObject.ProductLicenses.LicenseDetails.ProductCode) && 
                    String.IsNullOrEmpty(coreModelObject.ProductLicenses.LicenseDetails.ActivationCode)
                    )
                {
                    this.ProductionLicense.AutomaticActivation = true;
                }
            }
            if (coreModelObject.TenantReportingSettings != null)
            {
                // RunDailyFrom and RunDailyTo are called on straight after construction, so the
                // TenantReportingSettings constructor must create both.
                this.ReportingSettings = new TenantReportingSettings();
                this.ReportingSettings.RunDailyFrom.ConvertFromCoreModel(coreModelObject.TenantReportingSettings.RunDailyFrom);
                this.ReportingSettings.RunDailyTo.ConvertFromCoreModel(coreModelObject.TenantReportingSettings.RunDailyTo);
                // The core hour count is narrowed to short to fit PurgeIntervalInhours, and only
                // the Hours member is carried back.
                this.ReportingSettings.PurgeIntervalInhours =(short)coreModelObject.TenantReportingSettings.PurgeInterval.Hours;
            }
            if (coreModelObject.RetentionPolicySettings != null)
            {
                // The new settings object's constructor creates the five RetentionPolicyDuration
                // objects and the document-type collection, which its ConvertFromCoreModel writes
                // into without creating them.
                this.RetentionPolicySettings = new RetentionPolicyServerSettings();
                this.RetentionPolicySettings.ConvertFromCoreModel(coreModelObject.RetentionPolicySettings);
            }
        }
        #endregion
    }
}
