namespace Agility.Sdk.Services
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.Activation;

    using Agility.Common.Validation;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.BusinessCalendars;
    using Agility.Sdk.Model.Resources;
    using CoreServicesCommunicator = DalsaTix.Core.Model.CoreServicesCommunicator;

    /// <summary>
    ///  Access to Business Calendar and the ability to manipulate it for a given application
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class BusinessCalendarService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService
    {
        /// <summary>
        /// Gets the Future date using numbers of days, Hours, minutes and Seconds
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">fromDate which we are taking as base for calculation  </param>
        /// <param name="days">Number Of Days</param>
        /// <param name="hours"> Number Of Hours </param>
        /// <param name="minutes">Number of minutes</param>
        /// <param name="seconds">Number of Seconds</param>
        /// <returns>The future date</returns>
        public DateTime GetFutureDateUsingWorkingTime(
            string sessionId,
            DateTime fromDate,
            int days,
            int hours,
            int minutes,
            int seconds)
        {
            // The placeholder is never returned. A successful call overwrites it, and a failed
            // call throws.
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                // A new channel factory is created and disposed for each request, so no channel is
                // shared between calls.
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue = channel.CreateChannel().GetFutureDateUsingWorkingTime(
                            sessionId,
                            fromDate,
                            days,
                            hours,
                            minutes,
                            seconds);
                }
            }
            catch (Exception e)
            {
                // Every failure, including validation, is wrapped by
                // ExceptionHandler.ProcessExceptionAsFault and rethrown, so callers only ever see
                // the fault it produces.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        ///     Gets the Future date using numbers working days.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">fromDate which we are taking as base for calculation  </param>
        /// <param name="days">Number Of Working Days which we need to add into From Date</param>
        /// <returns>The future date</returns>
        public DateTime GetFutureDateUsingWorkingDays(
            string sessionId,
            DateTime fromDate,
            int days)
        {
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue = channel.CreateChannel().GetFutureDateUsingWorkingDays(sessionId, fromDate, days);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        ///     Gets the Future date using numbers working days.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// current date is taken as base date for finding future date
        /// <param name="days">Number Of Working Days which we need to add into current date</param>
        /// <returns>The future date as a short date string</returns>
        public string GetFutureDateUsingWorkingDays2(
            string sessionId,
            int days)
        {
            // The initial value is only a placeholder. The call below either overwrites it or
            // throws, so it is never returned.
            DateTime returnValue = DateTime.Now;

            try
            {
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    // The base date is the web server's local clock when the request runs, not the
                    // core server's.
                    returnValue = channel.CreateChannel().GetFutureDateUsingWorkingDays(sessionId, DateTime.Now, days);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            // ToShortDateString uses the current thread culture, so the text format depends on the
            // host's regional settings. For example, 5 March can come back as "3/5/2025" or
            // "05/03/2025".
            return returnValue.ToShortDateString();
        }

        /// <summary>
        ///     Gets the Future date using numbers of Working Hours
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">fromDate which we are taking as base for calculation  </param>
        /// <param name="hours">Number Of Hours which we need to add into From Date Calculations</param>
        /// <returns>The future date</returns>
        public DateTime GetFutureDateUsingWorkingHours(
            string sessionId,
            DateTime fromDate,
            int hours)
        {
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue =
                        channel.CreateChannel().GetFutureDateUsingWorkingHours(sessionId, fromDate, hours);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        ///     Gets the Future date using numbers of Working minutes
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">fromDate which we are taking as base for calculation  </param>
        /// <param name="minutes">Number Of minutes which we need to add into from querydate</param>
        /// <returns>The future date</returns>
        public DateTime GetFutureDateUsingWorkingMinutes(
            string sessionId,
            DateTime fromDate,
            int minutes)
        {
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue =
                        channel.CreateChannel().GetFutureDateUsingWorkingMinutes(sessionId, fromDate, minutes);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        ///     Gets the Future date using numbers of Working Seconds
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">fromDate which we are taking as base for calculation  </param>
        /// <param name="seconds">Number Of Seconds which we need to add in from querydate</param>
        /// <returns>The future date</returns>
        public DateTime GetFutureDateUsingWorkingSeconds(
            string sessionId,
            DateTime fromDate,
            int seconds)
        {
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue =
                        channel.CreateChannel().GetFutureDateUsingWorkingSeconds(sessionId, fromDate, seconds);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        ///     Gets the past date using numbers of days, Hours, minutes and Seconds
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">fromDate which we are taking as base for calculation  </param>
        /// <param name="days">Number of Working Days which we need to substract from Query date</param>
        /// <param name="hours">Number of Working Hours which we need to substract from Query date</param>
        /// <param name="minutes">Number of Working minutes which we need to substract from Query date</param>
        /// <param name="seconds">Number of Working Seconds which we need to substract from Query date</param>
        /// <returns>The past date</returns>
        public DateTime GetPastDateUsingWorkingTime(
            string sessionId,
            DateTime fromDate,
            int days,
            int hours,
            int minutes,
            int seconds)
        {
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue = channel.CreateChannel().GetPastDateUsingWorkingTime(
                            sessionId,
                            fromDate,
                            days,
                            hours,
                            minutes,
                            seconds);
                }
            }
            catch (Exception fault)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fault, true);
            }

            return returnValue;
        }

        /// <summary>
        ///     Gets the past date using numbers working days.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">fromDate which we are taking as base for calculation  </param>
        /// <param name="days">Number Of Working Days which we need to substract from Query date</param>
        /// <returns>The past date</returns>
        public DateTime GetPastDateUsingWorkingDays(
            string sessionId,
            DateTime fromDate,
            int days)
        {
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue = channel.CreateChannel().GetPastDateUsingWorkingDays(
                            sessionId,
                            fromDate,
                            days);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        ///     Gets the past date using numbers of Working Hours
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">fromDate which we are taking as base for calculation  </param>
        /// <param name="hours">Number Of Working Hours which we need to substract from Query date</param>
        /// <returns>The past date</returns>
        public DateTime GetPastDateUsingWorkingHours(
            string sessionId,
            DateTime fromDate,
            int hours)
        {
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue =
                        channel.CreateChannel().GetPastDateUsingWorkingHours(
                            sessionId,
                            fromDate,
                            hours);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        ///     Gets the past date using numbers of Working minutes
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">fromDate which we are taking as base for calculation  </param>
        /// <param name="minutes">Number Of Working minutes which we need to substract from Query date</param>
        /// <returns>The past date</returns>
        public DateTime GetPastDateUsingWorkingMinutes(
            string sessionId,
            DateTime fromDate,
            int minutes)
        {
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue =
                        channel.CreateChannel().GetPastDateUsingWorkingMinutes(
                            sessionId,
                            fromDate,
                            minutes);
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }

            return returnValue;
        }

        /// <summary>
        ///     Gets the past date using numbers of Working Seconds
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">fromDate which we are taking as base for calculation  </param>
        /// <param name="seconds">Number Of Working Seconds which we need to substract from Query date</param>
        /// <returns>The past date</returns>
        public DateTime GetPastDateUsingWorkingSeconds(
            string sessionId,
            DateTime fromDate,
            int seconds)
        {
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue =
                        channel.CreateChannel().GetPastDateUsingWorkingSeconds(
                            sessionId,
                            fromDate,
                            seconds);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }
        
        /// <summary>
        /// Gets number of working days between Two Dates
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">Starting of Date Time Period</param>
        /// <param name="toDate">ending of Date Time Period</param>
        /// <returns>The Number of Working days with in period</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public int GetWorkingDaysBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
        {
            // Zero is only a placeholder. The call below either sets the value or throws.
            int returnValue = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    // The interval's ends are passed as given, so the ordering of fromDate and
                    // toDate is left to the core server.
                    returnValue = channel.CreateChannel().GetWorkingDaysBetweenDates(
                            sessionId,
                            fromDate,
                            toDate);
                }
            }
            catch (Exception fault)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fault, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets number of working hours between Two Dates
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">Starting of Date Time Period</param>
        /// <param name="toDate">ending of Date Time Period</param>
        /// <returns>The Number of Working Hours with in period</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public int GetWorkingHoursBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
        {
            int returnValue = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue = channel.CreateChannel().GetWorkingHoursBetweenDates(
                            sessionId,
                            fromDate,
                            toDate);
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets number of minutes between Two Dates
        /// </summary>
        ///  <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">Starting of Date Time Period</param>
        /// <param name="toDate">ending of Date Time Period</param>
        /// <returns>The Number of working minutes with in period</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public int GetWorkingMinutesBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
        {
            int returnValue = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue = channel.CreateChannel().GetWorkingMinutesBetweenDates(
                            sessionId,
                            fromDate,
                            toDate);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets number of Seconds between Two Dates
        /// </summary>
        ///  <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">Starting of Date Time Period</param>
        /// <param name="toDate">ending of Date Time Period</param>
        /// <returns>The Number of working seconds with in period</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1062:Validate Arguments Of Public Methods",
            Justification = "Need method to allow build to succeed")]
        public int GetWorkingSecondsBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
        {
            int returnValue = 0;
            try
            {
                ArgumentValidator.ValidateForNotNull("fromDate", fromDate);
                ArgumentValidator.ValidateForNotNull("toDate", toDate);
                using (CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue = channel.CreateChannel().GetWorkingSecondsBetweenDates(
                            sessionId,
                            fromDate,
                            toDate);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the business calendar enabled flag from the server.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <returns>Returns bool value based where to use business calendar or not</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1024:UsePropertiesWhereAppropriate",
            Justification = "This should be a method not a property")]
        public bool GetUseBusinessCalendar(string sessionId)
        {
            // The flag comes from the core server on each call and is not cached here.
            bool returnValue = false;
            try
            {
                
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue =
                    channel.CreateChannel().GetUseBusinessCalendar(sessionId);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the Work Pattern Audit Log
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="workPatternAuditLogFilter">The Work Pattern Audit Log Filter </param>
        /// <returns>Work Pattern Audit Log Entry Collection</returns>
        public WorkPatternAuditLogEntryCollection GetWorkPatternAuditLog(
            string sessionId,
            WorkPatternAuditLogFilter workPatternAuditLogFilter)
        {
            // An empty collection is the default so that callers never receive null.
            WorkPatternAuditLogEntryCollection returnValue = new WorkPatternAuditLogEntryCollection();

            try
            {
                // The filter must be non-null, because it is converted before the call.
                ArgumentValidator.ValidateForNotNull("workPatternAuditLogFilter", workPatternAuditLogFilter);

                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    IBusinessCalendarService service = channel.CreateChannel();
                    DalsaTix.Core.Model.Resources.WorkPatternAuditLogFilter coreWorkPatternAuditLogFilter =
                        new DalsaTix.Core.Model.Resources.WorkPatternAuditLogFilter();

                    // The converted filter replaces the instance created just above, so only the
                    // ConvertToCoreModel result is sent.
                    coreWorkPatternAuditLogFilter = workPatternAuditLogFilter.ConvertToCoreModel();

                    DalsaTix.Core.Model.Resources.WorkPatternAuditLogEntryCollection serverResult = null;

                    serverResult = service.GetWorkPatternAuditLog(sessionId, coreWorkPatternAuditLogFilter);

                    // If the core server returns null, the caller gets an empty collection rather
                    // than null.
                    if (serverResult != null)
                    {
                        returnValue.ConvertFromCoreModel(serverResult);
                    }
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the Calendar Audit Log
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="calendarAuditLogFilter">The Calendar Audit Log Filter </param>
        /// <returns>Calendar Audit Log Entry Collection</returns>
        public CalendarAuditLogEntryCollection GetCalendarAuditLog(
            string sessionId,
            CalendarAuditLogFilter calendarAuditLogFilter)
        {
            CalendarAuditLogEntryCollection returnValue = new CalendarAuditLogEntryCollection();

            try
            {
                // The filter must be non-null, because ConvertToCoreModel is called on it.
                ArgumentValidator.ValidateForNotNull("calendarAuditLogFilter", calendarAuditLogFilter);

                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    IBusinessCalendarService service = channel.CreateChannel();
                    DalsaTix.Core.Model.Resources.CalendarAuditLogFilter coreCalendarAuditLogFilter =
                    new DalsaTix.Core.Model.Resources.CalendarAuditLogFilter();

                    // Only the ConvertToCoreModel result is sent, not the instance created above.
                    coreCalendarAuditLogFilter = calendarAuditLogFilter.ConvertToCoreModel();

                    DalsaTix.Core.Model.Resources.CalendarAuditLogEntryCollection serverResult = null;

                    serverResult = service.GetCalendarAuditLog(sessionId, coreCalendarAuditLogFilter);

                    // A null server result leaves the empty collection in place, so callers never
                    // receive null.
                    if (serverResult != null)
                    {
                        returnValue.ConvertFromCoreModel(serverResult);
                    }
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }

            return returnValue;
        }
        
        /// <summary>
        /// Adds a time category the current database.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="timeCategory"> The Time Category </param>
        public void AddTimeCategory(string sessionId, TimeCategory timeCategory)
        {
            try
            {
                // The category must be non-null, because it is converted before sending.
                ArgumentValidator.ValidateForNotNull("timeCategory", timeCategory);
                // Time category operations go through the core server service, not the business
                // calendar service.
                using(CoreServiceChannelFactory<IServerService> channel =
                    CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channel.CreateChannel();
                    DalsaTix.Core.Model.BusinessCalendars.TimeCategory coreTimeCategory =
                        new DalsaTix.Core.Model.BusinessCalendars.TimeCategory();
                    // The converted category replaces the freshly created instance before it is
                    // sent.
                    coreTimeCategory = timeCategory.ConvertToCoreModel();

                    service.AddTimeCategory(sessionId, coreTimeCategory);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }
        
        /// <summary>
        /// Adds a time category the current database and return the time category.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="timeCategory"> The Time Category </param>
        /// <returns>This returns the Time Category</returns>
        public TimeCategory AddTimeCategory2(string sessionId, TimeCategory timeCategory)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("timeCategory", timeCategory);
                using(CoreServiceChannelFactory<IServerService> channel =
                    CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channel.CreateChannel();
                    DalsaTix.Core.Model.BusinessCalendars.TimeCategory coreTimeCategory =
                        new DalsaTix.Core.Model.BusinessCalendars.TimeCategory();
                    coreTimeCategory = timeCategory.ConvertToCoreModel();

                    // The core server's returned category replaces the local core copy.
                    coreTimeCategory = service.AddTimeCategory(sessionId, coreTimeCategory);
                    // The caller's own instance is updated in place from the server result, and
                    // that same object is returned.
                    timeCategory.ConvertFromCoreModel(coreTimeCategory);
                }
            }
            catch (Exception fault)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fault, true);
            }

            return timeCategory;
        }
        
        /// <summary>
        /// Updates a Time Category in the current database.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="timeCategory"> The Time Category </param>
        /// <param name="overwrite">If true Overwrite older entries or update.</param>
        [SuppressMessage(
            "StyleCop.CSharp.DocumentationRules",
            "SA1650:ElementDocumentationMustBeSpelledCorrectly",
            Justification = "Reviewed.")]
        public void UpdateTimeCategory(string sessionId, TimeCategory timeCategory, bool overwrite)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("timeCategory", timeCategory);
                using(CoreServiceChannelFactory<IServerService> channel =
                    CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channel.CreateChannel();
                    DalsaTix.Core.Model.BusinessCalendars.TimeCategory coreTimeCategory =
                        new DalsaTix.Core.Model.BusinessCalendars.TimeCategory();
                    // The overwrite flag is passed through unchanged, and the core server applies
                    // it.
                    coreTimeCategory = timeCategory.ConvertToCoreModel();
                    service.UpdateTimeCategory(sessionId, coreTimeCategory, overwrite);
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }
        }
        
        /// <summary>
        /// Deletes a Time Category in the current database.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="timeCategoryIdentity">Category identity </param>
        public void DeleteTimeCategory(string sessionId, TimeCategoryIdentity timeCategoryIdentity)
        {
            try
            {
                // The identity must be non-null, because it is converted before sending.
                ArgumentValidator.ValidateForNotNull("timeCategoryIdentity", timeCategoryIdentity);
                using(CoreServiceChannelFactory<IServerService> channel =
                    CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channel.CreateChannel();
                    DalsaTix.Core.Model.BusinessCalendars.TimeCategoryEntity coreTimeCategory =
                        new DalsaTix.Core.Model.BusinessCalendars.TimeCategoryEntity();
                    // Only the converted identity is sent; the instance constructed above is
                    // discarded.
                    coreTimeCategory = timeCategoryIdentity.ConvertToCoreModel();
                    service.DeleteTimeCategory(sessionId, coreTimeCategory);
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }
        }

        /// <summary>
        /// Gets a Time Category in the current database.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="timeCategoryIdentity">Category identity </param>
        /// <returns>Time Category</returns>
        public TimeCategory GetTimeCategory(string sessionId, TimeCategoryIdentity timeCategoryIdentity)
        {
            // An empty category is the fallback result when the lookup finds nothing.
            TimeCategory returnValue = new TimeCategory();
            try
            {
                ArgumentValidator.ValidateForNotNull("timeCategoryIdentity", timeCategoryIdentity);
                using(CoreServiceChannelFactory<IServerService> channel =
                    CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    IServerService service = channel.CreateChannel();
                    DalsaTix.Core.Model.BusinessCalendars.TimeCategory coreTimeCategory =
                        new DalsaTix.Core.Model.BusinessCalendars.TimeCategory();
                    DalsaTix.Core.Model.BusinessCalendars.TimeCategoryEntity coreTimeCategoryId =
                        new DalsaTix.Core.Model.BusinessCalendars.TimeCategoryEntity();
                    coreTimeCategoryId = timeCategoryIdentity.ConvertToCoreModel();
                    coreTimeCategory = service.GetTimeCategory(sessionId, coreTimeCategoryId);
                    // When the category is not found and the server returns null, an empty
                    // TimeCategory is returned instead of null.
                    if (coreTimeCategory != null)
                    {
                        returnValue.ConvertFromCoreModel(coreTimeCategory);
                    }
                }

                // The return sits inside the try block, so a conversion failure is also turned
                // into a fault.
                return returnValue;
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }
        }

        /// <summary>
        /// Gets the Working Hours Break down based on the parameter
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="hours">Base time period in hours for finding break down(Time period)</param>
        /// <returns>The return type consist of time in Hours,minutes and seconds</returns>
        public TimePeriod GetWorkingHoursBreakdown(string sessionId, int hours)
        {
            // TimePeriod is filled from the core server's breakdown, which holds hours, minutes
            // and seconds.
            TimePeriod returnValue = new TimePeriod();
            try
            {
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    DalsaTix.Core.Model.TimePeriod serverResult =
                    channel.CreateChannel().GetWorkingHoursBreakdown(sessionId, hours);
                    // The server result is converted without a null check, so ConvertFromCoreModel
                    // must cope with whatever the core server returns.
                    returnValue.ConvertFromCoreModel(serverResult);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the Working Minutes Break down based on the parameter
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="minutes">time in minutes for finding Working minutes Break down</param>
        /// <returns>The return type consist of time in Hours,minutes and seconds</returns>
        public TimePeriod GetWorkingMinutesBreakdown(string sessionId, int minutes)
        {
            TimePeriod returnValue = new TimePeriod();
            try
            {
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    DalsaTix.Core.Model.TimePeriod serverResult =
                        channel.CreateChannel().GetWorkingMinutesBreakdown(sessionId, minutes);
                    returnValue.ConvertFromCoreModel(serverResult);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the Working Seconds Break down based on the parameter
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="seconds">time in seconds for finding Working seconds Break down</param>
        /// <returns>The return type consist of time in Hours,minutes and seconds</returns>
        public TimePeriod GetWorkingSecondsBreakdown(string sessionId, int seconds)
        {
            TimePeriod returnValue = new TimePeriod();
            try
            {
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    DalsaTix.Core.Model.TimePeriod serverResult =
                        channel.CreateChannel().GetWorkingSecondsBreakdown(sessionId, seconds);
                    returnValue.ConvertFromCoreModel(serverResult);
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the Hours Break down based on the parameter
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="hours">Base time period in hours for finding break down(Time period)</param>
        /// <returns>The return type consist of time in Hours,minutes and seconds</returns>
        public TimePeriod GetHoursBreakdown(string sessionId, int hours)
        {
            TimePeriod returnValue = new TimePeriod();
            try
            {
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    DalsaTix.Core.Model.TimePeriod serverResult =
                    channel.CreateChannel().GetHoursBreakdown(sessionId, hours);
                    returnValue.ConvertFromCoreModel(serverResult);
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }

            return returnValue;
        }
        
        /// <summary>
        /// Gets the minutes Break down based on the parameter
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="minutes">time in minutes for finding minutes Break down</param>
        /// <returns>The return type consist of time in Hours,minutes and seconds</returns>
        public TimePeriod GetMinutesBreakdown(string sessionId, int minutes)
        {
            TimePeriod returnValue = new TimePeriod();
            try
            {
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    DalsaTix.Core.Model.TimePeriod serverResult =
                        channel.CreateChannel().GetMinutesBreakdown(sessionId, minutes);
                    returnValue.ConvertFromCoreModel(serverResult);
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the Seconds Break down based on the parameter
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="seconds">time in seconds for finding seconds Break down</param>
        /// <returns>The return type consist of time in Hours,minutes and seconds</returns>
        public TimePeriod GetSecondsBreakdown(string sessionId, int seconds)
        {
            TimePeriod returnValue = new TimePeriod();
            try
            {
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    DalsaTix.Core.Model.TimePeriod serverResult =
                        channel.CreateChannel().GetSecondsBreakdown(sessionId, seconds);
                    returnValue.ConvertFromCoreModel(serverResult);
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Checks if the pased in DateTime is a valid working Date.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="dateToCheck"> Date to check whether the date is Working date or not</param>
        /// <returns>Returns true if date is working date other wise false</returns>
        public bool IsWorkingDateTime(string sessionId, DateTime dateToCheck)
        {
            bool returnValue = false;
            try
            {
                // The date is forwarded with its Kind unchanged, so the core server decides how
                // local or UTC values are read.
                ArgumentValidator.ValidateForNotNull("dateToCheck", dateToCheck);
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue = channel.CreateChannel().IsWorkingDateTime(sessionId, dateToCheck);
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Checks if the pased in DateTime is a valid working Date or not
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="dateToCheck"> Date to check whether the date is Working date or not</param>
        /// <returns>Returns true if date is working date other wise false</returns>
        public bool IsWorkingDay(string sessionId, DateTime dateToCheck)
        {
            bool returnValue = false;
            try
            {
                // The check is per day, as opposed to IsWorkingDateTime, which tests the exact
                // instant.
                ArgumentValidator.ValidateForNotNull("dateToCheck", dateToCheck);
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue = channel.CreateChannel().IsWorkingDay(sessionId, dateToCheck);
                }
            }
            catch (Exception faultException)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(faultException, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the business calendar data for a give year as an Xml string.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="calendarYear">The calendar year.</param>
        /// <returns>The business calendar.</returns>
        public string GetBusinessCalendarDataAsXml(string sessionId, short calendarYear)
        {
            // The placeholder is overwritten by the server result or discarded when the call
            // throws.
            string returnValue = string.Empty;
            try
            {
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue = channel.CreateChannel().GetBusinessCalendarDataAsXml(sessionId, calendarYear);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the business calendar data for a give year as an Xml string for a resource.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="resourceIdentity">The identity of the resource.</param>
        /// <param name="calendarYear">The calendar year.</param>
        /// <returns>The business calendar.</returns>
        public string GetBusinessCalendarDataAsXmlForResource(string sessionId, ResourceIdentity resourceIdentity, short calendarYear)
        {
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            string returnValue = string.Empty;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                // Both the identity and its Id must be present. An empty Id is rejected before any
                // channel is opened.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    IBusinessCalendarService service = channel.CreateChannel();
                    // Conversion happens after validation, so it never sees a missing Id.
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    DataFormat dataFormat = DataFormat.Xml;
                    // JSON endpoints ask the core server for JSON, so despite the method name the
                    // returned string is JSON whenever the request arrived on a JSON endpoint.
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }

                    returnValue = service.GetBusinessCalendarDataAsXmlForResource(
                        sessionId, 
                        coreResourceIdentity,
                        calendarYear,
                        dataFormat);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            
            return returnValue;
        }
        
        /// <summary>
        /// Exports all business calendar data as an Xml string.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <returns>The business calendar.</returns>
        public string ExportBusinessCalendarDataAsXml(string sessionId)
        {
            string returnValue = string.Empty;
            try
            {
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue =
                    channel.CreateChannel().ExportBusinessCalendarDataAsXml(sessionId);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }
        
        /// <summary>
        /// Updates a business calendar.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="calendarYear">The calendar year.</param>
        /// <param name="xml">The Business calendar as xml.</param>
        /// <returns>The business calendar if successful.</returns>
        public string UpdateBusinessCalendarDataFromXml(string sessionId, short calendarYear, string xml)
        {
            // The year and the document text are passed through unchanged, and the core server
            // parses and validates them.
            string returnValue = string.Empty;
            try
            {
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue =
                    channel.CreateChannel().UpdateBusinessCalendarDataFromXml(sessionId, calendarYear, xml);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Updates all business calendar data from Xml.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="xml">The Business calendar as xml.</param>
        /// <returns>The business calendar if successful.</returns>
        public string ImportBusinessCalendarDataFromXml(string sessionId, string xml)
        {
            // The whole import is forwarded in one call, and the core server applies it.
            string returnValue = string.Empty;
            try
            {
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    returnValue =
                    channel.CreateChannel().ImportBusinessCalendarDataFromXml(sessionId, xml);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Udates/modifies the Business calendar with in a year for the given resource.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="resourceIdentity">The calendar resource identity.</param>
        /// <param name="calendarYear">The year to modify.</param>
        /// <param name="overwrite">Flag to indicate whether to overwrite.</param>
        /// <param name="lastModifiedDate">The last modified date.</param>
        /// <param name="xml">The business calendar data as xml.</param>
        /// <returns>The latest resource calendar last modified date if successful.</returns>
        public DateTime UpdateBusinessCalendarDataFromXmlForResource(
            string sessionId,
            ResourceIdentity resourceIdentity,
            short calendarYear, 
            bool overwrite,
            DateTime lastModifiedDate,
            string xml)
        {
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = null;
            // The placeholder is never returned. Success overwrites it, and failure throws.
            DateTime returnValue = DateTime.Now;
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                // An empty or null Id fails here, before the core server is contacted.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceIdentity id", resourceIdentity.Id);
                using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
                    CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
                {
                    IBusinessCalendarService service = channel.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    DataFormat dataFormat = DataFormat.Xml;
                    // As with the read method, a JSON endpoint sends DataFormat.Json, so the core
                    // server reads the xml parameter as JSON in that case.
                    if (WcfUtilities.IsJsonEndpoint())
                    {
                        dataFormat = DataFormat.Json;
                    }

                    // lastModifiedDate and overwrite go to the core server unchanged, and it
                    // decides how they govern the write. The date it returns is passed straight
                    // back to the caller.
                    returnValue = service.UpdateBusinessCalendarDataFromXmlForResource(
                        sessionId,
                        coreResourceIdentity,
                        calendarYear,
                        overwrite,
                        lastModifiedDate,
                        xml,
                        dataFormat);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the Working Time between dates in Hours minutes and seconds.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="fromDate">The from date.</param>
        /// <param name="toDate">The to date.</param>
        /// <returns>
        /// The working time in Hours, minntes and seconds
        /// </returns>
        public TimePeriod GetWorkingTimeBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
        {
            ArgumentValidator.ValidateForNotNull("From Date", fromDate);
            ArgumentValidator.ValidateForNotNull("To Date", toDate);
            TimePeriod returnValue = new TimePeriod();
            using(CoreServiceChannelFactory<IBusinessCalendarService> channel =
            CoreServicesCommunicator.CreateCoreBusinessCalendarServiceChannelFactory())
            {
                DalsaTix.Core.Model.TimePeriod serverResult =
                    channel.CreateChannel().GetWorkingTimeBetweenDates(sessionId, fromDate, toDate);
                // Unlike the other methods, this call has no try/catch. Any exception therefore
                // reaches WCF as thrown, without going through
                // ExceptionHandler.ProcessExceptionAsFault.
                returnValue.ConvertFromCoreModel(serverResult);
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the work pattern for for the given resource.
        /// </summary>
        /// <param name="sessionId">The session Id is used to track what session we are using.</param>
        /// <param name="resourceIdentity">The identity of the resource.</param>
        /// <returns>The work pattern for the resource if defined.</returns>
        public WorkPatternIdentityCollection GetWorkPatternsForResource(
            string sessionId, 
            ResourceIdentity resourceIdentity)
        {
            // This instance is replaced by ConvertToCoreModel before use.
            DalsaTix.Core.Model.Resources.ResourceIdentity coreResourceIdentity = new DalsaTix.Core.Model.Resources.ResourceIdentity();
            WorkPatternIdentityCollection returnValue = new WorkPatternIdentityCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
                // Work patterns come from the work queue definition service, not the business
                // calendar service.
                using(CoreServiceChannelFactory<IWorkQueueDefinitionService> channel =
                    CoreServicesCommunicator.CreateCoreWorkQueueDefinitionChannelFactory())
                {
                    IWorkQueueDefinitionService service = channel.CreateChannel();
                    coreResourceIdentity = resourceIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.Resources.WorkPatternCollection routingRulesCollection = null;
                    routingRulesCollection = service.GetWorkPatternsForResource(sessionId, coreResourceIdentity);
                    // A null result gives the caller an empty collection.
                    if (routingRulesCollection != null)
                    {
                        returnValue.ConvertFromCoreModel(routingRulesCollection);
                    }

                    // Returning inside the using block still disposes the channel factory first.
                    return returnValue;
                }
            }
            catch (Exception fault)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(fault, true);
            }
        }
    }
}
