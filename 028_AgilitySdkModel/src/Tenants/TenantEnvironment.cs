using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Tenant Environment Class. 
    /// </summary>
    public class TenantEnvironment : IExtensibleDataObject, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantEnvironment>
    {
        #region IExtensibleDataObject Members

        /// <summary>
        /// Carries unknown members from newer contract versions so that they survive a round trip.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {get;set;}

        #endregion

        #region Properties


        /// <summary>
        /// This is a unique in for every Environment and is made up of the following Agility Database name + Environment Id
        /// </summary>
        [DataMember(Name = "EnvironmentIdentity", Order = 0, IsRequired = false)]
        public EnvironmentIdentity EnvironmentIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// A flag to indicate if the Database used is different from that assigned to the identity
        /// </summary>
        [DataMember(Name = "SeparateDatabase", Order = 1, IsRequired = false)]
        public bool SeparateDatabase
        {
            get;
            set;
        }

        /// <summary>
        /// If SeparateDatabase= True, then this contains the Database name used by tenant. 
        /// </summary>
        [DataMember(Name = "DatabaseToUse", Order = 2, IsRequired = false)]
        public EnvironmentIdentity DatabaseToUse
        {
            get;
            set;
        }

        /// <summary>
        /// If SeparateEnvironment= True, then this contains the License name used by tenant's additional environment,
        /// If Blank the tenants default license is applied.
        /// </summary>
        [DataMember(Name = "LicenseToUse", Order = 3, IsRequired = false)]
        public EnvironmentIdentity LicenseToUse
        {
            get;
            set;
        }

        /// <summary>
        /// Prepackaged integration licenses for this environment
        /// </summary>
        [DataMember(Name = "EnvironmentLicenses", Order = 4, IsRequired = false)]
        public License.ProductLicenses EnvironmentLicenses
        {
            get;
            set;
        }

        /// <summary>
        /// The version of the Database used by the Tenant
        /// </summary>
        [DataMember(Name = "EnvironmentDBVersion", Order = 5, IsRequired = false)]
        public string EnvironmentDBVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Flag to indicated if Designer is accessible by Users
        /// </summary>
        [DataMember(Name = "DesignerAccess", Order = 6, IsRequired = false)]
        public bool DesignerAccess
        {
            get;
            set;
        }

        /// <summary>
        /// This will allow the system to indicate which Deployment this environment is linked
        /// </summary>
        [DataMember(Name = "AssociatedDeploymentName", Order = 7, IsRequired = false)]
        public string AssociatedDeploymentName
        {
            get;
            set;
        }

        /// <summary>
        /// The status of the Environment
        /// </summary>
        [DataMember(Name = "Status", Order = 8, IsRequired = false)]
        public short Status
        {
            // Sent as a short and cast to TenantStatus during conversion. Enum casts do not check
            // range, so a number with no matching member passes through unchanged.
            get;
            set;
        }

        /// <summary>
        /// The Upgrade status of the environment a database scripts are typically not applied to existing Tenants
        /// unless explicitly requested.
        /// </summary>
        [DataMember(Name = "UpgradeStatus", Order = 9, IsRequired = false)]
        public short UpgradeStatus
        {
            // Sent as a short and cast to UpgradeScriptOption during conversion, with no range
            // check on the number.
            get;
            set;
        }

        /// <summary>
        /// A user message relating to the action performed by the system during a tenant create, delete or update
        /// </summary>
        [DataMember(Name = "ActionStatusMessage", Order = 10, IsRequired = false)]
        public string ActionStatusMessage
        {
            get;
            set;
        }
        /// <summary>
        /// Environment administrator userid.  Setup populates this at creation config import and setup only.  Upgrade populates this after applying the base schema.
        /// </summary>
        [DataMember(Name = "AdministratorUserId ", Order = 11, IsRequired = false)]
        public string AdministratorUserId
        {
            // The serialized name is matched exactly as written in the attribute, trailing space
            // included. Editing that string changes the contract that clients must match.
            get;
            set;
        }

        /// <summary>
        /// Environment administrator password. Setup populates this at creation config import and setup only.  Upgrade populates this after applying the base schema.
        /// This should be treated as a transient value - Initializing, creating, upgrading a tenant environment will attempt to clear the password from the configuration.  TenantFinalizeEnvironment will finalize the clear of the password.
        /// </summary>
        [DataMember(Name = "AdministratorPassword ", Order = 12, IsRequired = false)]
        public string AdministratorPassword
        {
            // The serialized name keeps its trailing space as written. Both conversions copy the
            // password, so it stays in every converted object until something clears it.
            get;
            set;
        }
        /// <summary>
        /// A Reporting settings is only loaded for Environments with a flag set in the Report Licensing Manager
        /// </summary>
        [DataMember(Name = "TenantReportingSettings", Order = 13, IsRequired = false)]
        public TenantReportingSettings TenantReportingSettings
        {
            get;
            set;
        }
        /// <summary>
        /// A Retention Policy settings is only loaded for Environments with a flag set in the Report Licensing Manager
        /// </summary>
        [DataMember(Name = "TenantRetentionPolicyServerSettings", Order = 14, IsRequired = false)]
        public Agility.Sdk.Model.RetentionPolicy.RetentionPolicyServerSettings RetentionPolicySettings
        {
            // The wire name is TenantRetentionPolicyServerSettings, not the property name.
            // Renaming the property does not affect clients, but editing the attribute does.
            get;
            set;
        }
        #endregion

        #region Conversion Methods
        /// <summary>
        /// Each nested object is converted only when present. A null here leaves the core property
        /// at whatever the core constructor gives it.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.TenantEnvironment ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tenants.TenantEnvironment();

            if(this.EnvironmentIdentity != null)
            {
                coreModelObject.EnvironmentIdentity = this.EnvironmentIdentity.ConvertToCoreModel();
            }

            coreModelObject.SeparateDatabase = this.SeparateDatabase;

            if(this.DatabaseToUse != null)
            {
                coreModelObject.DatabaseToUse = this.DatabaseToUse.ConvertToCoreModel();
            }

            if(this.LicenseToUse != null)
            {
                coreModelObject.LicenseToUse = this.LicenseToUse.ConvertToCoreModel();
            }

            if (this.EnvironmentLicenses != null)
            {
                coreModelObject.EnvironmentLicenses = this.EnvironmentLicenses.ConvertToCoreModel();
            }

            coreModelObject.EnvironmentDBVersion = this.EnvironmentDBVersion;
            coreModelObject.DesignerAccess = this.DesignerAccess;
            coreModelObject.AssociatedDeploymentName = this.AssociatedDeploymentName;
            // Short-to-enum casts do not validate, so an out-of-range number reaches the core
            // model as is.
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.TenantStatus)this.Status;
            coreModelObject.UpgradeStatus = (DalsaTix.Core.Model.Enumerations.UpgradeScriptOption)this.UpgradeStatus;
            coreModelObject.ActionStatusMessage = this.ActionStatusMessage;

            coreModelObject.AdministratorUserId = this.AdministratorUserId;
            coreModelObject.AdministratorPassword = this.AdministratorPassword;

            if (this.RetentionPolicySettings != null)
            {
                coreModelObject.RetentionPolicySettings = this.RetentionPolicySettings.ConvertToCoreModel();
            }

            if(this.TenantReportingSettings != null)
            {
                coreModelObject.TenantReportingSettings = new DalsaTix.Core.Model.Tenants.TenantReportingSettings();
                coreModelObject.TenantReportingSettings = this.TenantReportingSettings.ConvertToCoreModel();  
            }

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantEnvironment coreModelObject)
        {
            // Checked before any property is assigned, so nothing is changed until the source has
            // been validated.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Nested objects are rebuilt from new instances only when the source has them. A null
            // source member leaves the existing value here untouched.
            if(coreModelObject.EnvironmentIdentity != null)
            {
                this.EnvironmentIdentity = new EnvironmentIdentity();
                this.EnvironmentIdentity.ConvertFromCoreModel(coreModelObject.EnvironmentIdentity);
            }

            this.SeparateDatabase = coreModelObject.SeparateDatabase;

            if(coreModelObject.DatabaseToUse != null)
            {
                this.DatabaseToUse = new EnvironmentIdentity();
                this.DatabaseToUse.ConvertFromCoreModel(coreModelObject.DatabaseToUse);
            }

            if(coreModelObject.LicenseToUse != null)
            {
                this.LicenseToUse = new EnvironmentIdentity();
                this.LicenseToUse.ConvertFromCoreModel(coreModelObject.LicenseToUse);
            }

            if (coreModelObject.EnvironmentLicenses != null)
            {
                this.EnvironmentLicenses = new License.ProductLicenses();
                this.EnvironmentLicenses.ConvertFromCoreModel(coreModelObject.EnvironmentLicenses);
            }

            this.DesignerAccess = coreModelObject.DesignerAccess;
            this.EnvironmentDBVersion = coreModelObject.EnvironmentDBVersion;
            this.AssociatedDeploymentName = coreModelObject.AssociatedDeploymentName;
            // Narrowing cast back to the short used on the wire, which mirrors the cast in
            // ConvertToCoreModel.
            this.Status = (short)coreModelObject.Status;
            this.UpgradeStatus = (short)coreModelObject.UpgradeStatus;

            this.ActionStatusMessage = coreModelObject.ActionStatusMessage;
            this.AdministratorUserId = coreModelObject.AdministratorUserId;
            this.AdministratorPassword = coreModelObject.AdministratorPassword;
            if (coreModelObject.RetentionPolicySettings != null)
            {
                this.RetentionPolicySettings = new RetentionPolicy.RetentionPolicyServerSettings();
                this.RetentionPolicySettings.ConvertFromCoreModel(coreModelObject.RetentionPolicySettings);
            }

            if(coreModelObject.TenantReportingSettings != null)
            {
                this.TenantReportingSettings = new TenantReportingSettings();
                this.TenantReportingSettings.ConvertFromCoreModel(coreModelObject.TenantReportingSettings);
            }


        }





        #endregion


    }


    /// <summary>
    /// The contract name is fixed in the attribute, so renaming the class does not change the
    /// serialized form.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "TenantEnvironmentCollection")]
    public class TenantEnvironmentCollection : BaseCollection<TenantEnvironment, DalsaTix.Core.Model.Tenants.TenantEnvironment>
    {
    }
}
