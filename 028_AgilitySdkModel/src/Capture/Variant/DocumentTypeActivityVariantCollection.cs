/*
 * Serialisable list of DocumentTypeActivityVariant entries, the type that
 * DocumentTypeVariant.ActivityVariants holds. Its behaviour, including conversion of items to the
 * core model, comes from BaseCollection.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture.Variant
{
	/// <summary>
	/// A collection of <see cref="DocumentTypeActivityVariant"/>
	/// </summary>
	[CollectionDataContract(Name = "DocumentTypeActivityVariantCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
	public class DocumentTypeActivityVariantCollection : BaseCollection<DocumentTypeActivityVariant, DalsaTix.Core.Model.Capture.Variant.DocumentTypeActivityVariant>
	{
		#region Constructors

		public DocumentTypeActivityVariantCollection()
		{}

		#endregion
	}
}
