using DalsaTix.Common.Utilities;
namespace TaldeRo.Sdk
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Agility.Sdk.Model;
    using Agility.Sdk.Model.BusinessCalendars;
    using Agility.Sdk.Model.Factories;
    using Agility.Sdk.Model.Resources;

    /// <summary>
    /// <para>
    /// Provides methods for accessing and managing the Business Calendars used in TaldeRo.
    /// </para>
    /// </summary>
    public class BusinessCalendarService
    {
        /// <summary>
        /// Binding handed to every channel factory this service creates. It stays null when the
        /// parameterless constructor is used, and is then passed on as null.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Initialises a new instance of the <see cref="BusinessCalendarService"/> class.
        /// </summary>
        public BusinessCalendarService()
        {
            // Sets the process-wide transport security protocol before any channel is opened, so
            // that every call made by this instance uses it.
            WcfUtilities.SetSecurityProtocol();
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="BusinessCalendarService"/> class using an
        /// existing WCF binding.
        /// </summary>
        /// <param name="binding">The WCF binding to use for the WCF channel factory.</param>
        public BusinessCalendarService(Binding binding)
        {
            // Same protocol set-up as the parameterless constructor. It runs before the binding is
            // stored, so both constructors leave the process in the same state.
            WcfUtilities.SetSecurityProtocol();
            // Only a reference to the binding is kept. Changes made to it later are seen by
            // channel factories created after the change.
            this.binding = binding;
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in future after the given working hours.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">The date from which to calculate the future date. </param>
        /// <param name="days">The number of working days to add to the from date.</param>
        /// <param name="hours">The number of working hours to add to the from date.</param>
        /// <param name="minutes">The number of working minutes to add to the from date.</param>
        /// <param name="seconds">The number of working seconds to add to the from date.</param>
        /// <returns>The Date time in future after the given working hours</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime GetFutureDateUsingWorkingTime(string sessionId, DateTime fromDate, int days, int hours, int minutes, int seconds)
        {
            // Every public method here follows the same pattern: assert permissions, create a
            // factory, make one remote call, dispose the factory, and revert the assert in
            // finally. Keep that order when adding a method.
            try
            {
                // The unrestricted assert stops the code access security stack walk at this frame.
                // Callers with less permission can then make the channel call, and the
                // SecuritySafeCritical attribute lets transparent code reach this method. The
                // assert must come before the factory is created, because the factory set-up is
                // what needs the permission.
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                // A new factory is created for each call and disposed when the using block ends,
                // so no channel state is shared between calls or between threads.
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // The remote result is evaluated before the using block disposes the factory,
                    // so the value returned to the caller is already complete. Exceptions from the
                    // channel propagate unchanged after disposal and the revert.
                    return factory.CreateChannel().GetFutureDateUsingWorkingTime(sessionId, fromDate, days, hours, minutes, seconds);
                }
            }
            finally
            {
                // RevertAssert in finally removes the assert from this frame even when factory
                // creation or the remote call throws. Without it, the elevated permission would
                // stay in force for the rest of this frame.
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in future after the given working days.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="days">The number of working days to add to today</param>
        /// <returns>The Date time in future after the given working days</returns>
        [System.Security.SecuritySafeCritical]
        public string GetFutureDateUsingWorkingDays2(string sessionId, int days)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // This overload takes no start date and returns a string rather than a
                    // DateTime. The format of that string is decided by the server side.
                    return factory.CreateChannel().GetFutureDateUsingWorkingDays2(sessionId, days);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in future after the given working days.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">The date from which to calculate the future date. </param>
        /// <param name="days">The number of working days to add to the from date</param>
        /// <returns>The Date time in future after the given working days</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime GetFutureDateUsingWorkingDays(string sessionId, DateTime fromDate, int days)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // Same working-day calculation as the string overload, but it counts from the
                    // supplied fromDate and returns a DateTime.
                    return factory.CreateChannel().GetFutureDateUsingWorkingDays(sessionId, fromDate, days);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in future after the given working hours.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">The date from which to calculate the future date. </param>
        /// <param name="hours">The number of working hours to add to the from date</param>
        /// <returns>The Date time in future after the given working hours</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime GetFutureDateUsingWorkingHours(string sessionId, DateTime fromDate, int hours)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetFutureDateUsingWorkingHours(sessionId, fromDate, hours);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in future after the given working minutes.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">The date from which to calculate the future date. </param>
        /// <param name="minutes">The number of working minutes to add to the from date</param>
        /// <returns>The Date time in future after the given working minutes</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime GetFutureDateUsingWorkingMinutes(string sessionId, DateTime fromDate, int minutes)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetFutureDateUsingWorkingMinutes(sessionId, fromDate, minutes);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in future after the given working seconds.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">The date from which to calculate the future date. </param>
        /// <param name="seconds">The number of working seconds to add to the from date</param>
        /// <returns>The Date time in future after the given working seconds</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime GetFutureDateUsingWorkingSeconds(string sessionId, DateTime fromDate, int seconds)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetFutureDateUsingWorkingSeconds(sessionId, fromDate, seconds);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in past before the given working hours.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">The date from which to calculate the past date. </param>
        /// <param name="days">The number of working days to subtract from the from date.</param>
        /// <param name="hours">The number of working hours to subtract from the from date.</param>
        /// <param name="minutes">The number of working minutes to subtract from the from date.</param>
        /// <param name="seconds">The number of working seconds to subtract from the from date.</param>
        /// <returns>The Date time in past before the given working days</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime GetPastDateUsingWorkingTime(string sessionId, DateTime fromDate, int days, int hours, int minutes, int seconds)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // The four counts are passed to the server together in one call, not as
                    // separate calls chained one after another.
                    return factory.CreateChannel().GetPastDateUsingWorkingTime(sessionId, fromDate, days, hours, minutes, seconds);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in past before the given working days.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">The date from which to calculate the past date. </param>
        /// <param name="days">The number of working days to subtract from the from date.</param>
        /// <returns>The Date time in past before the given working days</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime GetPastDateUsingWorkingDays(string sessionId, DateTime fromDate, int days)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetPastDateUsingWorkingDays(sessionId, fromDate, days);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in past before the given working hours.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">The date from which to calculate the past date. </param>
        /// <param name="hours">The number of working hours to subtract from the from date.</param>
        /// <returns>The Date time in past before the given working hours</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime GetPastDateUsingWorkingHours(string sessionId, DateTime fromDate, int hours)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetPastDateUsingWorkingHours(sessionId, fromDate, hours);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in past before the given working minutes.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">The date from which to calculate the past date. </param>
        /// <param name="minutes">The number of working minutes to subtract from the from date.</param>
        /// <returns>The Date time in past before the given working minutes</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime GetPastDateUsingWorkingMinutes(string sessionId, DateTime fromDate, int minutes)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetPastDateUsingWorkingMinutes(sessionId, fromDate, minutes);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns the Date time in past before the given working seconds.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">The date from which to calculate the past date. </param>
        /// <param name="seconds">The number of working seconds to subtract from the from date.</param>
        /// <returns>The Date time in past before the given working seconds</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime GetPastDateUsingWorkingSeconds(string sessionId, DateTime fromDate, int seconds)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetPastDateUsingWorkingSeconds(sessionId, fromDate, seconds);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Retuns the Working days Between dates
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">Start Date.</param>
        /// <param name="toDate">End Date.</param>
        /// <returns>The Working days Between dates</returns>
        [System.Security.SecuritySafeCritical]
        public int GetWorkingDaysBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // Start and end dates are passed in the order given. Nothing in this method
                    // checks that fromDate is earlier than toDate.
                    return factory.CreateChannel().GetWorkingDaysBetweenDates(sessionId, fromDate, toDate);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Retuns the Working Hours Between dates
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">Start Date.</param>
        /// <param name="toDate">End Date.</param>
        /// <returns>The Working Hours Between dates</returns>
        [System.Security.SecuritySafeCritical]
        public int GetWorkingHoursBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetWorkingHoursBetweenDates(sessionId, fromDate, toDate);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Retuns the Working Minutes Between dates
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">Start Date.</param>
        /// <param name="toDate">End Date.</param>
        /// <returns>The Working Minutes Between dates</returns>
        [System.Security.SecuritySafeCritical]
        public int GetWorkingMinutesBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetWorkingMinutesBetweenDates(sessionId, fromDate, toDate);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Retuns the Working Seconds Between dates
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">Start Date.</param>
        /// <param name="toDate">End Date.</param>
        /// <returns>The Working Seconds Between dates</returns>
        [System.Security.SecuritySafeCritical]
        public int GetWorkingSecondsBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetWorkingSecondsBetweenDates(sessionId, fromDate, toDate);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns days, hours, minutes, seconds for the given hours.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="hours">hours</param>
        /// <returns>days, hours, minutes, seconds</returns>
        [System.Security.SecuritySafeCritical]
        public TimePeriod GetWorkingHoursBreakdown(string sessionId, int hours)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // The working-time breakdown methods use the server's working calendar.
                    // GetHoursBreakdown and the methods after it are separate operations on the
                    // same channel contract.
                    return factory.CreateChannel().GetWorkingHoursBreakdown(sessionId, hours);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// To check whether to use business calendar or not.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <returns>True if use business calendar is enabled.</returns>
        [System.Security.SecuritySafeCritical]
        public bool GetUseBusinessCalendar(string sessionId)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // Reads a server setting. Nothing in this class caches the result, so every
                    // call makes a new remote request.
                    return factory.CreateChannel().GetUseBusinessCalendar(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns days, hours, minutes, seconds for the given minutes.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="minutes">minutes</param>
        /// <returns>days, hours, minutes, seconds</returns>
        [System.Security.SecuritySafeCritical]
        public TimePeriod GetWorkingMinutesBreakdown(string sessionId, int minutes)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetWorkingMinutesBreakdown(sessionId, minutes);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns days, hours, minutes, seconds for the given seconds.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="seconds">seconds</param>
        /// <returns>days, hours, minutes, seconds</returns>
        [System.Security.SecuritySafeCritical]
        public TimePeriod GetWorkingSecondsBreakdown(string sessionId, int seconds)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetWorkingSecondsBreakdown(sessionId, seconds);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns whether the given date time is a working date and time.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="dateToCheck">The date to be checked</param>
        /// <returns>True or false</returns>
        [System.Security.SecuritySafeCritical]
        public bool IsWorkingDateTime(string sessionId, DateTime dateToCheck)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().IsWorkingDateTime(sessionId, dateToCheck);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns whether the given date is a working date.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="dateToCheck">The date to be checked</param>
        /// <returns>True or false</returns>
        [System.Security.SecuritySafeCritical]
        public bool IsWorkingDay(string sessionId, DateTime dateToCheck)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().IsWorkingDay(sessionId, dateToCheck);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns days, hours, minutes, seconds for the given hours.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="hours">hours</param>
        /// <returns>days, hours, minutes, seconds</returns>
        [System.Security.SecuritySafeCritical]
        public TimePeriod GetHoursBreakdown(string sessionId, int hours)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetHoursBreakdown(sessionId, hours);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns days, hours, minutes, seconds for the given minutes.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="minutes">minutes</param>
        /// <returns>days, hours, minutes, seconds</returns>
        [System.Security.SecuritySafeCritical]
        public TimePeriod GetMinutesBreakdown(string sessionId, int minutes)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetMinutesBreakdown(sessionId, minutes);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns days, hours, minutes, seconds for the given seconds.
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="seconds">seconds</param>
        /// <returns>days, hours, minutes, seconds</returns>
        [System.Security.SecuritySafeCritical]
        public TimePeriod GetSecondsBreakdown(string sessionId, int seconds)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetSecondsBreakdown(sessionId, seconds);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns Business Calendar Data for the given year as an xml string
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="calendarYear">Year for which business calendar is required.</param>
        /// <returns>Business Calendar for the given year as an xml</returns>
        [System.Security.SecuritySafeCritical]
        public string GetBusinessCalendarDataAsXml(string sessionId, short calendarYear)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // calendarYear is a short, so callers must pass a year that fits in 16 bits.
                    // The XML comes back as an unparsed string.
                    return factory.CreateChannel().GetBusinessCalendarDataAsXml(sessionId, calendarYear);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Returns Business Calendar Data for the given resource and year as an xml string
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="resourceIdentity">The identity of the resource for which business calendar needs to be obtained.</param>
        /// <param name="calendarYear">Year for which business calendar is required.</param>
        /// <returns>Business Calendar for the given year as an xml</returns>
        [System.Security.SecuritySafeCritical]
        public string GetBusinessCalendarDataAsXmlForResource(string sessionId, ResourceIdentity resourceIdentity, short calendarYear)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetBusinessCalendarDataAsXmlForResource(sessionId, resourceIdentity, calendarYear);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Exports the business calendar data as xml
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <returns>Exports the business calendar data as xml</returns>
        [System.Security.SecuritySafeCritical]
        public string ExportBusinessCalendarDataAsXml(string sessionId)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().ExportBusinessCalendarDataAsXml(sessionId);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Updates the business calendar data for the given year from the xml provided
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="calendarYear">Year for which business calendar needs to be update</param>
        /// <param name="xml">XML string containing the business calendar data</param>
        /// <returns>Message indicating the success or failure</returns>
        [System.Security.SecuritySafeCritical]
        public string UpdateBusinessCalendarDataFromXml(string sessionId, short calendarYear, string xml)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // The server's success or failure message comes back as a string. The call
                    // does not throw on a reported failure unless the server raises a fault.
                    return factory.CreateChannel().UpdateBusinessCalendarDataFromXml(sessionId, calendarYear, xml);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// <para>
        /// Imports the business calendar data from xml
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="xml">XML string containing the business calendar data</param>
        /// <returns>Message indicating the success or failure</returns>
        [System.Security.SecuritySafeCritical]
        public string ImportBusinessCalendarDataFromXml(string sessionId, string xml)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().ImportBusinessCalendarDataFromXml(sessionId, xml);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
        
        /// <summary>
        /// <para>
        /// Updates the business calendar data for the given resource and year from the xml provided
        /// </para>
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="resourceIdentity">The identity of the resource to update the business calendar for.</param>
        /// <param name="calendarYear">Year for which business calendar needs to be update</param>
        /// <param name="overwrite">Determines if the existing exceptions in the resource specific calendar must be overwritten. When the resource specific calendar is blank this flag does not matter.</param>
        /// <param name="lastModifiedDate">The date on which the resource specific existing calendar was last saved.</param>
        /// <param name="xml">XML string containing the business calendar data</param>
        /// <returns>The date on which the new calendar is saved.</returns>
        [System.Security.SecuritySafeCritical]
        public DateTime UpdateBusinessCalendarDataFromXmlForResource(string sessionId, ResourceIdentity resourceIdentity, short calendarYear, bool overwrite, DateTime lastModifiedDate, string xml)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // lastModifiedDate is the save date that the caller last read for this
                    // resource's calendar. The returned DateTime is the new save date, and it is
                    // meant to be passed as lastModifiedDate on the next update.
                    return factory.CreateChannel().UpdateBusinessCalendarDataFromXmlForResource(sessionId, resourceIdentity, calendarYear, overwrite, lastModifiedDate, xml);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a new time category in the system.
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="timeCategory">Time Category object to be added in the system</param>
        [System.Security.SecuritySafeCritical]
        public void AddTimeCategory(string sessionId, TimeCategory timeCategory)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // Returns nothing. Use AddTimeCategory2 when the stored category is needed
                    // back from the server.
                    factory.CreateChannel().AddTimeCategory(sessionId, timeCategory);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Adds a new time category in the system.
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="timeCategory">Time Category object to be added in the system</param>
        /// <returns>The added time category</returns>
        [System.Security.SecuritySafeCritical]
        public TimeCategory AddTimeCategory2(string sessionId, TimeCategory timeCategory)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().AddTimeCategory2(sessionId, timeCategory);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Updates the time category in the system.
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="timeCategory">Time Category object to be updated in the system</param>
        /// <param name="overwrite">Flag to tell whether overwrite is to be done</param>
        [System.Security.SecuritySafeCritical]
        public void UpdateTimeCategory(string sessionId, TimeCategory timeCategory, bool overwrite)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // overwrite is forwarded to the server as given. What it changes is decided by
                    // the server side.
                    factory.CreateChannel().UpdateTimeCategory(sessionId, timeCategory, overwrite);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Deletes the time category for the given identity.
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="timeCategoryIdentity">Time category identity</param>
        [System.Security.SecuritySafeCritical]
        public void DeleteTimeCategory(string sessionId, TimeCategoryIdentity timeCategoryIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    factory.CreateChannel().DeleteTimeCategory(sessionId, timeCategoryIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns logs based on the given search criteria.
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="workPatternAuditLogFilter">Search criteria to retrieve list of audits work pattern</param>
        /// <returns>Returns a list of audits for the given criteria.</returns>
        [System.Security.SecuritySafeCritical]
        public WorkPatternAuditLogEntryCollection GetWorkPatternAuditLog(string sessionId, WorkPatternAuditLogFilter workPatternAuditLogFilter)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    // The filter is sent as given. An empty or null filter is not checked in this
                    // class.
                    return factory.CreateChannel().GetWorkPatternAuditLog(sessionId, workPatternAuditLogFilter);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns logs based on the given search criteria.
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="calendarAuditLogFilter">Search criteria to retrieve list of Calendar Audits</param>
        /// <returns>Returns a list of calendar audits for the given criteria.</returns>
        [System.Security.SecuritySafeCritical]
        public CalendarAuditLogEntryCollection GetCalendarAuditLog(string sessionId, CalendarAuditLogFilter calendarAuditLogFilter)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetCalendarAuditLog(sessionId, calendarAuditLogFilter);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets  Time Category object.
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system</param>
        /// <param name="timeCategoryIdentity">Time Category Identity to be retrieved from the system</param>
        /// <returns>Time Category requested for</returns>
        [System.Security.SecuritySafeCritical]
        public TimeCategory GetTimeCategory(string sessionId, TimeCategoryIdentity timeCategoryIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetTimeCategory(sessionId, timeCategoryIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns the Working Time Between Dates
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="fromDate">Start Date</param>
        /// <param name="toDate">End Date</param>
        /// <returns>Working Time Between Dates</returns>
        [System.Security.SecuritySafeCritical]
        public TimePeriod GetWorkingTimeBetweenDates(string sessionId, DateTime fromDate, DateTime toDate)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetWorkingTimeBetweenDates(sessionId, fromDate, toDate);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Gets the work pattern identities for the given resource.
        /// </summary>
        /// <param name="sessionId">User specific token used to determine whether the user has been logged in to the system.</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Work pattern identity linked to the resource.</returns>
        [System.Security.SecuritySafeCritical]
        public WorkPatternIdentityCollection GetWorkPatternsForResource(string sessionId, ResourceIdentity resourceIdentity)
        {
            try
            {
                new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted).Assert();
                using (SdkServiceChannelFactory<Agility.Sdk.Model.Interfaces.Services.IBusinessCalendarService> factory = SdkServicesCommunicator.CreateSdkBusinessCalendarServiceChannelFactory(this.binding))
                {
                    return factory.CreateChannel().GetWorkPatternsForResource(sessionId, resourceIdentity);
                }
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }
    }
}
