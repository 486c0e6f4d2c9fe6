/*
 * Serialisable list of DocumentTypeVariant items. All collection behaviour and conversion to the
 * core DocumentTypeVariant type come from BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// A collection of <see cref="DocumentTypeVariant"/>
	/// </summary>
	[CollectionDataContract(Name = "DocumentTypeVariantCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentTypeVariantCollection : BaseCollection<DocumentTypeVariant, DalsaTix.Core.Model.Capture.Variant.DocumentTypeVariant>
	{
		#region Constructors

		public DocumentTypeVariantCollection()
		{}

		#endregion
	}
}
