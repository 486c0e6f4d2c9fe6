/*
 * Serialisable list of ActivityVariantSummary items. Everything beyond the contract name comes
 * from BaseCollection, parameterised with the SDK item type and the core item type it converts to.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// A collection of <see cref="ActivityVariantSummary"/>
	/// </summary>
	[CollectionDataContract(Name = "ActivityVariantSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class ActivityVariantSummaryCollection : BaseCollection<ActivityVariantSummary, DalsaTix.Core.Model.Capture.Variant.ActivityVariantSummary>
	{
		#region Constructors

		public ActivityVariantSummaryCollection()
		{}

		#endregion
	}
}
