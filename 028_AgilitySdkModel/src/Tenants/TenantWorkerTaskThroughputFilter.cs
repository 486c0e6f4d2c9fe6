using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// To fetch worker task throughput data as <see cref="TenantWorkerTaskThroughput"/>
    /// </summary>
    [DataContract]
    public class TenantWorkerTaskThroughputFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughputFilter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantWorkerTaskThroughputFilter"/> class.
        /// </summary>
        public TenantWorkerTaskThroughputFilter()
        {
            // Sets DataCenter to an empty identity by default.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [DataMember(IsRequired = false, Order = 0)]
        public short Status { get; set; }

        /// <summary>
        /// Gets or sets the interval.
        /// </summary>
        /// <value>
        /// The interval.
        /// </value>
        [DataMember(IsRequired = false, Order = 1)]
        public TimePeriod Interval { get; set; }
        /// <summary>
        /// gets or sets task type
        /// </summary>
        [DataMember(IsRequired = false, Order = 2)]
        public short TaskType { get; set; }

        /// <summary>
        /// gets or sets tenantCode
        /// </summary>
        [DataMember(IsRequired = false, Order = 3)]
        public string TenantCode { get; set; }

        /// <summary>
        /// gets or sets deployment Name
        /// </summary>
        [DataMember(IsRequired = false, Order = 4)]
        public string DeploymentName { get; set; }

        /// <summary>
        /// get or sets environment name
        /// </summary>
        [DataMember(IsRequired = false, Order = 5)]
        public string EnvironmentName { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="DataCenterIdentity"/>.
        /// </summary>
        /// <value>
        /// The dat center.
        /// </value>
        [DataMember(IsRequired = false, Order = 6)]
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
        #region Implementation of ICoreModelConvertible<TenantWorkerTaskThroughputFilter>

        /// <summary>
        /// Convert from <see cref="DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughputFilter"/> representation.
        /// </summary>
        /// <param name="coreModelObject">The concrete object of <see cref="DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughputFilter"/>.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughputFilter coreModelObject)
        {
            // Throws ArgumentNullException on null input.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // The status enum is carried as a short. The cast does not check the range.
            this.Status = (short)coreModelObject.Status;

            // A null core Interval leaves the current Interval unchanged.
            if (coreModelObject.Interval != null)
            {
                this.Interval = new TimePeriod();
                this.Interval.ConvertFromCoreModel(coreModelObject.Interval);
            }

            // The task type enum is carried as a short, with no range check.
            this.TaskType = (short)coreModelObject.TaskType;
            this.TenantCode = coreModelObject.TenantCode;
            this.DeploymentName = coreModelObject.DeploymentName;
            this.EnvironmentName = coreModelObject.EnvironmentName;

            // A null core DataCenter keeps the empty default created by the constructor.
            if (coreModelObject.DataCenter != null)
            {
                this.DataCenter = new DataCenterIdentity();
                this.DataCenter.ConvertFromCoreModel(coreModelObject.DataCenter);
            }

        }

        /// <summary>
        /// Convert to <see cref="DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughputFilter"/> representation.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughputFilter ConvertToCoreModel()
        {
            // Uses the default data contract name and namespace, derived from the CLR type.
            // Members go out in Order 0 to 6.
            var coreObject = new DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughputFilter();

            // Any short becomes a WorkerTaskStatus, defined or not. An absent Status member
            // arrives as 0, so the core side receives (WorkerTaskStatus)0.
            coreObject.Status = (WorkerTaskStatus)this.Status;
            coreObject.TaskType = (WorkerTaskType)this.TaskType;
            coreObject.TenantCode = this.TenantCode;
            coreObject.DeploymentName = this.DeploymentName;
            coreObject.EnvironmentName = this.EnvironmentName;

            // Interval is optional. When it is null, the core filter keeps its own default.
            if (this.Interval != null)
            {
                coreObject.Interval = this.Interval.ConvertToCoreModel();
            }

            // Non-null by default, so an empty data center identity is sent unless a caller sets
            // DataCenter to null explicitly.
            if (this.DataCenter != null)
            {
                coreObject.DataCenter = this.DataCenter.ConvertToCoreModel();
            }

            return coreObject;
        }

        #endregion
        private void Initialize()
        {
            // Gives DataCenter its default, an empty identity.
            this.DataCenter = new DataCenterIdentity();
        }
    }
}
