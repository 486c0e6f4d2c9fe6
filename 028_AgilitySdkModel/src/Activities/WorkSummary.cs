using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents the overview information of the processing happening in the system.
    /// </summary>
    [DataContract(Name = "WorkSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.WorkSummary>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkSummary"/> class.
        /// </summary>
        public WorkSummary()
        {
        }

        /// <summary>
        /// Gets or sets the working time.
        /// </summary>
        /// <value>The working time.</value>
        [DataMember(Name = "WorkingTime", Order = 1, IsRequired = false)]
        public TimePeriod WorkingTime { get; set; }

        /// <summary>
        /// Gets or sets the debits.
        /// </summary>
        /// <value>The debits.</value>
        [DataMember(Name = "Debits", Order = 2, IsRequired = false)]
        public TimePeriod Debits { get; set; }

        /// <summary>
        /// Gets or sets the credits.
        /// </summary>
        /// <value>The credits.</value>
        [DataMember(Name = "Credits", Order = 3, IsRequired = false)]
        public TimePeriod Credits { get; set; }

        /// <summary>
        /// Gets or sets the individual activities pending.
        /// </summary>
        /// <value>The individual activities pending.</value>
        [DataMember(Name = "IndividualActivitiesPending", Order = 4, IsRequired = false)]
        public int IndividualActivitiesPending { get; set; }

        /// <summary>
        /// Gets or sets the combined activities pending.
        /// </summary>
        /// <value>The combined activities pending.</value>
        [DataMember(Name = "CombinedActivitiesPending", Order = 5, IsRequired = false)]
        public int CombinedActivitiesPending { get; set; }

        /// <summary>
        /// Gets or sets the individual activities overdue.
        /// </summary>
        /// <value>The individual activities overdue.</value>
        [DataMember(Name = "IndividualActivitiesOverdue", Order = 6, IsRequired = false)]
        public int IndividualActivitiesOverdue { get; set; }

        /// <summary>
        /// Gets or sets the combined activities overdue.
        /// </summary>
        /// <value>The combined activities overdue.</value>
        [DataMember(Name = "CombinedActivitiesOverdue", Order = 7, IsRequired = false)]
        public int CombinedActivitiesOverdue { get; set; }

        /// <summary>
        /// Gets or sets the individual workload.
        /// </summary>
        /// <value>The individual workload.</value>
        [DataMember(Name = "IndividualWorkload", Order = 8, IsRequired = false)]
        public TimePeriod IndividualWorkload { get; set; }

        /// <summary>
        /// Gets or sets the combined workload.
        /// </summary>
        /// <value>The combined workload.</value>
        [DataMember(Name = "CombinedWorkload", Order = 9, IsRequired = false)]
        public TimePeriod CombinedWorkload { get; set; }

        /// <summary>
        /// Gets or sets the jobs pending.
        /// </summary>
        /// <value>The jobs pending.</value>
        [DataMember(Name = "JobsPending", Order = 10, IsRequired = false)]
        public int JobsPending { get; set; }

        /// <summary>
        /// Gets or sets the jobs overdue.
        /// </summary>
        /// <value>The jobs overdue.</value>
        [DataMember(Name = "JobsOverdue", Order = 11, IsRequired = false)]
        public int JobsOverdue { get; set; }

        /// <summary>
        /// Gets or sets the jobs created.
        /// </summary>
        /// <value>The jobs created.</value>
        [DataMember(Name = "JobsCreated", Order = 12, IsRequired = false)]
        public int JobsCreated { get; set; }

        /// <summary>
        /// Gets or sets the activities completed.
        /// </summary>
        /// <value>The activities completed.</value>
        [DataMember(Name = "ActivitiesCompleted", Order = 13, IsRequired = false)]
        public int ActivitiesCompleted { get; set; }

        /// <summary>
        /// Gets or sets the time spent on activities.
        /// </summary>
        /// <value>The time spent on activities.</value>
        [DataMember(Name = "TimeSpentOnActivities", Order = 14, IsRequired = false)]
        public TimePeriod TimeSpentOnActivities { get; set; }

        /// <summary>
        /// Gets or sets the alerts pending.
        /// </summary>
        /// <value>The alerts pending.</value>
        [DataMember(Name = "AlertsPending", Order = 15, IsRequired = false)]
        public int AlertsPending { get; set; }

        /// <summary>
        /// Gets or sets the unread notes.
        /// </summary>
        /// <value>The unread notes.</value>
        [DataMember(Name = "UnreadNotes", Order = 16, IsRequired = false)]
        public int UnreadNotes { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core model work summary.</returns>
        public DalsaTix.Core.Model.Activities.WorkSummary ConvertToCoreModel()
        {
            // Time periods that are null on this contract stay null on the core object, and null
            // core periods are likewise skipped on the way back.
            DalsaTix.Core.Model.Activities.WorkSummary workSummary = new DalsaTix.Core.Model.Activities.WorkSummary();
            if (WorkingTime != null)
            {
                // The new TimePeriod is immediately overwritten by the converted value, so the
                // result depends only on ConvertToCoreModel.
                workSummary.WorkingTime = new DalsaTix.Core.Model.TimePeriod();
                workSummary.WorkingTime = WorkingTime.ConvertToCoreModel();
            }
            if (Debits != null)
            {
                workSummary.Debits = new DalsaTix.Core.Model.TimePeriod();
                workSummary.Debits = Debits.ConvertToCoreModel();
            }
            if (Credits != null)
            {
                workSummary.Credits = new DalsaTix.Core.Model.TimePeriod();
                workSummary.Credits = Credits.ConvertToCoreModel();
            }
            // Counts are plain integers copied as they stand, so zero means either no activities
            // or a field that was never sent.
            workSummary.IndividualActivitiesPending = IndividualActivitiesPending;
            workSummary.CombinedActivitiesPending = CombinedActivitiesPending;
            workSummary.IndividualActivitiesOverdue = IndividualActivitiesOverdue;
            workSummary.CombinedActivitiesOverdue = CombinedActivitiesOverdue;
            if (IndividualWorkload != null)
            {
                workSummary.IndividualWorkload = new DalsaTix.Core.Model.TimePeriod();
                workSummary.IndividualWorkload = IndividualWorkload.ConvertToCoreModel();
            }
            if (CombinedWorkload != null)
            {
                workSummary.CombinedWorkload = new DalsaTix.Core.Model.TimePeriod();
                workSummary.CombinedWorkload = CombinedWorkload.ConvertToCoreModel();
            }
            workSummary.JobsPending = JobsPending;
            workSummary.JobsOverdue = JobsOverdue;
            workSummary.JobsCreated = JobsCreated;
            workSummary.ActivitiesCompleted = ActivitiesCompleted;
            if (TimeSpentOnActivities != null)
            {
                workSummary.TimeSpentOnActivities = new DalsaTix.Core.Model.TimePeriod();
                workSummary.TimeSpentOnActivities = TimeSpentOnActivities.ConvertToCoreModel();
            }
            workSummary.AlertsPending = AlertsPending;
            workSummary.UnreadNotes = UnreadNotes;
            return workSummary;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.WorkSummary coreModelObject)
        {
            // A null source throws before any property is assigned.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A fresh TimePeriod replaces the property only when the core value is present; a null
            // core value leaves any earlier period on this object untouched, so a reused instance
            // can keep stale figures.
            if (coreModelObject.WorkingTime != null)
            {
                WorkingTime = new TimePeriod();
                WorkingTime.ConvertFromCoreModel(coreModelObject.WorkingTime);
            }
            if (coreModelObject.Debits != null)
            {
                Debits = new TimePeriod();
                Debits.ConvertFromCoreModel(coreModelObject.Debits);
            }
            if (coreModelObject.Credits != null)
            {
                Credits = new TimePeriod();
                Credits.ConvertFromCoreModel(coreModelObject.Credits);
            }
            IndividualActivitiesPending = coreModelObject.IndividualActivitiesPending;
            CombinedActivitiesPending = coreModelObject.CombinedActivitiesPending;
            IndividualActivitiesOverdue = coreModelObject.IndividualActivitiesOverdue;
            CombinedActivitiesOverdue = coreModelObject.CombinedActivitiesOverdue;
            if (coreModelObject.IndividualWorkload != null)
            {
                IndividualWorkload = new TimePeriod();
                IndividualWorkload.ConvertFromCoreModel(coreModelObject.IndividualWorkload);
            }
            if (coreModelObject.CombinedWorkload != null)
            {
                CombinedWorkload = new TimePeriod();
                CombinedWorkload.ConvertFromCoreModel(coreModelObject.CombinedWorkload);
            }
            JobsPending = coreModelObject.JobsPending;
            JobsOverdue = coreModelObject.JobsOverdue;
            JobsCreated = coreModelObject.JobsCreated;
            ActivitiesCompleted = coreModelObject.ActivitiesCompleted;
            // Time spent follows the same rule as the other periods: it is replaced only when the
            // core object supplies one.
            if (coreModelObject.TimeSpentOnActivities != null)
            {
                TimeSpentOnActivities = new TimePeriod();
                TimeSpentOnActivities.ConvertFromCoreModel(coreModelObject.TimeSpentOnActivities);
            }
            AlertsPending = coreModelObject.AlertsPending;
            UnreadNotes = coreModelObject.UnreadNotes;
        }
    }
}
