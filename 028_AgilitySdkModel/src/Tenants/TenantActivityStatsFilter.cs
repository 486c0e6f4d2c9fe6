/*
 * Carries the request parameters for activity statistics between the SDK data contract and the
 * core model: four string filters, twenty-one Boolean switches choosing which statistics to
 * compute, and an optional data-center identity. ConvertToCoreModel builds a new core filter from
 * this instance and ConvertFromCoreModel fills this instance from a core filter, both handling the
 * same 26 members in the same sequence. Strings and Booleans are copied as plain values on every
 * call, while DataCenter is converted only when it is present. ExtensionData is not passed to the
 * core model.
 */
using System;
using System.Runtime.Serialization;

using DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Defines the parameters of the TenantActivityStats method.
    /// </summary>
    [DataContract(Name = "TenantActivityStatsFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TenantActivityStatsFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantActivityStatsFilter>
    {
        /// <summary>
        /// Maps to Core TenantActivityStatsFilter MachineName.
        /// </summary>
        [DataMember(Name = "MachineName", Order = 0, IsRequired = false)]
        public String MachineName { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter TenantCode.
        /// </summary>
        [DataMember(Name = "TenantCode", Order = 1, IsRequired = false)]
        public String TenantCode { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter DeploymentName.
        /// </summary>
        [DataMember(Name = "DeploymentName", Order = 2, IsRequired = false)]
        public String DeploymentName { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter EnvironmentName.
        /// </summary>
        [DataMember(Name = "EnvironmentName", Order = 3, IsRequired = false)]
        public String EnvironmentName { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetCountByMachine.
        /// </summary>
        [DataMember(Name = "GetCountByMachine", Order = 4, IsRequired = false)]
        public Boolean GetCountByMachine { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetCountByTenant.
        /// </summary>
        [DataMember(Name = "GetCountByTenant", Order = 5, IsRequired = false)]
        public Boolean GetCountByTenant { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetCountByDeployment.
        /// </summary>
        [DataMember(Name = "GetCountByDeployment", Order = 6, IsRequired = false)]
        public Boolean GetCountByDeployment { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetCountByEnvironment.
        /// </summary>
        [DataMember(Name = "GetCountByEnvironment", Order = 7, IsRequired = false)]
        public Boolean GetCountByEnvironment { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetCountByStatus.
        /// </summary>
        [DataMember(Name = "GetCountByStatus", Order = 8, IsRequired = false)]
        public Boolean GetCountByStatus { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetMaxTimeSpent.
        /// </summary>
        [DataMember(Name = "GetMaxTimeSpent", Order = 9, IsRequired = false)]
        public Boolean GetMaxTimeSpent { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetMinTimeSpent.
        /// </summary>
        [DataMember(Name = "GetMinTimeSpent", Order = 10, IsRequired = false)]
        public Boolean GetMinTimeSpent { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetAverageTimeSpent.
        /// </summary>
        [DataMember(Name = "GetAverageTimeSpent", Order = 11, IsRequired = false)]
        public Boolean GetAverageTimeSpent { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetMaxTimePending.
        /// </summary>
        [DataMember(Name = "GetMaxTimePending", Order = 12, IsRequired = false)]
        public Boolean GetMaxTimePending { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetMinTimePending.
        /// </summary>
        [DataMember(Name = "GetMinTimePending", Order = 13, IsRequired = false)]
        public Boolean GetMinTimePending { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetAverageTimePending.
        /// </summary>
        [DataMember(Name = "GetAverageTimePending", Order = 14, IsRequired = false)]
        public Boolean GetAverageTimePending { get; set; }


        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetMaxTimeLocked.
        /// </summary>
        [DataMember(Name = "GetMaxTimeLocked", Order = 15, IsRequired = false)]
        public Boolean GetMaxTimeLocked { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetMinTimeLocked.
        /// </summary>
        [DataMember(Name = "GetMinTimeLocked", Order = 16, IsRequired = false)]
        public Boolean GetMinTimeLocked { get; set; }
        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetAverageTimeLocked.
        /// </summary>
        [DataMember(Name = "GetAverageTimeLocked", Order = 17, IsRequired = false)]
        public Boolean GetAverageTimeLocked { get; set; }

        /// <summary>
        /// Defines the Tenant Data Center
        /// </summary>
        [DataMember(Name = "DataCenter", Order = 18, IsRequired = false)]
        public DataCenterIdentity DataCenter { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetCountByType.
        /// </summary>
        [DataMember(Name = "GetCountByType", Order = 19, IsRequired = false)]
        public Boolean GetCountByType { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetAllActivitiesMaxTimePending.
        /// </summary>
        [DataMember(Name = "GetAllActivitiesMaxTimePending", Order = 20, IsRequired = false)]
        public Boolean GetAllActivitiesMaxTimePending { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetAllActivitiesMinTimePending.
        /// </summary>
        [DataMember(Name = "GetAllActivitiesMinTimePending", Order = 21, IsRequired = false)]
        public Boolean GetAllActivitiesMinTimePending { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetAllActivitiesAverageTimePending.
        /// </summary>
        [DataMember(Name = "GetAllActivitiesAverageTimePending", Order = 22, IsRequired = false)]
        public Boolean GetAllActivitiesAverageTimePending { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetAllActivitiesMaxTimeLocked.
        /// </summary>
        [DataMember(Name = "GetAllActivitiesMaxTimeLocked", Order = 23, IsRequired = false)]
        public Boolean GetAllActivitiesMaxTimeLocked { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetAllActivitiesMinTimeLocked.
        /// </summary>
        [DataMember(Name = "GetAllActivitiesMinTimeLocked", Order = 24, IsRequired = false)]
        public Boolean GetAllActivitiesMinTimeLocked { get; set; }

        /// <summary>
        /// Maps to Core TenantActivityStatsFilter GetAllActivitiesAverageTimeLocked.
        /// </summary>
        [DataMember(Name = "GetAllActivitiesAverageTimeLocked", Order = 26, IsRequired = false)]
        public Boolean GetAllActivitiesAverageTimeLocked { get; set; }

        /// <summary>
        /// Extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the SDK model to core model.
        /// </summary>
        /// <returns>The Core Model</returns>
        public global::DalsaTix.Core.Model.Tenants.TenantActivityStatsFilter ConvertToCoreModel()
        {
            // A fresh core filter is created on each call, and this instance is left unchanged by
            // the conversion.
            global::DalsaTix.Core.Model.Tenants.TenantActivityStatsFilter coreModel =
                                        new global::DalsaTix.Core.Model.Tenants.TenantActivityStatsFilter();

            // The four name and code filters are copied as they stand, so null and empty strings
            // reach the core filter unchanged; no trimming, case change or validation is applied
            // here.
            coreModel.MachineName = this.MachineName;
            coreModel.TenantCode = this.TenantCode;
            coreModel.DeploymentName = this.DeploymentName;
            coreModel.EnvironmentName = this.EnvironmentName;
            // The switches are plain Boolean values with no null state, so each is always copied;
            // one never set arrives as false, for example a new filter with only GetCountByStatus
            // set to true gives a core filter with that switch true and every other switch false.
            coreModel.GetCountByMachine = this.GetCountByMachine;
            coreModel.GetCountByTenant = this.GetCountByTenant;
            coreModel.GetCountByDeployment = this.GetCountByDeployment;
            coreModel.GetCountByEnvironment = this.GetCountByEnvironment;
            coreModel.GetCountByStatus = this.GetCountByStatus;
            // The spent-time switches map one-to-one onto identically named core members; nothing
            // in this method makes one switch imply another, so asking for the average does not
            // turn on the minimum or maximum.
            coreModel.GetMaxTimeSpent = this.GetMaxTimeSpent;
            coreModel.GetMinTimeSpent = this.GetMinTimeSpent;
            coreModel.GetAverageTimeSpent = this.GetAverageTimeSpent;
            // Pending-time switches are copied in Max, Min, Average order, matching their
            // declaration.
            coreModel.GetMaxTimePending = this.GetMaxTimePending;
            coreModel.GetMinTimePending = this.GetMinTimePending;
            coreModel.GetAverageTimePending = this.GetAverageTimePending;
            // The locked-time switches come after the pending ones, following their DataMember
            // Order values 15 to 17, whereas the results type lists lock times before pending
            // times.
            coreModel.GetMaxTimeLocked = this.GetMaxTimeLocked;
            coreModel.GetMinTimeLocked = this.GetMinTimeLocked;
            coreModel.GetAverageTimeLocked = this.GetAverageTimeLocked;

            // DataCenter is the only member behind a null check; when it is null the core filter's
            // DataCenter is left unassigned, otherwise the value stored is the result of the SDK
            // identity's own ConvertToCoreModel.
            if(this.DataCenter != null)
            {
                coreModel.DataCenter = new DalsaTix.Core.Model.Tenants.DataCenterIdentity();
                coreModel.DataCenter = this.DataCenter.ConvertToCoreModel();
            }

            // GetCountByType is declared with Order 19, after DataCenter, and is copied at that
            // point in the sequence even though it sits apart from the other count switches.
            coreModel.GetCountByType = this.GetCountByType;
            // The six GetAllActivities switches are separate from the switches above; both kinds
            // are passed through independently, so a caller may set either kind, both or neither.
            coreModel.GetAllActivitiesMaxTimePending = this.GetAllActivitiesMaxTimePending;
            coreModel.GetAllActivitiesMinTimePending = this.GetAllActivitiesMinTimePending;
            coreModel.GetAllActivitiesAverageTimePending = this.GetAllActivitiesAverageTimePending;
            coreModel.GetAllActivitiesMaxTimeLocked = this.GetAllActivitiesMaxTimeLocked;
            coreModel.GetAllActivitiesMinTimeLocked = this.GetAllActivitiesMinTimeLocked;
            coreModel.GetAllActivitiesAverageTimeLocked = this.GetAllActivitiesAverageTimeLocked;

            // The filter is returned with no check that any switch is true; a filter with every
            // switch false is passed on as it is.
            return coreModel;
        }
        /// <summary>
        /// Converts the core model to the SDK model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(global::DalsaTix.Core.Model.Tenants.TenantActivityStatsFilter coreModelObject)
        {
            // coreModelObject goes through ArgumentValidator.ValidateForNotNull before any of its
            // members are read.
            global::Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Every string and Boolean member is overwritten on each call, even when the core
            // value is null or false, so nothing from the earlier state of this instance survives
            // for those members.
            this.MachineName = coreModelObject.MachineName;
            this.TenantCode = coreModelObject.TenantCode;
            this.DeploymentName = coreModelObject.DeploymentName;
            this.EnvironmentName = coreModelObject.EnvironmentName;
            // Count switches are copied back one for one; GetCountByType is handled further down,
            // after DataCenter, in the same position it takes in ConvertToCoreModel.
            this.GetCountByMachine = coreModelObject.GetCountByMachine;
            this.GetCountByTenant = coreModelObject.GetCountByTenant;
            this.GetCountByDeployment = coreModelObject.GetCountByDeployment;
            this.GetCountByEnvironment = coreModelObject.GetCountByEnvironment;
            this.GetCountByStatus = coreModelObject.GetCountByStatus;
            this.GetMaxTimeSpent = coreModelObject.GetMaxTimeSpent;
            this.GetMinTimeSpent = coreModelObject.GetMinTimeSpent;
            this.GetAverageTimeSpent = coreModelObject.GetAverageTimeSpent;
            this.GetMaxTimePending = coreModelObject.GetMaxTimePending;
            this.GetMinTimePending = coreModelObject.GetMinTimePending;
            this.GetAverageTimePending = coreModelObject.GetAverageTimePending;
            // Locked-time switches mirror the order used when converting to the core model.
            this.GetMaxTimeLocked = coreModelObject.GetMaxTimeLocked;
            this.GetMinTimeLocked = coreModelObject.GetMinTimeLocked;
            this.GetAverageTimeLocked = coreModelObject.GetAverageTimeLocked;


            // Unlike the other members, a null DataCenter on the core side leaves this instance's
            // DataCenter as it was instead of clearing it.
            if (coreModelObject.DataCenter != null)
            {
                // A new SDK DataCenterIdentity is created and then filled from the core identity,
                // so any identity object held before is replaced rather than updated.
                this.DataCenter = new DataCenterIdentity();
                this.DataCenter.ConvertFromCoreModel(coreModelObject.DataCenter);
            }

            // The last seven switches are read after DataCenter, matching where ConvertToCoreModel
            // writes them.
            this.GetCountByType = coreModelObject.GetCountByType;
            this.GetAllActivitiesMaxTimePending = coreModelObject.GetAllActivitiesMaxTimePending;
            this.GetAllActivitiesMinTimePending = coreModelObject.GetAllActivitiesMinTimePending;
            this.GetAllActivitiesAverageTimePending = coreModelObject.GetAllActivitiesAverageTimePending;
            this.GetAllActivitiesMaxTimeLocked = coreModelObject.GetAllActivitiesMaxTimeLocked;
            this.GetAllActivitiesMinTimeLocked = coreModelObject.GetAllActivitiesMinTimeLocked;
            // GetAllActivitiesAverageTimeLocked is the final member copied; ExtensionData is not
            // touched.
            this.GetAllActivitiesAverageTimeLocked = coreModelObject.GetAllActivitiesAverageTimeLocked;
        }
    }
}
