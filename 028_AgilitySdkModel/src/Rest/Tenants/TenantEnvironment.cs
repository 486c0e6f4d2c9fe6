/*
 * Carries one tenant environment over the REST contract and converts it to and from the core
 * TenantEnvironment model. ConvertToCoreModel builds a new core object, wraps each name in an
 * EnvironmentIdentity, and fills the database and license parts according to the
 * UseSeparateDatabase and UseExistingLicense flags. ConvertFromCoreModel reverses the mapping and
 * works out UseExistingLicense from whether the core LicenseToUse has a non-empty name. The nested
 * license and retention policy objects do their own conversion.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Rest.Tenants
{
	public class TenantEnvironment : ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantEnvironment>
    {
		[Required]
		[StringLength(50)]
        [DataMember(Name = "EnvironmentName", Order = 0, IsRequired = false)]
        public string EnvironmentName { get; set; }

		[DataMember(Name = "UseSeparateDatabase", Order = 1, IsRequired = false)]
		public bool UseSeparateDatabase { get; set; }

		[DataMember(Name = "DatabaseName", Order = 2, IsRequired = false)]
		public string DatabaseName { get; set; }

		[DataMember(Name = "UseExistingLicense", Order = 3, IsRequired = false)]
		public bool UseExistingLicense { get; set; }

		[DataMember(Name = "EnvironmentLicenseNameToUse", Order = 4, IsRequired = false)]
		public string EnvironmentLicenseNameToUse { get; set; }

		[DataMember(Name = "TenantLicense", Order = 5, IsRequired = false)]
		public TenantLicense TenantLicense { get; set; }

		[DataMember(Name = "AdministratorUserId", Order = 6, IsRequired = false)]
		public string AdministratorUserId { get; set; }

		[DataMember(Name = "AdministratorPassword", Order = 7, IsRequired = false)]
		public string AdministratorPassword { get; set; }

		[DataMember(Name = "AdministratorPasswordChanged", Order = 8, IsRequired = false)]
		public bool AdministratorPasswordChanged { get; set; }

	    [DataMember(Name = "RetentionPolicySettings", Order = 9, IsRequired = false)]
	    public RetentionPolicyServerSettings RetentionPolicySettings { get; set; }

		public DalsaTix.Core.Model.Tenants.TenantEnvironment ConvertToCoreModel()
		{
			var newModel = new DalsaTix.Core.Model.Tenants.TenantEnvironment();
			newModel.EnvironmentIdentity = new DalsaTix.Core.Model.Tenants.EnvironmentIdentity();
            newModel.EnvironmentIdentity.Name = this.EnvironmentName;
			
			newModel.SeparateDatabase = this.UseSeparateDatabase;
			// DatabaseToUse is set only when the environment shares a database. When
			// UseSeparateDatabase is true, DatabaseName is not carried into the core model at all.
			if (!this.UseSeparateDatabase)
			{
				newModel.DatabaseToUse = new DalsaTix.Core.Model.Tenants.EnvironmentIdentity();
				newModel.DatabaseToUse.Name = this.DatabaseName;
			}

			newModel.UseExistingLicense = this.UseExistingLicense;
			// The two license routes exclude each other in the output. Either LicenseToUse names
			// an existing environment's license, or EnvironmentLicenses carries new license
			// details.
			if (this.UseExistingLicense)
			{
                newModel.LicenseToUse = new DalsaTix.Core.Model.Tenants.EnvironmentIdentity();
				newModel.LicenseToUse.Name = this.EnvironmentLicenseNameToUse;
			}
			else
			{
				// If no TenantLicense is given, EnvironmentLicenses stays at whatever the core
				// constructor leaves.
				if (this.TenantLicense != null)
				{
                    newModel.EnvironmentLicenses = new DalsaTix.Core.Model.Licensing.ProductLicenses();
					newModel.EnvironmentLicenses.LicenseDetails = this.TenantLicense.ConvertToCoreModel();
				}
			}

			newModel.AdministratorUserId = this.AdministratorUserId;
			newModel.AdministratorPassword = this.AdministratorPassword;
			newModel.AdministratorPasswordChanged = this.AdministratorPasswordChanged;

			if (this.RetentionPolicySettings != null)
			{
				newModel.RetentionPolicySettings = this.RetentionPolicySettings.ConvertToCoreModel();
			}

			return newModel;
		}

		public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantEnvironment coreModelObject)
		{
			// Every branch below reads members of coreModelObject, so it is validated before
			// anything else.
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // If EnvironmentIdentity is null, EnvironmentName keeps its previous value rather than
            // being cleared.
            if (coreModelObject.EnvironmentIdentity != null)
            {
                this.EnvironmentName = coreModelObject.EnvironmentIdentity.Name;
            }

			this.UseSeparateDatabase = coreModelObject.SeparateDatabase;
            // DatabaseName is copied whenever DatabaseToUse exists, whatever SeparateDatabase
            // says.
            if (coreModelObject.DatabaseToUse != null)
			{
                this.DatabaseName = coreModelObject.DatabaseToUse.Name;
			}

            // Example: a LicenseToUse named "Main" sets UseExistingLicense to true, copies that
            // name, and ignores EnvironmentLicenses. A null LicenseToUse, or one with an empty
            // name, sets the flag to false and rebuilds TenantLicense from
            // EnvironmentLicenses.LicenseDetails, if EnvironmentLicenses is present.
            if (coreModelObject.LicenseToUse != null)
			{
                if (!string.IsNullOrEmpty(coreModelObject.LicenseToUse.Name))
				{
					this.UseExistingLicense = true;
                    this.EnvironmentLicenseNameToUse = coreModelObject.LicenseToUse.Name;
				}
				else
				{
					this.UseExistingLicense = false;
                    if (coreModelObject.EnvironmentLicenses != null)
                    {
                        this.TenantLicense = new TenantLicense();
                        // LicenseDetails is passed on unchecked.
                        // TenantLicense.ConvertFromCoreModel validates it as its own argument.
                        this.TenantLicense.ConvertFromCoreModel(coreModelObject.EnvironmentLicenses.LicenseDetails);
                    }
				}
			}
			else
			{
				this.UseExistingLicense = false;
                if (coreModelObject.EnvironmentLicenses != null)
                {
                    this.TenantLicense = new TenantLicense();
                    this.TenantLicense.ConvertFromCoreModel(coreModelObject.EnvironmentLicenses.LicenseDetails);
                }
			}

			this.AdministratorUserId = coreModelObject.AdministratorUserId;
			this.AdministratorPassword = coreModelObject.AdministratorPassword;
			this.AdministratorPasswordChanged = coreModelObject.AdministratorPasswordChanged;

			// If the core object has no retention settings, the existing RetentionPolicySettings
			// is kept, not set to null.
			if (coreModelObject.RetentionPolicySettings != null)
			{
				this.RetentionPolicySettings = new RetentionPolicyServerSettings();					
				this.RetentionPolicySettings.ConvertFromCoreModel(coreModelObject.RetentionPolicySettings);
			}
		}
    }
}
