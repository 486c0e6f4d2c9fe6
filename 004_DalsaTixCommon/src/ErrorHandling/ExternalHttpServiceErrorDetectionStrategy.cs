/*
 * Tells an Enterprise Library retry policy to retry an exception exactly when
 * HttpUtilities.IsConnectionException returns true for it; IsTransient is virtual, so subclasses
 * can change that test.
 */
using System;
using DalsaTix.Common.Http;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace DalsaTix.Common.ErrorHandling
{
    public class ExternalHttpServiceErrorDetectionStrategy : ITransientErrorDetectionStrategy
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "ok" )]
        public virtual bool IsTransient( Exception ex )
        {
            return HttpUtilities.IsConnectionException(ex);
        }
    }
}
