#region

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Logging;
using Agility.Sdk.Model.Management;
using CoreModel = DalsaTix.Core.Model;

#endregion

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    ///     Defines properties that will be used to filter the WorkerTaskStatus objects that are being requested
    /// </summary>
    [DataContract(Name = "WorkerTaskOverviewFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerTaskOverviewFilter : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Tenants.WorkerTaskOverviewFilter>
    {
        /// <summary>
        ///     Gets/Sets the MachineName
        /// </summary>
        [DataMember(Name = "MachineName", Order = 0, IsRequired = false)]
        public string MachineName { get; set; }

        /// <summary>
        ///     Gets/Sets the TenantCode
        /// </summary>
        [DataMember(Name = "TenantCode", Order = 1, IsRequired = false)]
        public string TenantCode { get; set; }

        /// <summary>
        ///     Gets/Sets the DeploymentName
        /// </summary>
        [DataMember(Name = "DeploymentName", Order = 2, IsRequired = false)]
        public string DeploymentName { get; set; }

        /// <summary>
        ///     Gets/Sets the EnvironmentName
        /// </summary>
        [DataMember(Name = "EnvironmentName", Order = 3, IsRequired = false)]
        public string EnvironmentName { get; set; }

        /// <summary>
        ///     Gets/Sets the DataCenter
        /// </summary>
        [DataMember(Name = "DataCenter", Order = 4, IsRequired = false)]
        public DataCenterIdentity DataCenter { get; set; }

        /// <summary>
        ///     Gets/Sets the GreaterThanTaskCount
        /// </summary>
        [DataMember(Name = "GreaterThanTaskCount", Order = 5, IsRequired = false)]
        public int GreaterThanTaskCount { get; set; }

        /// <summary>
        ///     Gets or sets the ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        ///     Converts this object to the core model.
        /// </summary>
        /// <returns>Returns this object converted to the core model</returns>
        public CoreModel.Tenants.WorkerTaskOverviewFilter ConvertToCoreModel()
        {
            // Builds a new core filter on every call and shares the string references. Scalar
            // members are copied as they are, so a GreaterThanTaskCount missing from the incoming
            // message arrives as the int default of 0. ExtensionData has no counterpart in the
            // core object and stays on this side.
            var workerTaskOverviewFilter = new CoreModel.Tenants.WorkerTaskOverviewFilter
            {
                MachineName = MachineName,
                TenantCode = TenantCode,
                DeploymentName = DeploymentName,
                EnvironmentName = EnvironmentName,
                GreaterThanTaskCount = GreaterThanTaskCount
            };

            // The core DataCenter is assigned only when one was supplied. Otherwise it keeps
            // whatever the core constructor gives it, so an absent data center reaches the core as
            // unset rather than as an empty identity.
            if (DataCenter != null)
            {
                workerTaskOverviewFilter.DataCenter = new CoreModel.Tenants.DataCenterIdentity();
                workerTaskOverviewFilter.DataCenter = DataCenter.ConvertToCoreModel();
            }

            // The caller owns the returned object; nothing here keeps a reference to it.
            return workerTaskOverviewFilter;
        }

        /// <summary>
        ///     Converts this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public void ConvertFromCoreModel(CoreModel.Tenants.WorkerTaskOverviewFilter coreModelObject)
        {
            // The argument is checked before any member is read, so a null source never assigns
            // anything on this object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            MachineName = coreModelObject.MachineName;
            TenantCode = coreModelObject.TenantCode;
            DeploymentName = coreModelObject.DeploymentName;
            EnvironmentName = coreModelObject.EnvironmentName;
            GreaterThanTaskCount = coreModelObject.GreaterThanTaskCount;

            // A null DataCenter on the core side leaves this property as it was. Calling this on a
            // reused instance therefore keeps an earlier data center instead of clearing it. Every
            // nested object in the conversions below follows the same rule.
            if (coreModelObject.DataCenter != null)
            {
                // A fresh SDK identity is created for each conversion rather than filled in place,
                // so no instance is shared between two filters.
                DataCenter = new DataCenterIdentity();
                DataCenter.ConvertFromCoreModel(coreModelObject.DataCenter);
            }
        }
    }

    /// <summary>
    ///     Defines a collection of 'WorkerTaskHistorySettings'
    /// </summary>
    [CollectionDataContract(Name = "TenantWorkerTaskHistorySettingsCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantWorkerTaskHistorySettingsCollection : BaseCollection<TenantWorkerTaskHistorySettings, CoreModel.Tenants.TenantWorkerTaskHistorySettings>
    {
    }

    /// <summary>
    ///     Class that defines a TenantWorkerTaskHistorySettings.
    /// </summary>
    public class TenantWorkerTaskHistorySettings : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Tenants.TenantWorkerTaskHistorySettings>
    {
        /// <summary>
        ///     Gets/Sets the type of task.
        /// </summary>
        [DataMember(Name = "TaskType", Order = 0, IsRequired = false)]
        public short TaskType { get; set; }

        /// <summary>
        ///     Gets or sets the ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        ///     Converts this object to the core model.
        /// </summary>
        /// <returns>Returns this object converted to the core model</returns>
        public CoreModel.Tenants.TenantWorkerTaskHistorySettings ConvertToCoreModel()
        {
            // This is an unchecked cast. A TaskType with no matching WorkerTaskType member is
            // passed through as that number rather than rejected.
            return new CoreModel.Tenants.TenantWorkerTaskHistorySettings()
                {
                    TaskType = (CoreModel.Enumerations.WorkerTaskType)TaskType
                };
        }

        /// <summary>
        ///     Converts this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public void ConvertFromCoreModel(CoreModel.Tenants.TenantWorkerTaskHistorySettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The enum is narrowed to short for the wire. If its value lies outside the short
            // range it wraps silently; 40000, for example, would arrive as -25536.
            TaskType = (short)coreModelObject.TaskType;
        }
    }

    /// <summary>
    ///     Class that defines a PendingUpgradeConfiguration
    /// </summary>
    public class PendingUpgradeConfiguration : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Tenants.PendingUpgradeConfiguration>
    {
        /// <summary>
        /// Gets/Sets the AutoUpgradeConfiguration
        /// </summary>
        [DataMember(Name = "AutoUpgradeConfiguration", Order = 0, IsRequired = false)]
        public AutoUpgradeConfiguration AutoUpgradeConfiguration { get; set; }

        /// <summary>
        /// Gets/Sets the SetupFileName
        /// </summary>
        [DataMember(Name = "SetupFileName", Order = 1, IsRequired = false)]
        public string SetupFileName { get; set; }

        /// <summary>
        /// Gets/Sets the IsUpgradeRequired
        /// </summary>
        [DataMember(Name = "IsUpgradeRequired", Order = 2, IsRequired = false)]
        public bool IsUpgradeRequired { get; set; }

        /// <summary>
        /// Gets/Sets the AvailableVersion
        /// </summary>
        [DataMember(Name = "AvailableVersion", Order = 3, IsRequired = false)]
        public string AvailableVersion { get; set; }

        /// <summary>
        /// Gets or sets the ProductVersion
        /// </summary>
        [DataMember(Name = "ProductVersion", Order = 4, IsRequired = false)]
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        /// <returns>Returns this object converted to the core model</returns>
        public CoreModel.Tenants.PendingUpgradeConfiguration ConvertToCoreModel()
        {
            // A null AutoUpgradeConfiguration stays unset on the core object. The setup file name
            // and both version strings are copied verbatim, with no parsing or comparison, so
            // empty or malformed versions pass straight through. IsUpgradeRequired is copied as
            // given and is not worked out from the versions.
            var pendingUpgradeConfiguration = new CoreModel.Tenants.PendingUpgradeConfiguration();

            // Convert AutoUpgradeConfiguration object
            if (AutoUpgradeConfiguration != null)
            {
                pendingUpgradeConfiguration.AutoUpgradeConfiguration = AutoUpgradeConfiguration.ConvertToCoreModel();
            }

            pendingUpgradeConfiguration.SetupFileName = SetupFileName;
            pendingUpgradeConfiguration.IsUpgradeRequired = IsUpgradeRequired;
            pendingUpgradeConfiguration.AvailableVersion = AvailableVersion;
            pendingUpgradeConfiguration.ProductVersion = ProductVersion;
            return pendingUpgradeConfiguration;
        }

        /// <summary>
        /// Converts this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public void ConvertFromCoreModel(CoreModel.Tenants.PendingUpgradeConfiguration coreModelObject)
        {
            // Validated first, so a null source never assigns anything on this object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Convert AutoUpgradeConfiguration object
            if (coreModelObject.AutoUpgradeConfiguration != null)
            {
                // A new SDK object is built for each conversion. A null core value leaves any
                // earlier AutoUpgradeConfiguration on this instance in place.
                AutoUpgradeConfiguration = new AutoUpgradeConfiguration();
                AutoUpgradeConfiguration.ConvertFromCoreModel(coreModelObject.AutoUpgradeConfiguration);
            }

            SetupFileName = coreModelObject.SetupFileName;
            IsUpgradeRequired = coreModelObject.IsUpgradeRequired;
            AvailableVersion = coreModelObject.AvailableVersion;
            ProductVersion = coreModelObject.ProductVersion;
        }
    }

    /// <summary>
    ///     Defines all of the properties that are used for general system management
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Multi", Justification = "this is ok")]
    [DataContract(Name = "MultiTenancySystemSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MultiTenancySystemSettings : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Tenants.MultiTenancySystemSettings>
    {
        /// <summary>
        ///     Gets/Sets the EmailBody
        /// </summary>
        [DataMember(Name = "EmailBody", Order = 1, IsRequired = false)]
        public string EmailBody { get; set; }

        /// <summary>
        ///     Gets/Sets the EmailSubject
        /// </summary>
        [DataMember(Name = "EmailSubject", Order = 2, IsRequired = false)]
        public string EmailSubject { get; set; }

        /// <summary>
        ///     Gets/Sets the AccountSettings
        /// </summary>
        [DataMember(Name = "AccountSettings", Order = 3, IsRequired = false)]
        public AccountSettings AccountSettings { get; set; }

        /// <summary>
        /// Gets/Sets whether customer wants to opt out of sending Telemetry data
        /// </summary>
        [DataMember(Name = "TelemetryDataOptOut", Order = 4, IsRequired = false)]
        public bool TelemetryDataOptOut { get; set; }

        /// <summary>
        /// Gets/Sets the SystemSessionId
        /// </summary>
        [DataMember(Name = "SystemSessionId", Order = 5, IsRequired = false)]
        public string SystemSessionId { get; set; }

        /// <summary>
        /// Gets/Sets the TenantsAutoUpgradeConfiguration
        /// </summary>
        [DataMember(Name = "AutoUpgradeConfiguration", Order = 6, IsRequired = false)]
        public AutoUpgradeConfiguration AutoUpgradeConfiguration { get; set; }

        /// <summary>
        /// Gets/Sets the LicenseNotificationSettings
        /// </summary>
        [DataMember(Name = "LicenseNotificationSettings", Order = 7, IsRequired = false)]
        public LicenseNotificationSettings LicenseNotificationSettings { get; set; }

        /// <summary>
        /// Gets/Sets the ExpiredTenantsRetentionPeriodInSecs
        /// </summary>
        [DataMember(Name = "ExpiredTenantsRetentionPeriodInSecs", Order = 8, IsRequired = false)]
        public long ExpiredTenantsRetentionPeriodInSecs { get; set; }

        /// <summary>
        /// Gets/Sets the SelfServiceSettings
        /// </summary>
        [DataMember(Name = "SelfServiceSettings", Order = 9, IsRequired = false)]
        public SelfServiceSettings SelfServiceSettings { get; set; }

        /// <summary>
        /// Gets/Sets the TraceLoggingOutput
        /// </summary>
        [DataMember(Name = "TraceLoggingOutput", Order = 10, IsRequired = false)]
        public TraceLoggingOutput TraceLoggingOutput { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// This is the explicit backing field for ExtensionData. The serializer stores members it
        /// does not recognise here, for instance ones added by a newer contract, and writes them
        /// back out when the object is serialized again. They are never passed to the core model.
        /// </summary>
        private ExtensionDataObject extensionDataObjectvalue;

        /// <summary>
        ///     Gets or sets the ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return extensionDataObjectvalue; }
            set { extensionDataObjectvalue = value; }
        }

        #endregion

        /// <summary>
        ///     Converts this object to the core model.
        /// </summary>
        /// <returns>Returns this object converted to the core model</returns>
        public CoreModel.Tenants.MultiTenancySystemSettings ConvertToCoreModel()
        {
            // Each nested settings object is converted only when present; a null one leaves the
            // core property at its default. The boolean and the retention period are value types,
            // so an element missing from the message arrives as false or 0. The retention period
            // is copied in seconds with no unit conversion; 30 days would be 2592000.
            var multiTenancySystemSettings = new CoreModel.Tenants.MultiTenancySystemSettings();

            multiTenancySystemSettings.EmailBody = EmailBody;
            multiTenancySystemSettings.EmailSubject = EmailSubject;

            // Convert AccountSettings object
            if (AccountSettings != null)
            {
                // Each nested conversion returns a new core object, so later changes to this SDK
                // instance do not reach the converted settings.
                multiTenancySystemSettings.AccountSettings = AccountSettings.ConvertToCoreModel();
            }

            // Convert TenantsAutoUpgradeConfiguration object
            if (AutoUpgradeConfiguration != null)
            {
                multiTenancySystemSettings.AutoUpgradeConfiguration = AutoUpgradeConfiguration.ConvertToCoreModel();
            }

            multiTenancySystemSettings.TelemetryDataOptOut = TelemetryDataOptOut;
            multiTenancySystemSettings.SystemSessionId = SystemSessionId;
            // Convert LicenseNotificationSettings object
            if (LicenseNotificationSettings != null)
            {
                multiTenancySystemSettings.LicenseNotificationSettings = LicenseNotificationSettings.ConvertToCoreModel();
            }

            // Convert ExpiredTenantsRetentionPeriodInSecs to core model            
            multiTenancySystemSettings.ExpiredTenantsRetentionPeriodInSecs = ExpiredTenantsRetentionPeriodInSecs;
            // Convert SelfServiceSettings object
            if (SelfServiceSettings != null)          
            {
                multiTenancySystemSettings.SelfServiceSettings = SelfServiceSettings.ConvertToCoreModel();
            }

            // Convert TraceLoggingOutput if available
            if (TraceLoggingOutput != null)
            {
                // TraceLoggingOutput comes from the Logging model and converts itself. A null
                // value leaves the core trace output unset.
                multiTenancySystemSettings.TraceLoggingOutput =TraceLoggingOutput.ConvertToCoreModel();
            }

            return multiTenancySystemSettings;
        }

        /// <summary>
        ///     Converts this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public void ConvertFromCoreModel(CoreModel.Tenants.MultiTenancySystemSettings coreModelObject)
        {
            // Nested settings that are absent on the core object are not cleared here. Converting
            // into an existing instance therefore keeps its previous nested settings while the
            // scalar members are always overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            EmailBody = coreModelObject.EmailBody;
            EmailSubject = coreModelObject.EmailSubject;

            // Convert AccountSettings object
            if (coreModelObject.AccountSettings != null)
            {
                AccountSettings = new AccountSettings();
                AccountSettings.ConvertFromCoreModel(coreModelObject.AccountSettings);
            }

            // Convert AutoUpgradeConfiguration object
            if (coreModelObject.AutoUpgradeConfiguration != null)
            {
                AutoUpgradeConfiguration = new AutoUpgradeConfiguration();
                AutoUpgradeConfiguration.ConvertFromCoreModel(coreModelObject.AutoUpgradeConfiguration);
            }

            TelemetryDataOptOut = coreModelObject.TelemetryDataOptOut;
            SystemSessionId = coreModelObject.SystemSessionId;
            // Convert LicenseNotificationSettings object
            if (coreModelObject.LicenseNotificationSettings != null)
            {
                LicenseNotificationSettings = new LicenseNotificationSettings();
                LicenseNotificationSettings.ConvertFromCoreModel(coreModelObject.LicenseNotificationSettings);
            }

            // Convert ExpiredTenantsRetentionPeriodInSecs from core model            
            ExpiredTenantsRetentionPeriodInSecs = coreModelObject.ExpiredTenantsRetentionPeriodInSecs;
            // Convert SelfServiceSettings object
            if (coreModelObject.SelfServiceSettings != null)          
            {
                SelfServiceSettings = new SelfServiceSettings();
                SelfServiceSettings.ConvertFromCoreModel(coreModelObject.SelfServiceSettings);
            }

            // Convert TraceLoggingOutput if available
            if (coreModelObject.TraceLoggingOutput != null)
            {
                // A fresh instance is created before it is filled, so no object is shared with
                // another settings instance.
                TraceLoggingOutput =new Logging.TraceLoggingOutput();
                TraceLoggingOutput.ConvertFromCoreModel(coreModelObject.TraceLoggingOutput);
            }
        }
    }

    /// <summary>
    ///     Class that defines a DeploymentConnectionStrings.
    /// </summary>
    public class DeploymentConnectionStrings : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Tenants.DeploymentConnectionStrings>
    {

        /// <summary>
        /// Gets or sets the ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Gets/Sets the ConnectionStringForTenant
        /// </summary>
        public Dictionary<string, string> ConnectionStringForTenant { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        /// <returns>Returns this object converted to the core model</returns>
        public CoreModel.Tenants.DeploymentConnectionStrings ConvertToCoreModel()
        {
            var deploymentConnectionStrings = new CoreModel.Tenants.DeploymentConnectionStrings();
            return deploymentConnectionStrings;
        }

        /// <summary>
        /// Converts this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public void ConvertFromCoreModel(CoreModel.Tenants.DeploymentConnectionStrings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
        }
    }

    /// <summary>
    ///     Defines a collection of 'DevEnvironmentIdentity'
    /// </summary>
    public class DevEnvironmentIdentityCollection : BaseCollection<DevEnvironmentIdentity, CoreModel.Tenants.DevEnvironmentIdentity>
    {
    }

    /// <summary>
    ///     Class that defines a DevEnvironment.
    /// </summary>
    public class DevEnvironment : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Tenants.DevEnvironment>
    {
        /// <summary>
        /// Gets or sets the ExtensionData
        /// </summary>           
        public ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// Gets/Sets the Identity
        /// </summary> 
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public DevEnvironmentIdentity Identity { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        /// <returns>Returns this object converted to the core model</returns>
        public CoreModel.Tenants.DevEnvironment ConvertToCoreModel()
        {
            // Only Identity is carried across. When it is null, the core Identity stays at
            // whatever the core constructor sets.
            var devEnvironment = new CoreModel.Tenants.DevEnvironment();
            
            // Convert Identity to core model
            if (Identity != null)
            {
                devEnvironment.Identity = Identity.ConvertToCoreModel();
            }

            return devEnvironment;
        }

        /// <summary>
        /// Converts this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public void ConvertFromCoreModel(CoreModel.Tenants.DevEnvironment coreModelObject)
        {
            // Validated first, so a null source never assigns anything on this object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Convert Identity from core model
            if (coreModelObject.Identity != null)
            {
                // A null core Identity leaves any earlier Identity on this instance in place.
                Identity =new DevEnvironmentIdentity();
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
        }
    }

    /// <summary>
    ///     Class that defines a DevEnvironmentIdentity.
    /// </summary>
    public class DevEnvironmentIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Tenants.DevEnvironmentIdentity>
    {
        /// <summary>
        /// Gets/Sets the Id of the DevEnvironmentIdentity.
        ///</summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the name of the DevEnvironmentIdentity.
        ///</summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        /// <returns>Returns this object converted to the core model</returns>
        public CoreModel.Tenants.DevEnvironmentIdentity ConvertToCoreModel()
        {
            // Id and Name are copied as opaque strings. Neither direction checks their format, or
            // whether they are empty or null.
            var devEnvironmentIdentity = new CoreModel.Tenants.DevEnvironmentIdentity();
            devEnvironmentIdentity.Id = Id;
            devEnvironmentIdentity.Name = Name;
            return devEnvironmentIdentity;
        }

        /// <summary>
        /// Converts this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public void ConvertFromCoreModel(CoreModel.Tenants.DevEnvironmentIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Id = coreModelObject.Id;
            Name = coreModelObject.Name;
        }
    }

    /// <summary>
    ///     Defines the properties of a notification that is displayed at logon
    /// </summary>
    [DataContract(Name = "LogonNotification", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LogonNotification : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Tenants.LogonNotification>
    {
        /// <summary>
        ///     Gets/Sets the title
        /// </summary>
        [DataMember(Name = "Title", Order = 0, IsRequired = false)]
        public string Title { get; set; }

        /// <summary>
        ///     Gets/Sets the description
        /// </summary>
        [DataMember(Name = "Description", Order = 1, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        ///     Gets/Sets whether the LogonNotication is to be displayed to all tenants
        /// </summary>
        [DataMember(Name = "DisplayForAllTenants", Order = 2, IsRequired = false)]
        public bool DisplayForAllTenants { get; set; }

        /// <summary>
        ///     Gets or sets the ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        ///     Converts this object to the core model.
        /// </summary>
        /// <returns>Returns this object converted to the core model</returns>
        public CoreModel.Tenants.LogonNotification ConvertToCoreModel()
        {
            // Copies the three members one to one. DisplayForAllTenants is a value type, so it
            // arrives as false when absent from the message.
            return new CoreModel.Tenants.LogonNotification
                {
                    Title = Title,
                    Description = Description,
                    DisplayForAllTenants = DisplayForAllTenants
                };
        }

        /// <summary>
        ///     Converts this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public void ConvertFromCoreModel(CoreModel.Tenants.LogonNotification coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            Title = coreModelObject.Title;
            Description = coreModelObject.Description;
            DisplayForAllTenants = coreModelObject.DisplayForAllTenants;
        }
    }

    /// <summary>
    ///     Defines the attributes for a MultiTenantServiceProfile
    /// </summary>
    [DataContract(Name = "MultiTenantServiceProfile", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class MultiTenantServiceProfile : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Tenants.MultiTenantServiceProfile>
    {
        /// <summary>
        ///     Gets or sets the ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        ///     Gets/Sets the DataCenterIdentity
        /// </summary>
        [DataMember(Name = "DataCenterIdentity", Order = 0, IsRequired = false)]
        public DataCenterIdentity DataCenterIdentity { get; set; }

        /// <summary>
        ///     Gets/Sets the ServiceType
        /// </summary>
        [DataMember(Name = "ServiceType", Order = 1, IsRequired = false)]
        public short ServiceType { get; set; }

        /// <summary>
        ///     Gets/Sets the CoreWorkerServiceProfile
        /// </summary>
        [DataMember(Name = "CoreWorkerServiceProfile", Order = 2, IsRequired = false)]
        public CoreWorkerServiceProfile CoreWorkerServiceProfile { get; set; }

        /// <summary>
        ///     Gets/Sets the TransServerServiceProfile
        /// </summary>
        [DataMember(Name = "TransServerServiceProfile", Order = 3, IsRequired = false)]
        public TransServerServiceProfile TransServerServiceProfile { get; set; }

        /// <summary>
        ///     Converts this object to the core model.
        /// </summary>
        /// <returns>Returns this object converted to the core model</returns>
        public CoreModel.Tenants.MultiTenantServiceProfile ConvertToCoreModel()
        {
            // ServiceType is always written, even when it is zero. The three nested profiles are
            // converted only when they are present.
            var multiTenantServiceProfile = new CoreModel.Tenants.MultiTenantServiceProfile();

            // Convert DataCenterIdentity object
            if (DataCenterIdentity != null)
            {
                multiTenantServiceProfile.DataCenterIdentity = DataCenterIdentity.ConvertToCoreModel();
            }

            // This is an unchecked cast from short. A value with no named ServiceType member
            // passes through as a number rather than being rejected.
            multiTenantServiceProfile.ServiceType = (CoreModel.Enumerations.ServiceType)ServiceType;

            // Convert CoreWorkerServiceProfile object
            if (CoreWorkerServiceProfile != null)
            {
                multiTenantServiceProfile.CoreWorkerServiceProfile = CoreWorkerServiceProfile.ConvertToCoreModel();
            }

            // Convert TransServerServiceProfile object
            if (TransServerServiceProfile != null)
            {
                multiTenantServiceProfile.TransServerServiceProfile = TransServerServiceProfile.ConvertToCoreModel();
            }

            return multiTenantServiceProfile;
        }

        /// <summary>
        ///     Converts this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public void ConvertFromCoreModel(CoreModel.Tenants.MultiTenantServiceProfile coreModelObject)
        {
            // Validated first, so a null source never assigns anything on this object.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Convert DataCenterIdentity object
            if (coreModelObject.DataCenterIdentity != null)
            {
                DataCenterIdentity = new DataCenterIdentity();
                DataCenterIdentity.ConvertFromCoreModel(coreModelObject.DataCenterIdentity);
            }

            // The enum is narrowed to short. A value outside the short range would wrap silently
            // rather than fail.
            ServiceType = (short)coreModelObject.ServiceType;

            // Convert CoreWorkerServiceProfile object
            if (coreModelObject.CoreWorkerServiceProfile != null)
            {
                // Each nested profile gets a new SDK object. A null core profile leaves the
                // earlier value on this instance unchanged.
                CoreWorkerServiceProfile = new CoreWorkerServiceProfile();
                CoreWorkerServiceProfile.ConvertFromCoreModel(coreModelObject.CoreWorkerServiceProfile);
            }

            // Convert TransServerServiceProfile object
            if (coreModelObject.TransServerServiceProfile != null)
            {
                TransServerServiceProfile = new TransServerServiceProfile();
                TransServerServiceProfile.ConvertFromCoreModel(coreModelObject.TransServerServiceProfile);
            }
        }
    }

    /// <summary>
    ///     Class that defines a StorageAccount.
    /// </summary>
    [DataContract(Name = "StorageAccount", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StorageAccount : IExtensibleDataObject, ICoreModelConvertible<CoreModel.Tenants.StorageAccount>
    {
        /// <summary>
        /// Gets or sets the StorageAccountIdentity Object
        /// </summary>          
        [DataMember]
        public StorageAccountIdentity Identity
        {
            // These members carry no Name or Order, so the serializer writes them in alphabetical
            // order: ConnectionString before Identity. Giving either member an explicit Order
            // changes that sequence on the wire.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ConnectionString for this StorageAccount.
        /// </summary>
        [DataMember]
        public string ConnectionString
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ExtensionData
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        /// <returns>Returns this object converted to the core model</returns>
        public CoreModel.Tenants.StorageAccount ConvertToCoreModel()
        {
            // Identity is converted only when present. ConnectionString is copied verbatim,
            // including null or empty values, with no parsing or validation.
            var storageAccount = new CoreModel.Tenants.StorageAccount();
	            
            // Convert Identity to core model 
            if (Identity != null)                
            {
                storageAccount.Identity = Identity.ConvertToCoreModel();
            }

            storageAccount.ConnectionString = ConnectionString;
            return storageAccount;
        }

        /// <summary>
        /// Converts this object from the core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object to convert from.</param>
        public void ConvertFromCoreModel(CoreModel.Tenants.StorageAccount coreModelObject)
        {
            // Validated first. A null core Identity leaves the existing Identity untouched, but
            // ConnectionString is always overwritten, even with null.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Convert Identity from core model
            if (coreModelObject.Identity != null)
            {
                Identity = new StorageAccountIdentity();
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            ConnectionString = coreModelObject.ConnectionString;
        }
    }

    /// <summary>
    ///     Defines a collection of 'StorageAccountIdentity'
    /// </summary>
    [CollectionDataContract(Name = "StorageAccountIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class StorageAccountIdentityCollection : BaseCollection<StorageAccountIdentity, CoreModel.Tenants.StorageAccountIdentity>
    {
    }

}
