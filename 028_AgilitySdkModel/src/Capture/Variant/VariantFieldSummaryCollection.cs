/*
 * Serialisable list of VariantFieldSummary items, used as IgnoredFields by ActivityVariantInfo and
 * DocumentVariantInfo. Collection behaviour and core conversion come from BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// A collection of <see cref="VariantFieldSummary"/>
	/// </summary>
	[CollectionDataContract(Name = "VariantFieldSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class VariantFieldSummaryCollection : BaseCollection<VariantFieldSummary, DalsaTix.Core.Model.Capture.Variant.VariantFieldSummary>
	{
		#region Constructors

		public VariantFieldSummaryCollection()
		{}

		#endregion
	}
}
