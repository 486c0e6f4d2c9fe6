using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Jobs;
namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents a collection of all of the job activities that are in work queues.
    /// </summary>
    [KnownType(typeof(WorkQueue2))]
    [XmlInclude(typeof(WorkQueue2))]
    [DataContract(Name = "WorkQueue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is a valid term for us")]
    public class WorkQueue : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.WorkQueue>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkQueue"/> class.
        /// </summary>
        public WorkQueue()
        {
            // The constructor creates both collections so that ConvertToCoreModel and
            // ConvertFromCoreModel can use them without a null check, unless a caller or the
            // serializer later replaces them with null.
            JobActivitySummaryCollection = new JobActivitySummaryCollection();
            JobIdentityCollection = new JobIdentityCollection();
            // FirstDueDate starts as the local current time rather than null, so a new queue
            // reports a due date even before any conversion runs.
            FirstDueDate = new DateTime?(DateTime.Now);
        }

        /// <summary>
        /// Gets or sets the job activity summary collection.
        /// </summary>
        /// <value>The job activity summary collection.</value>
        [DataMember(Name = "JobActivitySummaryCollection", Order = 1, IsRequired = false)]
        public JobActivitySummaryCollection JobActivitySummaryCollection { get; set; }

        /// <summary>
        /// Gets or sets the job id collection.
        /// </summary>
        /// <value>The job id collection.</value>
        [DataMember(Name = "JobIdentityCollection", Order = 2, IsRequired = false)]
        public JobIdentityCollection JobIdentityCollection { get; set; }

        /// <summary>
        /// Gets or sets the first due date.
        /// </summary>
        /// <value>The first due date.</value>
        [DataMember(Name = "FirstDueDate", Order = 3, IsRequired = false)]
        public DateTime? FirstDueDate { get; set; }

        /// <summary>
        /// Gets or sets the first pending time.
        /// </summary>
        /// <value>The first pending time.</value>
        [DataMember(Name = "FirstPendingTime", Order = 4, IsRequired = false)]
        public DateTime FirstPendingTime { get; set; }

        /// <summary>
        /// Gets or sets the first priority.
        /// </summary>
        /// <value>The first priority.</value>
        [DataMember(Name = "FirstPriority", Order = 5, IsRequired = false)]
        public int FirstPriority { get; set; }

        /// <summary>
        /// Gets or sets the last due date.
        /// </summary>
        /// <value>The last due date.</value>
        [DataMember(Name = "LastDueDate", Order = 6, IsRequired = false)]
        public DateTime? LastDueDate { get; set; }

        /// <summary>
        /// Gets or sets the last pending time.
        /// </summary>
        /// <value>The last pending time.</value>
        [DataMember(Name = "LastPendingTime", Order = 7, IsRequired = false)]
        public DateTime LastPendingTime { get; set; }

        /// <summary>
        /// Gets or sets the last priority.
        /// </summary>
        /// <value>The last priority.</value>
        [DataMember(Name = "LastPriority", Order = 8, IsRequired = false)]
        public int LastPriority { get; set; }

        /// <summary>
        /// Gets or sets the number of activities obtained.
        /// </summary>
        /// <value>The number of activities obtained.</value>
        [DataMember(Name = "NumberOfActivitiesObtained", Order = 9, IsRequired = false)]
        public int NumberOfActivitiesObtained { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model work queue.</returns>
        public DalsaTix.Core.Model.Activities.WorkQueue ConvertToCoreModel()
        {
            // The core model's own collections are filled in place, which relies on them already
            // existing and being List instances, because the casts below throw
            // InvalidCastException otherwise.
            DalsaTix.Core.Model.Activities.WorkQueue workQueue = new DalsaTix.Core.Model.Activities.WorkQueue();

            // ConvertToCoreModel on the summary collection must return a List of core summaries,
            // or this cast throws; an empty collection simply adds nothing.
            foreach (DalsaTix.Core.Model.Activities.JobActivitySummary summary in (List<DalsaTix.Core.Model.Activities.JobActivitySummary>)this.JobActivitySummaryCollection.ConvertToCoreModel())
            {
                ((List<DalsaTix.Core.Model.Activities.JobActivitySummary>)workQueue.JobActivitySummaryCollection).Add(summary);
            }

            // The same List cast applies to the job identities, so both collections must hold
            // List-backed results for the conversion to succeed.
            foreach (DalsaTix.Core.Model.Jobs.JobIdentity jobID in (List<DalsaTix.Core.Model.Jobs.JobIdentity>)JobIdentityCollection.ConvertToCoreModel())
            {
                ((List<DalsaTix.Core.Model.Jobs.JobIdentity>)workQueue.JobIdentityCollection).Add(jobID);
            }

            // The nullable due dates are copied as they stand, so a null FirstDueDate here reaches
            // the core model as null even though the constructor never produces one.
            workQueue.FirstDueDate = this.FirstDueDate;
            workQueue.FirstPendingTime = this.FirstPendingTime;
            workQueue.FirstPriority = this.FirstPriority;
            workQueue.LastDueDate = this.LastDueDate;
            workQueue.LastPendingTime = this.LastPendingTime;
            workQueue.LastPriority = this.LastPriority;
            workQueue.NumberOfActivitiesObtained = this.NumberOfActivitiesObtained;
            return workQueue;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.WorkQueue coreModelObject)
        {
            // A null source throws before anything is touched, so the object is never left half
            // converted by a null argument.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The core collection is cast to BaseCollection of the core type; a core object
            // holding another collection type makes this throw.
            this.JobActivitySummaryCollection.ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Activities.JobActivitySummary>)coreModelObject.JobActivitySummaryCollection);
            JobIdentityCollection.ConvertFromCoreModel((DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Jobs.JobIdentity>)coreModelObject.JobIdentityCollection);
            // The branches below only decide whether to substitute the current time; a null core
            // due date leads to MaxValue against MinValue, which never match, so null is copied
            // through.
            DateTime? nullable = coreModelObject.FirstDueDate;
            DateTime dateTime1;
            DateTime dateTime2;
            if (nullable.HasValue)
            {
                nullable = coreModelObject.FirstDueDate;
                dateTime1 = nullable.Value;
                // The value compared against is DateTime.MinValue plus one second, for example
                // 0001-01-01 00:00:01.
                dateTime2 = DateTime.MinValue.AddSeconds(1.0);
            }
            else
            {
                dateTime1 = DateTime.MaxValue;
                dateTime2 = DateTime.MinValue;
            }
            // Only a core due date exactly equal to MinValue plus one second is replaced by the
            // local current time; every other value, including MinValue itself, is copied
            // unchanged.
            if (dateTime1 == dateTime2)
                this.FirstDueDate = new DateTime?(DateTime.Now);
            else
                this.FirstDueDate = coreModelObject.FirstDueDate;
            // Pending times and priorities are plain value types and are copied directly, so their
            // defaults pass through with no substitution.
            this.FirstPendingTime = coreModelObject.FirstPendingTime;
            this.FirstPriority = coreModelObject.FirstPriority;
            this.LastDueDate = coreModelObject.LastDueDate;
            this.LastPendingTime = coreModelObject.LastPendingTime;
            this.LastPriority = coreModelObject.LastPriority;
            this.NumberOfActivitiesObtained = coreModelObject.NumberOfActivitiesObtained;
        }
    }
}
