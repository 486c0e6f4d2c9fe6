using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Model.BusinessCalendars
{
	/// <summary>
	/// A class representing business calendar.
	/// </summary>
	[SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
	[SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1027:TabsMustNotBeUsed", Justification = "it is a proper name for us.")]
	[DataContract]
    public class Calendar
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Calendar"/> class.
		/// </summary>
		public Calendar()
		{
			// The collections must exist before the public Initialize adds to Days and the date
			// lists.
			this.Initialize();
		}
        /// <summary>
        /// Gets or sets days.
        /// </summary>
        [DataMember]
		public CalendarDayCollection Days { get; set; }

		/// <summary>
		/// Gets or sets work pattern list.
		/// </summary>
		[DataMember]
		public WorkPatterns WorkPatternList { get; set; }
        /// <summary>
        /// Gets or sets nonworking days.
        /// </summary>
        [DataMember]
		public CalendarDateCollection NonworkingDays { get; set; }

		/// <summary>
		/// Gets or sets overidden working days.
		/// </summary>
		[DataMember]
		public CalendarDateCollection OveriddenWorkingDays { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether there is a linked group resource.
		/// </summary>
		[DataMember]
		public bool UseOnLoanGroupResourceID { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether resource group is valid.
		/// </summary>
		[DataMember]
		public bool IsResourceGroupValid { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to get only LoanCredit value.
		/// </summary>
		[DataMember]
		public bool GetOnlyLoanCredit { get; set; }

        /// <summary>
        /// Gets or sets id of On Load Group Resource.
        /// </summary>
        [DataMember]
		public string OnLoanGroupResourceID { get; set; }
        /// <summary>
        /// Gets or sets load timespan.
        /// </summary>
        [DataMember]
		public TimeSpan LoanTimespan { get; set; }

		/// <summary>
		/// Gets or sets linked resource calendar start date.
		/// </summary>
		[DataMember]
		public DateTime? ActiveCalendarStartTime { get; set; }

		/// <summary>
		/// Gets or sets linked resource calendar end date.
		/// </summary>
		[DataMember]
		public DateTime? ActiveCalendarEndTime { get; set; }

		/// <summary>
		/// Method that sets load timespan.
		/// </summary>
		/// <param name="loanTimespan">Time span.</param>
        public void SetLoanTimespan(TimeSpan loanTimespan)
        {
            // This adds to the running total rather than replacing it. Calls with 2h and then 30m
            // leave LoanTimespan at 2h30m.
            LoanTimespan += loanTimespan;
		}

		/// <summary>
		/// Gets default work pattern.
		/// </summary>
		/// <returns>Work pattern.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public WorkPattern GetDefaultWorkPattern()
		{
			return this.WorkPatternList.GetDefaultWorkPattern();
		}

		/// <summary>
		/// Gets work pattern for given work pattern ID.
		/// </summary>
		/// <param name="workPatternID">Work pattern ID.</param>
		/// <returns>Work pattern.</returns>
		public WorkPattern GetWorkPattern(string workPatternID)
		{
			return this.WorkPatternList.GetWorkPatternFromID(workPatternID);
		}

		/// <summary>
		/// Gets global work pattern.
		/// </summary>
		/// <returns>Work pattern.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public WorkPattern GetGlobalWorkPattern()
		{
			return this.WorkPatternList.GetGlobalWorkPattern();
		}

        /// <summary>
        /// Adds a new Work Pattern to the calendar.
        /// </summary>
        /// <param name="workPattern">The work pattern.</param>
        public void AddWorkPattern(WorkPattern workPattern)
		{
			if (workPattern != null)
			{
				this.WorkPatternList.SetWorkPattern(workPattern);
			}
		}

		/// <summary>
		/// Removes a new Work Pattern to the calendar.
		/// </summary>
		/// <param name="workPattern">The work pattern.</param>
		public void RemoveWorkPattern(WorkPattern workPattern)
		{
			if (workPattern != null)
			{
				this.WorkPatternList.RemoveWorkPattern(workPattern);
			}
		}

		/// <summary>
		/// Checks if it is overridden work pattern day.
		/// </summary>
		/// <param name="overiddenWPDays">Overriden days.</param>
		/// <param name="date">Date to be validated.</param>
		/// <returns>A value indicating whether the day is overridden work pattern day or not.</returns>
		public bool IsOveriddenWorkPatternDay(CalendarDateCollection overiddenWPDays, DateTime date)
		{
            ArgumentValidator.ValidateForNotNull(nameof(overiddenWPDays), overiddenWPDays);

            // Matching uses the calendar date only, so time of day is ignored. An empty collection
            // gives false.
            Int32 count = overiddenWPDays.Count;
			for (Int32 i = 0; i < count; i++)
			{
				DateTime date2 = overiddenWPDays[i].Date;
				if (date2.Year == date.Year)
				{
					if (date2.Month == date.Month)
					{
						if (date2.Day == date.Day)
						{
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checks is On Loan Group resource id is used.
		/// </summary>
		/// <returns>A value indicating whether On Loan Group resource id is used or not.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
		public bool GetUseOnLoanGroupResourceId()
		{
			return this.UseOnLoanGroupResourceID;
		}

		/// <summary>
		/// Gets Id of On Load Group Resource.
		/// </summary>
		/// <returns>On Loan Group resource id value.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
		public string GetOnLoanGroupResourceId()
		{
			return this.OnLoanGroupResourceID;
		}

		/// <summary>
		/// Gets a value indicating whether to get the Loan Credit value.
		/// </summary>
		/// <returns>a value indicating whether to get the Loan Credit value.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Naming", "CA1726:UsePreferredTerms", Justification = "Need to allow build to succeed")]
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
		public bool GetFlagToGetOnlyLoanCredit()
		{
			return this.GetOnlyLoanCredit;
		}

		/// <summary>
		/// Initializes the calendar.
		/// </summary>
		/// <param name="nonworkingDays">Non working days.</param>
		/// <param name="overiddenWorkingDays">Overidden working days.</param>
		/// <param name="defaultWorkPattern">Default work pattern.</param>
		/// <param name="overiddenWPDays">Overiden work pattern days.</param>
		/// <param name="workPatterns">Collection of work patterns.</param>
		/// <param name="dailyStartTime1Hours">Daily start time1 hours.</param>
		/// <param name="dailyStartTime1Minutes">Daily start time1 minutes.</param>
		/// <param name="dailyEndTime1Hours">Daily end time1 hours.</param>
		/// <param name="dailyEndTime1Minutes">Daily end time1 minutes.</param>
		/// <param name="dailyStartTime2Hours">Daily start time2 hours.</param>
		/// <param name="dailyStartTime2Minutes">Daily start time2 minutes.</param>
		/// <param name="dailyEndTime2Hours">Daily end time2 hours.</param>
		/// <param name="dailyEndTime2Minutes">Daily end time2 minutes.</param>
		/// <param name="useStartAndEndDate">Use start and end date parameters.</param>
		/// <param name="startDate">The start date.</param>
		/// <param name="endDate">The end date.</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
		public void Initialize(CalendarDayCollection nonworkingDays, CalendarDayCollection overiddenWorkingDays, WorkPattern defaultWorkPattern, CalendarDateCollection overiddenWPDays, WorkPatternCollection workPatterns, Int16 dailyStartTime1Hours, Int16 dailyStartTime1Minutes, Int16 dailyEndTime1Hours, Int16 dailyEndTime1Minutes, Int16 dailyStartTime2Hours, Int16 dailyStartTime2Minutes, Int16 dailyEndTime2Hours, Int16 dailyEndTime2Minutes, bool useStartAndEndDate, DateTime startDate, DateTime endDate)
		{
			//By default this should be true
			this.IsResourceGroupValid = true;
			// Patterns must be in place before the global pattern is fetched and before GetDay is
			// called in the loop.
			this.SetupWorkPatterns(defaultWorkPattern, workPatterns);
			DateTime firstCalendarDateTime = default(DateTime);
			DateTime lastCalendarDateTime = default(DateTime);
			if (useStartAndEndDate)
			{
				// Start with start date passed in
				firstCalendarDateTime = startDate;

				// End with end date passed in
				lastCalendarDateTime = endDate;
			}
			else
			{
                GetRuntimeCalendarStartAndEndDates(ref firstCalendarDateTime, ref lastCalendarDateTime);
            }

			// Lookups in NonworkingDays and OveriddenWorkingDays compare the whole DateTime. A
			// stored date matches only when its time of day equals runningDateTime's, and the
			// default range starts at midnight.
			DateTime runningDateTime = firstCalendarDateTime;
			TimeSpan nextDay = new TimeSpan(1, 0, 0, 0);

			//Build hash tables
			GenerateHashtables(firstCalendarDateTime, lastCalendarDateTime, nonworkingDays, overiddenWorkingDays);

			//Get the global work pattern
			WorkPattern globalWorkPattern = this.GetGlobalWorkPattern();

			// The last date is included.
			while (runningDateTime <= lastCalendarDateTime)
			{
				bool customWorkingHoursSpecified = false;

				// These are reset from the daily parameters on every pass so that one day's
				// pattern or override hours never carry into the next day.
				short customStartTime1Hours = dailyStartTime1Hours;
				short customStartTime1Minutes = dailyStartTime1Minutes;
				short customEndTime1Hours = dailyEndTime1Hours;
				short customEndTime1Minutes = dailyEndTime1Minutes;
				short customStartTime2Hours = dailyStartTime2Hours;
				short customStartTime2Minutes = dailyStartTime2Minutes;
				short customEndTime2Hours = dailyEndTime2Hours;
				short customEndTime2Minutes = dailyEndTime2Minutes;

				// System.DayOfWeek numbers Sunday as 0. The cast takes Enumerations.DayOfWeek to
				// number Sunday as 1 through Saturday as 7.
				Enumerations.DayOfWeek dayOfWeek = (Enumerations.DayOfWeek)((int)runningDateTime.DayOfWeek + 1);

				// Get the work pattern day to be used.
				WorkPatternDay workPatternDay = null;
				// With explicit start and end dates, no work pattern day is looked up. Every day
				// then uses the daily hours passed in and is working unless it is listed as
				// non-working or falls outside the active range.
				if (!useStartAndEndDate)
				{
					if (globalWorkPattern != null)
					{
						WorkPatternDay globalWPDay = globalWorkPattern.GetDay(dayOfWeek);
						workPatternDay = this.WorkPatternList.GetDay(runningDateTime, globalWPDay);
					}
					else
					{
						workPatternDay = this.WorkPatternList.GetDay(runningDateTime, null);
					}
				}

				// Set default values at start of while loop
				bool isNonworkingDay = false;

				// Set the data determined from work pattern first - if work pattern day is null then
				// defaults set in CalendarDay apply
				if (workPatternDay != null)
				{
					customStartTime1Hours = workPatternDay.StartTime1Hours;
					customStartTime1Minutes = workPatternDay.StartTime1Minutes;
					customEndTime1Hours = workPatternDay.EndTime1Hours;
					customEndTime1Minutes = workPatternDay.EndTime1Minutes;
					customStartTime2Hours = workPatternDay.StartTime2Hours;
					customStartTime2Minutes = workPatternDay.StartTime2Minutes;
					customEndTime2Hours = workPatternDay.EndTime2Hours;
					customEndTime2Minutes = workPatternDay.EndTime2Minutes;

					// Any positive IsWorkingDay counts as working. Zero or a negative value makes
					// the day non-working.
					if (workPatternDay.IsWorkingDay > 0)
					{
						isNonworkingDay = false;
					}
					else
					{
						isNonworkingDay = true;
					}
				}

				long foundIndex = 0;
				// Listing a date as non-working overrides a working pattern day. A later
				// overridden working day can still clear it.
				if (this.IsNonworkingDay(runningDateTime, ref foundIndex))
				{
					isNonworkingDay = true;
				}

				// These parameters are needed for checking if date is overridden working day and for checking hours
				short overiddenWorkingDayStartTime1Hours = 0;
				short overiddenWorkingDayStartTime1Minutes = 0;
				short overiddenWorkingDayEndTime1Hours = 0;
				short overiddenWorkingDayEndTime1Minutes = 0;
				short overiddenWorkingDayStartTime2Hours = 0;
				short overiddenWorkingDayStartTime2Minutes = 0;
				short overiddenWorkingDayEndTime2Hours = 0;
				short overiddenWorkingDayEndTime2Minutes = 0;

				var overiddenWorkingDayDebitsCredits = new DebitsCredits();

				// The order of these checks sets precedence: the work pattern first, then the
				// non-working list, then the overridden working day, then the active range. An
				// overridden working day clears isNonworkingDay, so it has to come after the
				// non-working check. The active-range check comes last so that nothing can turn a
				// day outside the range back into a working day.
				bool isOveriddenWorkingDay = IsOveriddenWorkingDay(runningDateTime, overiddenWorkingDays, ref customWorkingHoursSpecified, ref overiddenWorkingDayStartTime1Hours, ref overiddenWorkingDayStartTime1Minutes, ref overiddenWorkingDayEndTime1Hours, ref overiddenWorkingDayEndTime1Minutes, ref overiddenWorkingDayStartTime2Hours, ref overiddenWorkingDayStartTime2Minutes, ref overiddenWorkingDayEndTime2Hours, ref overiddenWorkingDayEndTime2Minutes, ref foundIndex, ref overiddenWorkingDayDebitsCredits);

				// Check if non working day is overridden working day
				if (!isOveriddenWorkingDay)
				{
					// The non-working day's debits and credits are read only when the date is not
					// an overridden working day. The overridden entry's values take precedence.
					this.IsOveriddenNonworkingDay(runningDateTime, nonworkingDays, ref overiddenWorkingDayDebitsCredits);
				}

				DebitsCredits overiddenDebitCredits = new DebitsCredits();
				// This copies the entries so the CalendarDay holds its own DebitCredit objects
				// rather than ones shared with the source collection.
				overiddenDebitCredits = this.SetupDebitCredits(overiddenWorkingDayDebitsCredits);

				if (isOveriddenWorkingDay)
				{
					// If the custom working hours specified overide the defaults
					isNonworkingDay = false;
					// Without custom hours, an overridden working day keeps the pattern or daily
					// hours and only becomes a working day.
					if (customWorkingHoursSpecified)
					{
						customStartTime1Hours = overiddenWorkingDayStartTime1Hours;
						customStartTime1Minutes = overiddenWorkingDayStartTime1Minutes;
						customEndTime1Hours = overiddenWorkingDayEndTime1Hours;
						customEndTime1Minutes = overiddenWorkingDayEndTime1Minutes;
						customStartTime2Hours = overiddenWorkingDayStartTime2Hours;
						customStartTime2Minutes = overiddenWorkingDayStartTime2Minutes;
						customEndTime2Hours = overiddenWorkingDayEndTime2Hours;
						customEndTime2Minutes = overiddenWorkingDayEndTime2Minutes;
					}
				}

				//Set nonworking day if resource is not active
				bool isResourceActive = this.IsResourceActive(runningDateTime);
				if (!isResourceActive)
				{
					isNonworkingDay = true;
				}

				CalendarDay calendarDay = new CalendarDay(runningDateTime, isNonworkingDay, customWorkingHoursSpecified, customStartTime1Hours, customStartTime1Minutes, customEndTime1Hours, customEndTime1Minutes, customStartTime2Hours, customStartTime2Minutes, customEndTime2Hours, customEndTime2Minutes, this);
				// Days outside the active range get no debits or credits at all.
				if (isResourceActive)
				{
					if (workPatternDay != null)
					{
						// Only add the debits and credits to the calendar if it is applicable
						var isOveriddenWorkPatternDay = IsOveriddenWorkPatternDay(overiddenWPDays, runningDateTime);
						// Work pattern debits and credits are left out on days listed in
						// overiddenWPDays. The override debits and credits are still added below.
						if (!isOveriddenWorkPatternDay)
						{
							calendarDay.DebitsCredits = calendarDay.DebitsCredits.Assign(workPatternDay.DebitsCredits);
						}
					}

					calendarDay.AddDebitsCredits(overiddenDebitCredits);
				}

				// Days is appended in date order with exactly one entry per date.
				// GetWorkingTimeBetweenDates and the future and past date walks step by index and
				// depend on that order.
				this.Days.Add(calendarDay);
				runningDateTime += nextDay;
			}
		}

		/// <summary>
		/// Gets debits credits for resource.
		/// </summary>
		/// <param name="startDate">Start date.</param>
		/// <param name="endDate">End date.</param>
		/// <param name="debits">Trance span debits.</param>
		/// <param name="credits">Trance span credits.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
		public void GetDebitsCreditsForResource(DateTime startDate, DateTime endDate, ref TimeSpan debits, ref TimeSpan credits)
		{
			TimeSpan trancespanDebits = new TimeSpan(0, 0, 0);
			TimeSpan trancespanCredits = new TimeSpan(0, 0, 0);

			// Both ends are truncated to midnight so the first and last days are counted whole and
			// inclusively.
			DateTime calendarStartDate = new DateTime(startDate.Year, startDate.Month, startDate.Day, 0, 0, 0);
			DateTime calendarEndDate = new DateTime(endDate.Year, endDate.Month, endDate.Day, 0, 0, 0);

			if (this.Days != null)
			{
				foreach (CalendarDay day in this.Days)
				{
					if (day.Date >= calendarStartDate && day.Date <= calendarEndDate)
					{
						foreach (DebitCredit debitCredit in day.DebitsCredits.DebitCredits)
						{
							// A DebitOrCredit of zero is a debit. Any other value is a credit.
							if (debitCredit.DebitOrCredit == 0)
							{
								// DurationInMinutes is in minutes, so 90 adds 1h30m.
								trancespanDebits = trancespanDebits.Add(new TimeSpan(0, (int)debitCredit.DurationInMinutes, 0));
							}
							else
							{
								trancespanCredits = trancespanCredits.Add(new TimeSpan(0, (int)debitCredit.DurationInMinutes, 0));
							}
						}
					}
				}
			}

			// The ref outputs are replaced, not added to.
			debits = trancespanDebits;
			credits = trancespanCredits;
		}

		/// <summary>
		/// Method that tests is resource active.
		/// </summary>
		/// <param name="currentDate">Date to test.</param>
		/// <returns>A value indicating whether resource is active or not.</returns>
		public bool IsResourceActive(DateTime currentDate)
		{
			// A null bound leaves that side open. Both bounds are inclusive and include time of
			// day, so a start of 09:00 makes that date's midnight entry inactive.
			if (this.ActiveCalendarStartTime != null)
			{
				if (currentDate < this.ActiveCalendarStartTime)
				{
					return false;
				}
			}

			if (this.ActiveCalendarEndTime != null)
			{
				if (currentDate > this.ActiveCalendarEndTime)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Gets runtime calendar start and end dates.
		/// </summary>
		/// <param name="startDateTime">Start date time.</param>
		/// <param name="endDateTime">End date time.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
		public void GetRuntimeCalendarStartAndEndDates(ref DateTime startDateTime, ref DateTime endDateTime)
		{
			// This is the same eleven-year window that ValidateRuntimeDate allows. Keeping the two
			// in step means every date that passes validation has an entry in a calendar built
			// over the default range. That is roughly 4,000 days.
			var minYears = DateTime.Now.Year - 5;
			var maxYears = DateTime.Now.Year + 5;

			startDateTime = new DateTime(minYears, 1, 1, 0, 0, 0);

			endDateTime = new DateTime(maxYears, 12, 31, 0, 0, 0);
		}

		/// <summary>
		/// Commit calendar as audit.
		/// </summary>
		/// <param name="calendarToCompare">Calendar to compare.</param>
		/// <param name="differences">Calendar diffrences.</param>
		/// <param name="workPatternDifferences">Work pattern differences.</param>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
		public void Compare(Calendar calendarToCompare, ref CalendarAuditCollection differences, ref CalendarAuditCollection workPatternDifferences)
		{
            ArgumentValidator.ValidateForNotNull(nameof(calendarToCompare), calendarToCompare);
            ArgumentValidator.ValidateForNotNull(nameof(differences), differences);
            ArgumentValidator.ValidateForNotNull(nameof(workPatternDifferences), workPatternDifferences);

            var thisDays = this.Days;
			var compareToDays = calendarToCompare.Days;

			// Days are paired by position. Both calendars must be built over the same range, and
			// calendarToCompare needs at least as many days as this one.
			var daysCount = this.Days.Count;
			for (var i = 0; i < daysCount; i++)
			{
				var thisDay = thisDays[i];
				var compareToDay = compareToDays[i];

				thisDay.Compare(ref compareToDay, ref differences);
			}

			this.WorkPatternList.Compare(calendarToCompare.WorkPatternList, ref workPatternDifferences);
		}

        /// <summary>
        /// Setups new Work Pattern.
        /// </summary>
        /// <param name="workPattern">Work pattern.</param>
        public void SetupWorkPattern(WorkPattern workPattern)
		{
            ArgumentValidator.ValidateForNotNull(nameof(workPattern), workPattern);

            // This builds new WorkPattern, WorkPatternDay and DebitCredit objects, so later edits
            // to the caller's pattern do not reach the calendar. The field list must be kept in
            // step with UpdateWorkPattern when new members are added.
            var newWorkPattern = new WorkPattern();
			newWorkPattern.EndDate = workPattern.EndDate;
            newWorkPattern.EndDateSpecified = workPattern.EndDateSpecified;
			newWorkPattern.IsDefault = workPattern.IsDefault;
			newWorkPattern.IsGlobal = workPattern.IsGlobal;
			newWorkPattern.StartDate = workPattern.StartDate;
            newWorkPattern.StartDateSpecified = workPattern.StartDateSpecified;
            newWorkPattern.WorkPatternID = workPattern.WorkPatternID;
			newWorkPattern.WorkPatternName = workPattern.WorkPatternName;

			if (workPattern.WorkPatternDays != null)
			{
				newWorkPattern.WorkPatternDays = new WorkPatternDayCollection();
				var workPatternDaysCount = workPattern.WorkPatternDays.Count;
				for (var j = 0; j < workPatternDaysCount; j++)
				{
					var workPatternDay = new WorkPatternDay();
					workPatternDay.DayOfWeek = workPattern.WorkPatternDays[j].DayOfWeek;
					workPatternDay.EndTime1Hours = workPattern.WorkPatternDays[j].EndTime1Hours;
					workPatternDay.EndTime1Minutes = workPattern.WorkPatternDays[j].EndTime1Minutes;
					workPatternDay.EndTime2Hours = workPattern.WorkPatternDays[j].EndTime2Hours;
					workPatternDay.EndTime2Minutes = workPattern.WorkPatternDays[j].EndTime2Minutes;
					workPatternDay.IsWorkingDay = workPattern.WorkPatternDays[j].IsWorkingDay;
					workPatternDay.StartTime1Hours = workPattern.WorkPatternDays[j].StartTime1Hours;
					workPatternDay.StartTime1Minutes = workPattern.WorkPatternDays[j].StartTime1Minutes;
					workPatternDay.StartTime2Hours = workPattern.WorkPatternDays[j].StartTime2Hours;
					workPatternDay.StartTime2Minutes = workPattern.WorkPatternDays[j].StartTime2Minutes;
					if (workPattern.WorkPatternDays[j].DebitsCredits != null)
					{
						workPatternDay.DebitsCredits = new DebitsCredits();
						if (workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits != null)
						{
							workPatternDay.DebitsCredits.DebitCredits = new DebitCreditCollection();
							var workpatterndaysDebitCreditsCount = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits.Count;
							for (var k = 0; k < workpatterndaysDebitCreditsCount; k++)
							{
								var debitCredit = new DebitCredit();
								debitCredit.DebitOrCredit = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].DebitOrCredit;
								debitCredit.DurationInMinutes = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].DurationInMinutes;
								debitCredit.OnLoanToGroupResourceID = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].OnLoanToGroupResourceID;
								debitCredit.OnLoanToGroupResourceName = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].OnLoanToGroupResourceName;
								debitCredit.TimeCategoryID = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].TimeCategoryID;
								debitCredit.TimeCategoryName = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].TimeCategoryName;
								debitCredit.UniqueID = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].UniqueID;
								workPatternDay.DebitsCredits.DebitCredits.Add(debitCredit);
							}
						}
					}

					newWorkPattern.WorkPatternDays.Add(workPatternDay);
				}
			}

			// The list is recreated when null so that the copy is always stored.
			if (this.WorkPatternList == null)
			{
				this.WorkPatternList = new WorkPatterns();
			}

			this.WorkPatternList.SetWorkPattern(newWorkPattern);
		}

		/// <summary>
		/// Setups new Work Pattern.
		/// </summary>
		/// <param name="defaultWorkPattern">Default work pattern.</param>
		/// <param name="workPatterns">Work Patterns.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Need method to allow build to succeed")]
		public void SetupWorkPatterns(WorkPattern defaultWorkPattern, WorkPatternCollection workPatterns)
		{
			// The default pattern is added only when it has an ID. It is set up before the other
			// patterns.
			if (!String.IsNullOrEmpty(defaultWorkPattern.WorkPatternID))
			{
				this.SetupWorkPattern(defaultWorkPattern);
			}

			if (workPatterns != null)
			{
				foreach (WorkPattern workpattern in workPatterns)
				{
					this.SetupWorkPattern(workpattern);
				}
			}
		}

		/// <summary>
		/// Updates the given work pattern.
		/// </summary>
		/// <param name="workPattern">The work pattern.</param>
		/// <returns>Updated work pattern.</returns>
		public WorkPattern UpdateWorkPattern(WorkPattern workPattern)
		{
            ArgumentValidator.ValidateForNotNull(nameof(workPattern), workPattern);

            // This is the same copy as SetupWorkPattern, but the result is returned instead of
            // being stored in WorkPatternList.
            var newWorkPattern = new WorkPattern();
			newWorkPattern.EndDate = workPattern.EndDate;
            newWorkPattern.EndDateSpecified = workPattern.EndDateSpecified;
			newWorkPattern.IsDefault = workPattern.IsDefault;
			newWorkPattern.IsGlobal = workPattern.IsGlobal;
			newWorkPattern.StartDate = workPattern.StartDate;
            newWorkPattern.StartDateSpecified = workPattern.StartDateSpecified;
            newWorkPattern.WorkPatternID = workPattern.WorkPatternID;
			newWorkPattern.WorkPatternName = workPattern.WorkPatternName;

			if (workPattern.WorkPatternDays != null)
			{
				newWorkPattern.WorkPatternDays = new WorkPatternDayCollection();
				var workPatternDaysCount = workPattern.WorkPatternDays.Count;
				for (var j = 0; j < workPatternDaysCount; j++)
				{
					var workPatternDay = new WorkPatternDay();
					workPatternDay.DayOfWeek = workPattern.WorkPatternDays[j].DayOfWeek;
					workPatternDay.EndTime1Hours = workPattern.WorkPatternDays[j].EndTime1Hours;
					workPatternDay.EndTime1Minutes = workPattern.WorkPatternDays[j].EndTime1Minutes;
					workPatternDay.EndTime2Hours = workPattern.WorkPatternDays[j].EndTime2Hours;
					workPatternDay.EndTime2Minutes = workPattern.WorkPatternDays[j].EndTime2Minutes;
					workPatternDay.IsWorkingDay = workPattern.WorkPatternDays[j].IsWorkingDay;
					workPatternDay.StartTime1Hours = workPattern.WorkPatternDays[j].StartTime1Hours;
					workPatternDay.StartTime1Minutes = workPattern.WorkPatternDays[j].StartTime1Minutes;
					workPatternDay.StartTime2Hours = workPattern.WorkPatternDays[j].StartTime2Hours;
					workPatternDay.StartTime2Minutes = workPattern.WorkPatternDays[j].StartTime2Minutes;
					if (workPattern.WorkPatternDays[j].DebitsCredits != null)
					{
						workPatternDay.DebitsCredits = new DebitsCredits();
						if (workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits != null)
						{
							workPatternDay.DebitsCredits.DebitCredits = new DebitCreditCollection();
							var workpatterndaysDebitCreditsCount = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits.Count;
							for (var k = 0; k < workpatterndaysDebitCreditsCount; k++)
							{
								var debitCredit = new DebitCredit();
								debitCredit.DebitOrCredit = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].DebitOrCredit;
								debitCredit.DurationInMinutes = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].DurationInMinutes;
								debitCredit.OnLoanToGroupResourceID = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].OnLoanToGroupResourceID;
								debitCredit.OnLoanToGroupResourceName = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].OnLoanToGroupResourceName;
								debitCredit.TimeCategoryID = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].TimeCategoryID;
								debitCredit.TimeCategoryName = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].TimeCategoryName;
								debitCredit.UniqueID = workPattern.WorkPatternDays[j].DebitsCredits.DebitCredits[k].UniqueID;
								workPatternDay.DebitsCredits.DebitCredits.Add(debitCredit);
							}
						}
					}

					newWorkPattern.WorkPatternDays.Add(workPatternDay);
				}
			}

			return newWorkPattern;
		}

		/// <summary>
		/// Updates an arrays of work patterns.
		/// </summary>
		/// <returns>Work pattern.</returns>
		public WorkPattern UpdateWorkPatternArray1()
		{
			var defaultWorkPattern = this.GetDefaultWorkPattern();
			return this.UpdateWorkPattern(defaultWorkPattern);
		}

		/// <summary>
		/// Updates an arrays of work patterns.
		/// </summary>
		/// <returns>Collection of work patterns.</returns>
		public WorkPatternCollection UpdateWorkPatternArray2()
		{
			// When there are no patterns, an empty collection is returned rather than null.
			WorkPatternCollection workpatterns = new WorkPatternCollection();
			if (this.WorkPatternList != null)
			{
				if (this.WorkPatternList.WorkPatternList != null)
				{
					foreach (WorkPattern workPattern in this.WorkPatternList.WorkPatternList)
					{
						WorkPattern newWorkPattern = this.UpdateWorkPattern(workPattern);
						workpatterns.Add(newWorkPattern);
					}
				}
			}

			return workpatterns;
		}

		/// <summary>
		/// Updates an arrays of debits and credits.
		/// </summary>
		/// <param name="debitsCredits">Debits and credits.</param>
		/// <returns>Updated debits and credits.</returns>
		public DebitsCredits UpdateDebitsCreditsArray(DebitsCredits debitsCredits)
		{
            ArgumentValidator.ValidateForNotNull(nameof(debitsCredits), debitsCredits);

            // When the source has no DebitCredits list, null is returned rather than an empty
            // object.
            DebitsCredits debitsCreditslocal = null;
			if (debitsCredits.DebitCredits != null)
			{
				debitsCreditslocal = new DebitsCredits();
				if (debitsCredits.DebitCredits != null)
				{
					debitsCreditslocal.DebitCredits = new DebitCreditCollection();
					for (var k = 0; k < debitsCredits.DebitCredits.Count; k++)
					{
						var debitCredit = new DebitCredit();
						debitCredit.DebitOrCredit = debitsCredits.DebitCredits[k].DebitOrCredit;
						debitCredit.DurationInMinutes = debitsCredits.DebitCredits[k].DurationInMinutes;
						debitCredit.OnLoanToGroupResourceID = debitsCredits.DebitCredits[k].OnLoanToGroupResourceID;
						debitCredit.OnLoanToGroupResourceName = debitsCredits.DebitCredits[k].OnLoanToGroupResourceName;
						debitCredit.TimeCategoryID = debitsCredits.DebitCredits[k].TimeCategoryID;
						debitCredit.TimeCategoryName = debitsCredits.DebitCredits[k].TimeCategoryName;
						debitCredit.UniqueID = debitsCredits.DebitCredits[k].UniqueID;
						debitsCreditslocal.DebitCredits.Add(debitCredit);
					}
				}
			}

			return debitsCreditslocal;
		}

		/// <summary>
		/// Set up debits and credits.
		/// </summary>
		/// <param name="debitsCredits">Debits and credits.</param>
		/// <returns>Debits and credits.</returns>
		public DebitsCredits SetupDebitCredits(DebitsCredits debitsCredits)
		{
            ArgumentValidator.ValidateForNotNull(nameof(debitsCredits), debitsCredits);

            // As in UpdateDebitsCreditsArray, null is returned when the source has no DebitCredits
            // list.
            DebitsCredits debitsCreditslocal = null;
			if (debitsCredits.DebitCredits != null)
			{
				debitsCreditslocal = new DebitsCredits();
				if (debitsCredits.DebitCredits != null)
				{
					debitsCreditslocal.DebitCredits = new DebitCreditCollection();
					for (var k = 0; k < debitsCredits.DebitCredits.Count; k++)
					{
						var debitCredit = new DebitCredit();
						debitCredit.DebitOrCredit = debitsCredits.DebitCredits[k].DebitOrCredit;
						debitCredit.DurationInMinutes = debitsCredits.DebitCredits[k].DurationInMinutes;
						debitCredit.OnLoanToGroupResourceID = debitsCredits.DebitCredits[k].OnLoanToGroupResourceID;
						debitCredit.OnLoanToGroupResourceName = debitsCredits.DebitCredits[k].OnLoanToGroupResourceName;
						debitCredit.TimeCategoryID = debitsCredits.DebitCredits[k].TimeCategoryID;
						debitCredit.TimeCategoryName = debitsCredits.DebitCredits[k].TimeCategoryName;
						debitCredit.UniqueID = debitsCredits.DebitCredits[k].UniqueID;
						debitsCreditslocal.DebitCredits.Add(debitCredit);
					}
				}
			}

			return debitsCreditslocal;
		}

		/// <summary>
		/// Generates hash tables.
		/// </summary>
		/// <param name="firstCalendarDateTime">First calendar date.</param>
		/// <param name="lastCalendarDateTime">Last calendar date.</param>
		/// <param name="nonworkingDays">Nonworking days.</param>
		/// <param name="overiddenWorkingDays">Overiden working days.</param>
		public void GenerateHashtables(DateTime firstCalendarDateTime, DateTime lastCalendarDateTime, CalendarDayCollection nonworkingDays, CalendarDayCollection overiddenWorkingDays)
		{
            ArgumentValidator.ValidateForNotNull(nameof(nonworkingDays), nonworkingDays);
            ArgumentValidator.ValidateForNotNull(nameof(overiddenWorkingDays), overiddenWorkingDays);

            // Only dates inside the inclusive range are kept. Id records the position in the
            // source collection so that foundIndex can point back into it. Entries are appended,
            // and the existing contents are not cleared.
            Int32 count = nonworkingDays.Count;

			if (count > 0)
			{
				for (Int32 i = 0; i < count; i++)
				{
					DateTime nonWorkingDate = nonworkingDays[i].Date;
					if (nonWorkingDate >= firstCalendarDateTime)
					{
						if (nonWorkingDate <= lastCalendarDateTime)
						{
							CalendarDate date = new CalendarDate();

							date.Date = nonWorkingDate;
							date.Id = i;

							this.NonworkingDays.Add(date);
						}
					}
				}
			}

			count = overiddenWorkingDays.Count;
			if (count > 0)
			{
				for (Int32 j = 0; j < count; j++)
				{
					DateTime overiddenDate = overiddenWorkingDays[j].Date;
					if (overiddenDate >= firstCalendarDateTime)
					{
						if (overiddenDate <= lastCalendarDateTime)
						{
							CalendarDate date = new CalendarDate();

							date.Date = overiddenDate;
							date.Id = j;

							this.OveriddenWorkingDays.Add(date);
						}
					}
				}
			}
		}

		/// <summary>
		/// Checks it is non working day.
		/// </summary>
		/// <param name="dateToCheck">The date to check.</param>
		/// <param name="foundIndex">Found index.</param>
		/// <returns>A value indicating whether the day is non working day or not.</returns>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		public bool IsNonworkingDay(DateTime dateToCheck, ref Int64 foundIndex)
		{
			bool isNonworkingDay = false;
			// -1 means the date is not listed. Otherwise foundIndex is the Id stored by
			// GenerateHashtables.
			foundIndex = -1;

			CalendarDate date = this.NonworkingDays.Find(item => item.Date == dateToCheck);
			if (date != null)
			{
				foundIndex = date.Id;
					isNonworkingDay = true;
			}

			return isNonworkingDay;
		}

		/// <summary>
		/// Remove non working day.
		/// </summary>
		/// <param name="dateToCheck">The date to check.</param>
		/// <returns>A value indicating whether the day was removed or not.</returns>
		public bool RemoveNonworkingDay(DateTime dateToCheck)
		{
			bool returnValue = false;

			CalendarDate date = this.NonworkingDays.Find(item => item.Date == dateToCheck);

			if (date != null)
			{
				returnValue = true;
				// Only the first matching entry is removed.
				returnValue = this.NonworkingDays.Remove(date);
			}

			return returnValue;
		}

		/// <summary>
		/// Adds new non working day.
		/// </summary>
		/// <param name="dateToCheck">The date to check.</param>
		/// <param name="index">The index.</param>
		public void AddNonworkingDay(DateTime dateToCheck, Int64 index)
		{
			// There is no duplicate check. Find returns the first of any duplicates, so a later
			// entry for the same date is never seen by lookups.
			var date = new CalendarDate();
			date.Date = dateToCheck;
			date.Id = index;
			this.NonworkingDays.Add(date);
		}

		/// <summary>
		/// Checks the overidden working day.
		/// </summary>
		/// <param name="dateToCheck">The date to check.</param>
		/// <param name="overiddenWorkingDays">Overidden working days.</param>
		/// <param name="customWorkingHoursSpecified">Custom working hours specified.</param>
		/// <param name="customStartTime1Hours">Custom start time1 hours.</param>
		/// <param name="customStartTime1Minutes">Custom start time1 minutes.</param>
		/// <param name="customEndTime1Hours">Custom end time1 hours.</param>
		/// <param name="customEndTime1Minutes">Custom end time1 minutes.</param>
		/// <param name="customStartTime2Hours">Custom start time2 hours.</param>
		/// <param name="customStartTime2Minutes">Custom start time2 minutes.</param>
		/// <param name="customEndTime2Hours">Custom end time2 hours.</param>
		/// <param name="customEndTime2Minutes">Custom end time2 minutes.</param>
		/// <param name="foundIndex">Found index.</param>
		/// <param name="debitsCredits">Debits and credits.</param>
		/// <returns>A value indicating whether the day is overridden working day or not.</returns>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		public bool IsOveriddenWorkingDay(DateTime dateToCheck, CalendarDayCollection overiddenWorkingDays, ref bool customWorkingHoursSpecified, ref short customStartTime1Hours, ref short customStartTime1Minutes, ref short customEndTime1Hours, ref short customEndTime1Minutes, ref short customStartTime2Hours, ref short customStartTime2Minutes, ref short customEndTime2Hours, ref short customEndTime2Minutes, ref Int64 foundIndex, ref DebitsCredits debitsCredits)
		{
            ArgumentValidator.ValidateForNotNull(nameof(overiddenWorkingDays), overiddenWorkingDays);
            ArgumentValidator.ValidateForNotNull(nameof(customWorkingHoursSpecified), customWorkingHoursSpecified);
            ArgumentValidator.ValidateForNotNull(nameof(customStartTime1Hours), customStartTime1Hours);
            ArgumentValidator.ValidateForNotNull(nameof(customStartTime1Minutes), customStartTime1Minutes);
            ArgumentValidator.ValidateForNotNull(nameof(customEndTime1Hours), customEndTime1Hours);
            ArgumentValidator.ValidateForNotNull(nameof(customEndTime1Minutes), customEndTime1Minutes);
            ArgumentValidator.ValidateForNotNull(nameof(customStartTime2Hours), customStartTime2Hours);
            ArgumentValidator.ValidateForNotNull(nameof(customStartTime2Minutes), customStartTime2Minutes);
            ArgumentValidator.ValidateForNotNull(nameof(customEndTime2Hours), customEndTime2Hours);
            ArgumentValidator.ValidateForNotNull(nameof(customEndTime2Minutes), customEndTime2Minutes);
            ArgumentValidator.ValidateForNotNull(nameof(foundIndex), foundIndex);
            ArgumentValidator.ValidateForNotNull(nameof(debitsCredits), debitsCredits);

            bool isOveriddenWorkingDay = false;

			// -1 means the date is not an overridden working day.
			foundIndex = -1;
			// Whether the date counts as overridden depends on the range-filtered
			// OveriddenWorkingDays. The hours and debits come from the full collection passed in.
			CalendarDate date = this.OveriddenWorkingDays.Find(item => item.Date == dateToCheck);

			if (date != null)
			{
				isOveriddenWorkingDay = true;
				foundIndex = date.Id;
			}

			// only need to do following if this date is an overidden working date
			if (isOveriddenWorkingDay)
			{
				// check if custom hours are specified
				CalendarDay calendarOveriddenWorkingDay = overiddenWorkingDays.Find(item => item.Date == dateToCheck);

				bool tempCustomWorkingHoursSpecified = false;
				// If the full collection has no entry for the date, custom hours are treated as
				// not specified.
				if (calendarOveriddenWorkingDay != null)
				{
					tempCustomWorkingHoursSpecified = calendarOveriddenWorkingDay.WorkingHoursSpecified;
				}

				// This is written only for overridden dates. Otherwise the caller's value is left
				// as it was.
				customWorkingHoursSpecified = tempCustomWorkingHoursSpecified;

				// set custom working hours if they are specified
				if (customWorkingHoursSpecified)
				{
					customStartTime1Hours = calendarOveriddenWorkingDay.StartTime1Hours;
					customStartTime1Minutes = calendarOveriddenWorkingDay.StartTime1Minutes;
					customEndTime1Hours = calendarOveriddenWorkingDay.EndTime1Hours;
					customEndTime1Minutes = calendarOveriddenWorkingDay.EndTime1Minutes;
					customStartTime2Hours = calendarOveriddenWorkingDay.StartTime2Hours;
					customStartTime2Minutes = calendarOveriddenWorkingDay.StartTime2Minutes;
					customEndTime2Hours = calendarOveriddenWorkingDay.EndTime2Hours;
					customEndTime2Minutes = calendarOveriddenWorkingDay.EndTime2Minutes;
				}

				if (debitsCredits == null)
				{
					debitsCredits = new DebitsCredits();
				}

				if (calendarOveriddenWorkingDay != null)
				{
					debitsCredits = debitsCredits.Assign(calendarOveriddenWorkingDay.DebitsCredits);
				}
			}

			return isOveriddenWorkingDay;
		}

		/// <summary>
		/// Checks the overidden non working day.
		/// </summary>
		/// <param name="dateToCheck">The date to check.</param>
		/// <param name="overiddenNonworkingDays">Overiden non working days.</param>
		/// <param name="debitsCredits">Debits and credits.</param>
		/// <returns>A value indicating whether the day is overidden non working day or not.</returns>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		public bool IsOveriddenNonworkingDay(DateTime dateToCheck, CalendarDayCollection overiddenNonworkingDays, ref DebitsCredits debitsCredits)
		{
            ArgumentValidator.ValidateForNotNull(nameof(overiddenNonworkingDays), overiddenNonworkingDays);
            ArgumentValidator.ValidateForNotNull(nameof(debitsCredits), debitsCredits);

            // This method will check if non working day is overridden working
			// day - the debits and credits are set on the non-working day object
			bool isOveriddenNonworkingDay = false;

			// This returns true for any date in NonworkingDays. Debits and credits are copied only
			// when the full collection also has an entry for that date.
			CalendarDate nonWorkingDay = this.NonworkingDays.Find(item => item.Date == dateToCheck);

			if (nonWorkingDay != null)
			{
				isOveriddenNonworkingDay = true;
			}

			// only need to do following if this date is an overidden non working date
			if (isOveriddenNonworkingDay)
			{
				// check if custom hours are specified
				CalendarDay calendarOveriddenNonworkingDay = overiddenNonworkingDays.Find(item => item.Date == dateToCheck);

				if (calendarOveriddenNonworkingDay != null)
				{
					debitsCredits = debitsCredits.Assign(calendarOveriddenNonworkingDay.DebitsCredits);
				}
			}

			return isOveriddenNonworkingDay;
		}

		/// <summary>
		/// Removes overidden working day.
		/// </summary>
		/// <param name="dateToCheck">The date to check.</param>
		/// <returns>A value indicating whether the operation succeeded pr not.</returns>
		public bool RemoveOveriddenWorkingDay(DateTime dateToCheck)
		{
			bool returnValue = false;

			CalendarDate date = this.OveriddenWorkingDays.Find(item => item.Date == dateToCheck);

			if (date != null)
			{
				returnValue = true;
				returnValue = this.OveriddenWorkingDays.Remove(date);
			}

			return returnValue;
		}

		/// <summary>
		/// Adds new overiden working day.
		/// </summary>
		/// <param name="dateToCheck">The date to check.</param>
		/// <param name="index">The index.</param>
		public void AddOveriddenWorkingDay(DateTime dateToCheck, Int64 index)
		{
			// As with AddNonworkingDay, duplicates are not checked.
			var date = new CalendarDate();
			date.Date = dateToCheck;
			date.Id = index;
			this.OveriddenWorkingDays.Add(date);
		}

		/// <summary>
		/// Gets calendar day with given date.
		/// </summary>
		/// <param name="dayToRetrieve">Date to retrieve.</param>
		/// <param name="dateIndex">Date index.</param>
		/// <returns>The calendar day.</returns>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
		public CalendarDay GetCalendarDay(DateTime dayToRetrieve, ref Int32 dateIndex)
		{
			this.ValidateRuntimeDate(dayToRetrieve);

			CalendarDay returnDay = null;
			dateIndex = -1;
			// The scan does not stop early, so if a date appears more than once the last match
			// wins. When no entry matches, null is returned and dateIndex stays -1.
			for (Int32 i = 0; i < this.Days.Count; i++)
			{
				CalendarDay calendarDay = this.Days[i];

				if (this.IsSameDay(calendarDay.Date, dayToRetrieve))
				{
					returnDay = calendarDay;
					dateIndex = i;
				}
			}

			return returnDay;
		}

		/// <summary>
		/// Gets working time between two dates.
		/// </summary>
		/// <param name="firstDate">First date.</param>
		/// <param name="secondDate">Second date.</param>
		/// <returns>Time between two dates.</returns>
		public TimeSpan GetWorkingTimeBetweenDates(DateTime firstDate, DateTime secondDate)
		{
			this.ValidateRuntimeDate(firstDate);
			this.ValidateRuntimeDate(secondDate);

			TimeSpan workingDuration = new TimeSpan();
			Int32 index = -1;

			// The working time is the rest of the first day, plus every whole day in between, plus
			// the start of the last day up to secondDate. firstDate must fall on or before
			// secondDate because the walk only moves forward.
			CalendarDay day = this.GetCalendarDay(firstDate, ref index);
			bool isSameDay = this.IsSameDay(firstDate, secondDate);

			if (isSameDay)
			{
				workingDuration = workingDuration.Add(day.GetWorkingTimeBetweenDateTimesInDay(firstDate, secondDate));
			}
			else
			{
				workingDuration = workingDuration.Add(day.GetWorkingTimeFromDateTimeToDayEnd(firstDate, true));
				index++;
				day = this.Days[index];
			}

			while (isSameDay == false)
			{
				// Check if day is the next day that we will need the time to get to the end time of this day
				if (this.IsSameDay(day.Date, secondDate))
				{
					isSameDay = true;
					workingDuration = workingDuration.Add(day.GetWorkingTimeFromDayStartToDateTime(secondDate, true));
				}
				else
				{
					workingDuration = workingDuration.Add(day.GetWorkingTimespan(true));

					index++;
					day = this.Days[index];
				}
			}

			return workingDuration;
		}

		/// <summary>
		/// Gets future date using working time.
		/// </summary>
		/// <param name="fromDate">Start date.</param>
		/// <param name="workingTimespan">Working time span to add.</param>
		/// <returns>Future date calculated using working time.</returns>
		public DateTime GetFutureDateUsingWorkingTime(DateTime fromDate, TimeSpan workingTimespan)
		{
			this.ValidateRuntimeDate(fromDate);

			DateTime futureDateTime = fromDate;
			Int32 index = -1;

			CalendarDay day = this.GetCalendarDay(fromDate, ref index);

			TimeSpan addedWorkingTimeSpan = new TimeSpan();
			bool isFinished = false;

			// The comparison is strict. If the span exactly equals the time left in the first day,
			// the walk moves on and the result becomes the start of the next working day rather
			// than the end of this one.
			if (workingTimespan < day.GetWorkingTimeFromDateTimeToDayEnd(fromDate, false))
			{
				futureDateTime = day.AddWorkingTimeToDateTimeInDay(fromDate, workingTimespan);
				isFinished = true;
			}
			else
			{
				addedWorkingTimeSpan += day.GetWorkingTimeFromDateTimeToDayEnd(fromDate, false);

				index++;
				day = this.Days[index];
			}

			while (isFinished == false)
			{
				// When the full span has already been used, non-working days are skipped. The
				// result is the start of the next working day.
				if (addedWorkingTimeSpan == workingTimespan)
				{
					if (day.IsWorkingDay())
					{
						futureDateTime = day.GetDayStart();
						isFinished = true;
					}
				}
				else if (addedWorkingTimeSpan + day.GetWorkingTimespan(false) > workingTimespan)
				{
					// For example, adding 10h with 3h left today and 8h on the next day gives 3 +
					// 8 = 11, which is over 10. The result lands 7h into that next day.
					futureDateTime = day.AddWorkingTimeToDayStart(workingTimespan - addedWorkingTimeSpan);
					isFinished = true;
				}

				addedWorkingTimeSpan += day.GetWorkingTimespan(false);

				index++;
				// If the walk runs past the last entry in Days, the value reached so far is
				// returned. That is fromDate if no day was found.
				if (index > (this.Days.Count - 1))
				{
					return futureDateTime;
				}

				day = this.Days[index];
			}

			return futureDateTime;
		}

		/// <summary>
		/// Gets past using working time.
		/// </summary>
		/// <param name="fromDate">Start date.</param>
		/// <param name="workingTimespan">Working time span to subtract.</param>
		/// <returns>Past date calculated using working time.</returns>
		public DateTime GetPastDateUsingWorkingTime(DateTime fromDate, TimeSpan workingTimespan)
		{
			this.ValidateRuntimeDate(fromDate);

			// Every path that finishes replaces this starting value.
			var futureDateTime = DateTime.Now;
			Int32 index = -1;

			CalendarDay day = this.GetCalendarDay(fromDate, ref index);

			TimeSpan addedWorkingTimeSpan = new TimeSpan();
			bool isFinished = false;

			if (workingTimespan < day.GetWorkingTimeFromDayStartToDateTime(fromDate, false))
			{
				futureDateTime = day.SubtractWorkingTimeFromDateTimeInDay(fromDate, workingTimespan);
				isFinished = true;
			}
			else
			{
				addedWorkingTimeSpan += day.GetWorkingTimeFromDayStartToDateTime(fromDate, false);

				index--;
				day = this.Days[index];
			}

			while (isFinished == false)
			{
				if (addedWorkingTimeSpan == workingTimespan)
				{
					if (day.IsWorkingDay())
					{
						futureDateTime = day.GetDayEnd();
						isFinished = true;
					}
				}
				else if (addedWorkingTimeSpan + day.GetWorkingTimespan(false) > workingTimespan)
				{
					// For example, subtracting 10h with 3h worked so far today and 8h on the
					// previous day gives 3 + 8 = 11. The result is 7h before that day's end.
					futureDateTime = day.SubtractWorkingTimeFromDayEnd(workingTimespan - addedWorkingTimeSpan);
					isFinished = true;
				}

				addedWorkingTimeSpan += day.GetWorkingTimespan(false);

				index--;
				// Once a result is found the walk stops, so a result on the first entry of Days
				// does not read before it.
				if (isFinished)
				{
					return futureDateTime;
				}

				day = this.Days[index];
			}

			return futureDateTime;
		}

        /// <summary>
        /// Validates if date is in range.
        /// </summary>
        /// <param name="date">Date.</param>
        public void ValidateRuntimeDate(DateTime date)
        {
            // Only the year is checked, and the window is relative to the current clock. A date
            // that is accepted now can be refused once the year changes.
            var minYears = DateTime.Now.Year - 5;
            var maxYears = DateTime.Now.Year + 5;

            var new_date = new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);

            if ((new_date.Year < minYears) || (new_date.Year > maxYears))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidCalendarDateRange, null);
            }
        }

		/// <summary>
		/// Checks if days are same.
		/// </summary>
		/// <param name="firstDay">First day.</param>
		/// <param name="secondDay">Second day.</param>
		/// <returns>A value indicating whether the days are same or not.</returns>
		public bool IsSameDay(DateTime firstDay, DateTime secondDay)
		{
			DateTime date1 = this.GetDateForComparison(firstDay);
			DateTime date2 = this.GetDateForComparison(secondDay);

            // Only Year, Month and Day of the arguments are compared, so time of day does not
            // affect the result.
            if (firstDay.Year == secondDay.Year)
            {
                if (firstDay.Month == secondDay.Month)
                {
                    if (firstDay.Day == secondDay.Day)
                    {
                        return true;
                    }
                }
            }

            return false;
		}

		/// <summary>
		/// Gets date for comparison.
		/// </summary>
		/// <param name="dateToCompare">Date to compare.</param>
		/// <returns>Date for comparison.</returns>
		public DateTime GetDateForComparison(DateTime dateToCompare)
		{
			// This drops milliseconds, and the result's Kind is Unspecified.
			return new DateTime(dateToCompare.Year, dateToCompare.Month, dateToCompare.Day, dateToCompare.Hour, dateToCompare.Minute, dateToCompare.Second);
		}

		/// <summary>
		/// Initialize calendar.
		/// </summary>
		private void Initialize()
		{
			this.GetOnlyLoanCredit = false;
			this.LoanTimespan = new TimeSpan(0, 0, 0, 0);
			this.Days = new CalendarDayCollection();
			this.WorkPatternList = new WorkPatterns();
			this.NonworkingDays = new CalendarDateCollection();
			this.OveriddenWorkingDays = new CalendarDateCollection();
			this.ActiveCalendarStartTime = null;
			this.ActiveCalendarEndTime = null;
			// This default is also set again at the start of the public Initialize.
			this.IsResourceGroupValid = true;
		}

		/// <summary>
		/// Call when the file be deserialized.
		/// </summary>
		/// <param name="context">Serialization context.</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// DataContractSerializer does not run constructors, so this sets up empty collections
			// and defaults before the members are read. Members missing from the payload keep
			// these values instead of being null.
			this.Initialize();
		}
	}
}
