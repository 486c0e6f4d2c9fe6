/*
 * Describes a due-date filter as a filter type plus two DueDateDetails endpoints: since/from and
 * to. Initialize creates both endpoints on construction and again before deserialization. A
 * payload that omits an endpoint therefore still yields an empty DueDateDetails instead of null.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class DueDateSettings
    {
        private DueDateFilter dueDateFilterType;
        private DueDateDetails sinceOrFromDate;
        private DueDateDetails toDate;

        public DueDateSettings()
        {
            Initialize();
        }

        [DataMember]
        public DueDateFilter DueDateFilterType
        {
            get { return dueDateFilterType; }
            set { dueDateFilterType = value; }
        }

        [DataMember]
        public DueDateDetails SinceOrFromDate
        {
            get { return sinceOrFromDate; }
            set { sinceOrFromDate = value; }
        }

        [DataMember]
        public DueDateDetails ToDate
        {
            get { return toDate; }
            set { toDate = value; }
        }

        /// <summary>
        /// Assigning through the property setters replaces any existing endpoints. During
        /// deserialization, endpoints present in the payload then overwrite these defaults.
        /// </summary>
        private void Initialize()
        {
            SinceOrFromDate = new DueDateDetails();
            ToDate = new DueDateDetails();
        }
        /// <summary>
        /// Needed because deserialization skips the constructor and would otherwise leave both
        /// endpoints null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
