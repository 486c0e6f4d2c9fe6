/*
 * Models one day of a business calendar: whether it is a working day, up to two working time
 * ranges held as hour and minute fields, the day's debits and credits, and the Calendar that owns
 * it. The GetStartTime and GetEndTime methods place those fields on Date. Every higher-level query
 * (working time before or after a moment, working time between two moments, adding or subtracting
 * working time) is built from those four moments and the two range tests. Results can pass through
 * ApplyAnyDebitsCreditsToTimespan, which reads settings from Calendar, so Calendar must be set
 * before those paths run. Compare records differences from another day as CalendarAudit entries,
 * and the CODE_ANALYSIS symbol keeps the SuppressMessage attributes in the build.
 */
#define CODE_ANALYSIS
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using Agility.Common;

namespace DalsaTix.Core.Model.BusinessCalendars
{
    /// <summary>
    /// CalendarDay class to hold the definition of each day in the Calendar
    /// </summary>
    [DataContract]
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1600:ElementsMustBeDocumented", Justification = "Do not want to document helper methods")]
    public class CalendarDay
    {

        /// <summary>
        /// Default constructor for CalendarDay Model
        /// </summary>
        public CalendarDay() 
        {
			// Initialize instance variables
			Initialize();
		}

        /// <summary>
        /// Sets every stored member except Comment. Hours and minutes are not range-checked here;
        /// bad values only fail later, when the time accessors build a DateTime from them.
        /// </summary>
        public CalendarDay(DateTime date, bool isNonworkingDay, bool workingHoursSpecified, 
            Int16 startTime1Hours, Int16 startTime1Minutes, Int16 endTime1Hours, Int16 endTime1Minutes, 
            Int16 startTime2Hours, Int16 startTime2Minutes, Int16 endTime2Hours, Int16 endTime2Minutes,
            Calendar calendar)
        {
            this.Date = date;
            this.IsNonworkingDay = isNonworkingDay;
            this.WorkingHoursSpecified = workingHoursSpecified;
            this.StartTime1Hours = startTime1Hours;
            this.StartTime1Minutes = startTime1Minutes;
            this.EndTime1Hours = endTime1Hours;
            this.EndTime1Minutes = endTime1Minutes;
            this.StartTime2Hours = startTime2Hours;
            this.StartTime2Minutes = startTime2Minutes;
            this.EndTime2Hours = endTime2Hours;
            this.EndTime2Minutes = endTime2Minutes;
            this.Calendar = calendar;

            // A fresh DebitsCredits is needed because AddDebitsCredits and
            // ApplyAnyDebitsCreditsToTimespan dereference it without a null check.
            DebitsCredits = new DebitsCredits();
        }

        /// <summary>
        /// Copy constructor for CalendarDay Model
        /// </summary>
        public CalendarDay(CalendarDay calendarDay)
        {
            // Checked before anything else, because every following line reads from calendarDay.
            ArgumentValidator.ValidateForNotNull("calendarDay", calendarDay);

            this.Date = calendarDay.Date;

            this.DebitsCredits = new DebitsCredits();
            // The copy's debits and credits are whatever Assign produces from the source's
            // DebitsCredits.
            this.DebitsCredits = DebitsCredits.Assign(calendarDay.DebitsCredits);

            this.IsNonworkingDay = calendarDay.IsNonworkingDay;

            this.WorkingHoursSpecified = calendarDay.WorkingHoursSpecified;
            this.StartTime1Hours = calendarDay.StartTime1Hours;
            this.StartTime1Minutes = calendarDay.StartTime1Minutes;
            this.EndTime1Hours = calendarDay.EndTime1Hours;
            this.EndTime1Minutes = calendarDay.EndTime1Minutes;
            this.StartTime2Hours = calendarDay.StartTime2Hours;
            this.StartTime2Minutes = calendarDay.StartTime2Minutes;
            this.EndTime2Hours = calendarDay.EndTime2Hours;
            // Calendar and Comment are not taken from the source, so the copy's Calendar stays
            // null until it is assigned. Paths that call ApplyAnyDebitsCreditsToTimespan read
            // Calendar.
            this.EndTime2Minutes = calendarDay.EndTime2Minutes;
        }

        #region public properties

        /// <summary>
        /// CalendarDay Start Time Hours.  
        /// </summary>
        ///
        [DataMember]
        public Int16 StartTime1Hours
        {
            // Get member
            get;

            // Set member
            set;
        }

        /// <summary>
        /// CalendarDay Start Time Minutes.  
        /// </summary>
        ///
        [DataMember]
        public Int16 StartTime1Minutes
        {
            // Get member 
            get;

            // Set member 
            set;
        }

        /// <summary>
        /// CalendarDay End Time Hours.  
        /// </summary>
        ///
        [DataMember]
        public Int16 EndTime1Hours
        {
            // Get member
            get;

            // Set member 
            set;
        }

