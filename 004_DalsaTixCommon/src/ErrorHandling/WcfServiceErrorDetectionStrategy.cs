/*
 * Tells an Enterprise Library retry policy that only timeouts are transient: IsTransient is true
 * for a System.TimeoutException or any subclass, and false for null or any other exception.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace DalsaTix.Common.ErrorHandling
{
    public class WcfServiceErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        public virtual bool IsTransient( Exception ex )
        {
            bool isTransient = false;
            if ( ex != null && ex is System.TimeoutException )
            {
                isTransient = true;
            }
            return isTransient;
        }
    }
}
