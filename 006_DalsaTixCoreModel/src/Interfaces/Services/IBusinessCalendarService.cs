using System.Diagnostics.CodeAnalysis;
using System;
using System.ServiceModel;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Integration.Common.ErrorHandling;
using WorkPattern = DalsaTix.Core.Model.BusinessCalendars.WorkPattern;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Service Interface for Business Calendar for the Materialized Process Server Components
    /// </summary>
    [ServiceContract()]
    public interface IBusinessCalendarService
    {

        /// <summary>
        /// Gets a future date based on a given starting point taking into account total working time interval.
        /// 
        /// The final outcome is affected by what the server has been setup to use as the "working time". If the setup
        /// requires "net working time" then it is an actual interval of known time. If the setup is to use "clock time"
        /// then you will always get a date/time that is later and or equal to the number of minutes request even if the 
        /// start date is a none working time.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">Date to start the calculation from.</param>
        /// <param name="days">The number of whole days to add.</param>
        /// <param name="hours">The number of whole hours to add.</param>
        /// <param name="minutes">The number of whole minutes to add.</param>
        /// <param name="seconds">The number of whole seconds to add.</param>
        ///     <returns>The working date.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingTime(string sessionId, DateTime fromDate, int days, int hours, int minutes, int seconds);

        /// <summary>
        /// Gets a future date from a given start point using total working days.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">The date to start the calculation from.</param>
        /// <param name="days">Number of working days to count.</param>
        ///     <returns>The working date.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingDays(string sessionId, DateTime fromDate, int days);

        /// <summary>
        /// Gets a future date from a given start point using total working hours.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">The date to start the calculation from.</param>
        /// <param name="hours">Number of hours to count.</param>
        ///     <returns>The working date.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingHours(string sessionId, DateTime fromDate, int hours);

        /// <summary>
        /// Gets a future date from a given start point using total working minutes.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">The date to start the calculation from.</param>
        /// <param name="minutes">Number of minutes to count.</param>
        ///     <returns>The working date.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingMinutes(string sessionId, DateTime fromDate, int minutes);

        /// <summary>
        /// Gets a future date from a given start point using total working seconds.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">The date to start the calculation from.</param>
        /// <param name="seconds">Number of seconds to count.</param>
        ///     <returns>The working date.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingSeconds(string sessionId, DateTime fromDate, int seconds);

        /// <summary>
        /// Gets a past date based on a given starting point taking into account total working time interval.
        /// 
        /// The final outcome is affected by what the server has been setup to use as the "working time". If the setup
        /// requires "net working time" then it is an actual interval of known time. If the setup is to use "clock time"
        /// then you will always get a date/time that is later and or equal to the number of minutes request even if the 
        /// start date is a none working time.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">Date to start the calculation from.</param>
        /// <param name="days">The number of whole days to subtract.</param>
        /// <param name="hours">The number of whole hours to subtract.</param>
        /// <param name="minutes">The number of whole minutes to subtract.</param>
        /// <param name="seconds">The number of whole seconds to subtract.</param>
        ///     <returns>The working date.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingTime(string sessionId, DateTime fromDate, int days, int hours, int minutes, int seconds);

        /// <summary>
        /// Gets a past date from a given start point using total working days.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">The date to start the calculation from.</param>
        /// <param name="days">Number of working days to count.</param>
        ///     <returns>The working date.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingDays(string sessionId, DateTime fromDate, int days);

        /// <summary>
        /// Gets a past date from a given start point using total working hours.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">The date to start the calculation from.</param>
        /// <param name="hours">Number of hours to count.</param>
        ///     <returns>The working date.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingHours(string sessionId, DateTime fromDate, int hours);

        /// <summary>
        /// Gets a past date from a given start point using total working minutes.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">The date to start the calculation from.</param>
        /// <param name="minutes">Number of minutes to count.</param>
        ///     <returns>The working date.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingMinutes(string sessionId, DateTime fromDate, int minutes);

        /// <summary>
        /// Gets a past date from a given start point using total working seconds.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">The date to start the calculation from.</param>
        /// <param name="seconds">Number of seconds to count.</param>
        ///     <returns>The working date.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingSeconds(string sessionId, DateTime fromDate, int seconds);

        /// <summary>
        /// Gets the total number of working days between two dates.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">Start date of the period to be tested.</param>
        /// <param name="toDate">End date of the period to be tested.</param>
        ///     <returns>The number of working days between the two dates.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingDaysBetweenDates(string sessionId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the total number of working hours between two dates.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">Start date of the period to be tested.</param>
        /// <param name="toDate">End date of the period to be tested.</param>
        ///     <returns>The number of working hours between the two dates.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingHoursBetweenDates(string sessionId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the total number of working minutes between two dates.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">Start date of the period to be tested.</param>
        /// <param name="toDate">End date of the period to be tested.</param>
        ///     <returns>The number of working minutes between the two dates.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingMinutesBetweenDates(string sessionId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets the total number of working seconds between two dates.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">Start date of the period to be tested.</param>
        /// <param name="toDate">End date of the period to be tested.</param>
        ///     <returns>The number of working seconds between the two dates.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingSecondsBetweenDates(string sessionId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// Gets a hours breakdown based on the working pattern of the business calendar.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="hours">Total hours to be broken down.</param>
        ///     <returns>The Hours Breakdown.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingHoursBreakdown(string sessionId, int hours);

        /// <summary>
        /// Gets a minutes breakdown based on the working pattern of the business calendar.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="minutes">Total minutes to be broken down.</param>
        ///     <returns>The Minutes Breakdown.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingMinutesBreakdown(string sessionId, int minutes);

        /// <summary>
        /// Gets a seconds breakdown based on the working pattern of the business calendar.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="seconds">Total seconds to be broken down.</param>
        ///     <returns>The Seconds Breakdown.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingSecondsBreakdown(string sessionId, int seconds);

        /// <summary>
        /// Check the given date and time to see if it is a working date and time.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="dateToCheck">The date and time to check against the working pattern and special date table.</param>
        ///     <returns>true if date is working date and time, false otherwise.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsWorkingDateTime(string sessionId, DateTime dateToCheck);

        /// <summary>
        /// Check the given date to see whether if it is a working date.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="dateToCheck">The date to check against the working pattern and special date table.</param>
        ///     <returns>true if date is working date, false otherwise.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsWorkingDay(string sessionId, DateTime dateToCheck);

        /// <summary>
        /// Gets a hours breakdown based on the working pattern of the business calendar.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="hours">Total hours to be broken down.</param>
        ///     <returns>The Hours Breakdown.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetHoursBreakdown(string sessionId, int hours);

        /// <summary>
        /// Gets a minutes breakdown based on the working pattern of the business calendar.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="minutes">Total minutes to be broken down.</param>
        ///     <returns>The Minutes Breakdown.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetMinutesBreakdown(string sessionId, int minutes);

        /// <summary>
        /// Gets a seconds breakdown based on the working pattern of the business calendar.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="seconds">Total seconds to be broken down.</param>
        ///     <returns>The Seconds Breakdown.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetSecondsBreakdown(string sessionId, int seconds);

        /// <summary>
        /// Property representing whether to use the working time defined by the business calendar instead of Clock Time.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool GetUseBusinessCalendar(string sessionId);

        /// <summary>
        /// Gets the Business Calendar Data for a particular year as xml.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="calendarYear">The calendar year associated with the data requested.</param>
        ///     <returns>The Xml data of Business Calendar.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetBusinessCalendarDataAsXml(string sessionId, short calendarYear);

        /// <summary>
        /// Per-resource form of GetBusinessCalendarDataAsXml. The returned text is shaped by
        /// dataFormat, so callers parse it according to the format they asked for.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetBusinessCalendarDataAsXmlForResource(string sessionId, ResourceIdentity resourceIdentity, short calendarYear, DataFormat dataFormat);        

        /// <summary>
        /// Exports all of the Business Calendar data in XML format.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <returns>A string containing the exported XML content.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExportBusinessCalendarDataAsXml(string sessionId);

        /// <summary>
        /// Updates the business calendar data from xml.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string UpdateBusinessCalendarDataFromXml(string sessionId, short calendarYear, string xml);

        /// <summary>
        /// Imports the business calendar data from xml, which contains the working days, nonworking days, overriden days, working hours and the last modified date
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="xml">The xml containing the business calendar data.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ImportBusinessCalendarDataFromXml(string sessionId, string xml);

        /// <summary>
        /// Updates the business calendar data from xml for a particular resource.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime UpdateBusinessCalendarDataFromXmlForResource(string sessionId, ResourceIdentity resourceIdentity, short calendarYear, bool overwrite, DateTime lastModifiedDate, string xml, DataFormat dataFormat);

        /// <summary>
        /// Gets the shared properties for business calendar, which consists of work patteren, working and non working days and business working hours
        /// </summary>
        /// <param name="sessionId">The session id of the session.</param>
        /// <param name="nonworkingDays">The collection of non workingdays shared by all business calendars</param>
        /// <param name="overiddenWorkingDays">The collection of overriden working days shared by all business calendars</param>
        /// <param name="workingHours">The working hours shared by all the business calendars.</param>
        /// <param name="workPattern">The work pattern shared by all the business calendars.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Need method to allow build to succeed")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        void GetSharedPropertiesData(string sessionId, ref CalendarDayCollection nonworkingDays, ref CalendarDayCollection overiddenWorkingDays, ref CalendarDay workingHours, ref WorkPattern workPattern);

        /// <summary>
        /// Updates the shared properties for business calendar (work pattern, working and non working days)
        /// </summary>
        /// <param name="sessionId">The session id of the session.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSharedProperties(string sessionId);

        /// <summary>
        /// Updates the shared calendar properties from the XML passed in, where
        /// UpdateSharedProperties takes no data beyond the session id.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSharedPropertiesFromXml(string sessionId, string xml);

        /// <summary>
        /// Gets the audit entries for the work pattern changes.
        /// </summary>
        /// <param name="sessionId">The session id of the session.</param>
        /// <param name="workPatternAuditLogFilter">The filter applied to the audit entries.</param>
        /// <returns>The collection of work pattern audit log entries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkPatternAuditLogEntryCollection GetWorkPatternAuditLog(string sessionId, WorkPatternAuditLogFilter workPatternAuditLogFilter);

        /// <summary>
        /// Gets the audit entries for all the business calendar changes(resource calendars)
        /// </summary>
        /// <param name="sessionId">The session id of the session.</param>
        /// <param name="calendarAuditLogFilter">The filter applied to the audit entries.</param>
        /// <returns>The collection of calendar audit log entries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CalendarAuditLogEntryCollection GetCalendarAuditLog(string sessionId, CalendarAuditLogFilter calendarAuditLogFilter);

        /// <summary>
        /// Gets the Working  Time Between Dates.
        /// </summary>
        /// <param name="sessionId">The System generated session id associated with the request.</param>
        /// <param name="fromDate">From Date.</param>
        /// <param name="toDate">To Date.</param>
        ///     <returns>Time period.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingTimeBetweenDates(string sessionId, DateTime fromDate, DateTime toDate);

    }
}
