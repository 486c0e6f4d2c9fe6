/*
 * Carries the id, name and process data type of one event data field as a data contract for
 * transfer between services.
 */
namespace DalsaTix.Core.Model.BusinessEvents
{
    /// <summary>
    /// Summary description for EventDefinitionData.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class EventDefinitionData
    {
        [System.Runtime.Serialization.DataMember()]
        public string Id
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember()]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// EventDefinitionDataMapping.ConvertToXml writes this value into its bamvartype element,
        /// converted to text with the invariant culture.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public DalsaTix.Core.Model.Enumerations.ProcessDataType ProcessDataType
        {
            get;
            set;
        }
    }
}
