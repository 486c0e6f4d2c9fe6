/*
 * Extends the base database retry test so that SQL error number 2627 also counts as transient. It
 * runs the base check first, and only when that says no does it search the SqlException, found in
 * the exception or in its chain of inner exceptions, for that number.
 */
using System;
using System.Security;
using Microsoft.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Iterprets the various instesnces when an SQL should be re try
    /// </summary>
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "This is used in RetryHandler")]
    [SecuritySafeCritical]
    internal class DatabaseTransientErrorDetectionStrategy2 : DatabaseTransientErrorDetectionStrategy
    {
        [SecuritySafeCritical]
        public override bool IsTransient(Exception ex)
		{
            // The base verdict is kept, so every case the base class treats as transient stays
            // transient here.
            bool retVal = base.IsTransient(ex);

            // Skips the extra search when the base already returned true or the input is null.
            if (!retVal && ex != null)
			{
				SqlException sqlException = CheckForSqlException(ex);

				if (sqlException != null)
				{
                    if (sqlException.Errors != null)
                    {
                        foreach (SqlError err in sqlException.Errors)
                        {  
                            switch (err.Number)
                            {
                                // One matching error in the collection is enough: the loop keeps
                                // going, but nothing sets retVal back to false.
                                case 2627:         // SQL Error Id: 2627: Violation of PRIMARY KEY constraint 'PK_ActivityTraceLog'. 
                                                   // Cannot insert duplicate key in object 'agility.ActivityTraceLog'.
                                    retVal = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                  }
                }   
            }

            return retVal;
		}
	}
}
