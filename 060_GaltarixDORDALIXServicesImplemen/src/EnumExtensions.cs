/*
 * Turns SourceType and StatusType values into localized display text from ThinClientResources,
 * with one switch case for each listed value. A value with no case falls back to the enum's own
 * ToString text. An unmapped member therefore shows its name, and an undefined number such as 99
 * shows its digits, instead of a localized label.
 */
namespace Galtarix.DORDALIX.Services.Implementation
{
	using System.Diagnostics.CodeAnalysis;

	using Galtarix.DORDALIX.DataModel.Common.Process;
	using Galtarix.DORDALIX.Services.Implementation.Resources;

	/// <summary>
	/// Contains extension methods for enumerations.
	/// </summary>
	public static class EnumExtensions
	{
		/// <summary>
		/// Lookup the localized resource for a source type.
		/// </summary>
		/// <param name="sourceType"></param>
		/// <returns></returns>
		public static string GetResourceString(this SourceType sourceType)
		{
			// Each case returns the resource entry whose name ends in the same member name.
			switch (sourceType)
			{
				case SourceType.Email: return ThinClientResources.SourceType_Email;
				case SourceType.Fax: return ThinClientResources.SourceType_Fax;
				case SourceType.File: return ThinClientResources.SourceType_File;
				case SourceType.MFP: return ThinClientResources.SourceType_MFP;
				case SourceType.Thinclient: return ThinClientResources.SourceType_Thinclient;
				// For example, a SourceType member with no case here returns its identifier text
				// unchanged.
				default:
					return sourceType.ToString();
			}
		}

		/// <summary>
		/// Lookup the localized resource for a status type.
		/// </summary>
		/// <param name="statusType"></param>
		/// <returns></returns>
		public static string GetResourceString(this StatusType statusType)
		{
			// This uses the same lookup as for source types, with one case for each listed status.
			switch (statusType)
			{
				case StatusType.Error: return ThinClientResources.StatusType_Error;
				case StatusType.Unknown: return ThinClientResources.StatusType_Unknown;
				case StatusType.Pending: return ThinClientResources.StatusType_Pending;
				case StatusType.Uploading: return ThinClientResources.StatusType_Uploading;

				//// Easy mapping for consistency with the DataManager/Core status types.
				case StatusType.Queued: return ThinClientResources.StatusType_Queued;
				// The order of cases has no effect, because a switch on an enum matches exact
				// values only.
				case StatusType.Processing: return ThinClientResources.StatusType_Processing;
				case StatusType.Inbox: return ThinClientResources.StatusType_Inbox;
				case StatusType.Merged: return ThinClientResources.StatusType_Merged;
				case StatusType.Completed: return ThinClientResources.StatusType_Completed;
				case StatusType.Retry: return ThinClientResources.StatusType_Retry;
				case StatusType.Deleted: return ThinClientResources.StatusType_Deleted;
				case StatusType.ValidationError: return ThinClientResources.StatusType_ValidationError;
				case StatusType.Aborting: return ThinClientResources.StatusType_Aborting;
				case StatusType.AbortPending: return ThinClientResources.StatusType_AbortPending;
				case StatusType.Canceling: return ThinClientResources.StatusType_Canceling;
				case StatusType.CancelPending: return ThinClientResources.StatusType_CancelPending;
				case StatusType.RetryPending: return ThinClientResources.StatusType_RetryPending;
				case StatusType.Retrying: return ThinClientResources.StatusType_Retrying;
				case StatusType.Sending: return ThinClientResources.StatusType_Sending;
				// An undefined value such as (StatusType)99 returns "99".
				default:
					return statusType.ToString();
			}
		}
	}
}
