/*
 * Factory helpers that log an error with the message and the current stack trace before handing
 * back a new exception. They return the exception instead of throwing it, so callers must throw
 * the result themselves.
 */
using System;
using System.Globalization;

using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Extensions.Logical.Properties;

namespace Galtarix.CEBPM.DataLayer.Extensions.Logical
{
    internal class ExceptionWrapper
    {
        private static readonly Logger Logger = Logger.GetDataLayerLogicalExtensionsLogger();

        public static ArgumentException CreateArgumentException(string message, string faultyArgument)
        {
            // In the format, {0} is the newline, {1} the message and {2} the stack trace.
            Logger.LogError("ArgumentException. Message {1}{0}StackTrace: {2}",
                Environment.NewLine,
                message,
                Environment.StackTrace);

            // The message passes through string.Format with no arguments, so any literal brace in
            // it must be doubled or formatting throws.
            return new ArgumentException(string.Format(
                CultureInfo.InvariantCulture,
                message), faultyArgument);
        }

        public static ArgumentOutOfRangeException CreateArgumentOutOfRangeException(string message, string faultyArgument)
        {
            Logger.LogError("ArgumentOutOfRangeException. Message {1}{0}StackTrace: {2}",
                Environment.NewLine,
                message,
                Environment.StackTrace);

            // This constructor takes the parameter name first and the message second, the reverse
            // order of ArgumentException.
            return new ArgumentOutOfRangeException(
                faultyArgument,
                string.Format(CultureInfo.InvariantCulture, message));
        }

        public static LogicalLayerException CreateLogicalLayerException(string message, Exception innerException)
        {
            Logger.LogError("Exception message: {1}{0}StackTrace: {2}",
                Environment.NewLine,
                message,
                Environment.StackTrace);

            return new LogicalLayerException(
                string.Format(
                    CultureInfo.InvariantCulture,
                    message), innerException);
        }

        public static ArgumentNullException CreateArgumentNullException(string nullArgument)
        {
            Logger.LogError(
                "ArgumentNullException: The argument {1} is null.{0}Stacktrace: {2}", 
                Environment.NewLine,
                nullArgument,
                Environment.StackTrace);

            // Only the argument name is given, so the exception carries the framework's default
            // null message.
            return new ArgumentNullException(nullArgument);
        }
    }
}