        /// <summary>
        /// CalendarDay End Time Minutes.  
        /// </summary>
        ///
        [DataMember]
        public Int16 EndTime1Minutes
        {
            // Get member 
            get;

            // Set member 
            set;
        }

        /// <summary>
        /// CalendarDay Start Time2 Hours.  
        /// </summary>
        ///
        [DataMember]
        public Int16 StartTime2Hours
        {
            // Get member 
            get;

            // Set member 
            set;
        }

        /// <summary>
        /// CalendarDay Start Time2 Minutes.  
        /// </summary>
        ///
        [DataMember]
        public Int16 StartTime2Minutes
        {
            // Get member 
            get;

            // Set member 
            set;
        }

        /// <summary>
        /// CalendarDay End Time2 Hours.  
        /// </summary>
        ///
        [DataMember]
        public Int16 EndTime2Hours
        {
            // Get member 
            get;

            // Set member 
            set;
        }

        /// <summary>
        /// CalendarDay End Time2 Minutes.  
        /// </summary>
        ///
        [DataMember]
        public Int16 EndTime2Minutes
        {
            // Get member 
            get;

            // Set member 
            set;
        }

        /// <summary>
        /// Indicate that WorkingHours Specified for the Day.  
        /// </summary>
        [DataMember]
        public Boolean WorkingHoursSpecified
        {
            // Get member 
            get;

            // Set member 
            set;
        }

        /// <summary>
        /// Indicates Day is a NonWorking Day 
        /// </summary>
        /// 
        [DataMember]
        public Boolean IsNonworkingDay
        {
            // Get member 
            get;

            // Set member 
            set;
        }

        /// <summary>
        /// The date of the day.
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

        /// <summary>
        /// The Day Debits, Credits for resource hours on this day .
        /// </summary>
        /// <value>DebitsCredits</value>
        ///
        [DataMember]
        public DebitsCredits DebitsCredits
        {
            get;
            set;
        }

        /// <summary>
        /// Get or Set the calendar
        /// </summary>
        /// <value>Calendar</value>
        ///
        [DataMember]
        public Calendar Calendar
        {
            get;
            set;
        }

        /// <summary>
        /// Comment For the Date
        /// </summary>
        /// 
        [DataMember]
        public String Comment
        {
            // Get member 
            get;

            // Set member 
            set;
        }
        #endregion

        /// <summary>
        /// AddDebitsCredits method, Adds the specified Debits, Credits to the
        /// Debits, Credits of the day.
        /// </summary>
        ///
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Need method to allow build to succeed")]
        public void AddDebitsCredits(DebitsCredits debitsCredits)
        {
            // The property is replaced by the value PlusEqual returns, so later reads see the
            // combined debits and credits.
            this.DebitsCredits = this.DebitsCredits.PlusEqual(debitsCredits);
        }   // End AddDebitsCredits method

        public bool IsWorkingDay()
        {
            return !this.IsNonworkingDay;
        }

        public DateTime GetDateForComparison(DateTime dateToCompare)
        {
            // Rebuilds the moment from its whole-second parts and drops any fraction of a second,
            // so 13:00:00.400 becomes 13:00:00. It then compares equal to a 13:00 range bound and
            // falls inside an inclusive range.
            return new DateTime(dateToCompare.Year, dateToCompare.Month, dateToCompare.Day, dateToCompare.Hour, dateToCompare.Minute, dateToCompare.Second);
        }

        public bool IsSameDay(DateTime firstDay, DateTime secondDay)
        {
            // Just get the dates, to ignore the time
            DateTime firstDate = GetDateForComparison(firstDay); ;
            DateTime secondDate = GetDateForComparison(secondDay); ;

            // Only the year, month and day of the two arguments are compared, so 2:00 and 23:59 on
            // the same date give true.
            if (firstDay.Year == secondDay.Year && firstDay.Month == secondDay.Month && firstDay.Day == secondDay.Day)
            {
                return true;
            }

            return false;
        }

        public bool Is24HourWorking()
        {
            // An all-zero first range is the marker for round-the-clock working, because an end of
            // 24:00 cannot be stored in a DateTime hour.
            if (this.StartTime1Hours == 0 && this.StartTime1Minutes == 0 && this.EndTime1Hours == 0 && this.EndTime1Minutes == 0)
            {
                return true;
            }

            return false;
        }

