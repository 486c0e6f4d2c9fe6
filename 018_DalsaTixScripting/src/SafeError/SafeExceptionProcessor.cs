/*
 * Joins an exception's message and every inner exception's message into one string, outermost
 * first, with no separator, and returns an empty string for null.
 */
using System;
using System.Security;

namespace DalsaTix.Scripting.SafeError
{
    [SecuritySafeCritical]
    public static class SafeExceptionProcessor
    {
        [SecuritySafeCritical]
        public static string GetCompleteErrorString(Exception ex, bool includeActualMessage)
        {
            string msg = string.Empty;

            if (ex != null)
            {
                if (includeActualMessage)
                    msg += ex.Message;

                for (Exception inEx = ex.InnerException; inEx != null; inEx = inEx.InnerException)
                    msg += inEx.Message;

                // With no text gathered, the outer message is used even when includeActualMessage
                // is false.
                if (string.IsNullOrEmpty(msg))
                    msg = ex.Message;
            }

            return msg;
        }
    }
}
