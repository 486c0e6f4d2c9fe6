/*
 * Report extended with an integer AccessType data member that starts at 0; all other defaults come
 * from Report.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class ReportEntity : Report
    {
        public ReportEntity()
        {
            AccessType = 0;
        }
        [DataMember]
        public int AccessType
        {
            get;
            set;
        }
    }
}
