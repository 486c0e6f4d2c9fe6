using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Page Rendition collection
	/// </summary>
	[CollectionDataContract]
	public class PageRenditionCollection : BaseCollection<PageRendition>
	{
		#region Public Methods

		/// <summary>
		/// Gets the rendition as string.
		/// </summary>
		/// <param name="renditionValue">The rendition value.</param>
		/// <param name="renditionValueToCompareWith">The rendition value to compare with.</param>
		/// <returns>The names of the rendition and of the rendition to compare with</returns>
		public (string value, string valueToCompareWith) GetRenditionAsString(short renditionValue, short renditionValueToCompareWith)
		{
			// -1 and 0 are handled apart from the list: -1 gives empty text and 0 gives the
			// localized name for the original image.
			const int NONE = -1;
			const int ORIGINAL = 0;

			// Both results start empty and each is set by exactly one branch below.
			string strValue = "";
			string strValueComparisonBase = "";

			// Getting the value, which has been selected
			if (renditionValue == NONE)
			{
				// Since backend has a delay while returning the changed image,
				// Sending an empty string as resopnse, so that UI doesn't show wrongful value
				strValue = string.Empty;
			}
			else if (renditionValue == ORIGINAL)
			{
				// Since backend doesn't have a definition for Original, done for UI to show it in the dropdown
				strValue = Agility.Common.Strings.GetString(StringName.Original);
			}
			else
			{
				// Since backend enum starts with 1 and UI list's index starts with 0,
				// have to decrement the index
				strValue = this[renditionValue - 1].Name;
			}

			// Getting the value, after which comparison has to be done
			if (renditionValueToCompareWith == NONE)
			{
				// Since backend has a delay while returning the changed image,
				// Sending an empty string as resopnse, so that UI doesn't show wrongful value
				strValueComparisonBase = string.Empty;
			}
			else if (renditionValueToCompareWith == ORIGINAL)
			{
				// Since backend doesn't have a definition for Original, done for UI to show it in the dropdown
				strValueComparisonBase = Agility.Common.Strings.GetString(StringName.Original);
			}
			else
			{
				// Since backend enum starts with 1 and UI list's index starts with 0,
				// have to decrement the index
				strValueComparisonBase = this[renditionValueToCompareWith - 1].Name;
			}
			// Any other value indexes the collection at value minus one, so value 2 reads item 1;
			// a value below -1 or past the count throws an index error.
			return (strValue, strValueComparisonBase);
		}
		#endregion
	}
}
