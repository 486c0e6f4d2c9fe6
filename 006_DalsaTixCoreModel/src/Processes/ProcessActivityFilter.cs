using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes
{
    [DataContract]
    public class ProcessActivityFilter
    {
        public ProcessActivityFilter()
        {
            Initialize();
        }

        /// <summary>
        /// Activity Types filter Odps, Channel, Queue, Users, Legacy, SingleOdd etc.
        /// </summary>
        [DataMember]
        public ActivityTypeFilters ActivityTypeFilter { get; set; }

        /// <summary>
        /// <c>CheckAssociatedMaps</c> indicates whether to check in associated maps or Not.
        /// </summary>
        [DataMember]
        public bool CheckAssociatedMaps { get; set; }

        /// <summary>
        /// Both values match their type defaults. They are set again on deserialization, so missing
        /// members read as None and false.
        /// </summary>
        private void Initialize()
        {
            ActivityTypeFilter = ActivityTypeFilters.None;
            CheckAssociatedMaps = false;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
