/*
 * Treats every resource ID as a logged-on user except two fixed identifiers.
 */
using System;
using System.Globalization;
using Agility.Common.Validation;

namespace DalsaTix.Core.Resource
{
	public class ResourceValidator
	{
		public bool IsLoggedOnUser(string resourceId)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceID", resourceId);
			// Upper-casing with the invariant culture makes the match case-insensitive, so
			// lower-case forms of either identifier also return false.
			if ( (resourceId.ToUpper(CultureInfo.InvariantCulture) == "BCE5F4910FB311D493A7005004AE9629") ||
				(resourceId.ToUpper(CultureInfo.InvariantCulture) == "7DF43CCDF24611D2804B00104B71BD10") )
			{
				return false;
			}
			return true;
		}
	}
}
