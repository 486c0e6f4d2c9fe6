/*
 * Collection of category identities with lookups and additions that skip entries whose Id already
 * appears, comparing Id strings case-sensitively. Every comparison reads the Id property, so items
 * with automatic population on and an empty id may call the category service.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Categories
{
	using System;
	using Agility.Common.Validation;

	/// <summary>
	/// Defines a collection of <see cref="CategoryIdentity"/> instances.
	/// </summary>
	[CollectionDataContract]
	public class CategoryIdentityCollection : BaseCollection<CategoryIdentity>
	{
		/// <summary>
		/// Method to find the category in the collection
		/// </summary>
		public CategoryIdentity FindCategory(CategoryIdentity categoryToFind)
		{
			return this.Find(delegate(CategoryIdentity tempararyCategory) { return tempararyCategory.Id == categoryToFind.Id; });
		}

        /// <summary>
        /// Uses the same Id test as the overload above but returns only whether a match exists; an
        /// empty collection gives false.
        /// </summary>
        public bool FindCategory(String categoryId)
        {
            foreach (CategoryIdentity categoryIdentity in this)
            {
                if (categoryIdentity.Id == categoryId)
                {
                    return true;
                }
            }

            return false;
        }

		public void AddUniqueRange(CategoryIdentityCollection categoryIdentityCollection)
		{
			ArgumentValidator.ValidateForNotNull("categoryCollection", categoryIdentityCollection);

            // Duplicates are checked against the collection as it grows, so repeated ids within
            // the input are also dropped and the first occurrence wins: with {A} present and input
            // [A, B, B], only one B is added.
            foreach (CategoryIdentity item in categoryIdentityCollection)
            {
                CategoryIdentity entityProxy = item;
                CategoryIdentity result = this.Find(delegate(CategoryIdentity ep)
                {
                    return ep.Id == entityProxy.Id;
                });
				if (result == null)
				{
					this.Add(entityProxy);
				}
			}
		}

		/// <summary>
		/// Add category in a collection from a list of category
		/// </summary>
		/// <param name="categoryIdentityCollection">Category list to be added</param>
		public void AddUniqueRange(System.Collections.Generic.List<CategoryIdentity> categoryIdentityCollection)
		{
			ArgumentValidator.ValidateForNotNull("categoryCollection", categoryIdentityCollection);
			// Delegates each item to AddUniqueCategory, which also validates every item as
			// non-null.
			foreach (CategoryIdentity item in categoryIdentityCollection)
			{
				AddUniqueCategory(item);
			}
		}

		/// <summary>
		/// Add unique category
		/// </summary>
		/// <param name="categoryIdentity">category to be added</param>
		public void AddUniqueCategory(CategoryIdentity categoryIdentity)
		{
			ArgumentValidator.ValidateForNotNull("categoryIdentity", categoryIdentity);

			CategoryIdentity categoryIdentityProxy = categoryIdentity;
			// Two items whose Id reads as empty count as duplicates, so only the first of them is
			// kept.
			CategoryIdentity result = this.Find(delegate(CategoryIdentity ep)
			                                    	{
			                                    		return ep.Id == categoryIdentityProxy.Id;
			                                    	});
			if (result == null)
			{
				this.Add(categoryIdentityProxy);
			}
		}
	}
}
