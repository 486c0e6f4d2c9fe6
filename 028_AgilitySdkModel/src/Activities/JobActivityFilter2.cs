namespace Agility.Sdk.Model.Activities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Jobs;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Resources;
    using coremodel = DalsaTix.Core.Model.Activities;
    using coremodelenums = DalsaTix.Core.Model.Enumerations;
 
    /// <summary>
    /// Extended version of JobActivityFilter containing EndDueDateTime, StatusFilter and JobIdsFilter properties.
    /// </summary>
    [DataContract(Name = "JobActivityFilter2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityFilter2 : JobActivityFilter
    {
        /// <summary>
        /// Filter end date
        /// </summary>
        private DateTime? endDueDateTime;
        
        /// <summary>
        /// Filter status.
        /// </summary>
        private short statusFilter;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivityFilter2" /> class.
        /// </summary>
        public JobActivityFilter2()
        {
            // The constructor creates the collection, but deserialization skips it. A received
            // instance whose message lacks JobIdsFilter keeps it null.
            this.JobIdsFilter = new JobIdentityCollection();
        }

        /// <summary>
        /// Gets or sets filter end date.
        /// </summary>
        [DataMember(Name = "EndDueDateTime", Order = 1, IsRequired = false)]
        public DateTime? EndDueDateTime
        {
            get
            {
                return this.endDueDateTime; 
            }

            // The event is raised on every assignment, even when the value is unchanged.
            set
            {
                this.endDueDateTime = value;
                this.OnPropertyChanged("EndDueDateTime");
            }
        }

        /// <summary>
        /// Gets or sets filter status.
        /// </summary>
        [DataMember(Name = "StatusFilter", Order = 2, IsRequired = false)]
        public Int16 StatusFilter
        {
            get
            {
                return this.statusFilter; 
            }

            set
            {
                this.statusFilter = value;
                this.OnPropertyChanged("StatusFilter");
            }
        }

        /// <summary>
        /// Gets or sets filter job IDs.
        /// </summary>
        [DataMember(Name = "JobIdsFilter", Order = 3, IsRequired = false)]
        public JobIdentityCollection JobIdsFilter { get; set; }

        /// <summary>
        /// Converts business object to core model.
        /// </summary>
        /// <returns>Core model.</returns>
        public new coremodel.JobActivityFilter ConvertToCoreModel()
        {
            coremodel.JobActivityFilter jobFilter = base.ConvertToCoreModel();

            // EndDueDateTime maps to the core EndDateTime, so the names differ across the
            // boundary.
            jobFilter.EndDateTime = this.EndDueDateTime;
            // This is a plain cast, so StatusFilter must be an ActivityStatusFilters code.
            jobFilter.StatusFilter = (coremodelenums.ActivityStatusFilters)this.StatusFilter;

            // Ids are appended to the collection created by the base conversion.
            if (this.JobIdsFilter != null)
            {
                foreach (var jobId in this.JobIdsFilter.ConvertToCoreModel())
                {
                    jobFilter.JobIdsFilter.Add(jobId);
                }
            }

            return jobFilter;
        }

        /// <summary>
        /// Create business object from core model object.
        /// </summary>
        /// <param name="coreModelObject">Core model object.</param>
        public new void ConvertFromCoreModel(coremodel.JobActivityFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            base.ConvertFromCoreModel(coreModelObject);
            
            this.EndDueDateTime = coreModelObject.EndDateTime;
            this.StatusFilter = (Int16)coreModelObject.StatusFilter;

            // Only the source is tested for null. The local JobIdsFilter must already exist, as it
            // does after construction.
            if (coreModelObject.JobIdsFilter != null)
            {
                this.JobIdsFilter.ConvertFromCoreModel(coreModelObject.JobIdsFilter);
            }
        }
    }
}
