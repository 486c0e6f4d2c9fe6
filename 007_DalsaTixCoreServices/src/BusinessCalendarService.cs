using System;
using System.Linq;
using DalsaTix.Common;
using DalsaTix.Core;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.BusinessCalendars;
using System.ServiceModel.Activation;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Security;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using WorkPattern = DalsaTix.Core.Model.BusinessCalendars.WorkPattern;

namespace DalsaTix.Core.Services
{
	using Exception = System.Exception;
	/// <summary>
	/// BusinessCalendarService is the implementation of IBusinessCalendarService
	/// </summary>

	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class BusinessCalendarService : DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, DalsaTix.Core.Model.Interfaces.Services.IBusinessCalendarService
	{
		#region Working Time Calculations

		/// <summary>
		/// Returns a date which is the current working time
		/// which included the working days plus as much working time
		/// from the fromDate which gives the next date.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">date and time from which to add working time do</param>
		/// <param name="days">days to add</param>
		/// <param name="hours">hours to add</param>
		/// <param name="minutes">minutes to add</param>
		/// <param name="seconds">seconds to add</param>
		/// <returns>New date which includes times on top of normal dates</returns>
		public DateTime GetFutureDateUsingWorkingTime(string sessionId, DateTime fromDate, int days, int hours, int minutes, int seconds)
		{
			DateTime date = DateTime.Now;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			
				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				date = businessCalendarReader.GetFutureDateUsingWorkingTime(fromDate, days, hours, minutes, seconds);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return date;
		}

		/// <summary>
		/// Returns a date which is the current working date which is exactly the numebr of working days from the fromDate.
		/// The time protion of the fromDate is 0 if the return date is equal to the fromDate
		/// and is the number of hours and minutes from the start of the day
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">date and time from which to do the calculation</param>
		/// <param name="days">days to add</param>
		/// <returns>New date which is a working day</returns>
		public DateTime GetFutureDateUsingWorkingDays(string sessionId, DateTime fromDate, int days)
		{
			DateTime date = DateTime.Now;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				date = businessCalendarReader.GetFutureDateUsingWorkingDays(fromDate, days);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return date;
		}

		/// <summary>
		/// Returns a date which is the current working date which is exactly the numebr of working hours from the fromDate.
		/// The fromhours and minutes plus the needed hours takes the return date beyond the end of the working day, the
		/// extra time is added to the next working day.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">date and time from which to do the calculation</param>
		/// <param name="hours">hours to add</param>
		/// <returns>New date which is a working day and on plus hours</returns>
		public DateTime GetFutureDateUsingWorkingHours(string sessionId, DateTime fromDate, int hours)
		{
			DateTime date = DateTime.Now;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				date = businessCalendarReader.GetFutureDateUsingWorkingHours(fromDate, hours);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return date;
		}

		/// <summary>
		/// Returns a date which is the current working date which is exactly the numebr of working minutes from the fromDate.
		/// The fromhours and minutes plus the needed minutes takes the return date beyond the end of the working day, the
		/// extra time is added to the next working day.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">date and time from which to do the calculation</param>
		/// <param name="minutes">minutes to add</param>
		/// <returns>New date which is a working day and on plus minutes</returns>
		public DateTime GetFutureDateUsingWorkingMinutes(string sessionId, DateTime fromDate, int minutes)
		{
			DateTime date = DateTime.Now;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				date = businessCalendarReader.GetFutureDateUsingWorkingMinutes(fromDate, minutes);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return date;
		}

		/// <summary>
		/// Returns a date which is the current working date which is exactly the numebr of working seconds from the fromDate.
		/// The fromhours minutes and seconds plus the needed seconds takes the return date beyond the end of the working day, the
		/// extra time is added to the next working day.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">date and time from which to do the calculation</param>
		/// <param name="seconds">seconds to add</param>
		/// <returns>New date which is a working day and on plus seconds.</returns>
		public DateTime GetFutureDateUsingWorkingSeconds(string sessionId, DateTime fromDate, int seconds)
		{
			DateTime date = DateTime.Now;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				date = businessCalendarReader.GetFutureDateUsingWorkingSeconds(fromDate, seconds);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return date;
		}

		/// <summary>
		/// Returns a date which is the current working time
		/// which included the working days plus as much working time
		/// from the fromDate which gives the next date.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">date and time from which to add working time do</param>
		/// <param name="days">days to add</param>
		/// <param name="hours">hours to add</param>
		/// <param name="minutes">minutes to add</param>
		/// <param name="seconds">seconds to add</param>
		/// <returns>New date which includes times on top of normal dates</returns>
		public DateTime GetPastDateUsingWorkingTime(string sessionId, DateTime fromDate, int days, int hours, int minutes, int seconds)
		{
			DateTime date = DateTime.Now;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				date = businessCalendarReader.GetPastDateUsingWorkingTime(fromDate, days, hours, minutes, seconds);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return date;
		}

		/// <summary>
		/// Returns a date which is the current working date which is exactly the numebr of working days from the fromDate.
		/// The time protion of the fromDate is 0 if the return date is equal to the fromDate
		/// and is the number of hours and minutes from the start of the day
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">date and time from which to do the calculation</param>
		/// <param name="days">days to add</param>
		/// <returns>New date which is a working day</returns>
		public DateTime GetPastDateUsingWorkingDays(string sessionId, DateTime fromDate, int days)
		{
			DateTime date = DateTime.Now;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				date = businessCalendarReader.GetPastDateUsingWorkingDays(fromDate, days);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return date;
		}

		/// <summary>
		/// Returns a date which is the current working date which is exactly the numebr of working hours from the fromDate.
		/// The fromhours and minutes plus the needed hours takes the return date beyond the end of the working day, the
		/// extra time is added to the next working day.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">date and time from which to do the calculation</param>
		/// <param name="hours">hours to add</param>
		/// <returns>New date which is a working day and on plus hours</returns>
		public DateTime GetPastDateUsingWorkingHours(string sessionId, DateTime fromDate, int hours)
		{
			DateTime date = DateTime.Now;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				date = businessCalendarReader.GetPastDateUsingWorkingHours(fromDate, hours);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return date;
		}

		/// <summary>
		/// Returns a date which is the current working date which is exactly the numebr of working minutes from the fromDate.
		/// The fromhours and minutes plus the needed minutes takes the return date beyond the end of the working day, the
		/// extra time is added to the next working day.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">date and time from which to do the calculation</param>
		/// <param name="minutes">minutes to add</param>
		/// <returns>New date which is a working day and on plus minutes</returns>
		public DateTime GetPastDateUsingWorkingMinutes(string sessionId, DateTime fromDate, int minutes)
		{
			DateTime date = DateTime.Now;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				date = businessCalendarReader.GetPastDateUsingWorkingMinutes(fromDate, minutes);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return date;
		}

		/// <summary>
		/// Returns a date which is the current working date which is exactly the numebr of working seconds from the fromDate.
		/// The fromhours minutes and seconds plus the needed seconds takes the return date beyond the end of the working day, the
		/// extra time is added to the next working day.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">date and time from which to do the calculation</param>
		/// <param name="seconds">seconds to add</param>
		/// <returns>New date which is a working day and on plus seconds.</returns>
		public DateTime GetPastDateUsingWorkingSeconds(string sessionId, DateTime fromDate, int seconds)
		{
			DateTime date = DateTime.Now;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				date = businessCalendarReader.GetPastDateUsingWorkingSeconds(fromDate, seconds);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return date;
		}

		/// <summary>
		/// Returns the number of working days between 2 dates.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">starting date and time from which to do the calculation</param>
		/// <param name="toDate">toDate date and time</param>
		/// <returns>Number of working days in integer format</returns>
		public int GetWorkingDaysBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
		{
			Int32 totalDays = 0;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
				ArgumentValidator.ValidateForNotNull("toDate", toDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				totalDays = businessCalendarReader.GetWorkingDaysBetweenDates(fromDate, toDate);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return totalDays;
		}

		/// <summary>
		/// Returns the number of working hours between 2 dates.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">starting date and time from which to do the calculation</param>
		/// <param name="toDate">toDate date and time</param>
		/// <returns>Number of working hours in integer format</returns>
		public int GetWorkingHoursBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
		{
			Int32 totalDays = 0;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
				ArgumentValidator.ValidateForNotNull("toDate", toDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				totalDays = businessCalendarReader.GetWorkingHoursBetweenDates(fromDate, toDate);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return totalDays;
		}

		/// <summary>
		/// Returns the number of working minutes between 2 dates.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">starting date and time from which to do the calculation</param>
		/// <param name="toDate">toDate date and time</param>
		/// <returns>Number of working minutes in integer format</returns>
		public int GetWorkingMinutesBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
		{
			Int32 totalDays = 0;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
				ArgumentValidator.ValidateForNotNull("toDate", toDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				totalDays = businessCalendarReader.GetWorkingMinutesBetweenDates(fromDate, toDate);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return totalDays;
		}

		/// <summary>
		/// Returns the number of working seconds between 2 dates.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">starting date and time from which to do the calculation</param>
		/// <param name="toDate">toDate date and time</param>
		/// <returns>Number of working seconds in integer format</returns>
		public int GetWorkingSecondsBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
		{
			Int32 totalDays = 0;
			try
			{
				ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
				ArgumentValidator.ValidateForNotNull("toDate", toDate);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				totalDays = businessCalendarReader.GetWorkingSecondsBetweenDates(fromDate, toDate);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return totalDays;
		}

		/// <summary>
		/// Givent hours, return the the 'd:h:m:s' representation
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="hours">Time in hours</param>
		/// <returns>hours in 'd:h:m:s' Format</returns>
		public TimePeriod GetWorkingHoursBreakdown(string sessionId, int hours)
		{
			TimePeriod time = new TimePeriod();
			try
			{                
				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				time = businessCalendarReader.GetWorkingHoursBreakdown(hours);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return time;
		}

		/// <summary>
		/// Givent minutes, return the the 'd:h:m:s' representation
		/// e.g:
		///  <example>minutes = 10, returns 0:0:10:0</example>
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="minutes">Time in minutes</param>
		/// <returns>minutes in 'd:h:m:s' Format</returns>
		public TimePeriod GetWorkingMinutesBreakdown(string sessionId, int minutes)
		{
			TimePeriod time = new TimePeriod();
			try
			{
				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				time = businessCalendarReader.GetWorkingMinutesBreakdown(minutes);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return time;
		}

		/// <summary>
		/// Givent seconds, return the the 'd:h:m:s' representation
		/// e.g:
		///  <example>Seconds = 61, returns 0:0:1:1</example>
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="seconds">Time in seconds</param>
		/// <returns>seconds in 'd:h:m:s' Format</returns>
		public TimePeriod GetWorkingSecondsBreakdown(string sessionId, int seconds)
		{
			TimePeriod time = new TimePeriod();
			try
			{
				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				time = businessCalendarReader.GetWorkingSecondsBreakdown(seconds);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return time;
		}

		/// <summary>
		/// this method returns the working pattern audit log.
		/// </summary>
		/// <param name="sessionId">Session Id of the caller</param>
		/// <param name="workPatternAuditLogFilter">workPatternAuditLogFilter</param>
		/// <returns>WorkPatternAuditLogEntryCollection</returns>
		public WorkPatternAuditLogEntryCollection GetWorkPatternAuditLog(string sessionId, WorkPatternAuditLogFilter workPatternAuditLogFilter)
		{
			ArgumentValidator.ValidateForNotNull("workPatternAuditLogFilter", workPatternAuditLogFilter);
			WorkPatternAuditLogEntryCollection workPatternAuditLogEntryCollection = new WorkPatternAuditLogEntryCollection();

			try
			{
				SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.ManageSystemConfiguration);
				ResourceReader resourceReader = new ResourceReader();
				workPatternAuditLogEntryCollection = resourceReader.GetWorkPatternAuditLog(workPatternAuditLogFilter.WorkPatternIdentity.Id, workPatternAuditLogFilter.ResourceIdentity.Id, workPatternAuditLogFilter.FromDate, workPatternAuditLogFilter.ToDate);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return workPatternAuditLogEntryCollection;
		}

		/// <summary>
		/// this method returns the calendar audit log.
		/// </summary>
		/// <param name="sessionId">Session Id of the caller</param>
		/// <param name="calendarAuditLogFilter">CalendarAuditLogFilter</param>
		/// <returns>CalendarAuditLogEntryCollection</returns>
		public CalendarAuditLogEntryCollection GetCalendarAuditLog(string sessionId, CalendarAuditLogFilter calendarAuditLogFilter)
		{
			ArgumentValidator.ValidateForNotNull("calendarAuditLogFilter", calendarAuditLogFilter);
			CalendarAuditLogEntryCollection calendarAuditLogEntryCollection = new CalendarAuditLogEntryCollection();

			try
			{
				SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.ManageSystemConfiguration);
				ResourceReader resourceReader = new ResourceReader();
				calendarAuditLogEntryCollection = resourceReader.GetCalendarAuditLog(calendarAuditLogFilter.ResourceIdentity.Id, calendarAuditLogFilter.FromDate, calendarAuditLogFilter.ToDate);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return calendarAuditLogEntryCollection;
		}
		#endregion

		#region BusinessCalendarService Methods

		/// <summary>
		/// Retrieves a flag indicating whether or not the Business Calendar is being used
		/// </summary>
		/// <param name="sessionId">sessionId of the caller</param>
		/// <returns>useBusinessCalendar value is true is Business Calendar is being used</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public bool GetUseBusinessCalendar(string sessionId)
		{
			bool useBusinessCalendar = false;

			try
			{
				SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.ManageSystemConfiguration);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				useBusinessCalendar = businessCalendarReader.GetUseBusinessCalendar();
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return useBusinessCalendar;
		}

		/// <summary>
		/// Givent hours, return the the 'd:h:m:s' representation
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="hours">Time in hours</param>
		/// <returns>hours in 'd:h:m:s' Format</returns>
		public TimePeriod GetHoursBreakdown(string sessionId, int hours)
		{
			TimePeriod time = new TimePeriod();
			try
			{
				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				time = businessCalendarReader.GetHoursBreakdown(hours);

			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return time;
		}


		/// <summary>
		/// Givent minutes, return the the 'd:h:m:s' representation
		/// e.g:
		///  <example>minutes = 10, returns 0:0:10:0</example>
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="minutes">Time in minutes</param>
		/// <returns>minutes in 'd:h:m:s' Format</returns>
		public TimePeriod GetMinutesBreakdown(string sessionId, int minutes)
		{
			TimePeriod time = new TimePeriod();
			try
			{
				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				time = businessCalendarReader.GetMinutesBreakdown(minutes);

			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return time;
		}

		/// <summary>
		/// Givent seconds, return the the 'd:h:m:s' representation
		/// e.g:
		///  <example>Seconds = 61, returns 0:0:1:1</example>
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="seconds">Time in seconds</param>
		/// <returns>seconds in 'd:h:m:s' Format</returns>
		public TimePeriod GetSecondsBreakdown(string sessionId, int seconds)
		{
			TimePeriod time = new TimePeriod();
			try
			{
				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				time = businessCalendarReader.GetSecondsBreakdown(seconds);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return time;
		}

		/// <summary>
		/// Checks if the specified date/time is a valid working day and time.
		/// </summary>
		/// <param name="sessionId">sessionId of the caller</param>
		/// <param name="dateToCheck">date/time value to be validated</param>
		/// <returns>true if the date/time is a valid working day and time</returns>
		public bool IsWorkingDateTime(string sessionId, DateTime dateToCheck)
		{
			bool isWorkingDateTime = false;

			try
			{
				ArgumentValidator.ValidateForNotNull("dateToCheck", dateToCheck);
				SessionValidator.Validate(ref sessionId);
				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				isWorkingDateTime = businessCalendarReader.IsWorkingDateTime(dateToCheck);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return isWorkingDateTime;
		}

		/// <summary>
		/// Checks if the specified date is a working day.
		/// </summary>
		/// <param name="sessionId">sessionId of the caller</param>
		/// <param name="dateToCheck">date value to be validated</param>
		/// <returns>true if the date is a working day</returns>
		public bool IsWorkingDay(string sessionId, DateTime dateToCheck)
		{
			bool isWorkingDay = false;

			try
			{
				ArgumentValidator.ValidateForNotNull("dateToCheck", dateToCheck);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				isWorkingDay = businessCalendarReader.IsWorkingDay(dateToCheck);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return isWorkingDay;
		}

		/// <summary>
		/// Retrieves the complete Business Calendar data (for a single year).
		/// </summary>
		/// <param name="sessionId">Session identifier of logged on user</param>
		/// <param name="calendarYear">Calendar year</param>
		/// <returns>Business calendar data as XML for a single year</returns>
		public string GetBusinessCalendarDataAsXml(string sessionId, Int16 calendarYear)
		{
			string businessCalendarData = string.Empty;

			try
			{
				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				businessCalendarData = businessCalendarReader.GetBusinessCalendarDataAsXml(calendarYear);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return businessCalendarData;
		}

		/// <summary>
		/// Retrieves the complete Business Calendar data (for a single year) for a resource.
		/// </summary>
		/// <param name="sessionId">Session identifier of logged on user</param>
		/// <param name="resourceIdentity">Resource Identifier</param>
		/// <param name="calendarYear">Calendar year</param>
		/// <param name="dataFormat">Format of the response (XML or JSON) </param>
		/// <returns>Business calendar data as XML/JSON for a single year</returns>
		public string GetBusinessCalendarDataAsXmlForResource(string sessionId, ResourceIdentity resourceIdentity, Int16 calendarYear, DataFormat dataFormat)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
			string businessCalendarData = string.Empty;

			try
			{
				ResourceIdentity callerIdentity = DalsaTix.Core.Users.SessionValidator.Validate(ref sessionId);

				ResourceReader resourceReader = new ResourceReader();
				CategoryIdentity categoryIdentity = new CategoryIdentity();
				categoryIdentity = resourceReader.GetCategoryForResource(resourceIdentity);

				CategoryAccessor categoryAccessor = new CategoryAccessor();
				categoryAccessor.CheckCategoryAccess(categoryIdentity, callerIdentity);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				businessCalendarData = businessCalendarReader.GetBusinessCalendarDataAsXmlForResource(resourceIdentity, calendarYear);

				if (dataFormat == DataFormat.JSONObject)
				{
					businessCalendarData = JsonConverter.ConvertToJson(businessCalendarData);
				}
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        return businessCalendarData;
		}

		/// <summary>
		/// Retrieves the complete Business Calendar data.
		/// </summary>
		/// <param name="sessionId">Session identifier of logged on user</param>
		/// <returns>Business calendar data as XML.</returns>
		public string ExportBusinessCalendarDataAsXml(string sessionId)
		{
			string businessCalendarData = string.Empty;

			try
			{
				SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.ManageSystemConfiguration);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();
				businessCalendarData = businessCalendarReader.ExportBusinessCalendarDataAsXml();
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return businessCalendarData;
		}

		/// <summary>
		/// Update the complete Business Calendar data (for a single year)
		/// </summary>
		/// <param name="sessionId">Session identifier associated with the caller</param>
		/// <param name="calendarYear">Calendar year</param>
		/// <param name="xml">Source Business Calendar data in the form of an XML document containing all available calendar and work pattern data</param>
		/// <returns>Warnings list</returns>
		public string UpdateBusinessCalendarDataFromXml(string sessionId, Int16 calendarYear, string xml)
		{
			string warnings = string.Empty;

			try
			{
				//note: since the Resource Manager panel has a 'business calendar' tab, users may not have ManageSystemConfiguration privileges
				SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Modify);
				RetryHandler.ExecuteAction
				(
					delegate
					{
						BusinessCalendarWriter businessCalendarWriter = new BusinessCalendarWriter();
						warnings = businessCalendarWriter.UpdateBusinessCalendarDataFromXml(calendarYear, xml);
					},
					RetryType.Database,
					ApplicationSettings.DatabaseRetryCount
				);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return warnings;
		}

		/// <summary>
		/// Update the complete Business Calendar data 
		/// </summary>
		/// <param name="sessionId">Session identifier associated with the caller</param>
		/// <param name="xml">Source Business Calendar data in the form of an XML document containing all available calendar and work pattern data</param>
		/// <returns>Warnings list</returns>
		public string ImportBusinessCalendarDataFromXml(string sessionId, string xml)
		{
			string warnings = string.Empty;

			try
			{
				//note: since the Resource Manager panel has a 'business calendar' tab, users may not have ManageSystemConfiguration privileges
				SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Modify);
				RetryHandler.ExecuteAction
				(
					delegate
					{
						BusinessCalendarWriter businessCalendarWriter = new BusinessCalendarWriter();
						warnings = businessCalendarWriter.ImportBusinessCalendarDataFromXml(xml);
					},
					RetryType.Database,
					ApplicationSettings.DatabaseRetryCount
				);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return warnings;
		}

		/// <summary>
		/// Update the complete Business Calendar data (for a single year) for a resource
		/// </summary>
		/// <param name="sessionId">Session identifier associated with the caller</param>
		/// <param name="resourceIdentity">Resource Identifier</param>
		/// <param name="calendarYear">Calendar year</param>
		/// <param name="overwrite">Indicates whether the existing calendar data for the given resource should be overwritten</param>
		/// <param name="lastModifiedDate">Date the business calendar was last modified</param>
		/// <param name="xml">Source Business Calendar data in the form of an XML document containing all available calendar and work pattern data</param>
		/// <param name="dataFormat">Format of the response (XML or JSON) </param>
		/// <returns>The new modified date of the resource</returns>
		public DateTime UpdateBusinessCalendarDataFromXmlForResource(string sessionId, ResourceIdentity resourceIdentity, Int16 calendarYear, bool overwrite, DateTime lastModifiedDate, string xml, DataFormat dataFormat)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
			DateTime modifiedDate = DateTime.Now;

			try
			{
				ResourceIdentity callerIdentity = SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Modify);

				if (resourceIdentity.Id == "7DF43CCDF24611D2804B00104B71BD10" && sessionId != GlobalSettings.SystemSessionId)
				{
					SecurityReader securityReader = new SecurityReader();
					PermissionType permission = securityReader.GetACLPermission(callerIdentity, AclType.System);
					if (permission != PermissionType.Modify && permission != PermissionType.FullControl)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.Resource_Authorization_UpdatingBusinessCalendar_Failed, null);
					}
				}

				string xmlString = xml;
				if ((dataFormat == DataFormat.JSONObject) && JsonConverter.IsJsonFormat(xmlString))
				{
					xmlString = JsonConverter.ConvertToXml(xml);
				}

				RetryHandler.ExecuteAction
				(
					delegate
					{
						BusinessCalendarWriter businessCalendarWriter = new BusinessCalendarWriter();
						modifiedDate = businessCalendarWriter.UpdateBusinessCalendarDataFromXmlForResource(callerIdentity, resourceIdentity, calendarYear, overwrite, lastModifiedDate, xmlString);
					},
					RetryType.Database,
					ApplicationSettings.DatabaseRetryCount
				);

				if (resourceIdentity.Id == "7DF43CCDF24611D2804B00104B71BD10")
				{
					BusinessCalendar businessCalendar = new BusinessCalendar();
					businessCalendar.ReadFromDatabase();
					businessCalendar.SetSharedProperties();
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return modifiedDate;
		}

		/// <summary>
		/// Returns the calendar data for the Administrator
		/// which is the Shared calendar used by other rsources.
		/// </summary>
		/// <param name="sessionId">Session identifier associated with the caller</param>
		/// <param name="nonworkingDays">Collection of contiguous non-working days</param>
		/// <param name="overiddenWorkingDays">Collection of days that override non-working days</param>
		/// <param name="workingHours">Default working hours per day</param>
		/// <param name="workPattern">Working pattern</param>
		/// <remarks>Uses Resource identifier="7DF43CCDF24611D2804B00104B71BD10" for the Administrator</remarks>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		public void GetSharedPropertiesData(string sessionId, ref CalendarDayCollection nonworkingDays, ref CalendarDayCollection overiddenWorkingDays, ref CalendarDay workingHours, ref WorkPattern workPattern)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull("nonworkingDays", nonworkingDays);
				ArgumentValidator.ValidateForNotNull("overiddenWorkingDays", overiddenWorkingDays);
				ArgumentValidator.ValidateForNotNull("workingHours", workingHours);
				ArgumentValidator.ValidateForNotNull("workPattern", workPattern);

				SessionValidator.Validate(ref sessionId);

				BusinessCalendarReader businessCalendarReader = new BusinessCalendarReader();

				businessCalendarReader.GetSharedPropertiesData(ref nonworkingDays, ref overiddenWorkingDays, ref workingHours, ref workPattern);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Updates the UpdateSharedProperties from the Administrator
		/// to all the Regular resources (excluding the admin and external users)
		/// that are 'refeering' to the Shared calendar.
		/// </summary>
		/// <param name="sessionId">Session identifier associated with the caller</param>
		public void UpdateSharedProperties(string sessionId)
		{
			try
			{
				SessionValidator.Validate(ref sessionId);

				RetryHandler.ExecuteAction
				(
					delegate
					{
                        BusinessCalendarWriter businessCalendarWriter = new BusinessCalendarWriter();
						businessCalendarWriter.UpdateSharedProperties();
					},
					RetryType.Database,
					ApplicationSettings.DatabaseRetryCount
				);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Updates the UpdateSharedProperties from the Administrator
		/// to all the Regular resources (excluding the admin and external users)
		/// that are 'refeering' to the Shared calendar.
		/// </summary>
		/// <param name="sessionId">Session identifier associated with the caller</param>
		/// <param name="xml">Xml data</param>
		public void UpdateSharedPropertiesFromXml(string sessionId, string xml)
		{
			try
			{
				SessionValidator.Validate(ref sessionId, false, AclType.System, PermissionType.Modify);

				RetryHandler.ExecuteAction
				(
					delegate
					{
                        BusinessCalendarWriter businessCalendarWriter = new BusinessCalendarWriter();
						businessCalendarWriter.UpdateSharedPropertiesFromXml(xml);
					},
					RetryType.Database,
					ApplicationSettings.DatabaseRetryCount
				);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Givent 2 dates, return the the 'D:H:M:S' representation, the now date is the fromdate aswell.
		/// </summary>
		/// <param name="sessionId">System session used by the process engine or the queue processor</param>
		/// <param name="fromDate">Start Date</param>
		/// <param name="toDate">Date till now/end date</param>
		/// <returns>'D:H:M:S' format of the number of day, hours, minutes, Seconds between two dates.</returns>
		public TimePeriod GetWorkingTimeBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
		{
			ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
			ArgumentValidator.ValidateForNotNull("toDate", toDate);

			SessionValidator.Validate(ref sessionId);

			DalsaTix.Core.Model.TimePeriod timePeriod = null;

			try
			{
				int totalSecondsBetween = GetWorkingSecondsBetweenDates(sessionId, fromDate, toDate);
				timePeriod = GetWorkingSecondsBreakdown(sessionId, totalSecondsBetween);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}

			return timePeriod;
		}

		#endregion

	}
}
