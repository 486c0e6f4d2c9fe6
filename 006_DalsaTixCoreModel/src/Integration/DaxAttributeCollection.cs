using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration
{
    [CollectionDataContract]
    public class DaxAttributeCollection : BaseCollection<DaxAttribute>
    {
        /// <summary>
        /// The find conditions of a DAX search. Like the two members below, it is not part of the
        /// collection contract: only the items travel over the wire.
        /// </summary>
        public DaxSearchCriteriaCollection SearchCriteria { get; set; }

        /// <summary>
        /// The columns a DAX search reads from each record found.
        /// </summary>
        public DaxColumnCollection ColumnsToReturn { get; set; }

        /// <summary>
        /// True when a DAX search returns the first record as name/value fields instead of a table.
        /// </summary>
        public bool SingleInstance { get; set; }
    }
}
