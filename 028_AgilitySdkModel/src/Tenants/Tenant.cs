/*
 * Represents a tenant as a serializable SDK data contract and converts it to and from the core
 * model Tenant, recursing into each nested SDK type's own conversion methods. The constructor
 * creates Identity, TenantData, Administrator, TenantDBServerIdentity, both license sets and the
 * reporting settings. Both conversions dereference the first four of these without null checks.
 * ConvertToCoreModel builds a new core object and copies optional parts only when they are set.
 * ConvertFromCoreModel overwrites this instance, filling some nested objects in place and
 * replacing others with new instances.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using TenantModel = DalsaTix.Core.Model.Tenants.Tenant;

using Agility.Sdk.Model.License;
using Agility.Sdk.Model.RetentionPolicy;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Tenants
{
    [DataContract(Name = @"Tenant", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Tenant : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<TenantModel>
    {
        /// <summary>
        /// Backing store for ExtensionData, where DataContractSerializer keeps members it does not
        /// recognise so they survive reading and rewriting newer data.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        public Tenant()
        {
            // A deserialized Tenant skips this constructor, so it has these nested objects only if
            // the message carried them.
            Identity = new TenantIdentity();
            TenantData = new TenantData();
            LastModifiedUser = string.Empty;
            Administrator = new ResourceIdentity();
            TenantDBServerIdentity = new TenantDBServerIdentity();
            // ProductLicenses and DevelopmentLicenses are separate instances of the same type, so
            // converting into one never alters the other.
            ProductLicenses = new ProductLicenses();
            DevelopmentLicenses = new ProductLicenses();
            TenantReportingSettings = new TenantReportingSettings();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Name = @"Identity", Order = 1, IsRequired = false)]
        public TenantIdentity Identity { get; set; }

        [DataMember(Name = @"Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = @"TenantData", Order = 3, IsRequired = false)]
        public TenantData TenantData { get; set; }

        /// <summary>
        /// Kept as a raw short and copied as is in both directions.
        /// </summary>
        [DataMember(Name = @"Status", Order = 4, IsRequired = false)]
        public short Status { get; set; }

        /// <summary>
        /// Nullable, so a tenant without an expiry round-trips as null rather than as a default
        /// date.
        /// </summary>
        [DataMember(Name = @"ExpiryDate", Order = 5, IsRequired = false)]
        public DateTime? ExpiryDate { get; set; }

        [DataMember(Name = @"License", Order = 6, IsRequired = false)]
        public string License { get; set; }

        [DataMember(Name = @"AdministratorUserID", Order = 7, IsRequired = false)]
        public string AdministratorUserId { get; set; }

        [DataMember(Name = @"AdministratorPassword", Order = 8, IsRequired = false)]
        public string AdministratorPassword { get; set; }

        [DataMember(Name = @"Administrator", Order = 9, IsRequired = false)]
        public ResourceIdentity Administrator { get; set; }

        /// <summary>
        /// Not nullable; when absent from a message it deserializes as DateTime.MinValue.
        /// </summary>
        [DataMember(Name = @"DateStarted", Order = 10, IsRequired = false)]
        public DateTime DateStarted { get; set; }

        [DataMember(Name = @"LastModifiedDate", Order = 11, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        [DataMember(Name = @"LastModifiedUser", Order = 12, IsRequired = false)]
        public string LastModifiedUser { get; set; }

        /// <summary>
        /// Copied as a plain string in both directions, separate from the three
        /// DeploymentConnectionStrings sets below.
        /// </summary>
        [DataMember(Name = @"ConnectionString", Order = 13, IsRequired = false)]
        public string ConnectionString { get; set; }

        [DataMember(Name = @"TenantDBServerIdentity", Order = 14, IsRequired = false)]
        public TenantDBServerIdentity TenantDBServerIdentity { get; set; }
        
        [DataMember(Name = @"ProductLicenses", Order = 15, IsRequired = false)]
        public ProductLicenses ProductLicenses { get; set; }

        [DataMember(Name = @"DevelopmentLicenses", Order = 16, IsRequired = false)]
        public ProductLicenses DevelopmentLicenses { get; set; }

        [DataMember(Name = @"TenantReportingSettings", Order = 16, IsRequired = false)]
        public TenantReportingSettings TenantReportingSettings { get; set; }

        /// <summary>
        /// Holds the numeric value of the core IgnoreErrorType enum. The conversions cast between
        /// the two, so the short must equal an underlying value of that enum to name a defined
        /// member.
        /// </summary>
        [DataMember(Name = @"IgnoreError", Order = 17, IsRequired = false)]
        public short IgnoreError { get; set; }

        /// <summary>
        /// Left null by the constructor; ConvertFromCoreModel creates it on demand when the core
        /// tenant has one.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId="DataCenter", Justification="OK")]
        [DataMember(Name = @"DataCenter", Order = 18, IsRequired = false)]
        public DataCenter DataCenter { get; set; }

        [DataMember(Name = @"StorageAccount", Order = 19, IsRequired = false)]
        public StorageAccount StorageAccount { get; set; }

        [DataMember(Name = @"DeploymentLicenseAllocations", Order = 20, IsRequired = false)]
        public Agility.Sdk.Model.License.DeploymentLicenseAllocationCollection DeploymentLicenseAllocations { get; set; }

        /// <summary>
        /// The three connection-string sets share one type and are converted independently of each
        /// other.
        /// </summary>
        [DataMember(Name = @"ReportingStagingConnectionStrings", Order = 21, IsRequired = false)]
        public DeploymentConnectionStrings ReportingStagingConnectionStrings { get; set; }

        [DataMember(Name = @"SimulatorConnectionStrings", Order = 22, IsRequired = false)]
        public DeploymentConnectionStrings SimulatorConnectionStrings { get; set; }

        [DataMember(Name = @"MainConnectionStrings", Order = 23, IsRequired = false)]
        public DeploymentConnectionStrings MainConnectionStrings { get; set; }

        [DataMember(Name = @"ActionStatusMessage", Order = 24, IsRequired = false)]
        public string ActionStatusMessage { get; set; }
                
        [DataMember(Name = @"ProductionDBVersion", Order = 25, IsRequired = false)]
        public string ProductionDBVersion { get; set; }

        /// <summary>
        /// Stays null until the core model supplies statuses, and ConvertToCoreModel copies it only
        /// when set.
        /// </summary>
        [DataMember(Name = @"TenantStatuses", Order = 26, IsRequired = false)]
        public TenantStatuses TenantStatuses { get; set; }
        
        [DataMember(Name = @"TenantMiscEnvDataCollection", Order = 27, IsRequired = false)]
        public TenantMiscEnvDataCollection TenantMiscEnvDataCollection { get; set; }

        [DataMember(Name = @"RetentionPolicySettings", Order = 28, IsRequired = false)]
        public RetentionPolicyServerSettings RetentionPolicySettings { get; set; }

        /// <summary>
        /// Plain pass-through to the backing field, as IExtensibleDataObject requires.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get
            {
                return this.extensionDataObjectvalue;
            }

            set
            {
                this.extensionDataObjectvalue = value;
            }
        }

        /// <summary>
        /// Converts the current object to its core model counterpart.
        /// </summary>
        /// <returns>An instance of the core model counterpart of the current object.</returns>
        public TenantModel ConvertToCoreModel()
        {
            var coreModelObject = new TenantModel();
            // Identity, TenantData, Administrator and TenantDBServerIdentity are converted without
            // null checks, so each must be set; the constructor provides them for tenants created
            // with new.
            coreModelObject.Identity = Identity.ConvertToCoreModel();
            coreModelObject.Description = Description;
            coreModelObject.TenantData = this.TenantData.ConvertToCoreModel();
            coreModelObject.Status = Status;
            // Optional parts are copied only when present; otherwise the corresponding core
            // property keeps what the core object starts with.
            if (this.TenantStatuses != null)
                coreModelObject.TenantStatuses = this.TenantStatuses.ConvertToCoreModel();
            coreModelObject.ExpiryDate = ExpiryDate;
            coreModelObject.License = this.License;
            coreModelObject.AdministratorUserID = AdministratorUserId;
            coreModelObject.AdministratorPassword = AdministratorPassword;
            coreModelObject.Administrator = Administrator.ConvertToCoreModel();
            coreModelObject.DateStarted = DateStarted;
            coreModelObject.LastModifiedDate = LastModifiedDate;
            coreModelObject.LastModifiedUser = LastModifiedUser;
            coreModelObject.ConnectionString = ConnectionString;
            coreModelObject.TenantDBServerIdentity = this.TenantDBServerIdentity.ConvertToCoreModel();
            // This numeric cast has no range check. An IgnoreError of 1 becomes the core enum
            // value whose underlying number is 1, and an undefined number passes through as an
            // undefined enum value.
            coreModelObject.IgnoreError = (DalsaTix.Core.Model.Enumerations.IgnoreErrorType)IgnoreError;
            coreModelObject.ActionStatusMessage = this.ActionStatusMessage;
            if(ProductLicenses != null)
            coreModelObject.ProductLicenses = this.ProductLicenses.ConvertToCoreModel();
            if (DevelopmentLicenses != null)
            coreModelObject.DevelopmentLicenses = this.DevelopmentLicenses.ConvertToCoreModel();
            if (TenantReportingSettings != null)
                coreModelObject.TenantReportingSettings = this.TenantReportingSettings.ConvertToCoreModel();
            if (this.DataCenter != null)
            {
                coreModelObject.DataCenter = this.DataCenter.ConvertToCoreModel();
            }
            if (this.StorageAccount != null)
            {
                coreModelObject.StorageAccount = this.StorageAccount.ConvertToCoreModel();
            }

            // Converted items are appended to the collection the core object already holds,
            // instead of assigning a new collection, so this step relies on that core collection
            // being present.
            if (this.DeploymentLicenseAllocations != null)
            {
                foreach (var item in this.DeploymentLicenseAllocations.ConvertToCoreModel())
                {
                    coreModelObject.DeploymentLicenseAllocations.Add(item);
                }
            }

            if (this.ReportingStagingConnectionStrings != null)
            {
                coreModelObject.ReportingStagingConnectionStrings = this.ReportingStagingConnectionStrings.ConvertToCoreModel();
            }
            if (this.SimulatorConnectionStrings != null)
            {
                coreModelObject.SimulatorConnectionStrings = this.SimulatorConnectionStrings.ConvertToCoreModel();
            }
            if (this.MainConnectionStrings != null)
            {
                coreModelObject.MainConnectionStrings = this.MainConnectionStrings.ConvertToCoreModel();
            }
            // Copied whether or not it is null.
            coreModelObject.ProductionDBVersion = this.ProductionDBVersion;
            // An empty collection is skipped like a null one, so the core property is assigned
            // only when there is at least one item. Each converted item is then added to a newly
            // created core collection.
            if (this.TenantMiscEnvDataCollection != null && this.TenantMiscEnvDataCollection.Count > 0)
            {
                var miscEnvDataColl = this.TenantMiscEnvDataCollection.ConvertToCoreModel();
                coreModelObject.TenantMiscEnvDataCollection = new DalsaTix.Core.Model.Tenants.TenantMiscEnvDataCollection();
                foreach (var item in miscEnvDataColl)
                    coreModelObject.TenantMiscEnvDataCollection.Add(item);
            }
            if (RetentionPolicySettings != null)
            {
                coreModelObject.RetentionPolicySettings = this.RetentionPolicySettings.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Initializes the current object from its core model counterpart.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(TenantModel coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Identity, TenantData, Administrator and TenantDBServerIdentity are filled in place,
            // so the constructor's instances are kept and any existing references to them see the
            // new values.
            this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            this.Description = coreModelObject.Description;
            this.TenantData.ConvertFromCoreModel(coreModelObject.TenantData);
            this.Status = coreModelObject.Status;
            if (coreModelObject.TenantStatuses != null)
            {
                this.TenantStatuses = new TenantStatuses();
                this.TenantStatuses.ConvertFromCoreModel(coreModelObject.TenantStatuses);
            }
            this.ExpiryDate = coreModelObject.ExpiryDate;
            this.License = coreModelObject.License;
            this.AdministratorUserId = coreModelObject.AdministratorUserID;
            this.AdministratorPassword = coreModelObject.AdministratorPassword;
            this.Administrator.ConvertFromCoreModel(coreModelObject.Administrator);
            this.DateStarted = coreModelObject.DateStarted;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.LastModifiedUser = coreModelObject.LastModifiedUser;
            this.ConnectionString = coreModelObject.ConnectionString;
            this.TenantDBServerIdentity.ConvertFromCoreModel(coreModelObject.TenantDBServerIdentity);
            // This reverses the cast in ConvertToCoreModel by narrowing the enum's underlying
            // value to short.
            this.IgnoreError = (short)(coreModelObject.IgnoreError);
            this.ActionStatusMessage = coreModelObject.ActionStatusMessage;
            // The license sets and reporting settings are updated in place and only when the core
            // side has them; a null core value leaves their current content untouched.
            if (coreModelObject.ProductLicenses != null)
                this.ProductLicenses.ConvertFromCoreModel(coreModelObject.ProductLicenses);
            if (coreModelObject.DevelopmentLicenses != null)
                this.DevelopmentLicenses.ConvertFromCoreModel(coreModelObject.DevelopmentLicenses);
            if (coreModelObject.TenantReportingSettings != null)
                this.TenantReportingSettings.ConvertFromCoreModel(coreModelObject.TenantReportingSettings);
            // DataCenter and StorageAccount are created lazily: an existing instance is reused and
            // filled, and a missing one is created first.
            if (coreModelObject.DataCenter != null)
            {
                if (this.DataCenter == null) this.DataCenter = new DataCenter();
                this.DataCenter.ConvertFromCoreModel(coreModelObject.DataCenter);
            }
            if (coreModelObject.StorageAccount != null)
            {
                if (this.StorageAccount == null) this.StorageAccount = new StorageAccount();
                this.StorageAccount.ConvertFromCoreModel(coreModelObject.StorageAccount);
            }
            // The remaining optional parts are replaced by fresh instances when the core side has
            // them, and left as they are when it does not.
            if (coreModelObject.DeploymentLicenseAllocations != null)
            {
                this.DeploymentLicenseAllocations = new Agility.Sdk.Model.License.DeploymentLicenseAllocationCollection();
                this.DeploymentLicenseAllocations.ConvertFromCoreModel(coreModelObject.DeploymentLicenseAllocations);
            }
            if (coreModelObject.ReportingStagingConnectionStrings != null)
            {
                this.ReportingStagingConnectionStrings = new DeploymentConnectionStrings();
                this.ReportingStagingConnectionStrings.ConvertFromCoreModel(coreModelObject.ReportingStagingConnectionStrings);
            }
            if (coreModelObject.SimulatorConnectionStrings != null)
            {
                this.SimulatorConnectionStrings = new DeploymentConnectionStrings();
                this.SimulatorConnectionStrings.ConvertFromCoreModel(coreModelObject.SimulatorConnectionStrings);
            }
            if (coreModelObject.MainConnectionStrings != null)
            {
                this.MainConnectionStrings = new DeploymentConnectionStrings();
                this.MainConnectionStrings.ConvertFromCoreModel(coreModelObject.MainConnectionStrings);
            }
            this.ProductionDBVersion = coreModelObject.ProductionDBVersion;
            // Unlike ConvertToCoreModel, this step still converts an empty core collection, giving
            // an empty SDK collection rather than keeping the old value.
            if (coreModelObject.TenantMiscEnvDataCollection != null)
            {
                this.TenantMiscEnvDataCollection = new TenantMiscEnvDataCollection();
                this.TenantMiscEnvDataCollection.ConvertFromCoreModel(coreModelObject.TenantMiscEnvDataCollection);
            }
            if (coreModelObject.RetentionPolicySettings != null)
            {
                this.RetentionPolicySettings = new RetentionPolicyServerSettings();
                this.RetentionPolicySettings.ConvertFromCoreModel(coreModelObject.RetentionPolicySettings);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local before the test, so a handler removed concurrently
            // between the check and the call cannot cause a null invocation.
            var propChangedEvent = this.PropertyChanged;
            // Equals(null, x) is the static object.Equals, so it is true only when no handler is
            // attached.
            if (!Equals(null, propChangedEvent))
            {
                var eventArgs = new PropertyChangedEventArgs(propertyName);
                propChangedEvent(this, eventArgs);
            }
        }
    }
}
