using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Defines the parameters of the TenantActivityThroughput method.
    /// </summary>
    [DataContract(Name = "TenantActivityThroughputFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantActivityThroughputFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantActivityThroughputFilter>
    {
        /// <summary>
        /// The interval time period to get details.  Includes the duration value and the time unit type.
        /// </summary>
        [DataMember(Name = "Interval", Order = 1, IsRequired = false)]
        public TimePeriod Interval { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityThroughputFilter MachineName.
        /// </summary>
        [DataMember(Name = "MachineName", Order = 2, IsRequired = false)]
        public String MachineName { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityThroughputFilter TenantCode.
        /// </summary>
        [DataMember(Name = "TenantCode", Order = 3, IsRequired = false)]
        public String TenantCode { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityThroughputFilter DeploymentName.
        /// </summary>
        [DataMember(Name = "DeploymentName", Order = 4, IsRequired = false)]
        public String DeploymentName { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityThroughputFilter EnvironmentName.
        /// </summary>
        [DataMember(Name = "EnvironmentName", Order = 5, IsRequired = false)]
        public String EnvironmentName { get; set; }

        /// <summary>
        /// Defines the Tenant Data Center
        /// </summary>
        [DataMember(Name = "DataCenter", Order = 6, IsRequired = false)]
        public DataCenterIdentity DataCenter { get; set; }

        /// <summary>
        /// Determines if the request is for Capture Analytics (Flow Designer).
        /// </summary>
        [DataMember(Name = "IsCaptureActivity", Order = 7, IsRequired = false)]
        public bool IsCaptureActivity { get; set; }

        /// <summary>
        /// Extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }


        /// <summary>
        /// Converts the SDK model to core model.
        /// </summary>
        /// <returns>The Core Model</returns>
        public global::DalsaTix.Core.Model.Tenants.TenantActivityThroughputFilter ConvertToCoreModel()
        {
            // The scope members are copied unchanged. Interval and DataCenter are converted only
            // when present.
            global::DalsaTix.Core.Model.Tenants.TenantActivityThroughputFilter coreModel =
                                        new global::DalsaTix.Core.Model.Tenants.TenantActivityThroughputFilter();

            // When no interval is given, the core Interval stays unset, and the server decides
            // what an absent interval means.
            if (this.Interval != null)
            {
                coreModel.Interval = this.Interval.ConvertToCoreModel();
            }

            coreModel.MachineName = this.MachineName;
            coreModel.TenantCode = this.TenantCode;
            coreModel.DeploymentName = this.DeploymentName;
            coreModel.EnvironmentName = this.EnvironmentName;
            // IsCaptureActivity is a plain bool, so false is sent whenever the caller does not set
            // it.
            coreModel.IsCaptureActivity = this.IsCaptureActivity;
            if(this.DataCenter != null)
            {
                // This instance is overwritten on the next line by the converted DataCenter, so
                // only the converted value survives.
                coreModel.DataCenter = new DalsaTix.Core.Model.Tenants.DataCenterIdentity();
                coreModel.DataCenter = this.DataCenter.ConvertToCoreModel();
            }

            return coreModel;
        }
        /// <summary>
        /// Converts the core model to the SDK model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.Tenants.TenantActivityThroughputFilter coreModelObject)
        {
            // A null argument throws before any member of this instance changes.
            global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // A null core Interval keeps the current SDK Interval rather than clearing it.
            if (coreModelObject.Interval != null)
            {
                this.Interval = new TimePeriod();
                this.Interval.ConvertFromCoreModel(coreModelObject.Interval);
            }

            this.MachineName = coreModelObject.MachineName;
            this.TenantCode = coreModelObject.TenantCode;
            this.DeploymentName = coreModelObject.DeploymentName;
            this.EnvironmentName = coreModelObject.EnvironmentName;
            this.IsCaptureActivity = coreModelObject.IsCaptureActivity;

            // DataCenter uses the same rule as Interval. A null core value leaves this instance's
            // DataCenter untouched.
            if (coreModelObject.DataCenter != null)
            {
                this.DataCenter = new DataCenterIdentity();
                this.DataCenter.ConvertFromCoreModel(coreModelObject.DataCenter);
            }
        }
    }

    /// <summary>
    /// This contract pairs a sampling interval with a retention period given in whole seconds, for
    /// example 86400 for one day.
    /// </summary>
    [DataContract(Name = "LoggedOnUserCountSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LoggedOnUserCountSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.LoggedOnUserCountSettings>
    {
        public LoggedOnUserCountSettings() { }

        /// <summary>
        /// Maps to LoggedOnUserCountSettings Interval.
        /// </summary>
        [DataMember(Name = "Interval", Order = 0, IsRequired = false)]
        public TimePeriod Interval { get; set; }

        /// <summary>
        /// Maps to LoggedOnUserCountSettings RetentionPeriodInSeconds.
        /// </summary>
        [DataMember(Name = "RetentionPeriodInSeconds", Order = 1, IsRequired = false)]
        public long RetentionPeriodInSeconds { get; set; }

        /// <summary>
        /// Extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the SDK model to core model.
        /// </summary>
        /// <returns>The Core Model</returns>
        public DalsaTix.Core.Model.Tenants.LoggedOnUserCountSettings ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Tenants.LoggedOnUserCountSettings coreModel =  new DalsaTix.Core.Model.Tenants.LoggedOnUserCountSettings();

            if (this.Interval != null)
            {
                // This placeholder instance is replaced immediately by the converted interval on
                // the next line.
                coreModel.Interval = new DalsaTix.Core.Model.TimePeriod();
                coreModel.Interval = this.Interval.ConvertToCoreModel();
            }

            // The retention is copied as a raw long. Zero or a negative number is not rejected
            // here.
            coreModel.RetentionPeriodInSeconds = this.RetentionPeriodInSeconds;

            return coreModel;
        }

        /// <summary>
        /// Converts the core model to the SDK model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.LoggedOnUserCountSettings coreModelObject)
        {
            // A null argument throws first. A null core Interval then leaves this instance's
            // Interval unchanged, while the retention is always overwritten.
            global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            if (coreModelObject.Interval != null)
            {
                this.Interval = new TimePeriod();
                this.Interval.ConvertFromCoreModel(coreModelObject.Interval);
            }

            this.RetentionPeriodInSeconds = coreModelObject.RetentionPeriodInSeconds;
        }
    }
}
