using System;
using System.Runtime.Serialization;

using Agility.Sdk.Model.Jobs;

namespace Agility.Sdk.Model.Rest
{
    /// <summary>
    /// Provides the date and time for an activity.
    /// </summary>
    public class CustomDateTime
    {

        /// <summary>
        /// Retrieves the current day. Is normally set to midnight, so only considered the year, month and day.
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

        /// <summary>
        /// Retrieves the hour portion of the activity time.
        /// </summary>
        [DataMember]
        public Int16 Hours { get; set; }

        /// <summary>
        /// Retrieves the minute portion of the activity time.
        /// </summary>
        [DataMember]
        public Int16 Minutes { get; set; }


        /// <summary>
        /// Copies into a new Agility.Sdk.Model.Jobs.CustomDateTime. Date goes across unchanged, so any time part it
        /// carries is kept, while Hours and Minutes travel as separate fields.
        /// </summary>
        public Agility.Sdk.Model.Jobs.CustomDateTime ConvertToSdk()
        {

            var customDateTime = new Agility.Sdk.Model.Jobs.CustomDateTime
            {
                Date = this.Date,
                Hours = this.Hours,
                Minutes = this.Minutes
            };

            return customDateTime;
        }
    }
}
