/*
 * Carries the editable parts of a tenant over the REST contract and converts them to and from the
 * core Tenant: description, administrator password, contact details, licensing, extra
 * environments, reporting settings and retention settings. The contact fields live under the core
 * Tenant.TenantData and are read and written there directly. The nested license, environment and
 * retention objects use their own converters. Reporting settings are handled inline, and only
 * their schedule and purge interval are mapped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Rest.Tenants
{
    [DataContract(Name = "UpdatedTenant", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UpdatedTenant : ICoreModelConvertible<DalsaTix.Core.Model.Tenants.Tenant>
    {
        /// <summary>
        /// The StringLength limits are checked by DataAnnotations validation, not by the
        /// serializer.
        /// </summary>
        [Required]
        [StringLength(4000)]
        [DataMember(Name = "Description", Order = 0, IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "PasswordChanged", Order = 1, IsRequired = false)]
        public bool PasswordChanged { get; set; }

        [DataMember(Name = "AdministratorPassword", Order = 2, IsRequired = false)]
        public string AdministratorPassword { get; set; }

        #region Tenant data

        [Required]
        [StringLength(100)]
        [DataMember(Name = "CompanyName", Order = 3, IsRequired = false)]
        public string CompanyName { get; set; }

        [Required]
        [StringLength(500)]
        [DataMember(Name = "CompanyAddress", Order = 4, IsRequired = false)]
        public string CompanyAddress { get; set; }

        [Required]
        [StringLength(50)]
        [DataMember(Name = "EmailAddress", Order = 5, IsRequired = false)]
        public string EmailAddress { get; set; }

        [Required]
        [StringLength(50)]
        [DataMember(Name = "PhoneNumber", Order = 6, IsRequired = false)]
        public string PhoneNumber { get; set; }

        [Required]
        [StringLength(50)]
        [DataMember(Name = "Country", Order = 7, IsRequired = false)]
        public string Country { get; set; }

        [StringLength(4000)]
        [DataMember(Name = "AdditionalNotes", Order = 8, IsRequired = false)]
        public string AdditionalNotes { get; set; }

        [DataMember(Name = "ProductionLicense", Order = 9, IsRequired = false)]
        public TenantLicense ProductionLicense { get; set; }

        [DataMember(Name = "AdditionalEnvironments", Order = 10, IsRequired = false)]
        public TenantEnvironmentCollection AdditionalEnvironments { get; set; }

        [DataMember(Name = "ReportingSettings", Order = 11, IsRequired = false)]
        public TenantReportingSettings ReportingSettings { get; set; }

        [DataMember(Name = "RetentionPolicySettings", Order = 12, IsRequired = false)]
        public RetentionPolicyServerSettings RetentionPolicySettings { get; set; }

        /// <summary>
        /// A null ExpiryDate is passed through as null in both directions.
        /// </summary>
        [DataMember(Name = "ExpiryDate", Order = 13, IsRequired = false)]
        public Nullable<DateTime> ExpiryDate { get; set; }

        #endregion

        public DalsaTix.Core.Model.Tenants.Tenant ConvertToCoreModel()
        {
            var newModel = new DalsaTix.Core.Model.Tenants.Tenant();
            newModel.AdministratorPassword = this.AdministratorPassword;
            newModel.PasswordChanged = this.PasswordChanged;
            newModel.Description = this.Description;
            newModel.ExpiryDate = this.ExpiryDate;

            #region Tenant data

            // These writes dereference newModel.TenantData without creating it, so they depend on
            // the core Tenant providing one when it is constructed.
            newModel.TenantData.CompanyName = this.CompanyName;
            newModel.TenantData.CompanyAddress = this.CompanyAddress;
            newModel.TenantData.EmailAddress = this.EmailAddress;
            newModel.TenantData.PhoneNumber = this.PhoneNumber;
            newModel.TenantData.Country = this.Country;
            newModel.TenantData.AdditionalNotes = this.AdditionalNotes;

            // A null AdditionalEnvironments leaves the core default in place. An empty one
            // produces an empty core collection.
            if (this.AdditionalEnvironments != null)
            {
                newModel.TenantData.AdditionalEnvironments = new DalsaTix.Core.Model.Tenants.TenantEnvironmentCollection();
                var environments = this.AdditionalEnvironments.ConvertToCoreModel();

                // Items are appended through a cast to List<TenantEnvironment>, so the core
                // TenantEnvironmentCollection must derive from that list type.
                foreach (var databaseEnvironment in environments)
                {
                    ((List<DalsaTix.Core.Model.Tenants.TenantEnvironment>)newModel.TenantData.AdditionalEnvironments).Add(databaseEnvironment);
                }
            }

            if (this.ProductionLicense != null)
            {
                newModel.ProductLicenses = new DalsaTix.Core.Model.Licensing.ProductLicenses();
                newModel.ProductLicenses.LicenseDetails = this.ProductionLicense.ConvertToCoreModel();
            }

            // Only RunDailyFrom, RunDailyTo and the purge hours pass through this path. Disabled,
            // the retention times, the timeout and the batch values are not copied here, unlike in
            // TenantReportingSettings.ConvertToCoreModel.
            if (this.ReportingSettings != null)
            {
                newModel.TenantReportingSettings = new DalsaTix.Core.Model.Tenants.TenantReportingSettings();
                newModel.TenantReportingSettings.RunDailyFrom = this.ReportingSettings.RunDailyFrom.ConvertToCoreModel();
                newModel.TenantReportingSettings.RunDailyTo = this.ReportingSettings.RunDailyTo.ConvertToCoreModel();
                // PurgeInterval is written into without being created, as in
                // TenantReportingSettings.
                newModel.TenantReportingSettings.PurgeInterval.Hours = this.ReportingSettings.PurgeIntervalInhours;
            }

            if (this.RetentionPolicySettings != null)
            {
                newModel.RetentionPolicySettings = new DalsaTix.Core.Model.RetentionPolicy.RetentionPolicyServerSettings();
                newModel.RetentionPolicySettings = this.RetentionPolicySettings.ConvertToCoreModel();
            }
            #endregion

            return newModel;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.Tenant coreModelObject)
        {
            // Validated first because every line below reads coreModelObject and its TenantData.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.AdministratorPassword = coreModelObject.AdministratorPassword;
            this.PasswordChanged = coreModelObject.PasswordChanged;
            this.Description = coreModelObject.Description;
            this.ExpiryDate = coreModelObject.ExpiryDate;

            #region Tenant data

            // TenantData is read without a null check, so the core tenant must carry one.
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

            // LicenseDetails goes straight to TenantLicense.ConvertFromCoreModel, which validates
            // it as non-null.
            if (coreModelObject.ProductLicenses != null)
            {
                this.ProductionLicense = new TenantLicense();
                this.ProductionLicense.ConvertFromCoreModel(coreModelObject.ProductLicenses.LicenseDetails);
            }

            // The new TenantReportingSettings keeps its constructor defaults for every value not
            // mapped here: 600-second timeout, batch sizes of 10000 and 100 iterations. Only the
            // schedule and purge hours are overwritten.
            if (coreModelObject.TenantReportingSettings != null)
            {
                this.ReportingSettings = new TenantReportingSettings();
                this.ReportingSettings.RunDailyFrom.ConvertFromCoreModel(coreModelObject.TenantReportingSettings.RunDailyFrom);
                this.ReportingSettings.RunDailyTo.ConvertFromCoreModel(coreModelObject.TenantReportingSettings.RunDailyTo);
                // PurgeInterval is dereferenced without a null check, and its hours are narrowed
                // to short.
                this.ReportingSettings.PurgeIntervalInhours = (short)coreModelObject.TenantReportingSettings.PurgeInterval.Hours;
            }

            // When the core tenant has no retention settings, any existing RetentionPolicySettings
            // value is kept.
            if (coreModelObject.RetentionPolicySettings != null)
            {
                this.RetentionPolicySettings = new RetentionPolicyServerSettings();
                this.RetentionPolicySettings.ConvertFromCoreModel(coreModelObject.RetentionPolicySettings);
            }

            #endregion
        }
    }
}
