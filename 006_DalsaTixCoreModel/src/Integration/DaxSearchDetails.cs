using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    /// <summary>
    /// A Dynamics AX find: its conditions, the columns read from each record found, and whether
    /// only the first record is returned, as name/value fields instead of a table.
    /// </summary>
    [DataContract]
    public class DaxSearchDetails
    {
        [DataMember]
        public DaxSearchCriteriaCollection SearchCriteria { get; set; }

        [DataMember]
        public DaxColumnCollection ColumnsToReturn { get; set; }

        [DataMember]
        public bool SingleInstance { get; set; }
    }
}
