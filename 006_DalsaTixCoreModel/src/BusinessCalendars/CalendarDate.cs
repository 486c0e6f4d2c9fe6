using System;
using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.BusinessCalendars
{
    /// <summary>
    /// CalendarDate class to hold the date
    /// </summary>
    [DataContract]
    public class CalendarDate
    {

        /// <summary>
        /// Id 0 and Date DateTime.MinValue are the defaults.
        /// </summary>
        public CalendarDate() 
        {
			// Initialize instance variables
			Initialize();
		}

        #region public properties
        /// <summary>
        /// The CalendarDateId for the CalendarDate
        /// </summary>
        ///
        [DataMember]
        public Int64 Id
        {
            // Get member CalendarDateId
            get;

            // Set member CalendarDateId
            set;
        }

        /// <summary>
        /// The date of the CalendarDate. (excludes time)
        /// </summary>
        /// 
        [DataMember]
        public DateTime Date
        {
            // Get member Date
            get;

            // Set member Date
            set;
        }
    	#endregion

        // Initialization method for instance variables
        private void Initialize()
        {
			// Initialize member instance variables here
			Date = new DateTime();
			// OnDeserializing re-runs this because DataContract deserialization skips the
			// constructor, so members missing from the payload keep these defaults.
			Id = 0;
		}

		// On Deserializing
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Initialize instance variables
			Initialize();
		}
    }
}
