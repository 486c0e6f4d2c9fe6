/*
 * Collection of job variable history entries that also carries a FinalBatch flag, marked as a data
 * member and backed by a plain field.
 */
namespace DalsaTix.Core.Model.Variables
{
    using System.Runtime.Serialization;

    [CollectionDataContract]
    public class JobVariableHistoryCollection : BaseCollection<JobVariableHistory>
    {
        private bool finalBatch;

        [DataMember]
        public bool FinalBatch
        {
            get
            {
                return this.finalBatch;
            }

            set
            {
                this.finalBatch = value;
            }
        }
    }
}
