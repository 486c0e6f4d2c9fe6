using System.Runtime.Serialization;
using Agility.Common;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="DocumentTypeIdentity"/>.
	/// </summary>
	[CollectionDataContract]
	public class DocumentTypeIdentityCollection : BaseCollection<DocumentTypeIdentity>
	{
		/// <summary>
		/// Adds the unique document type.
		/// </summary>
		/// <param name="documentTypeIdentity">The document type identity.</param>
		public void AddUnique(DocumentTypeIdentity documentTypeIdentity)
		{
			// Uniqueness is by Id alone. When an Id is already present, the existing entry stays
			// and this one is dropped.
			if (Find(x => x.Id == documentTypeIdentity.Id) == null)
			{
				Add(documentTypeIdentity);
			}
		}
	}
}
