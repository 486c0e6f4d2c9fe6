/*
 * Links an event data field to a process, a form field, a variable and an event node through
 * string ids. It is a plain data contract with no behaviour of its own.
 */
namespace DalsaTix.Core.Model.BusinessEvents
{
    /// <summary>
    /// Summary description for EventProcessDataMapping.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class EventProcessDataMapping
    {
        [System.Runtime.Serialization.DataMember()]
        public string Id
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember()]
        public string ProcessId
        {
            get;
            set;
        }

        /// <summary>
        /// None of these ids is checked, so null or empty values pass through serialization
        /// unchanged.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public string EventDataId
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember()]
        public string FormFieldId
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember()]
        public string VariableId
        {
            get;
            set;
        }

        [System.Runtime.Serialization.DataMember()]
        public string EventNodeId
        {
            get;
            set;
        }
    }
}
