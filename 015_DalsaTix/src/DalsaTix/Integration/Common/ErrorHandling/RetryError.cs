/*
 * Describes one retry policy, keyed by exception type name or by fault error code, and counts
 * attempts against a maximum. FindException picks the matching policy from a list, and
 * RetryProcess then uses up one attempt per call. The count lives on the instance, so callers that
 * share one policy object share its count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Integration.Common.ErrorHandling
{
    public class RetryError
    {
        #region Private Fields

        private int currentRetryCount;
        private int maximumRetryCount;
        private int retryIntervalInSeconds;
        private string exceptionType = String.Empty;
        /// <summary>
        /// Stays ErrorCode.None when the four-argument constructor is used; None marks a policy
        /// matched by exception type name rather than by code.
        /// </summary>
        private ErrorCode customExceptionErrorCode;

        #endregion
        #region Constructor

        public RetryError(string exceptionCode, int retryCount, int maxRetryCount, int delayInSeconds)
        {
            currentRetryCount = retryCount;
            maximumRetryCount = maxRetryCount;
            exceptionType = exceptionCode;
            retryIntervalInSeconds = delayInSeconds;
        }

        public RetryError(string exceptionCode, int retryCount, int maxRetryCount, int delayInSeconds, ErrorCode customExceptionErrorCode)
            : this(exceptionCode, retryCount, maxRetryCount, delayInSeconds)
        {
            this.customExceptionErrorCode = customExceptionErrorCode;
        }
        #endregion
        #region Properties

        public int CurrentRetryCount
        {
            get { return currentRetryCount; }
        }
             
        public int RetryIntervalInSeconds
        {
            get { return retryIntervalInSeconds; }
        }

        #endregion

        public static RetryError FindException(Exception exception,List<RetryError> ex)
        {

            ArgumentValidator.ValidateForNotNull("e", exception);

            // Full type name, such as "System.TimeoutException", compared case-insensitively with
            // exceptionType below.
            String exceptionType = exception.GetType().ToString();

            var exceptionCode = ExceptionHandler.GetFaultExceptionCode(exception);

            if (ex!=null && ex.Count>0)
            {
               // Code matches win: when the exception carries a code, the first policy with that
               // code is returned before any type-name check.
               if(exceptionCode != ErrorCode.None)
               {
                foreach ( RetryError retryError in ex)
                {
                    if(exceptionCode == retryError.customExceptionErrorCode)
                    {

                        return retryError;
                    }
                }
             }
               // Only policies without a code are tried here, so a code-based policy is never
               // picked by type name.
               foreach (RetryError retryError in ex.Where(x=>x.customExceptionErrorCode ==ErrorCode.None))
               {
                   if (String.Compare(retryError.exceptionType, exceptionType, StringComparison.OrdinalIgnoreCase) == 0)
                   {
                      
                       return retryError;
                   }
               }
            }

            return null;

        }

        
        /// <summary>
        /// With retryCount 0 and maxRetryCount 3 this returns true three times, then false; nothing
        /// here resets the count.
        /// </summary>
        public bool RetryProcess()
        {
            if (currentRetryCount < maximumRetryCount)
            {
                currentRetryCount++;
                return true;
            }
            return false;
        }

    }
}
