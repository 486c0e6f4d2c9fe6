/*
 * A list of field filter conditions and the logical operator that joins them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.WorkQueueDefinitions
{
    [DataContract]
    public class FieldFilter
    {
        public FieldFilter()
        {
            // Created here so a new filter starts with an empty list rather than null.
            this.Filter = new FieldFilterInfoCollection();
        }

        [DataMember]
        public FieldFilterInfoCollection Filter { get; set; }

        [DataMember]
        public LogicalOperatorType FilterOperator { get; set; }
    }
}
