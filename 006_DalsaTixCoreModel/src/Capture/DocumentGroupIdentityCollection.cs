using System.Runtime.Serialization;
using Agility.Common;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// This class is used to model a collection of <see cref="DocumentGroupIdentity "/>.
	/// </summary>
	[CollectionDataContract]
	public class DocumentGroupIdentityCollection : BaseCollection<DocumentGroupIdentity>
	{
		/// <summary>
		/// Adds the unique data.
		/// </summary>
		/// <param name="documentGroupIdentityCollection">The document group identity collection.</param>
		/// <exception cref="ArgumentNullException">documentGroupIdentityCollection</exception>
		public void AddUniqueData(DocumentGroupIdentityCollection documentGroupIdentityCollection)
		{
			// A null argument is rejected here, before anything is added.
			ArgumentValidator.ValidateForNotNull("documentGroupIdentityCollection", documentGroupIdentityCollection);
			foreach (var item in documentGroupIdentityCollection)
			{
				// Each added item is checked against everything added so far, including items from
				// this same argument. Two items sharing an Id end up as one, and the first of them
				// wins.
				if (Find(ep => ep.Id == item.Id) == null)
				{
					Add(item);
				}
			}
		}

		/// <summary>
		/// Adds the unique document group.
		/// </summary>
		/// <param name="documentGroupIdentity">The document group identity.</param>
		public void AddUnique(DocumentGroupIdentity documentGroupIdentity)
		{
			// Uniqueness is by Id alone, so an entry already present is never replaced by a newer
			// one.
			if (Find(x => x.Id == documentGroupIdentity.Id) == null)
			{
				Add(documentGroupIdentity);
			}
		}
	}
}
