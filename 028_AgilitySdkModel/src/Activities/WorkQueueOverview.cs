using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Contains information about the work queues in the system.
    /// </summary>
    [DataContract(Name = "WorkQueueOverview", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is a valid term for us")]
    public class WorkQueueOverview : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.WorkQueueOverview>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueueOverview"/> class.
        /// </summary>
        public WorkQueueOverview()
        {
            // The two time periods and the collection are created here because
            // ConvertFromCoreModel writes into them rather than replacing them.
            CombinedWorkload = new TimePeriod();
            IndividualWorkload = new TimePeriod();
            WorkQueueDefinitionWorkloads = new WorkQueueOverviewDataCollection();
        }
        /// <summary>
        /// Gets or sets the work queue definition workloads.
        /// </summary>
        /// <value>The work queue definition workloads.</value>
        [DataMember(Name = "WorkQueueDefinitionWorkloads", Order = 1, IsRequired = false)]
        public WorkQueueOverviewDataCollection WorkQueueDefinitionWorkloads { get; set; }

        /// <summary>
        /// Gets or sets the individual workload.
        /// </summary>
        /// <value>The individual workload.</value>
        [DataMember(Name = "IndividualWorkload", Order = 2, IsRequired = false)]
        public TimePeriod IndividualWorkload { get; set; }

        /// <summary>
        /// Gets or sets the individual activity count.
        /// </summary>
        /// <value>The individual activity count.</value>
        [DataMember(Name = "IndividualActivityCount", Order = 3, IsRequired = false)]
        public int IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the combined workload.
        /// </summary>
        /// <value>The combined workload.</value>
        [DataMember(Name = "CombinedWorkload", Order = 4, IsRequired = false)]
        public TimePeriod CombinedWorkload { get; set; }

        /// <summary>
        /// Gets or sets the combined activity count.
        /// </summary>
        /// <value>The combined activity count.</value>
        [DataMember(Name = "CombinedActivityCount", Order = 5, IsRequired = false)]
        public int CombinedActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the SLA status1 individual activity count.
        /// </summary>
        /// <value>The SLA status1 individual activity count.</value>
        [DataMember(Name = "SlaStatus1IndividualActivityCount", Order = 6, IsRequired = false)]
        public short SlaStatus1IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the SLA status2 individual activity count.
        /// </summary>
        /// <value>The SLA status2 individual activity count.</value>
        [DataMember(Name = "SlaStatus2IndividualActivityCount", Order = 7, IsRequired = false)]
        public short SlaStatus2IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the SLA status3 individual activity count.
        /// </summary>
        /// <value>The SLA status3 individual activity count.</value>
        [DataMember(Name = "SlaStatus3IndividualActivityCount", Order = 8, IsRequired = false)]
        public short SlaStatus3IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the SLA status4 individual activity count.
        /// </summary>
        /// <value>The SLA status4 individual activity count.</value>
        [DataMember(Name = "SlaStatus4IndividualActivityCount", Order = 9, IsRequired = false)]
        public short SlaStatus4IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the SLA status5 individual activity count.
        /// </summary>
        /// <value>The SLA status5 individual activity count.</value>
        [DataMember(Name = "SlaStatus5IndividualActivityCount", Order = 10, IsRequired = false)]
        public short SlaStatus5IndividualActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the SLA status1 combined activity count.
        /// </summary>
        /// <value>The SLA status1 combined activity count.</value>
        [DataMember(Name = "SlaStatus1CombinedActivityCount", Order = 11, IsRequired = false)]
        public short SlaStatus1CombinedActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the SLA status2 combined activity count.
        /// </summary>
        /// <value>The SLA status2 combined activity count.</value>
        [DataMember(Name = "SlaStatus2CombinedActivityCount", Order = 12, IsRequired = false)]
        public short SlaStatus2CombinedActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the SLA status3 combined activity count.
        /// </summary>
        /// <value>The SLA status3 combined activity count.</value>
        [DataMember(Name = "SlaStatus3CombinedActivityCount", Order = 13, IsRequired = false)]
        public short SlaStatus3CombinedActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the SLA status4 combined activity count.
        /// </summary>
        /// <value>The SLA status4 combined activity count.</value>
        [DataMember(Name = "SlaStatus4CombinedActivityCount", Order = 14, IsRequired = false)]
        public short SlaStatus4CombinedActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the SLA status5 combined activity count.
        /// </summary>
        /// <value>The SLA status5 combined activity count.</value>
        [DataMember(Name = "SlaStatus5CombinedActivityCount", Order = 15, IsRequired = false)]
        public short SlaStatus5CombinedActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the alerts activities count.
        /// </summary>
        /// <value>The alerts activities count.</value>
        [DataMember(Name = "AlertsActivitiesCount", Order = 16, IsRequired = false)]
        public int AlertsActivitiesCount { get; set; }

        /// <summary>
        /// Gets or sets the individual overdue activity count.
        /// </summary>
        /// <value>The individual overdue activity count.</value>
        [DataMember(Name = "IndividualOverdueActivityCount", Order = 17, IsRequired = false)]
        public int IndividualOverdueActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the combined overdue activity count.
        /// </summary>
        /// <value>The combined overdue activity count.</value>
        [DataMember(Name = "CombinedOverdueActivityCount", Order = 18, IsRequired = false)]
        public int CombinedOverdueActivityCount { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <exception cref="NotSupportedException">Conversion to the core model is not supported.</exception>
        public DalsaTix.Core.Model.Activities.WorkQueueOverview ConvertToCoreModel()
        {
            // The overview is one-way, read from the server only, so any attempt to send it back
            // as a core object throws NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.WorkQueueOverview coreModelObject)
        {
            // A null source throws before anything is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The core workload collection must be a BaseCollection of core
            // WorkQueueDefinitionWorkload, or this cast throws; each item becomes a
            // WorkQueueOverviewData.
            WorkQueueDefinitionWorkloads.ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Activities.WorkQueueDefinitionWorkload>)coreModelObject.WorkQueueDefinitionWorkloads);
            CombinedActivityCount = coreModelObject.CombinedActivityCount;
            // Unlike WorkQueueDefinitionWorkload, there is no null guard on the core workloads, so
            // whatever TimePeriod.ConvertFromCoreModel does with null decides the outcome here.
            CombinedWorkload.ConvertFromCoreModel(coreModelObject.CombinedWorkload);
            IndividualActivityCount = coreModelObject.IndividualActivityCount;
            IndividualWorkload.ConvertFromCoreModel(coreModelObject.IndividualWorkload);
            // RagActivityOverview is read with no null check, so a core overview without it throws
            // NullReferenceException partway through, after the workloads are already copied.
            SlaStatus1IndividualActivityCount = (short)coreModelObject.RagActivityOverview.SlaStatus1IndividualActivityCount;
            // Each SLA count is narrowed to short without a checked context, so a core count above
            // 32767 wraps to a negative value, for example 40000 becomes -25536.
            SlaStatus2IndividualActivityCount = (short)coreModelObject.RagActivityOverview.SlaStatus2IndividualActivityCount;
            SlaStatus3IndividualActivityCount = (short)coreModelObject.RagActivityOverview.SlaStatus3IndividualActivityCount;
            SlaStatus4IndividualActivityCount = (short)coreModelObject.RagActivityOverview.SlaStatus4IndividualActivityCount;
            SlaStatus5IndividualActivityCount = (short)coreModelObject.RagActivityOverview.SlaStatus5IndividualActivityCount;
            SlaStatus1CombinedActivityCount = (short)coreModelObject.RagActivityOverview.SlaStatus1CombinedActivityCount;
            SlaStatus2CombinedActivityCount = (short)coreModelObject.RagActivityOverview.SlaStatus2CombinedActivityCount;
            SlaStatus3CombinedActivityCount = (short)coreModelObject.RagActivityOverview.SlaStatus3CombinedActivityCount;
            SlaStatus4CombinedActivityCount = (short)coreModelObject.RagActivityOverview.SlaStatus4CombinedActivityCount;
            SlaStatus5CombinedActivityCount = (short)coreModelObject.RagActivityOverview.SlaStatus5CombinedActivityCount;
            // The core names differ from the contract names here: AlertsPending maps to
            // AlertsActivitiesCount, and the ActivitiesOverdue fields map to the
            // OverdueActivityCount fields.
            AlertsActivitiesCount = coreModelObject.AlertsPending;
            IndividualOverdueActivityCount = coreModelObject.IndividualActivitiesOverdue;
            CombinedOverdueActivityCount = coreModelObject.CombinedActivitiesOverdue;
        }
    }
}
