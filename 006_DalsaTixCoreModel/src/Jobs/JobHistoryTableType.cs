using System.Data;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// This data type is used to send a dataTable as a Parameter to Stored Procedure for bulk inserts into Job History table
    /// </summary>
    [DataContract]
    public class JobHistoryTableType
    {
        /// <summary>
        /// DataTable is serialized with its schema, so a receiving stored-procedure call sees the
        /// same columns.
        /// </summary>
        [DataMember]
        public DataTable JobHistoryDataTable { get; set; }

        [DataMember]
        public bool FinalBatch { get; set; }
        
        /// <summary>
        /// The finalizer disposes the table only if the object is collected while still holding it;
        /// no Dispose method is offered.
        /// </summary>
        ~JobHistoryTableType()
        {
            if (this.JobHistoryDataTable != null)
            {
                this.JobHistoryDataTable.Dispose();
                this.JobHistoryDataTable = null;
            }
        }
    }
}
