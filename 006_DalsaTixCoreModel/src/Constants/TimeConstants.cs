using System;

namespace DalsaTix.Core.Model.Constants
{
    /// <summary>
    /// Time related constants
    /// </summary>
    public static class TimeConstants
    {
        /// <summary>
        /// Seconds in a minute
        /// </summary>
        public const Int32 SecondsInMinute = 60;
        /// <summary>
        /// Seconds in an hour
        /// </summary>
        public const Int32 SecondsInHour = 3600;
        /// <summary>
        /// Seconds in a day
        /// </summary>
        public const Int32 SecondsInDay = 86400;

        /// <summary>
        /// Ftp Fetch system Task Wait Time
        /// </summary>
        public const Int32 FtpFetchSystemTaskWaitTime = 3600;

        /// <summary>
        /// RegExpression Timeout Interval, In Seconds
        /// </summary>
        public const Int32 RegExpressionTimeoutIntervalInSeconds = 300; //In seconds


    }
}
