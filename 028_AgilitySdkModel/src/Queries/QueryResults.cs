namespace Agility.Sdk.Model.Queries
{
    using System.Runtime.Serialization;
    using Agility.Sdk.Model.Activities;
    using Agility.Sdk.Model.Jobs;

    /// <summary>
    /// The jobs a query returns: a job list, converted from the core job list.
    /// </summary>
    [DataContract(Name = "JobQueryResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobQueryResult : JobList
    {
    }

    /// <summary>
    /// The jobs a query returns, with the job metadata details.
    /// </summary>
    [DataContract(Name = "JobQueryResult2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobQueryResult2 : JobList2
    {
        /// <summary>
        /// The collections start empty and the total count starts at -1 (not counted), as in the
        /// core job list.
        /// </summary>
        public JobQueryResult2()
        {
            WorkQueueFields = new Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldIdentityCollection();
            Columns = new System.Collections.Generic.List<string>();
            TotalJobCount = -1;
        }

        [DataMember(Order = 4, IsRequired = false)]
        public int TotalJobCount { get; set; }

        [DataMember(Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldIdentityCollection WorkQueueFields { get; set; }

        [DataMember(Order = 6, IsRequired = false)]
        public System.Collections.Generic.List<string> Columns { get; set; }

        public new DalsaTix.Core.Model.Jobs.JobList ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Jobs.JobList coreModelObject = base.ConvertToCoreModel();
            coreModelObject.TotalJobCount = TotalJobCount;
            if (WorkQueueFields != null)
            {
                coreModelObject.WorkQueueFields = WorkQueueFields.ConvertToCoreModel<DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldIdentityCollection>();
            }

            if (Columns != null)
            {
                coreModelObject.Columns.AddRange(Columns);
            }

            return coreModelObject;
        }

        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Jobs.JobList coreModelObject)
        {
            base.ConvertFromCoreModel(coreModelObject);
            TotalJobCount = coreModelObject.TotalJobCount;
            WorkQueueFields = new Agility.Sdk.Model.WorkQueueDefinitions.WorkQueueDefinitionFieldIdentityCollection();
            if (coreModelObject.WorkQueueFields != null)
            {
                WorkQueueFields.ConvertFromCoreModel(coreModelObject.WorkQueueFields);
            }

            Columns = new System.Collections.Generic.List<string>();
            if (coreModelObject.Columns != null)
            {
                Columns.AddRange(coreModelObject.Columns);
            }
        }
    }

    /// <summary>
    /// The activities a query returns: an activity list, converted from the core job activities.
    /// </summary>
    [DataContract(Name = "ActivityQueryResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityQueryResult : ActivityList
    {
    }

    /// <summary>
    /// The activities the second query operations return.
    /// </summary>
    [DataContract(Name = "ActivityQueryResult2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ActivityQueryResult2 : ActivityList
    {
    }

    /// <summary>
    /// The work queue a query returns.
    /// </summary>
    [DataContract(Name = "WorkQueueQueryResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueQueryResult : WorkQueue
    {
    }

    /// <summary>
    /// The work queue a query returns, with the second form of the activity summaries.
    /// </summary>
    [DataContract(Name = "WorkQueueQueryResult2", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkQueueQueryResult2 : WorkQueue2
    {
    }
}
