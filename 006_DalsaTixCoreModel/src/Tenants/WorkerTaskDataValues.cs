/*
 * Pairs a series of data values with one worker task status, and the collection type holds several
 * such pairs.
 */
namespace DalsaTix.Core.Model.Tenants
{
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Enumerations;

    public class WorkerTaskDataValuesCollection : BaseCollection<WorkerTaskDataValues>
    {
        public WorkerTaskDataValuesCollection()
            : base()
        {
        }

    }

    [DataContract]
    public class WorkerTaskDataValues
    {
        /// <summary>
        /// No constructor sets this, so it is null until assigned.
        /// </summary>
        [DataMember]
        public DataValueCollection Values { get; set; }

       [DataMember]
       public WorkerTaskStatus Status { get; set; }

    }
}
