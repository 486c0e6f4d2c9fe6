using Agility.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessCalendars
{
	/// <summary>
	/// Applies structure to a Working Pattern.
	/// </summary>
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
	[DataContract]
	public class WorkPattern
	{
		/// <summary>
		/// Initializes a new instance of the WorkPattern class.
		/// </summary>
		public WorkPattern()
		{
			this.Initialize();
		}

		#region Properties
		/// <summary>
		/// Gets or sets the days for this work pattern.
		/// </summary>
		[DataMember]
		public WorkPatternDayCollection WorkPatternDays { get; set; }

		/// <summary>
		/// Gets or sets the work pattern id.
		/// </summary>
		[DataMember]
		public string WorkPatternID { get; set; }

		/// <summary>
		/// Gets or sets the work pattern name.
		/// </summary>
		[DataMember]
		public string WorkPatternName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether there is a start date. False = no start date, true = there is a start date.
		/// </summary>
		[DataMember]
		public bool StartDateSpecified { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether there is an end date. False = there is no end date, true = there is an end date.
		/// </summary>
		[DataMember]
		public bool EndDateSpecified { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this is the default work pattern (if true).
		/// </summary>
		[DataMember]
		public bool IsDefault { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this is the global work pattern (if true).
		/// </summary>
		[DataMember]
		public bool IsGlobal { get; set; }

		/// <summary>
		/// Gets or sets the start date when this work pattern is valid. If this is null then there is no start date to the work pattern.
		/// </summary>
		[DataMember]
		public DateTime? StartDate { get; set; }

		/// <summary>
		/// Gets or sets the end date when this work pattern no longer is valid. If this is null then there is no end date to the work pattern.
		/// </summary>
		[DataMember]
		public DateTime? EndDate { get; set; }
		#endregion

		#region Functions
		/// <summary>
		/// Gets the work day that a specified date represents in this work pattern.
		/// </summary>
		/// <param name="date">The date to find the work pattern day for.</param>
		/// <returns>A workpattern day object which represents the date in the calendar.</returns>
		public WorkPatternDay GetDay(DateTime date)
		{
			// System.DayOfWeek runs from Sunday 0 to Saturday 6, and adding 1 maps it to 1 to 7,
			// the range Compare walks. A Wednesday (3) looks up day 4.
			global::DalsaTix.Core.Model.Enumerations.DayOfWeek dayOfWeek = (global::DalsaTix.Core.Model.Enumerations.DayOfWeek)((int)(date.DayOfWeek + 1));
			return this.GetDay(dayOfWeek);
		}

		/// <summary>
		/// Gets the work day that a specified date represents in this work pattern.
		/// </summary>
		/// <param name="dayOfWeek">The day of week.</param>
		/// <returns>A workpattern day object which represents the dayOfWeek in the calendar.</returns>
		public WorkPatternDay GetDay(global::DalsaTix.Core.Model.Enumerations.DayOfWeek dayOfWeek)
		{
			// Null slots are skipped and the first day with a matching DayOfWeek wins. Null is
			// returned when none matches, so callers must check.
			for (int temp = 0; temp < this.WorkPatternDays.Count; temp++)
			{
				WorkPatternDay workPatternDay = this.WorkPatternDays[temp];

				if (workPatternDay != null)
				{
					if (workPatternDay.DayOfWeek == dayOfWeek)
					{
						return workPatternDay;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Sets the day of a DateTime in a work pattern.
		/// </summary>
		/// <param name="dayOfWeek">The day to set the day.</param>
		/// <param name="workPatternDay">The work pattern day to set.</param>
		/// <returns>The work pattern day that has been set.</returns>
		public WorkPatternDay SetDay(global::DalsaTix.Core.Model.Enumerations.DayOfWeek dayOfWeek, WorkPatternDay workPatternDay)
		{
			WorkPatternDay newDay = this.GetDay(dayOfWeek);
			if (newDay != null)
			{
				this.WorkPatternDays.Remove(newDay);
			}

			newDay = new WorkPatternDay(workPatternDay);
			this.WorkPatternDays.Add(newDay);
			return newDay;
		}

		/// <summary>
		/// Compares another WorkPattern to this one.
		/// </summary>
		/// <param name="differences">The calendar audit colleciton to add to.</param>
		/// <param name="workPatternToCompare">The WorkPattern that will be compared to this.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Need method to allow build to succeed")]
		public void Compare(ref WorkPattern workPatternToCompare, ref CalendarAuditCollection differences)
		{
			// This pattern is the current state ("is") and workPatternToCompare is the earlier one
			// ("was"). One pattern-level entry is written if any header field differs, then each
			// weekday is compared.
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("workPatternToCompare", workPatternToCompare);
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("differences", differences);
			bool difference = false;

			if (this.StartDateSpecified != workPatternToCompare.StartDateSpecified)
			{
				difference = true;
			}

			if (this.EndDateSpecified != workPatternToCompare.EndDateSpecified)
			{
				difference = true;
			}

			// Lifted comparison on DateTime?: two nulls are equal, while a null and a value are
			// not.
			if (this.StartDate != workPatternToCompare.StartDate)
			{
				difference = true;
			}

			if (this.EndDate != workPatternToCompare.EndDate)
			{
				difference = true;
			}

			// Names compare case-insensitively, so a rename that changes only case writes no entry
			// on its own. IsGlobal is not compared. Both names must be non-null.
			if (this.WorkPatternName.ToUpper(CultureInfo.InvariantCulture) != workPatternToCompare.WorkPatternName.ToUpper(CultureInfo.InvariantCulture) || this.IsDefault != workPatternToCompare.IsDefault || this.StartDateSpecified != workPatternToCompare.StartDateSpecified || this.EndDateSpecified != workPatternToCompare.EndDateSpecified || difference == true)
			{
				CalendarAudit calendarAudit = new CalendarAudit();
				calendarAudit.WPId = this.WorkPatternID;
				calendarAudit.WPName = this.WorkPatternName;
				// -1 marks an entry for the whole pattern rather than for a weekday.
				calendarAudit.DayOfWeek = -1;
				string wasIsDefault = Strings.GetString(StringName.CalendarYesMessage);
				if (workPatternToCompare.IsDefault == false)
				{
					wasIsDefault = Strings.GetString(StringName.CalendarNoMessage);
				}

				string wasName = workPatternToCompare.WorkPatternName;

				string wasStartDate = Strings.GetString(StringName.CalendarEmptyDateMessage);

				// A date appears only when its Specified flag is set. Otherwise the empty-date
				// text is used even if a value is present.
				if (workPatternToCompare.StartDateSpecified)
				{
					wasStartDate = VariableConverter.ConvertToUniversalTime(workPatternToCompare.StartDate, VariableDateFormat.UniversalDateWithoutTime).ToString();
				}

				string wasEndDate = Strings.GetString(StringName.CalendarEmptyDateMessage);

				if (workPatternToCompare.EndDateSpecified)
				{
					wasEndDate = VariableConverter.ConvertToUniversalTime(workPatternToCompare.EndDate, VariableDateFormat.UniversalDateWithoutTime).ToString();
				}

				string isIsDefault = Strings.GetString(StringName.CalendarYesMessage);
				if (this.IsDefault == false)
				{
					isIsDefault = Strings.GetString(StringName.CalendarNoMessage);
				}

				string isName = this.WorkPatternName;

				string isStartDate = Strings.GetString(StringName.CalendarEmptyDateMessage);

				if (this.StartDateSpecified)
				{
					isStartDate = VariableConverter.ConvertToUniversalTime(this.StartDate, VariableDateFormat.UniversalDateWithoutTime).ToString();
				}

				string isEndDate = Strings.GetString(StringName.CalendarEmptyDateMessage);

				if (this.EndDateSpecified)
				{
					isEndDate = VariableConverter.ConvertToUniversalTime(this.EndDate, VariableDateFormat.UniversalDateWithoutTime).ToString();
				}

				string whatDifferencesMessage = Strings.GetString(StringName.CalendarWPDifferencesMessage);
				// Template slots: {0} to {3} are the earlier default flag, name, start and end,
				// and {4} to {7} are the current ones.
				string whatChangedMessage = string.Format(CultureInfo.InvariantCulture, whatDifferencesMessage, wasIsDefault, wasName, wasStartDate, wasEndDate, isIsDefault, isName, isStartDate, isEndDate);
				calendarAudit.WhatChanged = whatChangedMessage;

				differences.Add(calendarAudit);
			}

			// Compare Day by Day.
			for (int temp = 1; temp <= 7; temp++)
			{
				// Walks weekdays 1 to 7, matching GetDay(DateTime). A day missing from either
				// pattern is skipped, so adding or dropping a whole day writes no entry.
				WorkPatternDay dayFromTemps = this.GetDay((global::DalsaTix.Core.Model.Enumerations.DayOfWeek)temp);
				WorkPatternDay dayFromTheirs = workPatternToCompare.GetDay((global::DalsaTix.Core.Model.Enumerations.DayOfWeek)temp);

				if (dayFromTemps != null && dayFromTheirs != null)
				{
					// Copied to locals because properties cannot be passed by ref.
					string workPatternId = this.WorkPatternID;
					string workPatternName = this.WorkPatternName;
					dayFromTemps.Compare(ref workPatternId, ref workPatternName, ref dayFromTheirs, ref differences);
				}
			}
		}
		#endregion

		#region Helper Methods
		/// <summary>
		/// Initializes the object.
		/// </summary>
		private void Initialize()
		{
			this.EndDateSpecified = false;
			this.StartDateSpecified = false;
			this.IsDefault = false;
			this.IsGlobal = false;
			this.WorkPatternID = string.Empty;
			this.WorkPatternName = string.Empty;

			this.WorkPatternDays = new WorkPatternDayCollection();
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
