namespace DalsaTix.Core.Model.Security
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using Agility.Common.Validation;
	using DalsaTix.Core.Model.Enumerations;

	/// <summary>
	/// Represents a list of ProtectedItemSummary instances.
	/// </summary>
	[CollectionDataContract]
	public class ProtectedItemSummaryCollection : BaseCollection<ProtectedItemSummary>
	{
		/// <summary>
		/// Finds the item.
		/// </summary>
		/// <param name="protectedItemSummary">The protected item summary.</param>
		/// <returns>The protected item belonging to a collection depending on whether it is protected or excluded.</returns>
		public ProtectedItemSummary FindItem(ProtectedItemSummary protectedItemSummary)
		{
			ProtectedItemSummary item = null;
			// A null argument returns null instead of throwing.
			if (protectedItemSummary != null)
			{
				// Matching uses Id alone with case-sensitive string equality, so Name, ItemType
				// and ProcessType play no part.
				item = this.Find(x => x.Id == protectedItemSummary.Id);
			}

			return item;
		}

		/// <summary>
		/// Finds the items of a specific type.
		/// </summary>
		/// <param name="itemType">Type of the item.</param>
		/// <returns>The protected item summary based on artefact type.</returns>
		public ProtectedItemSummaryCollection FindItemsOfArtefactType(SpaPackageItemType itemType)
		{
			// The result is always a new collection and never null; an empty source gives an empty
			// result.
			ProtectedItemSummaryCollection collection = new ProtectedItemSummaryCollection();
			if (this.Count > 0)
			{
				// The filter compares ItemType only. ProcessType is not consulted.
				collection.AddRange(this.FindAll(x => x.ItemType == itemType));
			}

			return collection;
		}
	}
}
