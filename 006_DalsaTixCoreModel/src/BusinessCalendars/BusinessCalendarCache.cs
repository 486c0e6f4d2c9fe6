using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars {
    /// <summary>
    /// Used to cache a Metadata Model Business Calendar.
    /// </summary>
    [DataContract]
    public class BusinessCalendarCache {

        /// <summary>
        /// Initializes a new instance of the <see cref="BusinessCalendarCache"/> class.
        /// </summary>
        public BusinessCalendarCache() {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the non work days.
        /// </summary>
        /// <value>The non work days.</value>
        [DataMember]
        public CalendarDayCollection NonworkingDays { get; set; }

        /// <summary>
        /// Gets or sets the overidden work days.
        /// </summary>
        /// <value>The overidden work days.</value>
        [DataMember]
        public CalendarDayCollection OveriddenWorkingDays { get; set; }

        /// <summary>
        /// Gets or sets the base work hours.
        /// </summary>
        /// <value>The base work hours.</value>
        [DataMember]
        public CalendarDay WorkingHours { get; set; }

        /// <summary>
        /// Gets or sets the work pattern.
        /// </summary>
        /// <value>The work pattern.</value>
        [DataMember]
        public WorkPattern WorkPattern { get; set; }

        [DataMember]
        public CalendarDateCollection OveriddenWorkPatternDays {
            get;
            set;
        }

        /// <summary>
        /// Every collection member starts empty and the other members start null, so a new or
        /// deserialized cache can be filled at once. Any new DataMember belongs in this list too.
        /// </summary>
        private void Initialize() {
            NonworkingDays = new CalendarDayCollection();
            OveriddenWorkingDays = new CalendarDayCollection();
            OveriddenWorkPatternDays = new CalendarDateCollection();
            WorkingHours = null;
            WorkPattern = null;
        }
        
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context) {
            // DataContractSerializer builds the object without running the constructor, so this
            // hook is the only place Initialize runs before members are read. Any member absent
            // from the payload keeps the value Initialize gave it.
            Initialize();
        }
    }
}
