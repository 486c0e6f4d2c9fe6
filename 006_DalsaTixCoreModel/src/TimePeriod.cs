/*
 * Holds a duration split into days, hours, minutes and seconds, plus whole-unit totals, as
 * serializable data.
 */
#region Header

#endregion

#region Using directives

using System;
using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model
{
    [DataContract]
	public class TimePeriod
	{
		/// <summary>
		/// Leaves TotalMinutes, TotalSeconds and FormattedAsString unset. Neither constructor fills
		/// FormattedAsString.
		/// </summary>
		public TimePeriod()
		{
			Days = 0;
			Hours = 0;
			Minutes = 0;
			Seconds = 0;
		}

		public TimePeriod(int timeInSeconds)
		{
			// The parts come from TimeSpan. For example, 90061 gives 1 day, 1 hour, 1 minute and 1
			// second, with TotalMinutes 1501 and TotalSeconds 90061.
			Seconds = TimeSpan.FromSeconds(timeInSeconds).Seconds;
			Minutes = TimeSpan.FromSeconds(timeInSeconds).Minutes;
			Hours = TimeSpan.FromSeconds(timeInSeconds).Hours;
			Days = TimeSpan.FromSeconds(timeInSeconds).Days;
            TotalMinutes = (int)TimeSpan.FromSeconds(timeInSeconds).TotalMinutes;
            TotalSeconds = (int)TimeSpan.FromSeconds(timeInSeconds).TotalSeconds;
		}

		[DataMember]
		public int Days { get; set; }
		[DataMember]
		public int Hours { get; set; }
		[DataMember]
		public int Minutes { get; set; }
		[DataMember]
		public int Seconds { get; set; }
		[DataMember]
		public string FormattedAsString { get; set; }

        [DataMember]
        public int TotalMinutes { get; set; }
        [DataMember]
        public int TotalSeconds { get; set; }
	}
}
