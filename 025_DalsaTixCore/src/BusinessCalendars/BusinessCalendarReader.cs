/*
 * Answers business-calendar queries by handing each one to a newly built BusinessCalendar model.
 * The queries cover dates moved forward or back by working time, working time counted between two
 * dates, durations split into days, hours, minutes and seconds, working-day checks and calendar
 * XML. Each method follows the same steps: validate its arguments, open a scope requested with the
 * Suppress option, create a calendar, usually call ReadFromSharedProperties, then call the
 * matching model method. The class keeps no state, so every call loads the calendar settings
 * again. Counts that the model returns through long ref parameters are narrowed to int with
 * checked casts, so a value beyond the int range raises OverflowException instead of wrapping.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.BusinessCalendars;
using WorkPattern = DalsaTix.Core.Model.BusinessCalendars.WorkPattern;

namespace DalsaTix.Core.BusinessCalendars
{
	/// <summary>
	/// This class should contain access to read BusinessCalendar service methods.
	/// </summary>
	public class BusinessCalendarReader
	{
		/// <summary>
		/// Moves fromDate forward by one combined amount of working time given as days, hours,
		/// minutes and seconds, in a single model call rather than four separate ones.
		/// </summary>
		public DateTime GetFutureDateUsingWorkingTime(DateTime fromDate, int days, int hours, int minutes, int seconds)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

			// Each method asks for a scope with TransactionScopeOption.Suppress, so the calendar
			// reads are requested outside any ambient transaction the caller holds. The scope is
			// disposed when the using block ends.
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new DalsaTix.Core.Model.BusinessCalendars.BusinessCalendar();

				// Each method loads the shared properties before it queries. Keeping this order
				// means a calendar change published through shared properties is picked up on the
				// next call without restarting anything.
				bc.ReadFromSharedProperties();
				return bc.GetFutureDateUsingWorkingTime(fromDate, days, hours, minutes, seconds);
			}
		}



		/// <summary>
		/// Moves fromDate forward by a number of working days only. It uses the same validate, load
		/// and delegate sequence as the combined version above.
		/// </summary>
		public DateTime GetFutureDateUsingWorkingDays(DateTime fromDate, int days)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
	
				bc.ReadFromSharedProperties();
				return bc.GetFutureDateUsingWorkingDays(fromDate, days);
			}
		}


		/// <summary>
		/// Moves fromDate forward by a number of working hours. The model decides how the hours
		/// carry across non-working periods.
		/// </summary>
		public DateTime GetFutureDateUsingWorkingHours(DateTime fromDate, int hours)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				return bc.GetFutureDateUsingWorkingHours(fromDate, hours);
			}
		}



		/// <summary>
		/// Moves fromDate forward by a number of working minutes, using the shared properties
		/// loaded just before the call.
		/// </summary>
		public DateTime GetFutureDateUsingWorkingMinutes(DateTime fromDate, int minutes)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				return bc.GetFutureDateUsingWorkingMinutes(fromDate, minutes);
			}
		}


		/// <summary>
		/// Moves fromDate forward by a number of working seconds, following the same sequence as
		/// the other forward methods.
		/// </summary>
		public DateTime GetFutureDateUsingWorkingSeconds(DateTime fromDate, int seconds)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				return bc.GetFutureDateUsingWorkingSeconds(fromDate, seconds);
			}
		}



		/// <summary>
		/// Backward counterpart of GetFutureDateUsingWorkingTime. It takes the same four components
		/// and delegates to the model's past-date method.
		/// </summary>
		public DateTime GetPastDateUsingWorkingTime(DateTime fromDate, int days, int hours, int minutes, int seconds)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
	
				bc.ReadFromSharedProperties();
				return bc.GetPastDateUsingWorkingTime(fromDate, days, hours, minutes, seconds);
			}
		}



		/// <summary>
		/// Moves fromDate back by a number of working days.
		/// </summary>
		public DateTime GetPastDateUsingWorkingDays(DateTime fromDate, int days)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				return bc.GetPastDateUsingWorkingDays(fromDate, days);
			}
		}



		/// <summary>
		/// Moves fromDate back by a number of working hours.
		/// </summary>
		public DateTime GetPastDateUsingWorkingHours(DateTime fromDate, int hours)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				return bc.GetPastDateUsingWorkingHours(fromDate, hours);
			}
		}



		/// <summary>
		/// Moves fromDate back by a number of working minutes.
		/// </summary>
		public DateTime GetPastDateUsingWorkingMinutes(DateTime fromDate, int minutes)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				return bc.GetPastDateUsingWorkingMinutes(fromDate, minutes);
			}
		}



		/// <summary>
		/// Moves fromDate back by a number of working seconds.
		/// </summary>
		public DateTime GetPastDateUsingWorkingSeconds(DateTime fromDate, int seconds)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				return bc.GetPastDateUsingWorkingSeconds(fromDate, seconds);
			}
		}



		/// <summary>
		/// Counts working days between two dates. The model writes the count into a long passed by
		/// ref, and this method narrows it to int.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
		public int GetWorkingDaysBetweenDates(DateTime fromDate, DateTime toDate)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			ArgumentValidator.ValidateForNotNull("toDate", toDate);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
				// Starts at zero, so zero is what gets returned if the model leaves the count
				// unchanged.
				long workingDays = 0;

				bc.ReadFromSharedProperties();
				bc.GetWorkingDaysBetweenDates(fromDate, toDate, ref workingDays);

				// The checked cast throws OverflowException once the count exceeds int.MaxValue,
				// which is 2,147,483,647. The same rule applies to the hour, minute and second
				// counts below.
				return checked((int)workingDays);
			}
		}



		/// <summary>
		/// Counts working hours between two dates through the same ref-long-then-checked-cast
		/// pattern.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
		public int GetWorkingHoursBetweenDates(DateTime fromDate, DateTime toDate)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			ArgumentValidator.ValidateForNotNull("toDate", toDate);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
				long workingHours = 0;

				bc.ReadFromSharedProperties();
				bc.GetWorkingHoursBetweenDates(fromDate, toDate, ref workingHours);

				return checked((int)workingHours);
			}
		}



		/// <summary>
		/// Counts working minutes between two dates. It can overflow sooner than the day or hour
		/// counts because the unit is smaller.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
		public int GetWorkingMinutesBetweenDates(DateTime fromDate, DateTime toDate)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			ArgumentValidator.ValidateForNotNull("toDate", toDate);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
				long workingMinutes = 0;

				bc.ReadFromSharedProperties();
				bc.GetWorkingMinutesBetweenDates(fromDate, toDate, ref workingMinutes);

				return checked((int)workingMinutes);
			}
		}


		/// <summary>
		/// Counts working seconds between two dates. For example, a model result of 3,000,000,000
		/// seconds is above 2,147,483,647, so the cast throws instead of returning a negative
		/// number.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate Arguments Of Public Methods", Justification = "Need method to allow build to succeed")]
		public int GetWorkingSecondsBetweenDates(DateTime fromDate, DateTime toDate)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			ArgumentValidator.ValidateForNotNull("toDate", toDate);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
				long workingSeconds = 0;

				bc.ReadFromSharedProperties();
				bc.GetWorkingSecondsBetweenDates(fromDate, toDate, ref workingSeconds);

				return checked((int)workingSeconds);
			}
		}



		/// <summary>
		/// Reports the model's flag after the shared properties are loaded. It takes no arguments
		/// and so does no validation.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public bool GetUseBusinessCalendar()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				return bc.GetUseBusinessCalendar();
			}
		}



		/// <summary>
		/// Splits a number of working hours into days, hours, minutes and seconds, using the loaded
		/// calendar settings.
		/// </summary>
		public TimePeriod GetWorkingHoursBreakdown(int hours)
		{
			TimePeriod timePeriod = new TimePeriod();
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				long days = 0;
				long intHours = 0;
				long minutes = 0;
				long seconds = 0;

				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				// The model method takes a long, so the int argument is widened here before the
				// call.
				long _hours = hours;
				bc.GetWorkingHoursBreakdown(_hours, ref days, ref intHours, ref minutes, ref seconds);

				// Each part is narrowed back to int with checked, so an oversized part throws
				// rather than being truncated.
				timePeriod.Days    = checked((int)days);
				timePeriod.Hours   = checked((int)intHours);
				timePeriod.Minutes = checked((int)minutes);
				timePeriod.Seconds = checked((int)seconds);
				return timePeriod;
			}
		}


		/// <summary>
		/// Splits a number of working minutes into days, hours, minutes and seconds, following the
		/// same sequence as the hours breakdown.
		/// </summary>
		public TimePeriod GetWorkingMinutesBreakdown(int minutes)
		{
			TimePeriod timePeriod = new TimePeriod();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				long days = 0;
				long intHours = 0;
				long intMinutes = 0;
				long seconds = 0;

				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				long _minutes = minutes;
				bc.GetWorkingMinutesBreakdown(_minutes, ref days, ref intHours, ref intMinutes, ref seconds);

				timePeriod.Days    = checked((int)days);
				timePeriod.Hours   = checked((int)intHours);
				timePeriod.Minutes = checked((int)intMinutes);
				timePeriod.Seconds = checked((int)seconds);

				return timePeriod;
			}
		}


		/// <summary>
		/// Splits a number of working seconds into four parts after loading the shared properties.
		/// </summary>
		public TimePeriod GetWorkingSecondsBreakdown(int seconds)
		{
			TimePeriod timePeriod = new TimePeriod();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				long days = 0;
				long intHours = 0;
				long minutes = 0;
				long intSeconds = 0;


				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				long _seconds = seconds;
				bc.GetWorkingSecondsBreakdown(_seconds, ref days, ref intHours, ref minutes, ref intSeconds);

				timePeriod.Days    = checked((int)days);
				timePeriod.Hours   = checked((int)intHours);
				timePeriod.Minutes = checked((int)minutes);
				timePeriod.Seconds = checked((int)intSeconds);

				return timePeriod;
			}
		}


		/// <summary>
		/// Unlike the working-time breakdowns above, this method does not call
		/// ReadFromSharedProperties; it calls the model on the freshly constructed calendar. Only
		/// days and hours are filled, so Minutes and Seconds keep whatever values new TimePeriod
		/// gives them.
		/// </summary>
		public TimePeriod GetHoursBreakdown(int hours)
		{
			long days = 0;
			long intHours = 0;
			TimePeriod timePeriod = new TimePeriod();
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
				long _hours = hours;

				bc.GetHoursBreakdown(_hours, ref days, ref intHours);

				timePeriod.Days  = checked((int)days);
				timePeriod.Hours = checked((int)intHours);

				return timePeriod;
			}
		}


		/// <summary>
		/// Splits minutes into days, hours and minutes without loading shared properties. Seconds
		/// is left as new TimePeriod sets it.
		/// </summary>
		public TimePeriod GetMinutesBreakdown(int minutes)
		{
			long days = 0;
			long intHours = 0;
			long intMinutes = 0;
			TimePeriod timePeriod = new TimePeriod();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
				long _minutes = minutes;
				bc.GetMinutesBreakdown(_minutes, ref days, ref intHours, ref intMinutes);

				timePeriod.Days    = checked((int)days);
				timePeriod.Hours   = checked((int)intHours);
				timePeriod.Minutes = checked((int)intMinutes);

				return timePeriod;
			}
		}


		/// <summary>
		/// Splits seconds into all four parts without loading shared properties. It is the
		/// non-working-time counterpart of GetWorkingSecondsBreakdown.
		/// </summary>
		public TimePeriod GetSecondsBreakdown(int seconds)
		{
			TimePeriod timePeriod = new TimePeriod();
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				long days = 0;
				long intHours = 0;
				long minutes = 0;
				long intSeconds = 0;


				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
				long _seconds = seconds;

				bc.GetSecondsBreakdown(_seconds, ref days, ref intHours, ref minutes, ref intSeconds);

				timePeriod.Days    = checked((int)days);
				timePeriod.Hours   = checked((int)intHours);
				timePeriod.Minutes = checked((int)minutes);
				timePeriod.Seconds = checked((int)intSeconds);
				return timePeriod;
			}
		}


		/// <summary>
		/// Delegates to the model's IsWorkingTime, while IsWorkingDay below calls the model's
		/// IsWorkingDay. Both load the shared properties first.
		/// </summary>
		public bool IsWorkingDateTime(DateTime dateToCheck)
		{
			ArgumentValidator.ValidateForNotNull("dateToCheck", dateToCheck);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				return bc.IsWorkingTime(dateToCheck);
			}
		}



		/// <summary>
		/// Checks dateToCheck with the model's IsWorkingDay against the loaded shared properties.
		/// </summary>
		public bool IsWorkingDay(DateTime dateToCheck)
		{
			ArgumentValidator.ValidateForNotNull("dateToCheck", dateToCheck);
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();

				bc.ReadFromSharedProperties();
				return bc.IsWorkingDay(dateToCheck);
			}
		}


		/// <summary>
		/// Reads the calendar XML for the given year straight from the database through
		/// GetAsXmlFromDatabase. It does not load shared properties first.
		/// </summary>
		public string GetBusinessCalendarDataAsXml(short calendarYear)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
				// A fixed resource id that the caller cannot change. BusinessCalendarWriter's
				// year-based update passes the same literal, so this read and that write address
				// the same calendar record.
				string resourceId = "7DF43CCDF24611D2804B00104B71BD10";
				// Starts empty, so the method returns an empty string unless the model writes XML
				// into it.
				string calendarXml = string.Empty;
				// The model fills this by ref, but the value is not returned to the caller.
				DateTime? lastModified = null;

				bc.GetAsXmlFromDatabase(resourceId, calendarYear, ref lastModified, ref calendarXml);
			
				return calendarXml;
			}
		}


		/// <summary>
		/// Same database read as the method above, but for the caller's resource. The identity must
		/// be non-null and its Id non-empty before any database work starts.
		/// </summary>
		public string GetBusinessCalendarDataAsXmlForResource(ResourceIdentity resourceIdentity, short calendarYear)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
			
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
				string calendarXml = string.Empty;
				DateTime? lastModified = null;

				bc.GetAsXmlFromDatabase(resourceIdentity.Id, calendarYear, ref lastModified, ref calendarXml);
			
				return calendarXml;
			}
		}


		/// <summary>
		/// Exports by passing -1 as the calendar year to GetBusinessCalendarDataAsXml.
		/// ImportBusinessCalendarDataFromXml in the writer passes the same -1 to its update, so
		/// export and import use matching year arguments.
		/// </summary>
		public string ExportBusinessCalendarDataAsXml()
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				return GetBusinessCalendarDataAsXml(-1);
			}
		}


		/// <summary>
		/// Fills the caller's four objects by ref with the calendar data read after loading the
		/// shared properties. All four must be non-null on entry, and the validation throws before
		/// any work if one is null.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
		[SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
		[SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		public void GetSharedPropertiesData(ref CalendarDayCollection nonworkingDays, ref CalendarDayCollection overiddenWorkingDays, ref CalendarDay workingHours, ref WorkPattern workPattern)
		{
			ArgumentValidator.ValidateForNotNull("nonworkingDays", nonworkingDays);
			ArgumentValidator.ValidateForNotNull("overiddenWorkingDays", overiddenWorkingDays);
			ArgumentValidator.ValidateForNotNull("workingHours", workingHours);
			ArgumentValidator.ValidateForNotNull("workPattern", workPattern);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				var bc = new Core.Model.BusinessCalendars.BusinessCalendar();
				// GetData needs a holidays collection as a ref argument, so a local one is created
				// here. Whatever the model puts into it is not passed back to the caller.
				CalendarDateCollection holidays = new CalendarDateCollection();

				bc.ReadFromSharedProperties();
				bc.GetData(ref nonworkingDays, ref overiddenWorkingDays, ref workingHours, ref workPattern, ref holidays);
			}
		}
	}
}
