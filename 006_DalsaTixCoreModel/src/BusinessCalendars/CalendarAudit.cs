using System;
using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.BusinessCalendars
{
    /// <summary>
    /// One change record for a single date. The work-period fields, the day of week and the change
    /// text describe what changed on that date.
    /// </summary>
    [DataContract]
    public class CalendarAudit
    {

        /// <summary>
        /// Constructor for the Calendar Audit class to populate the defaults
        /// </summary>
        public CalendarAudit()
        {
			// Initialize instance variables
			Initialize();
		}

    	/// <summary>
        /// The WPId of the Work Period that has changed for the given Date
        /// </summary>
        ///
        [DataMember]
        public string WPId
        {
            // Get member WPId
            get;

            // Set member WPId
            set;
        }

        /// <summary>
        /// The WP name of the Work Period that has changed for the given Date
        /// </summary>
        ///
        [DataMember]
        public string WPName
        {
            // Get member WPName
            get;

            // Set member WPName
            set;
        }

        /// <summary>
        /// A description of what has changed for the given Date
        /// </summary>
        ///
        [DataMember]
        public string WhatChanged
        {
            // Get member WhatChanged
            get;

            // Set member WhatChanged
            set;
        }

        /// <summary>
        /// The day of week for the audit change
        /// </summary>
        [DataMember]
        public short DayOfWeek
        {
            // Get member DayOfWeek
            get;

            // Set member DayOfWeek
            set;
        }

        /// <summary>
        /// The date for the audit change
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

        // Initialization method for instance variables
        private void Initialize()
        {
			// Initialize member instance variables here
			WhatChanged = String.Empty;
			// DayOfWeek is a plain short here and defaults to 0. Date defaults to
			// DateTime.MinValue.
			DayOfWeek = 0;
			WPId = String.Empty;
			WPName = String.Empty;
			Date = new DateTime();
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
