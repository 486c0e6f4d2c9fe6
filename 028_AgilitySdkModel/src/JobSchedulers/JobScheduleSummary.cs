/*
 * Carries a schedule summary as a serializable contract: the schedule identity, its process, the
 * next due and last modified dates, an active flag, a category and the locking resource.
 * Conversion in either direction hands each nested identity to that identity's own converter.
 * Plain values are copied directly. Nested members that are null on the source side are skipped,
 * so the target keeps whatever it already holds. JobScheduleSummaryCollection reuses the same
 * element mapping through BaseCollection.
 */
#region Namespaces

using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Resources;
using CoreProcesses = DalsaTix.Core.Model.Processes;
using CoreJobSchedulers = DalsaTix.Core.Model.JobSchedulers;
#endregion

namespace Agility.Sdk.Model.JobSchedulers
{
    [DataContract(Name = "JobScheduleSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobScheduleSummary : IExtensibleDataObject, ICoreModelConvertible<CoreJobSchedulers.JobScheduleSummary>
    {

        #region Constructor

        public JobScheduleSummary()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Each member is optional and has a fixed serialization order, so a message may omit any
        /// of them.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public JobScheduleIdentity Identity { get; set; }

        [DataMember(Name = "Process", Order = 2, IsRequired = false)]
        public ProcessIdentity Process { get; set; }

        /// <summary>
        /// Not nullable, so a message that omits this member leaves it at DateTime.MinValue rather
        /// than null.
        /// </summary>
        [DataMember(Name = "NextDueDate", Order = 3, IsRequired = false)]
        public DateTime NextDueDate { get; set; }

        [DataMember(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        [DataMember(Name = "IsActive", Order = 5, IsRequired = false)]
        public bool IsActive { get; set; }

        [DataMember(Name = "Category", Order = 6, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        [DataMember(Name = "LockedBy", Order = 7, IsRequired = false)]
        public ResourceIdentity LockedBy { get; set; }

        #endregion

        #region IExtensibleDataObject member

        /// <summary>
        /// Holds members from an incoming message that this contract does not declare, so they
        /// survive a read-and-resend round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<JobSchedulers.JobScheduleSummary> Members

        public CoreJobSchedulers.JobScheduleSummary ConvertToCoreModel()
        {
            CoreJobSchedulers.JobScheduleSummary coreJobScheduleSummary = new CoreJobSchedulers.JobScheduleSummary();
            // A null Process is not converted, so the core summary keeps its own default for that
            // member.
            if (Process != null)
            {
                coreJobScheduleSummary.Process = new CoreProcesses.ProcessIdentity();
                coreJobScheduleSummary.Process = Process.ConvertToCoreModel();
            }
            if (Identity != null)
            {
                coreJobScheduleSummary.Identity = new CoreJobSchedulers.JobScheduleIdentity();
                coreJobScheduleSummary.Identity = Identity.ConvertToCoreModel();
            }
            coreJobScheduleSummary.NextDueDate = NextDueDate;
            coreJobScheduleSummary.LastModifiedDate = LastModifiedDate;
            coreJobScheduleSummary.IsActive = IsActive;
            // Category and LockedBy follow the same rule: each is converted only when set.
            if (Category != null)
            {
                coreJobScheduleSummary.Category = Category.ConvertToCoreModel();
            }
            if (LockedBy != null)
            {
                coreJobScheduleSummary.LockedBy = LockedBy.ConvertToCoreModel();
            }
            return coreJobScheduleSummary;
        }

        public void ConvertFromCoreModel(CoreJobSchedulers.JobScheduleSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core Process leaves the current Process as it is rather than clearing it.
            // When the core value is present, a new SDK identity is built and filled.
            if (coreModelObject.Process != null)
            {
                Process = new ProcessIdentity();
                Process.ConvertFromCoreModel(coreModelObject.Process);
            }
            if (coreModelObject.Identity != null)
            {
                Identity = new JobScheduleIdentity();
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            // The dates and the active flag are copied every time, with no null checks, because
            // they are value types.
            LastModifiedDate = coreModelObject.LastModifiedDate;
            NextDueDate = coreModelObject.NextDueDate;
            IsActive = coreModelObject.IsActive;
            if (coreModelObject.Category != null)
            {
                Category = new CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            // If the core LockedBy is null, this object's existing LockedBy is kept.
            if (coreModelObject.LockedBy != null)
            {
                LockedBy = new ResourceIdentity();
                LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
        }

        #endregion
    }

	/// <summary>
	/// A collection of <see cref="JobScheduleSummary"/> objects.
	/// </summary>
	[CollectionDataContract(Name="JobScheduleSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class JobScheduleSummaryCollection : BaseCollection<JobScheduleSummary, CoreJobSchedulers.JobScheduleSummary>
	{
		/// <summary>
		/// The default constructor.
		/// </summary>
        public JobScheduleSummaryCollection()
        {
        }
	}
}
