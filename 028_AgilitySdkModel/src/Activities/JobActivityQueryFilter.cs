using System.Runtime.Serialization;
using Agility.Sdk.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Query filter for getting assigned, completed work for a resource.
    /// </summary>
    [DataContract(Name = "JobActivityQueryFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobActivityQueryFilter : JobActivityFilter3
    {
        private short assignedResourceFilter;
        private short dueDateFilterType;
        private short pendingTimeFilter;
        private bool useActivityDesignType;
        private short activityDesignType;
        private string machineName;

        /// <summary>
        /// Initializes a new instance of the <see cref="JobActivityQueryFilter" /> class.
        /// </summary>
        public JobActivityQueryFilter()
        {
            // These assignments go through the setters, so each raises a property change
            // notification during construction.
            this.PendingTimeFilter = 0;
            this.UseActivityDesignType = false;
            this.ActivityDesignType = 0;
        }

        /// <summary>
        /// Gets or sets the assigned resource filter.
        /// </summary>
        /// <value>
        /// The assigned resource filter.
        /// </value>
        [DataMember(Name = "AssignedResourceFilter", Order = 1, IsRequired = false)]
        public short AssignedResourceFilter
        {
            get
            {
                return assignedResourceFilter;
            }

            set
            {
                assignedResourceFilter = value;
                OnPropertyChanged("AssignedResourceFilter");
            }
        }

        /// <summary>
        /// Gets or sets the due date filter type.
        /// </summary>
        /// <value>
        /// The due date filter type.
        /// </value>
        [DataMember(Name = "DueDateFilterType", Order = 2, IsRequired = false)]
        public short DueDateFilterType
        {
            get
            {
                return dueDateFilterType;
            }

            set
            {
                dueDateFilterType = value;
                OnPropertyChanged("DueDateFilterType");
            }
        }

        /// <summary>
        /// Gets or sets the pending time filter.
        /// </summary>
        /// <value>
        /// The pending time filter.
        /// </value>
        [DataMember(Name = "PendingTimeFilter", Order = 3, IsRequired = false)]
        public short PendingTimeFilter
        {
            get
            {
                return pendingTimeFilter;
            }

            set
            {
                pendingTimeFilter = value;
                OnPropertyChanged("PendingTimeFilter");
            }
        }

        /// <summary>
        /// Type for filtration by activity Design Type
        /// </summary>
        [DataMember(Name = "ActivityDesignType", Order = 4, IsRequired = false)]
        public short ActivityDesignType
        {
            get
            {
                return activityDesignType;
            }

            set
            {
                activityDesignType = value;
                OnPropertyChanged("ActivityDesignType");
            }
        }

        /// <summary>
        /// Flag to use or not to use <see cref="ActivityDesignType">ActivityDesignType</see> variable for filtration
        /// Should be explicitly set to true
        /// </summary>
        [DataMember(Name = "UseActivityDesignType", Order = 5, IsRequired = false)]
        public bool UseActivityDesignType
        {
            get
            {
                return useActivityDesignType;
            }

            set
            {
                useActivityDesignType = value;
                OnPropertyChanged("UseActivityDesignType");
            }
        }

        /// <summary>
        /// Gets or sets if Query result count needs to be returned or not in JobActivitiesOutputAll
        /// </summary>
        [DataMember(Name = "GetQueryResultCount", Order = 6, IsRequired = false)]
        public bool GetQueryResultCount { get; set; }

        /// <summary>
        /// Gets or sets the completed work flag.
        /// </summary>
        /// <value>
        /// The completed work flag.
        /// </value>
        [DataMember(Name = "CompletedWork", Order = 7, IsRequired = false)]
        public bool CompletedWork { get; set; }

        /// <summary>
        /// Gets or sets the completed resource filter.
        /// </summary>
        /// <value>
        /// The completed resource filter.
        /// </value>
        [DataMember(Name = "CompletedResourceFilter", Order = 8, IsRequired = false)]
        public short CompletedResourceFilter { get; set; }

        /// <summary>
        /// Gets or sets the completed DATE filter.
        /// </summary>
        /// <value>
        /// The completed DATE filter.
        /// </value>
        [DataMember(Name = "CompletedDateFilterType", Order = 9, IsRequired = false)]
        public short CompletedDateFilterType { get; set; }

        /// <summary>
        /// Gets or sets the name of machine.
        /// </summary>
        /// <value>
        /// The name of machine.
        /// </value>
        [DataMember(Name = "MachineName", Order = 10, IsRequired = false)]
        public string MachineName
        {
            get
            {
                return machineName;
            }

            set
            {
                machineName = value;
                OnPropertyChanged("MachineName");
            }
        }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public new DalsaTix.Core.Model.Activities.JobActivityFilter ConvertToCoreModel()
        {
            // Convert
            DalsaTix.Core.Model.Activities.JobActivityFilter jobActivityFilter = base.ConvertToCoreModel();
            jobActivityFilter.AssignedResourceFilter = (DynamicResourceFilterType)this.AssignedResourceFilter;
            // DueDateFilterType goes through Enums.ConvertToEnum while CompletedDateFilterType
            // below uses a plain cast, so the two can treat undefined values differently.
            jobActivityFilter.DueDateFilterType = Enums.ConvertToEnum<DueDateFilter>(this.DueDateFilterType);
            jobActivityFilter.PendingTimeFilter = (PendingTimeFilterType)this.PendingTimeFilter;
            jobActivityFilter.UseActivityDesignType = this.UseActivityDesignType;

            // Values from 10001 up are custom service group design types rather than NodeType
            // members. For example 10005 sends NodeType.CustomServiceGroup with
            // CustomServiceGroupDesignTimeType 10005, while 42 is cast straight to NodeType.
            if (this.ActivityDesignType < 10001)
            {
                jobActivityFilter.ActivityDesignType = (NodeType)this.ActivityDesignType;
            }
            else
            {
                jobActivityFilter.ActivityDesignType = NodeType.CustomServiceGroup;
                jobActivityFilter.CustomServiceGroupDesignTimeType = this.ActivityDesignType;
            }

            jobActivityFilter.MachineName = this.MachineName;
            jobActivityFilter.GetQueryActivitiesCount = this.GetQueryResultCount;
            jobActivityFilter.CompletedWork = this.CompletedWork;
            jobActivityFilter.CompletedResourceFilter = (DynamicResourceFilterType)this.CompletedResourceFilter;
            jobActivityFilter.CompletedDateFilterType = (DueDateFilter)this.CompletedDateFilterType;

            return jobActivityFilter;
        }

        /// <summary>
        /// Convert from Core Model object to SDK object
        /// </summary>
        /// <param name="coreModelObject"></param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.JobActivityFilter coreModelObject)
        {
            // Validate
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            // Convert
            base.ConvertFromCoreModel(coreModelObject);
            this.AssignedResourceFilter = (short)coreModelObject.AssignedResourceFilter;
            this.DueDateFilterType = (short)coreModelObject.DueDateFilterType;
            this.PendingTimeFilter = (short)coreModelObject.PendingTimeFilter;
            this.UseActivityDesignType = coreModelObject.UseActivityDesignType;

            // This mirrors the 10001 threshold used on the way out so a custom service group
            // design type comes back as the same number.
            if (coreModelObject.CustomServiceGroupDesignTimeType >= 10001)
            {
                // Going through the setter raises the ActivityDesignType change notification, as
                // the else branch does.
                this.ActivityDesignType = coreModelObject.CustomServiceGroupDesignTimeType;
            }
            else
            {
                // Narrowing to short assumes the NodeType value fits in sixteen bits.
                this.ActivityDesignType = (short)coreModelObject.ActivityDesignType;
            }

            this.MachineName = coreModelObject.MachineName;
            this.GetQueryResultCount = coreModelObject.GetQueryActivitiesCount;
            this.CompletedWork = coreModelObject.CompletedWork;
            this.CompletedResourceFilter = (short)coreModelObject.CompletedResourceFilter;
            this.CompletedDateFilterType = (short)coreModelObject.CompletedDateFilterType;
        }
    }
}
