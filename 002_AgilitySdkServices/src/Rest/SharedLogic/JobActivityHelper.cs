using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using Agility.Sdk.Model.Activities;
using System;
using System.Globalization;

namespace Agility.Sdk.Services.Rest.SharedLogic
{
	/// <summary>
	/// Defines the methods to help in overlaying systemt's jobactivityid with CMs jobactivityid
	/// </summary>
	public static class JobActivityHelper
	{
		/// <summary>
		/// Takes customized jobactivityid as input and returns CM's version of jobactivityid
		/// </summary>
		/// <param name="customJobActivityId">custom version of jobactivityid</param>
		/// <returns>JobActivity identity</returns>
		public static JobActivityIdentity GetJobActivityIdentity(string customJobActivityId)
        {
            JobActivityIdentity jobActivityIdentity = null;

			if (!string.IsNullOrEmpty(customJobActivityId))
            {
				// Split the pieces and generate JobActivityIdentity
				string[] pieces = customJobActivityId.Split("-".ToCharArray());
                short embeddedProcessCount = 0, nodeId = 0;
                if (pieces != null && pieces.Length == 3
                    && short.TryParse(pieces[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out embeddedProcessCount)
                    && short.TryParse(pieces[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out nodeId))
                {
                    // 0 : JobId, 1 : EmbeddedProcessCount, 2 : NodeId
                    jobActivityIdentity = new JobActivityIdentity
	                {
		                JobId = pieces[0],
		                EmbeddedProcessCount = embeddedProcessCount,
		                NodeId = nodeId
	                };
                }
                else
                {
					throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.ProvidedJobActivityIdIsInvalid);
				}
            }

			return jobActivityIdentity;
        }

		/// <summary>
		/// Forms the custom jobactivityid using jobactivit identity details
		/// </summary>
		/// <param name="jobActivityIdentity">jobactivity identity</param>
		/// <returns>custom jobactivityid</returns>
		public static string BuildJobActivityId(JobActivityIdentity jobActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("jobActivityIdentity", jobActivityIdentity);

            return jobActivityIdentity.JobId + "-" +
                     jobActivityIdentity.EmbeddedProcessCount.ToString(CultureInfo.InvariantCulture) + "-" +
                     jobActivityIdentity.NodeId.ToString(CultureInfo.InvariantCulture);
        }
    }
}
