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