        public bool Is2NDTimeRangeUsed()
        {
            bool use = true;
            // The second range counts as unused only when all four of its fields are zero; any
            // non-zero field, for example an end of 00:30, marks it as used.
            if (this.StartTime2Hours == 0 && this.StartTime2Minutes == 0 && this.EndTime2Hours == 0 && this.EndTime2Minutes == 0)
            {
                use = false;
            }

            return use;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
        public DateTime GetStartTime1()
        {
            // new DateTime throws ArgumentOutOfRangeException when the hours are outside 0–23 or
            // the minutes are outside 0–59. The same holds for the three accessors below.
            return new DateTime(this.Date.Year, this.Date.Month, this.Date.Day, this.StartTime1Hours, this.StartTime1Minutes, 0);
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
        public DateTime GetEndTime1()
        {
            return new DateTime (this.Date.Year, this.Date.Month, this.Date.Day, this.EndTime1Hours, this.EndTime1Minutes, 0 );
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
        public DateTime GetStartTime2()
        {
            return new DateTime (this.Date.Year, this.Date.Month, this.Date.Day, this.StartTime2Hours, this.StartTime2Minutes, 0 );
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
        public DateTime GetEndTime2()
        {
            return new DateTime (this.Date.Year, this.Date.Month, this.Date.Day, this.EndTime2Hours, this.EndTime2Minutes, 0 );
        }

        /// <summary>
        /// Answers whether a moment falls inside the day's working hours. Both range bounds are
        /// inclusive. With ranges 09:00–13:00 and 14:00–17:30, 13:00 is working and 13:30 is not.
        /// </summary>
        public bool IsWorkingDateTime(DateTime date)
        {
            IsSameDay(this.Date, date);

            bool isWorking = false;

            if (IsWorkingDay())
            {
                if (Is24HourWorking())
                {
                    isWorking = true;
                }
                else
                {
                    if (Is2NDTimeRangeUsed())
                    {
                        // The whole DateTime is compared, date included, so a moment on another
                        // date lies before or after every bound of this day and is not working
                        // unless the day is a 24-hour day.
                        if (GetDateForComparison(date) >= GetStartTime1() && GetDateForComparison(date) <= GetEndTime1())
                        {
                            isWorking = true;
                        }
                        else if (GetDateForComparison(date) >= GetStartTime2() && GetDateForComparison(date) <= GetEndTime2())
                        {
                            isWorking = true;
                        }
                    }
                    else
                    {
                        if (GetDateForComparison(date) >= GetStartTime1() && GetDateForComparison(date) <= GetEndTime1())
                        {
                            isWorking = true;
                        }
                    }
                }
            }

            return isWorking;
        }

        public TimeSpan GetWorkingTimespan(bool applyDebitsCredits)
        {
            // Stays zero for a non-working day before any debits and credits are applied.
            TimeSpan workingTimespan = new TimeSpan();

            if (IsWorkingDay())
            {
                if (Is24HourWorking())
                {
                    workingTimespan = new TimeSpan(0, 24, 0, 0);
                }
                else
                {
                    TimeSpan range1Timespan = GetEndTime1() - GetStartTime1();
                    TimeSpan range2Timespan = GetEndTime2() - GetStartTime2();
                    // With ranges 09:00–13:00 and 14:00–17:30 this is 4h + 3h30 = 7h30. When the
                    // second range is unused its four zeros give 00:00 − 00:00 = 0, so the sum
                    // needs no separate branch.
                    workingTimespan = range1Timespan + range2Timespan;
                }
                if (applyDebitsCredits)
                {
                    ApplyAnyDebitsCreditsToTimespan(ref workingTimespan);
                }
            }
            else
            {
                // On a non-working day, debits and credits are applied to zero whatever
                // applyDebitsCredits says. A credit can therefore turn a non-working day into
                // working time even when the caller passed false.
                ApplyAnyDebitsCreditsToTimespan(ref workingTimespan);
            }
            return workingTimespan;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
        public DateTime GetDayStart()
        {
            // A non-working day returns default(DateTime), which is DateTime.MinValue, rather than
            // a moment on Date.
            DateTime dayStart = new DateTime();
            if (IsWorkingDay())
            {
                if (Is24HourWorking())
                {
                    // A 24-hour day starts at midnight of Date.
                    dayStart = new DateTime(this.Date.Year, this.Date.Month, this.Date.Day, 0, 0, 0);
                }
                else
                {
                    dayStart = GetStartTime1();
                }
            }
            return dayStart;
        }

        /// <summary>
        /// Returns how much working time lies between the day's start and date. The ranges before
        /// date are summed, plus the part of the range that date falls in. With debitsCredits set,
        /// the total is passed through ApplyAnyDebitsCreditsToTimespan.
        /// </summary>
        public TimeSpan GetWorkingTimeFromDayStartToDateTime(DateTime date, bool debitsCredits)
        {
            IsSameDay(this.Date, date);

            TimeSpan workingTimeFromDayStart = new TimeSpan();
            if (IsWorkingDay())
            {
                DateTime dayStart = GetDayStart();
                if (Is24HourWorking())
                {
                    // Elapsed time since midnight: 06:15 gives 6h15.
                    workingTimeFromDayStart += date - dayStart;
                }
                else
                {
                    if (Is2NDTimeRangeUsed())
                    {
                        // The start bound is exclusive, so a moment at or before StartTime1
                        // matches no branch and contributes zero. The subtraction below uses the
                        // raw date, so any fraction of a second is kept in the result.
                        if (GetDateForComparison(date) > GetStartTime1() && GetDateForComparison(date) <= GetEndTime1())
                        {
                            workingTimeFromDayStart += date - GetStartTime1();
                        }
                        else if (GetDateForComparison(date) > GetEndTime1() && GetDateForComparison(date) <= GetStartTime2())
                        {
                            // In the gap between the ranges, only the full first range counts.
                            workingTimeFromDayStart += GetEndTime1() - GetStartTime1();
                        }
                        else if (GetDateForComparison(date) > GetStartTime2() && GetDateForComparison(date) <= GetEndTime2())
                        {
                            workingTimeFromDayStart += GetEndTime1() - GetStartTime1();
                            // With ranges 09:00–13:00 and 14:00–17:30, 15:00 gives 4h + 1h = 5h.
                            workingTimeFromDayStart += date - GetStartTime2();
                        }
                        else if (GetDateForComparison(date) > GetEndTime2())
                        {
                            // Past the end of the second range, the whole day counts. The false
                            // flag keeps debits and credits from being applied twice on a working
                            // day.
                            workingTimeFromDayStart += GetWorkingTimespan(false);
                        }
                    }
                    else
                    {
                        if (GetDateForComparison(date) > GetStartTime1() && GetDateForComparison(date) <= GetEndTime1())
                        {
                            workingTimeFromDayStart += date - GetStartTime1();
                        }
                        else if (GetDateForComparison(date) > GetEndTime1())
                        {
                            // With one range, a moment after EndTime1 counts the whole range.
                            workingTimeFromDayStart += GetWorkingTimespan(false);
                        }
                    }
                }
                if (debitsCredits)
                {
                    ApplyAnyDebitsCreditsToTimespan(ref workingTimeFromDayStart);
                }
            }
            else
            {
                // A non-working day contributes zero working time, so only debits and credits can
                // make the result non-zero.
                if (debitsCredits)
                {
                    ApplyAnyDebitsCreditsToTimespan(ref workingTimeFromDayStart);
                }
            }

            return workingTimeFromDayStart;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Need to allow build to succeed")]
        public DateTime GetDayEnd()
        {
            // As with GetDayStart, a non-working day returns DateTime.MinValue.
            DateTime dayEnd = new DateTime();
            if (IsWorkingDay())
            {
                if (Is24HourWorking())
                {
                    dayEnd = new DateTime(this.Date.Year, this.Date.Month, this.Date.Day, 0, 0, 0);
                    // A 24-hour day ends at the following midnight, 24 hours after the start,
                    // because no hour 24 exists on Date.
                    dayEnd += new TimeSpan(1, 0, 0, 0);
                }
                else if (!Is2NDTimeRangeUsed())
                {
                    dayEnd = GetEndTime1();
                }
                else
                {
                    // When the second range is used, the day ends at EndTime2, otherwise at
                    // EndTime1.
                    dayEnd = GetEndTime2();
                }
            }
            return dayEnd;
        }

        /// <summary>
        /// Mirror of GetWorkingTimeFromDayStartToDateTime. It returns the working time left from
        /// date until the day's end, optionally adjusted by debits and credits. dayEnd below is
        /// used only on a 24-hour day.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Need to allow build to succeed")]
        public TimeSpan GetWorkingTimeFromDateTimeToDayEnd(DateTime date, bool debitsCredits)
        {
            IsSameDay(this.Date, date);

            TimeSpan workingTimeFromDayEnd = new TimeSpan();
            if (IsWorkingDay())
            {
                DateTime dayEnd = GetDayEnd();
                if (Is24HourWorking())
                {
                    // On a 24-hour day this is the time to the next midnight: 18:00 gives 6h.
                    workingTimeFromDayEnd += dayEnd - date;
                }
                else
                {
                    if (Is2NDTimeRangeUsed())
                    {
                        // Start bounds are inclusive and end bounds exclusive here, the reverse of
                        // the day-start method, so a moment at EndTime2 or later matches no branch
                        // and gives zero.
                        if (GetDateForComparison(date) < GetEndTime2() && GetDateForComparison(date) >= GetStartTime2())
                        {
                            workingTimeFromDayEnd += GetEndTime2() - date;
                        }
                        else if (GetDateForComparison(date) < GetStartTime2() && GetDateForComparison(date) >= GetEndTime1())
                        {
                            // In the gap between the ranges, the whole second range is still
                            // ahead.
                            workingTimeFromDayEnd += GetEndTime2() - GetStartTime2();
                        }
                        else if (GetDateForComparison(date) < GetEndTime1() && GetDateForComparison(date) >= GetStartTime1())
                        {
                            workingTimeFromDayEnd += GetEndTime2() - GetStartTime2();
                            // With ranges 09:00–13:00 and 14:00–17:30, 11:00 gives 3h30 + 2h =
                            // 5h30.
                            workingTimeFromDayEnd += GetEndTime1() - date;
                        }
                        else if (GetDateForComparison(date) < GetStartTime1())
                        {
                            // Before the first range starts, the whole day is still ahead, without
                            // debits and credits so they are applied once below.
                            workingTimeFromDayEnd += GetWorkingTimespan(false);
                        }
                    }
                    else
                    {
                        if (GetDateForComparison(date) < GetEndTime1() && GetDateForComparison(date) >= GetStartTime1())
                        {
                            workingTimeFromDayEnd += GetEndTime1() - date;
                        }
                        else if (GetDateForComparison(date) < GetStartTime1())
                        {
                            // With one range, a moment before StartTime1 leaves the whole range
                            // ahead.
                            workingTimeFromDayEnd += GetWorkingTimespan(false);
                        }
                    }
                }
                if (debitsCredits)
                {
                    ApplyAnyDebitsCreditsToTimespan(ref workingTimeFromDayEnd);
                }
            }
            else
            {
                // A non-working day has no working time left, so only debits and credits can
                // change the zero.
                if (debitsCredits)
                {
                    ApplyAnyDebitsCreditsToTimespan(ref workingTimeFromDayEnd);
                }
            }
            return workingTimeFromDayEnd;
        }

        /// <summary>
        /// Returns the working time between two moments of this day. It takes the whole day's
        /// working time and removes the part before fromDate and the part after toDate, so fromDate
        /// is expected not to be later than toDate.
        /// </summary>
        public TimeSpan GetWorkingTimeBetweenDateTimesInDay(DateTime fromDate, DateTime toDate)
        {
            IsSameDay(this.Date, fromDate);
            IsSameDay(this.Date, toDate);

            TimeSpan workingTimeBetweenDates = new TimeSpan();
            TimeSpan timeFromDayStartToFromDate = GetWorkingTimeFromDayStartToDateTime(fromDate, false);
            TimeSpan timeFromToDateToDayEnd = GetWorkingTimeFromDateTimeToDayEnd(toDate, false);

            // With ranges 09:00–13:00 and 14:00–17:30, from 10:00 to 15:00 gives 7h30 − (1h +
            // 2h30) = 4h, that is 3h in the first range and 1h in the second. On a 24-hour day
            // this reduces to toDate − fromDate.
            workingTimeBetweenDates = GetWorkingTimespan(false) - (timeFromDayStartToFromDate + timeFromToDateToDayEnd);

            // On a non-working day both partial amounts are zero. The total already carries the
            // debits and credits, because GetWorkingTimespan applies them on non-working days
            // regardless of its flag, so they are not applied again here.
            if (IsWorkingDay())
            {
                ApplyAnyDebitsCreditsToTimespan(ref workingTimeBetweenDates);
            }
            return workingTimeBetweenDates;
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Need method to allow build to succeed")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Need to allow build to succeed")]
        public void ApplyAnyDebitsCreditsToTimespan(ref TimeSpan timeSpan)
        {
            // All three settings come from Calendar, so the day must have its Calendar assigned
            // before any path reaches this method.
            bool useLoanResource = this.Calendar.GetUseOnLoanGroupResourceId();
            string ownedByResourceKey = this.Calendar.GetOnLoanGroupResourceId();

            TimeSpan timeResult;
            // In loan-only mode, only the loaned time for the resource key from Calendar is added
            // to the given span.
            if (this.Calendar.GetFlagToGetOnlyLoanCredit())
            {
                TimeSpan LoanTimeSpan = this.DebitsCredits.GetLoanedTimespan(ownedByResourceKey);

                timeResult = timeSpan + LoanTimeSpan;

                // The loaned amount is also handed back to Calendar through SetLoanTimespan, so
                // each call has an effect beyond the returned span.
                this.Calendar.SetLoanTimespan(LoanTimeSpan);
            }
            else
            {
                if (!this.Calendar.IsResourceGroupValid)
                {
                    // When the resource group is not valid, the incoming span is discarded and the
                    // result is the debit and credit total alone.
                    timeResult = this.DebitsCredits.GetTotalTimespan(useLoanResource, ownedByResourceKey);
                }
                else
                {
                    // Otherwise the debit and credit total is added to the incoming span. For
                    // example, 7h30 with a total of −1h gives 6h30.
                    timeResult = timeSpan + this.DebitsCredits.GetTotalTimespan(useLoanResource, ownedByResourceKey);
                }
            }

            TimeSpan MinTimeSpan = new TimeSpan(0,0,0,0);
            if (timeResult < MinTimeSpan)
            {
                // A negative result is clamped to zero: 2h with a total of −3h gives −1h, which
                // becomes 0.
                timeSpan = MinTimeSpan;
                return;
            }
            timeSpan = timeResult;
        }

        /// <summary>
        /// Moves date forward by a span of working time within this day, jumping the gap between
        /// the ranges. The result is not limited to the last range's end: 17:00 plus 2h gives
        /// 19:00. A non-working day returns date unchanged.
        /// </summary>
        public DateTime AddWorkingTimeToDateTimeInDay(DateTime date, TimeSpan workingTimespan)
        {
            DateTime newDate = date;

            IsSameDay(this.Date, date);

            if (IsWorkingDay())
            {
                if (Is24HourWorking())
                {
                    newDate = date + workingTimespan;
                }
                else
                {
                    if (Is2NDTimeRangeUsed())
                    {
                        // A moment at or before the first range start begins counting from
                        // StartTime1.
                        if (GetDateForComparison(date) <= GetStartTime1())
                        {
                            // The test is strict, so a span equal to the first range's length
                            // moves to StartTime2. With ranges 09:00–13:00 and 14:00–17:30, 09:00
                            // plus 4h gives 14:00, not 13:00.
                            if (workingTimespan < GetEndTime1() - GetStartTime1())
                            {
                                newDate = GetStartTime1() + workingTimespan;
                            }
                            else
                            {
                                workingTimespan -= (GetEndTime1() - GetStartTime1());
                                // The first range's length is used up, and the remainder is
                                // counted from the second range's start.
                                newDate = GetStartTime2() + workingTimespan;
                            }
                        }
                        else if (GetDateForComparison(date) > GetStartTime1() && GetDateForComparison(date) <= GetEndTime1())
                        {
                            // Only the time left in the first range, EndTime1 − date, can be used
                            // before jumping to the second range.
                            if (workingTimespan < GetEndTime1() - date)
                            {
                                newDate = date + workingTimespan;
                            }
                            else
                            {
                                workingTimespan -= (GetEndTime1() - date);
                                // With ranges 09:00–13:00 and 14:00–17:30, 12:00 plus 2h uses 1h
                                // in the first range and the remaining 1h from 14:00, giving
                                // 15:00.
                                newDate = GetStartTime2() + workingTimespan;
                            }
                        }
                        else if (GetDateForComparison(date) > GetEndTime1() && GetDateForComparison(date) <= GetStartTime2())
                        {
                            // A moment in the gap starts counting at the second range's start.
                            newDate = GetStartTime2() + workingTimespan;
                        }
                        else if (GetDateForComparison(date) > GetStartTime2() && GetDateForComparison(date) <= GetEndTime2())
                        {
                            // Inside the second range, the span is added directly.
                            newDate = date + workingTimespan;
                        }
                    }
                    else
                    {
                        if (GetDateForComparison(date) <= GetStartTime1())
                        {
                            // With one range, a moment at or before StartTime1 starts counting
                            // there.
                            newDate = GetStartTime1() + workingTimespan;
                        }
                        else if (GetDateForComparison(date) > GetStartTime1() && GetDateForComparison(date) <= GetEndTime1())
                        {
                            newDate = date + workingTimespan;
                        }
                    }
                }
            }
            // A moment after the last range's end matches no branch and comes back unchanged, as
            // does any moment on a non-working day.
            return newDate;
        }

        /// <summary>
        /// Mirror of AddWorkingTimeToDateTimeInDay. It moves date backward by a span of working
        /// time, jumping back over the gap. The result is not limited to the first range's start,
        /// and a non-working day returns date unchanged.
        /// </summary>
        public DateTime SubtractWorkingTimeFromDateTimeInDay(DateTime date, TimeSpan workingTimespan)
        {
            DateTime newDate = date;

            IsSameDay(this.Date, date);

            if (IsWorkingDay())
            {
                if (Is24HourWorking())
                {
                    newDate = date - workingTimespan;
                }
                else
                {
                    if (Is2NDTimeRangeUsed())
                    {
                        // A moment at or after the second range's end counts back from EndTime2.
                        if (GetDateForComparison(date) >= GetEndTime2())
                        {
                            // The test is inclusive, unlike in the add method, so a span equal to
                            // the second range's length lands on StartTime2 itself.
                            if (workingTimespan <= GetEndTime2() - GetStartTime2())
                            {
                                newDate = GetEndTime2() - workingTimespan;
                            }
                            else
                            {
                                workingTimespan -= (GetEndTime2() - GetStartTime2());
                                // With ranges 09:00–13:00 and 14:00–17:30, 17:30 minus 5h uses the
                                // 3h30 of the second range and the remaining 1h30 back from 13:00,
                                // giving 11:30.
                                newDate = GetEndTime1() - workingTimespan;
                            }
                        }
                        else if (GetDateForComparison(date) < GetEndTime2() && GetDateForComparison(date) >= GetStartTime2())
                        {
                            // Only the time already worked in the second range, date − StartTime2,
                            // can be removed before jumping back to the first range.
                            if (workingTimespan <= date - GetStartTime2())
                            {
                                newDate = date - workingTimespan;
                            }
                            else
                            {
                                workingTimespan -= (date - GetStartTime2());
                                // For example, 15:00 minus 2h uses 1h of the second range and then
                                // 1h back from 13:00, giving 12:00.
                                newDate = GetEndTime1() - workingTimespan;
                            }
                        }
                        else if (GetDateForComparison(date) < GetStartTime2() && GetDateForComparison(date) >= GetEndTime1())
                        {
                            // A moment in the gap counts back from the first range's end.
                            newDate = GetEndTime1() - workingTimespan;
                        }
                        else if (GetDateForComparison(date) < GetEndTime1() && GetDateForComparison(date) >= GetStartTime1())
                        {
                            // Inside the first range, the span is subtracted directly.
                            newDate = date - workingTimespan;
                        }
                    }
                    else
                    {
                        if (GetDateForComparison(date) >= GetEndTime1())
                        {
                            // With one range, a moment at or after EndTime1 counts back from
                            // there.
                            newDate = GetEndTime1() - workingTimespan;
                        }
                        else if (GetDateForComparison(date) < GetEndTime1() && GetDateForComparison(date) >= GetStartTime1())
                        {
                            // A moment before StartTime1 matches no branch and comes back
                            // unchanged.
                            newDate = date - workingTimespan;
                        }
                    }
                }
            }
            return newDate;
        }

        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Need to allow build to succeed")]
        public DateTime AddWorkingTimeToDayStart(TimeSpan workingTimespan)
        {
            // On a non-working day this is DateTime.MinValue, and the add method then returns it
            // unchanged.
            DateTime dayStart = GetDayStart();
            return AddWorkingTimeToDateTimeInDay(dayStart, workingTimespan);
        }

        public DateTime SubtractWorkingTimeFromDayEnd(TimeSpan workingTimespan)
        {
            // The day's end feeds the subtract method. A 24-hour day ends at the following
            // midnight, so subtracting 1h gives 23:00 on Date.
            DateTime dayEnd = GetDayEnd();
            return SubtractWorkingTimeFromDateTimeInDay(dayEnd, workingTimespan);
        }

        /// <summary>
        /// Compares this day with theCalendarDay and appends CalendarAudit entries to differences.
        /// The wording treats theCalendarDay as the earlier state and this day as the current one.
        /// Each kind of change adds its own entry, dated with this day's Date.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Need method to allow build to succeed")]
        public void Compare(ref CalendarDay theCalendarDay, ref CalendarAuditCollection differences)
        {
            ArgumentValidator.ValidateForNotNull("theCalendarDay", theCalendarDay);
            ArgumentValidator.ValidateForNotNull("differences", differences);

            // Debit and credit differences are handled first, by DebitsCredits.Compare with this
            // day's date and the other day's values. It writes into the same differences
            // collection.
            DebitsCredits.Compare(this.Date, theCalendarDay.DebitsCredits, ref differences, false, null, null, 0);

            // The other day is working and this one is not, so the entry uses the resource text
            // named BCWasWorkingDayNowChangedToNonWokingDay.
            if (theCalendarDay.IsWorkingDay() && this.IsNonworkingDay)
            {
                CalendarAudit calendarAudit = new CalendarAudit();
                calendarAudit.Date = this.Date;
                calendarAudit.WhatChanged = Strings.GetString(Agility.Common.StringName.BCWasWorkingDayNowChangedToNonWokingDay);
                differences.Add(calendarAudit);
            }

            // The reverse switch, from non-working in the other day to working in this one, uses
            // the opposite resource text.
            if (theCalendarDay.IsNonworkingDay && this.IsWorkingDay())
            {
                CalendarAudit calendarAudit = new CalendarAudit();
                calendarAudit.Date = this.Date;
                calendarAudit.WhatChanged = Strings.GetString(Agility.Common.StringName.BCWasNonWorkingDayNowChangedToWokingDay);
                differences.Add(calendarAudit);
            }

            // The four built moments are compared, not the flags, so one entry covers any change
            // in either range. The accessors throw if a stored hour or minute is out of range.
            if (theCalendarDay.GetStartTime1() != GetStartTime1() || theCalendarDay.GetEndTime1() != GetEndTime1() || theCalendarDay.GetStartTime2() != GetStartTime2() || theCalendarDay.GetEndTime2() != GetEndTime2())
            {
                CalendarAudit calendarAudit = new CalendarAudit();
                calendarAudit.Date = this.Date;

                string range1StartA = String.Empty;
                string range1EndA = String.Empty;
                string range2StartA = String.Empty;
                string range2EndA = String.Empty;
                string range1StartB = String.Empty;
                string range1EndB = String.Empty;
                string range2StartB = String.Empty;
                string range2EndB = String.Empty;

                // Stored times are shown only when the other day says its working hours were
                // specified. Otherwise a fixed default schedule is printed in their place.
                if (theCalendarDay.WorkingHoursSpecified)
                {
                    range1StartA = theCalendarDay.GetStartTime1().ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range1EndA = theCalendarDay.GetEndTime1().ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range2StartA = theCalendarDay.GetStartTime2().ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range2EndA = theCalendarDay.GetEndTime2().ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    // DateTime.Now only supplies a valid date to hang the times on. The "t" format
                    // prints just the time, which under the invariant culture looks like 09:00.
                    DateTime firstTime = DateTime.Now;

                    // The variable names are not in range order: hours3 (13) is the first range's
                    // end and hours2 (14) the second range's start. That gives 09:00–13:00 and
                    // 14:00–17:30 as the default schedule.
                    int hours1 = 9, minutes1 = 0, hours2 = 14, minutes2 = 0, hours3 = 13, minutes3 = 0, hours4 = 17, minutes4 = 30;
                    if (theCalendarDay.Date.DayOfWeek == DayOfWeek.Saturday || theCalendarDay.Date.DayOfWeek == DayOfWeek.Sunday)
                    {
                        // Saturdays and Sundays default to all-midnight ranges. minutes4 is
                        // cleared too, so every value prints as 00:00.
                        hours1 = 0; hours2 = 0; hours3 = 0; hours4 = 0; minutes4 = 0; 
                    }
                    // time1 to time4 are, in order, the first range's start and end and the second
                    // range's start and end, matching the A strings below.
                    DateTime time1 = new DateTime(firstTime.Year, firstTime.Month, firstTime.Day, hours1, minutes1, 0);
                    DateTime time2 = new DateTime(firstTime.Year, firstTime.Month, firstTime.Day, hours3, minutes3, 0);
                    DateTime time3 = new DateTime(firstTime.Year, firstTime.Month, firstTime.Day, hours2, minutes2, 0);
                    DateTime time4 = new DateTime(firstTime.Year, firstTime.Month, firstTime.Day, hours4, minutes4, 0);

                    range1StartA = time1.ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range1EndA = time2.ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range2StartA = time3.ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range2EndA = time4.ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                }

                // Same choice for this day: stored times when specified, otherwise the weekday or
                // weekend defaults, formatted into the B strings.
                if (this.WorkingHoursSpecified)
                {
                    range1StartB = this.GetStartTime1().ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range1EndB = this.GetEndTime1().ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range2StartB = this.GetStartTime2().ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range2EndB = this.GetEndTime2().ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    DateTime secondTime = DateTime.Now;

                    int hours1 = 9, minutes1 = 0, hours2 = 14, minutes2 = 0, hours3 = 13, minutes3 = 0, hours4 = 17, minutes4 = 30;
                    if (this.Date.DayOfWeek == DayOfWeek.Saturday || this.Date.DayOfWeek == DayOfWeek.Sunday)
                    {
                        hours1 = 0; hours2 = 0; hours3 = 0; hours4 = 0; minutes4 = 0; 
                    }
                    DateTime time1 = new DateTime(secondTime.Year, secondTime.Month, secondTime.Day, hours1, minutes1, 0);
                    DateTime time2 = new DateTime(secondTime.Year, secondTime.Month, secondTime.Day, hours3, minutes3, 0);
                    DateTime time3 = new DateTime(secondTime.Year, secondTime.Month, secondTime.Day, hours2, minutes2, 0);
                    DateTime time4 = new DateTime(secondTime.Year, secondTime.Month, secondTime.Day, hours4, minutes4, 0);

                    range1StartB = time1.ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range1EndB = time2.ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range2StartB = time3.ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                    range2EndB = time4.ToString("t", System.Globalization.CultureInfo.InvariantCulture);
                }

                String diffFormat = Strings.GetString(Agility.Common.StringName.BCFromARange1);
                // The format receives eight values in a fixed order: the other day's four range
                // bounds (A) and then this day's four (B). The BCFromARange1 resource must use
                // placeholders 0 to 7 in that sense.
                String diffString = String.Format(System.Globalization.CultureInfo.InvariantCulture, diffFormat, range1StartA, range1EndA, range2StartA, range2EndA, range1StartB, range1EndB, range2StartB, range2EndB);

                calendarAudit.WhatChanged = diffString;
                // One entry describes both ranges, even when only a single bound changed.
                differences.Add(calendarAudit);
            }
        }

        // Initialization method for instance variables
        private void Initialize()
        {
            // Initialize member instance variables here
            this.DebitsCredits = new DebitsCredits();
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
