namespace DalsaTix.Core.Model.Security
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Represents a collection of ProtectedItem instances.
	/// </summary>
	[CollectionDataContract]
	public class ProtectedItemCollection : BaseCollection<ProtectedItem>
	{
		/// <summary>
		/// Finds the item.
		/// </summary>
		/// <param name="protectedItem">The protected item.</param>
		/// <returns>The protected item belonging to a collection depending on whether it is protected or excluded.</returns>
		public ProtectedItem FindItem(ProtectedItem protectedItem)
		{
			ProtectedItem item = null;
			// A null argument returns null instead of throwing.
			if (protectedItem != null)
			{
				// Items are matched on Id alone with case-sensitive string equality. ArtefactType
				// and ServerId are ignored, and an argument whose Id is null matches an item whose
				// Id is also null.
				item = this.Find(x => x.Id == protectedItem.Id);
			}

			return item;
		}

		/// <summary>
		/// Finds the items of artefact type.
		/// </summary>
		/// <param name="artefactType">The artefact type.</param>
		/// <returns>The protected items of a specific type.</returns>
		public ProtectedItemCollection FindItemsOfArtefactType(SpaPackageItemType artefactType)
		{
			// The result is always a new collection and never null; an empty source gives an empty
			// result.
			ProtectedItemCollection collection = new ProtectedItemCollection();
			if (this.Count > 0)
			{
				// Only items whose ArtefactType equals the requested type are copied across.
				collection.AddRange(this.FindAll(x => x.ArtefactType == artefactType));
			}

			return collection;
		}
	}
}
