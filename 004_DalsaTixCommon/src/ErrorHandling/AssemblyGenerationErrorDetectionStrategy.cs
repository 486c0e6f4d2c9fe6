using System;
using System.Runtime.InteropServices;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;
using System.Security;
using System.IO;

namespace DalsaTix.Common.ErrorHandling
{
    /// <summary>
    /// Iterprets the various instesnces when an Asembly generation process should be re try
    /// </summary>
    [SecuritySafeCritical]
	public class AssemblyGenerationErrorDetectionStrategy : ITransientErrorDetectionStrategy
	{
		/// <summary>
		/// directions for retry
		/// </summary>
		/// <param name="ex">The current exception.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needs to be investigated")]
        [SecuritySafeCritical]
        public virtual bool IsTransient(Exception ex)
		{
			bool retVal = false;
	
			if (ex != null)
			{
				UserException userEx = ex as UserException;
				if (userEx != null )
				{
					// Only this one error code from a UserException is retried; any other
					// UserException is treated as permanent.
					if ((int)userEx.ErrorCode == -2147199046) // 0x800457BA
						retVal = true;
				}
				else if (ex is FileLoadException)
				{
					// The HRESULT is cast to uint so it can be compared with the unsigned hex
					// literals below. A FileLoadException with any other code is not retried.
					uint errorcode = (uint)Marshal.GetHRForException(ex);

					if (errorcode == 0x80070021) 	//0x80070021    LOCK_VIOLATION
						retVal = true;
					else if (errorcode == 0x80070020) 	//0x80070020    SHARING_VIOLATION
						retVal = true;	
				}
			}
			// A null exception, or any other exception type, is treated as not transient.
			return retVal;
		}
	}
}
