// Stands in for the Enterprise Library Exception Handling Application Block (Microsoft.Practices.EnterpriseLibrary.ExceptionHandling),
// which no registry serves: the exception is written to the trace listeners under the policy's name.
using System;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.ExceptionHandling
{
    public static class ExceptionPolicy
    {
        /// <summary>Handles an exception under the named policy; returns whether the caller should rethrow it.</summary>
        public static bool HandleException(Exception exceptionToHandle, string policyName)
        {
            if (exceptionToHandle == null)
            {
                throw new ArgumentNullException("exceptionToHandle");
            }

            Trace.TraceError("{0}: {1}", policyName, exceptionToHandle);
            return false;
        }
    }
}
