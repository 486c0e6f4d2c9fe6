/*
 * Serialisable list of VariantIdentity items. It adds only its data contract name; collection
 * behaviour and core conversion are inherited from BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// A collection of <see cref="VariantIdentity"/>
	/// </summary>
	[CollectionDataContract(Name = "VariantIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class VariantIdentityCollection : BaseCollection<VariantIdentity, DalsaTix.Core.Model.Capture.Variant.VariantIdentity>
	{
		#region Constructors

		public VariantIdentityCollection()
		{}

		#endregion
	}
}
