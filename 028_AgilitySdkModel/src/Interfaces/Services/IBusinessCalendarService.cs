using System;
using DalsaTix.Integration.Common.ErrorHandling; 
using System.ServiceModel;
using System.ServiceModel.Web;
using Agility.Sdk.Model.BusinessCalendars;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.Interfaces.Services
{
    [ServiceContract(Name = "IBusinessCalendarService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IBusinessCalendarService
    {
        #region Operations

        /// <summary>
        /// gets a future date using working time
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="days"></param>
        /// <param name="hours"></param>
        /// <param name="minutes"></param>
        /// <param name="seconds"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingTime(string sessionId, DateTime fromDate, int days, int hours, int minutes, int seconds);

        /// <summary>
        /// gets a future date using working days
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingDays(string sessionId, DateTime fromDate, int days);

        /// <summary>
        /// gets a future date using working hours
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="hours"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingHours(string sessionId, DateTime fromDate, int hours);

        /// <summary>
        /// gets a future date using working minutes
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="minutes"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingMinutes(string sessionId, DateTime fromDate, int minutes);

        /// <summary>
        /// gets a future date using working seconds
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="seconds"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetFutureDateUsingWorkingSeconds(string sessionId, DateTime fromDate, int seconds);

        /// <summary>
        /// gets a past date using working time
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="days"></param>
        /// <param name="hours"></param>
        /// <param name="minutes"></param>
        /// <param name="seconds"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingTime(string sessionId, DateTime fromDate, int days, int hours, int minutes, int seconds);

        /// <summary>
        /// gets a past date using working days
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingDays(string sessionId, DateTime fromDate, int days);

        /// <summary>
        /// gets a past date using working hours
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="hours"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingHours(string sessionId, DateTime fromDate, int hours);

        /// <summary>
        /// gets a past date using working minutes
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="minutes"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingMinutes(string sessionId, DateTime fromDate, int minutes);

        /// <summary>
        /// gets a past date using working seconds
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="seconds"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime GetPastDateUsingWorkingSeconds(string sessionId, DateTime fromDate, int seconds);

        /// <summary>
        /// gets a working days between dates
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingDaysBetweenDates(string sessionId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// gets the working hours between dates
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingHoursBetweenDates(string sessionId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// gets the working minutes between dates
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingMinutesBetweenDates(string sessionId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// gets the working seconds between dates
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetWorkingSecondsBetweenDates(string sessionId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// gets the working hours breakdown
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="hours"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingHoursBreakdown(string sessionId, int hours);

        /// <summary>
        /// returns whether we should use the calendar or not
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool GetUseBusinessCalendar(string sessionId);

        /// <summary>
        /// gets the working minutes breakdown
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="minutes"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingMinutesBreakdown(string sessionId, int minutes);

        /// <summary>
        /// gets the working seconds breakdown
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="seconds"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingSecondsBreakdown(string sessionId, int seconds);

        /// <summary>
        /// checks whether the supplied date is a working date/time
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="dateToCheck"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsWorkingDateTime(string sessionId, DateTime dateToCheck);

        /// <summary>
        /// checks whether the supplied date is a working day
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="dateToCheck"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsWorkingDay(string sessionId, DateTime dateToCheck);

        /// <summary>
        /// gets the hours breakdown
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="hours"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetHoursBreakdown(string sessionId, int hours);

        /// <summary>
        /// gets the minutes breakdown
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="minutes"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetMinutesBreakdown(string sessionId, int minutes);

        /// <summary>
        /// gets the seconds breakdown
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="seconds"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetSecondsBreakdown(string sessionId, int seconds);

        /// <summary>
        /// gets the working time between the two dates
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="fromDate"></param>
        /// <param name="toDate"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimePeriod GetWorkingTimeBetweenDates(string sessionId, DateTime fromDate, DateTime toDate);

        /// <summary>
        /// gets the calendar as xml
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="calendarYear"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetBusinessCalendarDataAsXml(string sessionId, Int16 calendarYear);

        /// <summary>
        /// gets the calendar as xml
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="calendarYear"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetBusinessCalendarDataAsXmlForResource(string sessionId, ResourceIdentity resourceIdentity, Int16 calendarYear);

        /// <summary>
        /// exports the calendar
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ExportBusinessCalendarDataAsXml(string sessionId);

        /// <summary>
        /// updates the calendaer
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="calendarYear"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string UpdateBusinessCalendarDataFromXml(string sessionId, Int16 calendarYear, string xml);

        /// <summary>
        /// imports a calendar
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string ImportBusinessCalendarDataFromXml(string sessionId, string xml);

        /// <summary>
        /// updates a calendar
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <param name="calendarYear"></param>
        /// <param name="overwrite"></param>
        /// <param name="lastModifiedDate"></param>
        /// <param name="xml"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime UpdateBusinessCalendarDataFromXmlForResource(string sessionId, ResourceIdentity resourceIdentity, Int16 calendarYear, bool overwrite, DateTime lastModifiedDate, string xml);

        /// <summary>
        /// adds a new time category
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="timeCategory"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTimeCategory(string sessionId, TimeCategory timeCategory);

        /// <summary>
        /// adds a new time category
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="timeCategory"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimeCategory AddTimeCategory2(string sessionId, TimeCategory timeCategory);

        /// <summary>
        /// updates an existing time category
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="timeCategory"></param>
        /// <param name="overwrite"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTimeCategory(string sessionId, TimeCategory timeCategory, bool overwrite);

        /// <summary>
        /// deletes an existing time category
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="timeCategoryIdentity"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTimeCategory(string sessionId, TimeCategoryIdentity timeCategoryIdentity);

        /// <summary>
        /// gets the working pattern audit log
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="workPatternAuditLogFilter"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        WorkPatternAuditLogEntryCollection GetWorkPatternAuditLog(string sessionId, WorkPatternAuditLogFilter workPatternAuditLogFilter);

        /// <summary>
        /// gets the calendar audit log
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="calendarAuditLogFilter"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CalendarAuditLogEntryCollection GetCalendarAuditLog(string sessionId, CalendarAuditLogFilter calendarAuditLogFilter);

        /// <summary>
        /// gets the specified time category
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="timeCategoryIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TimeCategory GetTimeCategory(string sessionId, TimeCategoryIdentity timeCategoryIdentity);

        /// <summary>
        /// gets a collection of working patterns for the supplied resource
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="resourceIdentity"></param>
        /// <returns></returns>
        [OperationContract(Name = "GetWorkPatternsForResource")]
        WorkPatternIdentityCollection GetWorkPatternsForResource(string sessionId, ResourceIdentity resourceIdentity);

        /// <summary>
        /// gets a future date using working days
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="days"></param>
        /// <returns></returns>
        [OperationContract(Name = "GetFutureDateUsingWorkingDays2")]
        string GetFutureDateUsingWorkingDays2(string sessionId, int days);

        #endregion
    }
}
