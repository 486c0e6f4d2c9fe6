using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// WorkerTask Stats Filter.
    /// </summary>
    [DataContract]
    public class TenantWorkerTaskStatsFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter>
    {
        /// <summary>
        /// gets or sets task type
        /// </summary>
        [DataMember(IsRequired = false, Order = 0)]
        public short TaskType { get; set; }

        /// <summary>
        /// gets or sets tenantCode
        /// </summary>
        [DataMember(IsRequired = false, Order = 1)]
        public string TenantCode { get; set; }

        /// <summary>
        /// gets or sets deployment Name
        /// </summary>
        [DataMember(IsRequired = false, Order = 2)]
        public string DeploymentName { get; set; }

        /// <summary>
        /// get or sets environment name
        /// </summary>
        [DataMember(IsRequired = false, Order = 3)]
        public string EnvironmentName { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get count by tenant.
        /// </summary>
        /// <value>
        /// A value indicating whether to get count by <see cref="TenantWorkerTaskStats" />.
        /// </value>
        [DataMember(IsRequired = false, Order = 4)]
        public bool GetCountByTenant { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get count by deployment.
        /// </summary>
        /// <value>
        /// a value indicating whether to get count by deployment<see cref="TenantWorkerTaskStats"/>.
        /// </value>
        [DataMember(IsRequired = false, Order = 5)]
        public bool GetCountByDeployment { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get count by environment.
        /// </summary>
        /// <value>
        /// A value indicating whether to get count bye nvironment<see cref="TenantWorkerTaskStats"/>.
        /// </value>
        [DataMember(IsRequired = false, Order = 6)]
        public bool GetCountByEnvironment { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get count by status.
        /// </summary>
        /// <value>
        /// A value indicating whether to get count by status<see cref="TenantWorkerTaskStats"/>
        /// </value>
        [DataMember(IsRequired = false, Order = 7)]
        public bool GetCountByStatus { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get max taken time.
        /// </summary>
        /// <value>
        /// A value indicating whether to get max timeSpend<see cref="TenantWorkerTaskStats"/>.
        /// </value>
        [DataMember(IsRequired = false, Order = 8)]
        public bool GetMaxTimeSpent { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get min timeSpent.
        /// </summary>
        /// <value>
        /// A value indicating whether to get min timespent<see cref="TenantWorkerTaskStats"/>.
        /// </value>
        [DataMember(IsRequired = false, Order = 9)]
        public bool GetMinTimeSpent { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get avarage timespent.
        /// </summary>
        /// <value>
        /// A value indicating whether to get avarage timespent<see cref="TenantWorkerTaskStats"/>.
        /// </value>
        [DataMember(IsRequired = false, Order = 10)]
        public bool GetAverageTimeSpent { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get max timePending to run task in total.
        /// </summary>
        /// <value>
        /// A value indicating whether to get max timePending to run task in total<see cref="TenantWorkerTaskStats"/>.
        /// </value>
        [DataMember(IsRequired = false, Order = 11)]
        public bool GetMaxTimePending { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get min timePending to run task in total.
        /// </summary>
        /// <value>
        /// A value indicating whether to get mint timePending to run task in total<see cref="TenantWorkerTaskStats"/>.
        /// </value>
        [DataMember(IsRequired = false, Order = 12)]
        public bool GetMinTimePending { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get avgerage timePending to run task in total.
        /// </summary>
        /// <value>
        /// A value indicating whether to get avarage timePending to run task.
        /// </value>
        [DataMember(IsRequired = false, Order = 13)]
        public bool GetAverageTimePending { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get max time taken in total.
        /// </summary>
        /// <value>
        /// A value indicating whether to get max time taken in total<see cref="TenantWorkerTaskStats"/>.
        /// </value>
        [DataMember(IsRequired = false, Order = 14)]
        public bool GetMaxTimeTaken { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get min time taken in total.
        /// </summary>
        /// <value>
        /// A value indicating whether to get min time taken in totla<see cref="TenantWorkerTaskStats"/>.
        /// </value>
        [DataMember(IsRequired = false, Order = 15)]
        public bool GetMinTimeTaken { get; set; }

        /// <summary>
        /// gets or sets a value indicating whether to get avarage time taken.
        /// </summary>
        /// <value>
        /// A value indicating whether to get avarage time taken in total<see cref="TenantWorkerTaskStats"/>.
        /// </value>
        [DataMember(IsRequired = false, Order = 16)]
        public bool GetAverageTimeTaken { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="DataCenterIdentity"/>.
        /// </summary>
        /// <value>
        /// The dat center.
        /// </value>
        [DataMember(IsRequired = false, Order = 17)]
        public DataCenterIdentity DataCenter { get; set; }

        #region Implementation of IExtensibleDataObject

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Implementation of ICoreModelConvertible<TenantWorkerTaskStatsFilter>

        /// <summary>
        /// Convert from its <see cref="DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter"/> representation.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter coreModelObject)
        {
            // Throws ArgumentNullException on null input before any assignment.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Strings are copied as they are, null included. No trimming or validation is applied
            // in either direction.
            DeploymentName = coreModelObject.DeploymentName;
            EnvironmentName = coreModelObject.EnvironmentName;
            // Each Get flag is copied one by one. A flag added to both models has to be added to
            // both converters, or it silently stays false on the receiving side.
            GetAverageTimePending = coreModelObject.GetAverageTimePending;
            GetAverageTimeSpent = coreModelObject.GetAverageTimeSpent;
            GetAverageTimeTaken = coreModelObject.GetAverageTimeTaken;
            GetCountByDeployment = coreModelObject.GetCountByDeployment;
            GetCountByEnvironment = coreModelObject.GetCountByEnvironment;
            GetCountByTenant = coreModelObject.GetCountByTenant;
            GetCountByStatus = coreModelObject.GetCountByStatus;
            GetMaxTimePending = coreModelObject.GetMaxTimePending;
            GetMaxTimeSpent = coreModelObject.GetMaxTimeSpent;
            GetMaxTimeTaken = coreModelObject.GetMaxTimeTaken;
            GetMinTimePending = coreModelObject.GetMinTimePending;
            GetMinTimeSpent = coreModelObject.GetMinTimeSpent;
            GetMinTimeTaken = coreModelObject.GetMinTimeTaken;
            TenantCode = coreModelObject.TenantCode;
            // The enum is carried on the wire as a short. The explicit cast does not check the
            // value range.
            TaskType = (short)coreModelObject.TaskType;

            // A null DataCenter on the core side leaves the current SDK value in place. It does
            // not clear it.
            if (coreModelObject.DataCenter != null)
            {
                this.DataCenter = new DataCenterIdentity();
                this.DataCenter.ConvertFromCoreModel(coreModelObject.DataCenter);
            }
        }

        /// <summary>
        /// Convert this object to its <see cref="DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter"/> representation.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter ConvertToCoreModel()
        {
            // Uses the default data contract name and namespace, derived from the CLR type.
            // Members go out in Order 0 to 17. Unset bool members deserialize as false and
            // TaskType as 0.
            DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter returnObject = new DalsaTix.Core.Model.Tenants.TenantWorkerTaskStatsFilter();

            // Null strings pass through unchanged to the core filter.
            returnObject.DeploymentName = DeploymentName;
            returnObject.EnvironmentName = EnvironmentName;
            returnObject.GetAverageTimePending = GetAverageTimePending;
            returnObject.GetAverageTimeSpent = GetAverageTimeSpent;
            returnObject.GetAverageTimeTaken = GetAverageTimeTaken;
            returnObject.GetCountByDeployment = GetCountByDeployment;
            returnObject.GetCountByEnvironment = GetCountByEnvironment;
            returnObject.GetCountByTenant = GetCountByTenant;
            returnObject.GetCountByStatus = GetCountByStatus;
            returnObject.GetMaxTimePending = GetMaxTimePending;
            returnObject.GetMaxTimeSpent = GetMaxTimeSpent;
            returnObject.GetMaxTimeTaken = GetMaxTimeTaken;
            returnObject.GetMinTimePending = GetMinTimePending;
            returnObject.GetMinTimeSpent = GetMinTimeSpent;
            returnObject.GetMinTimeTaken = GetMinTimeTaken;
            returnObject.TenantCode = TenantCode;
            // Any short is accepted, including values that are not defined WorkerTaskType members.
            // When the member is absent from the message, TaskType is 0 and the core side receives
            // (WorkerTaskType)0.
            returnObject.TaskType = (WorkerTaskType)TaskType;

            // DataCenter is optional. When it is null, the core filter keeps its own default.
            if (this.DataCenter != null)
            {
                returnObject.DataCenter = this.DataCenter.ConvertToCoreModel();
            }
            return returnObject;
        }
        #endregion
    }
}
