using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars
{
	/// <summary>
	/// Applies structure to a Working Pattern Day.
	/// </summary>
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
	[DataContract]
	public class WorkPatternDay
	{
		/// <summary>
		/// Initializes a new instance of the WorkPatternDay class.
		/// </summary>
		public WorkPatternDay()
		{
			this.Initialize();
		}

		/// <summary>
		/// Initializes a new instance of the WorkPatternDay class.
		/// </summary>
		/// <param name="workPatternDay">The object to copy from.</param>
		public WorkPatternDay(WorkPatternDay workPatternDay)
		{
			// Copies the working flag, both time ranges and the weekday. The debits and credits go
			// into a new DebitsCredits, so the two days never share a list. The source's
			// DebitsCredits must not be null.
			ArgumentValidator.ValidateForNotNull("workPatternDay", workPatternDay);

			this.IsWorkingDay = workPatternDay.IsWorkingDay;
			this.StartTime1Hours = workPatternDay.StartTime1Hours;
			this.StartTime1Minutes = workPatternDay.StartTime1Minutes;
			this.EndTime1Hours = workPatternDay.EndTime1Hours;
			this.EndTime1Minutes = workPatternDay.EndTime1Minutes;
			this.StartTime2Hours = workPatternDay.StartTime2Hours;
			this.StartTime2Minutes = workPatternDay.StartTime2Minutes;
			this.EndTime2Hours = workPatternDay.EndTime2Hours;
			this.EndTime2Minutes = workPatternDay.EndTime2Minutes;
			this.DayOfWeek = workPatternDay.DayOfWeek;
			this.DebitsCredits = new DebitsCredits();
			this.DebitsCredits = this.DebitsCredits.Assign(workPatternDay.DebitsCredits);
		}

		/// <summary>
		/// Gets or sets the hours component of the first start time.
		/// </summary>
		[DataMember]
		public short StartTime1Hours { get; set; }

		/// <summary>
		/// Gets or sets the minutes component of the first start time.
		/// </summary>
		[DataMember]
		public short StartTime1Minutes { get; set; }

		/// <summary>
		/// Gets or sets the hours component of the first end time.
		/// </summary>
		[DataMember]
		public short EndTime1Hours { get; set; }

		/// <summary>
		/// Gets or sets the minutes component of the first end time.
		/// </summary>
		[DataMember]
		public short EndTime1Minutes { get; set; }

		/// <summary>
		/// Gets or sets the hours component of the second start time.
		/// </summary>
		[DataMember]
		public short StartTime2Hours { get; set; }

		/// <summary>
		/// Gets or sets the minutes component of the second start time.
		/// </summary>
		[DataMember]
		public short StartTime2Minutes { get; set; }

		/// <summary>
		/// Gets or sets the hours component of the second end time.
		/// </summary>
		[DataMember]
		public short EndTime2Hours { get; set; }

		/// <summary>
		/// Gets or sets the minutes component of the second end time.
		/// </summary>
		[DataMember]
		public short EndTime2Minutes { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this day is a working day.
		/// </summary>
		[DataMember]
		public short IsWorkingDay { get; set; }

		/// <summary>
		/// Gets or sets the day of the week.
		/// </summary>
		[DataMember]
		public global::DalsaTix.Core.Model.Enumerations.DayOfWeek DayOfWeek { get; set; }

		/// <summary>
		/// Gets or sets the comment for the workpattern day.
		/// </summary>
		[DataMember]
		public string Comment { get; set; }

		/// <summary>
		/// Gets or sets the DebitsCredits for this object.
		/// </summary>
		[DataMember]
		public DebitsCredits DebitsCredits { get; set; }

		/// <summary>
		/// Adds the given debits credits to this day.
		/// </summary>
		/// <param name="debitsCredits">The debits credits to add.</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
		public void AddDebitsCredits(DebitsCredits debitsCredits)
		{
			// Adds copies to this day. Entries already present are kept, and repeats are not
			// removed.
			this.DebitsCredits = this.DebitsCredits.PlusEqual(debitsCredits);
		}

		/// <summary>
		/// Returns True if this WorkPattern day is a working day.
		/// </summary>
		/// <returns>True if this is a working day otherwise false.</returns>
		public bool IsAWorkingDay()
		{
			bool isWorking = false;

			// Only 1 counts as working; 0, -1 and any other value do not.
			if (this.IsWorkingDay == 1)
			{
				isWorking = true;
			}

			return isWorking;
		}

		/// <summary>
		/// Returns True if this WorkPattern day overrides the Global Calendar day, that is when its working day value is set.
		/// </summary>
		/// <returns>True if this is overriding otherwise false.</returns>
		public bool OverridesGlobal()
		{
			bool overrides = false;

			// Any value except -1 overrides, so 0 is a non-working day that still overrides the
			// global day.
			if (this.IsWorkingDay != -1)
			{
				overrides = true;
			}

			return overrides;
		}

		/// <summary>
		/// Compares a WorkPatternDay with this one and adds the differences to the collection.
		/// </summary>
		/// <param name="workPatternId">The work pattern id.</param>
		/// <param name="workPatternName">The name of work pattern.</param>
		/// <param name="dayToCompare">The WorkPatternDay object that will be compared to.</param>
		/// <param name="differences">The calendar audit colleciton to add to.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Need method to allow build to succeed")]
		public void Compare(ref string workPatternId, ref string workPatternName, ref WorkPatternDay dayToCompare, ref CalendarAuditCollection differences)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("workPatternId", workPatternId);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("differences", differences);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("workPatternName", workPatternName);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("dayToCompare", dayToCompare);

			// dayToCompare is the earlier state. Working status is reported only when it flips
			// between 1 and some other value, so a change between 0 and -1 writes nothing because
			// neither is working.
			if (dayToCompare.IsAWorkingDay() == false && this.IsAWorkingDay() == true)
			{
				CalendarAudit calendarAudit = new CalendarAudit();
				calendarAudit.WPId = workPatternId;
				calendarAudit.WPName = workPatternName;
				calendarAudit.WhatChanged = Strings.GetString(StringName.CalendarWPDayIsWorkDayMessage);
				calendarAudit.DayOfWeek = (short)this.DayOfWeek;
				differences.Add(calendarAudit);
			}

			if (dayToCompare.IsAWorkingDay() == true && this.IsAWorkingDay() == false)
			{
				CalendarAudit calendarAudit = new CalendarAudit();
				calendarAudit.WPId = workPatternId;
				calendarAudit.WPName = workPatternName;
				calendarAudit.WhatChanged = Strings.GetString(StringName.CalendarWPDayNoLongerWorkDayMessage);
				calendarAudit.DayOfWeek = (short)this.DayOfWeek;
				differences.Add(calendarAudit);
			}

			// If any of the eight time fields differs, one entry lists all four times before and
			// after. Only working status and these fields are compared here.
			if (dayToCompare.StartTime1Hours != this.StartTime1Hours || dayToCompare.StartTime1Minutes != this.StartTime1Minutes || dayToCompare.EndTime1Hours != this.EndTime1Hours || dayToCompare.EndTime1Minutes != this.EndTime1Minutes || dayToCompare.StartTime2Hours != this.StartTime2Hours || dayToCompare.StartTime2Minutes != this.StartTime2Minutes || dayToCompare.EndTime2Hours != this.EndTime2Hours || dayToCompare.EndTime2Minutes != this.EndTime2Minutes)
			{
				// At present in the UI we can only select for two ranges, when this rule is changed to accomodate for more
				// change this.
				CalendarAudit calendarAudit = new CalendarAudit();
				calendarAudit.WPId = workPatternId;
				calendarAudit.WPName = workPatternName;
				calendarAudit.DayOfWeek = (short)this.DayOfWeek;

				// Times print as hours:minutes without padding, so 8 and 0 give "8:0".
				string firstWas = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", dayToCompare.StartTime1Hours.ToString(CultureInfo.InvariantCulture), dayToCompare.StartTime1Minutes.ToString(CultureInfo.InvariantCulture));
				string secondWas = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", dayToCompare.EndTime1Hours.ToString(CultureInfo.InvariantCulture), dayToCompare.EndTime1Minutes.ToString(CultureInfo.InvariantCulture));
				string thirdWas = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", dayToCompare.StartTime2Hours.ToString(CultureInfo.InvariantCulture), dayToCompare.StartTime2Minutes.ToString(CultureInfo.InvariantCulture));
				string fourthWas = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", dayToCompare.EndTime2Hours.ToString(CultureInfo.InvariantCulture), dayToCompare.EndTime2Minutes.ToString(CultureInfo.InvariantCulture));
				string firstIs = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", this.StartTime1Hours.ToString(CultureInfo.InvariantCulture), this.StartTime1Minutes.ToString(CultureInfo.InvariantCulture));
				string secondIs = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", this.EndTime1Hours.ToString(CultureInfo.InvariantCulture), this.EndTime1Minutes.ToString(CultureInfo.InvariantCulture));
				string thirdIs = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", this.StartTime2Hours.ToString(CultureInfo.InvariantCulture), this.StartTime2Minutes.ToString(CultureInfo.InvariantCulture));
				string fourthIs = string.Format(CultureInfo.InvariantCulture, "{0}:{1}", this.EndTime2Hours.ToString(CultureInfo.InvariantCulture), this.EndTime2Minutes.ToString(CultureInfo.InvariantCulture));
				// Template slots: {0} to {3} are the earlier start1, end1, start2 and end2, and
				// {4} to {7} are the current ones.
				string isMessageWhatChanged = Strings.GetString(StringName.CalendarTimeDistributionMessage);
				string finalMessageWhatChanged = string.Format(CultureInfo.InvariantCulture, isMessageWhatChanged, firstWas, secondWas, thirdWas, fourthWas, firstIs, secondIs, thirdIs, fourthIs);
				calendarAudit.WhatChanged = finalMessageWhatChanged;
				differences.Add(calendarAudit);
			}
		}

		#region Helper Functions
		/// <summary>
		/// Initializes the object.
		/// </summary>
		private void Initialize()
		{
			// Keeps DebitsCredits non-null for both new and deserialized days.
			this.DebitsCredits = new DebitsCredits();
		}

		/// <summary>
		/// Called from ReadObject() when an object is being read.
		/// </summary>
		/// <param name="context">The streaming context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			this.Initialize();
		}
		#endregion
	}
}
