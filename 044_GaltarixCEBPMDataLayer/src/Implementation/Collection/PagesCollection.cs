/*
 * Wraps a document's page entities as IPage items and keeps field page indexes, including table
 * page indexes, in step when pages are inserted, removed or moved within a document or to another
 * one. Each structural edit goes through the base collection first, then a static
 * UpdatePageIndexesForField helper walks the affected document's fields. Indivisible documents
 * reject insert, remove and clear, and cross-document moves also pass the checks in
 * EnsureMoveValid.
 */
namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
	using Galtarix.CEBPM.DataLayer.Api;
	using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
	using Galtarix.CEBPM.DataLayer.Data.Hibernate;
	using Galtarix.CEBPM.DataLayer.Domain;
	using Galtarix.CEBPM.DataLayer.Exceptions;
	using Galtarix.CEBPM.DataLayer.Implementation.Data;
	using Properties;

	using System;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Wrapper for PageEntity collection
	/// </summary>
	internal class PagesCollection : EntityWrapperCollection<PageEntity, IPage, DocumentEntity>, IPageCollection
	{
		/// <summary>
		/// Wrapper document whose Fields are re-indexed; AssociationParent is the entity behind it.
		/// </summary>
		private readonly Document _parent;

		/// <summary>Initializes a new instance of the PagesCollection class.</summary>
		/// <param name="entities">List of page entities.</param>
		/// <param name="parent">Parent document.</param>
		/// <exception cref="System.ArgumentNullException">When no documnet specified.</exception>
		public PagesCollection(IList<PageEntity> entities, Document parent)
			: base(entities, parent.DocumentEntity)
		{
			if(parent == null)
			{
				throw new ArgumentNullException("parent");
			}

			_parent = parent;
			ParentTypeName = "IDocument";
		}

		/// <summary>Removes the page at the specified index.</summary>
		/// <param name="index">Index of page to remove.</param>
		public override void RemoveAt(int index)
		{
			base.RemoveAt(index);

			// After the base removal, fields on the removed page lose their page association and
			// fields on later pages shift down by one.
			UpdatePageIndexesForFieldOnDelete(index, _parent);
		}

		/// <summary>Inserts a page at the specified index.</summary>
		/// <param name="index">Index where page should be inserted.</param>
		/// <param name="item">Page to insert.</param>
		public override void Insert(int index, IPage item)
		{
			base.Insert(index, item);

			// Shifts fields at or after the insert point by exactly one page.
			UpdatePageIndexesForFieldOnInsert(index, 1, _parent);
		}

		/// <summary>Removes specified pages from document.</summary>
		/// <param name="pages">Pages to be removed.</param>
		public void Remove(IEnumerable<IPage> pages)
		{
			if(pages == null)
			{
				throw new ArgumentNullException("pages");
			}

			foreach(IPage page in pages)
			{
				Remove(page);
			}
		}

		/// <summary>Removes pages with specified indexes from document.</summary>
		/// <param name="pageIndexes">Indices of pages to be removed.</param>
		/// <exception cref="ArgumentNullException">When pageIndexes is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">When index is out of range.</exception>
		public void RemoveAt(IEnumerable<int> pageIndexes)
		{
			if(pageIndexes == null)
			{
				throw new ArgumentNullException("pageIndexes");
			}

			// Sorting descending means removing a higher index never shifts a lower one still to
			// be removed, e.g. {1,3} removes 3 then 1; Distinct keeps duplicates from removing a
			// second page.
			var indexes = pageIndexes.OrderBy(i => -i).Distinct().ToList();
			if(indexes.Count > 0)
			{
				// After the descending sort the last entry is the smallest and the first the
				// largest, so this one check covers every index before anything is removed.
				if(indexes[indexes.Count - 1] < 0 || indexes[0] >= Count)
				{
					throw new ArgumentOutOfRangeException("pageIndexes");
				}
			}

			foreach(int index in indexes)
			{
				RemoveAt(index);
			}
		}

		public override void Move(IEnumerable<int> indexes, int targetIndex)
		{
			if(indexes == null)
			{
				throw new ArgumentNullException("indexes");
			}

			// Materialized once so the base move and the field remapping see the same indexes.
			var list = indexes.ToList();
			base.Move(list, targetIndex);
			UpdateFieldsPageIndexOnMove(list, targetIndex);
		}

		public void Move(IEnumerable<int> indexes, IDocument targetContainer, int targetIndex)
		{
			using(Logger.StartNewActivity("[{0}] " + ParentTypeName + "." + CollectionName + ".Move(indexes, targetContainer:{1}, targetIndex:{2})", _parent.Id, targetContainer != null ? targetContainer.Id : "null", targetIndex))
			{
				if(indexes == null)
				{
					throw new ArgumentNullException("indexes");
				}

				var targetDocument = targetContainer as Document;
				var documentEntity = targetDocument != null ? targetDocument.UnloadedEntity : null;
				// A target entity that is not an initialized session object is rejected before any
				// page moves.
				if(!NHibernateSessionScope.IsInitialized(documentEntity))
				{
					throw new RepositoryException(Resources.ProxyEntityMoveIsNotAllowed);
				}

				var indexList = indexes.ToList();
				var targetPages = targetDocument != null ? targetDocument.Pages as PagesCollection : null;
				// Moving into the same document uses the in-place Move, which remaps field indexes
				// instead of deleting and reinserting.
				if(ReferenceEquals(AssociationParent, documentEntity))
				{
					Move(indexList, targetIndex);
				}
				else
				{
					Move(indexList, documentEntity, targetPages, targetIndex, 0);

					// Descending order applies each delete adjustment while the remaining indexes
					// are still valid: moving {2,5} clears fields on 5 then on 2, and a field on 7
					// goes to 6 then to 5.
					var itemList = indexList.Distinct().OrderByDescending(i => i);
					foreach(int index in itemList)
					{
						UpdatePageIndexesForFieldOnDelete(index, _parent);
					}

					// The target document's fields at or after targetIndex shift by the number of
					// distinct pages moved in.
					UpdatePageIndexesForFieldOnInsert(targetIndex, itemList.Count(), targetDocument);
				}
			}
		}

		/// <summary>
		/// For example, inserting 2 pages at 3 moves a field on page 3 to 5 and leaves one on page
		/// 2 alone; table fields also adjust their own page indexes.
		/// </summary>
		internal static void UpdatePageIndexesForFieldOnInsert(int index, int pagesCount, Document document)
		{
			Logger.LogVerbose("PagesColletion.UpdatePageIndexesForFieldOnInsert().");
			foreach(var field in document.Fields)
			{
				if(field.PageIndex >= index)
				{
					field.PageIndex = field.PageIndex + pagesCount;
				}

				if(field.FieldType == FieldType.Table)
				{
					field.UpdatePageIndexesForTableOnInsert(index, pagesCount);
				}
			}
		}

		/// <summary>
		/// Fields on the deleted page lose their page association rather than being renumbered;
		/// fields on later pages move down one.
		/// </summary>
		protected static void UpdatePageIndexesForFieldOnDelete(int index, Document document)
		{
			Logger.LogVerbose("PagesColletion.UpdatePageIndexesForFieldOnDelete().");
			foreach(var field in document.Fields)
			{
				if(field.PageIndex == index)
				{
					field.RemovePageAssociation();
				}
				else if(field.PageIndex > index)
				{
					field.PageIndex--;
				}

				if(field.FieldType == FieldType.Table)
				{
					field.UpdatePageIndexesForTableOnDelete(index);
				}
			}
		}

		/// <summary>
		/// indexes maps each old page index to its new one; a PageIndex of -1 means the field has
		/// no page and is skipped.
		/// </summary>
		protected static void UpdatePageIndexesForFieldOnMove(IDictionary<int, int> indexes, Document document)
		{
			Logger.LogVerbose("PagesColletion.UpdatePageIndexesForFieldOnMove().");
			int page;
			foreach(var field in document.Fields)
			{
				if(field.PageIndex != -1 && indexes.TryGetValue(field.PageIndex, out page))
				{
					field.PageIndex = page;
				}

				if(field.FieldType == FieldType.Table)
				{
					field.UpdatePageIndexesForTableOnMove(indexes);
				}
			}
		}

		/// <summary>
		/// A non-Page item fails this cast with InvalidCastException.
		/// </summary>
		protected override PageEntity GetEntity(IPage value)
		{
			return ((Page)value).PageEntity;
		}

		protected override IPage GetDeepCopy(IPage item)
		{
			var wrapper = item as Page;
			if(wrapper == null)
			{
				throw new ArgumentException(Resources.ArgumentTypeNotExpected, "item");
			}

			// The copy is bound to this collection's document.
			return wrapper.Clone(_parent);
		}

		protected override void SetEntity(int index, PageEntity entity)
		{
			AssociationParent.SetPage(index, entity);
		}

		protected override void InsertEntity(int index, IPage item)
		{
			var wrapper = item as Page;
			if(wrapper == null)
			{
				throw new ArgumentException(Resources.ArgumentTypeNotExpected, "item");
			}

			AssociationParent.InsertPage(index, GetEntity(item));
			// The wrapper's Document is set only after its entity is inserted into the parent
			// entity.
			wrapper.Document = _parent;
		}

		protected override void RemoveEntityAssociation(IPage item)
		{
			var wrapper = item as Page;
			if(wrapper == null)
			{
				throw new ArgumentException(Resources.ArgumentTypeNotExpected, "item");
			}

			wrapper.Document = null;
			AssociationParent.RemovePageAssociation(GetEntity(item));
		}

		protected override void ReinitializeItem(IPage wrapper, PageEntity entity, RepositoryContext context, HashSet<object> updatedObjects)
		{
			if(wrapper == null)
			{
				throw new ArgumentNullException("wrapper");
			}

			((Page)wrapper).SetPageEntity(entity, context);
		}

		protected override void EnsureMoveValid(List<IPage> movedItems, DocumentEntity targetContainer)
		{
			// The exclusive folder lock is required only when the target is another document; the
			// order of checks decides which exception is raised.
			if(AssociationParent.Context.FolderLock != FolderLockType.Exclusive && !ReferenceEquals(targetContainer, AssociationParent))
			{
				throw new RepositoryObjectLockException(Resources.ExclusiveHierarchyLockRequired);
			}
			else if(targetContainer.IsReadOnly)
			{
				throw new RepositoryObjectLockException(Resources.ObjectReadOnly);
			}
			else if(_parent.IsDeleted || targetContainer.IsDeleted || targetContainer.RootFolder != null && targetContainer.RootFolder.IsDeleted)
			{
				throw new RepositoryException(Resources.ObjectIsDeleted);
			}
			else if(_parent.Indivisible || targetContainer.Indivisible)
			{
				throw new RepositoryException(Resources.DocumentIsIndivisible);
			}
		}

		protected override bool IsClearAllowed()
		{
			ThrowIfDocumentIndivisible();
			return base.IsClearAllowed();
		}

		protected override IList<IPage> CreateWrappers(IList<PageEntity> entities)
		{
			return entities.Select(entity => new Page(entity, _parent)).Cast<IPage>().ToList();
		}

		protected override bool IsInsertAllowed()
		{
			ThrowIfDocumentIndivisible();
			return base.IsInsertAllowed();
		}

		protected override bool IsRemoveAllowed(PageEntity entity)
		{
			ThrowIfDocumentIndivisible();
			// Null entities and entities without an Id may always be removed, once the indivisible
			// check passes.
			return base.IsRemoveAllowed(entity) || entity == null || !entity.Id.HasValue;
		}

		protected override void RemoveAtWithoutIndexUpdate(int index)
		{
			// Calls the base RemoveAt directly, so no field page index is adjusted, unlike the
			// override.
			base.RemoveAt(index);
		}

		private void ThrowIfDocumentIndivisible()
		{
			if(_parent.Indivisible)
			{
				throw new RepositoryException(Resources.DocumentIsIndivisible);
			}
		}

		private void UpdateFieldsPageIndexOnMove(IEnumerable<int> indexes, int targetIndex)
		{
			Logger.LogVerbose("PagesColletion.UpdateFieldsPageIndexOnMove().");
			// Simulates the move on a list of old indexes; e.g. Count 5, moving {1} to 3 gives
			// [0,2,1,3,4], so old page 1 maps to 2 and old 2 maps to 1.
			List<int> pages = Enumerable.Range(0, Count).ToList();
			List<int> movedPages = indexes.Distinct().ToList();
			// Moved pages that were before the target shrink the insertion point once removed.
			var itemsInserted = movedPages.Count(index => index < targetIndex);
			// Keeps the caller's order of moved pages, so they land in that order at the target.
			var backup = new List<int>(movedPages.Count);
			foreach(int index in movedPages)
			{
				backup.Insert(backup.Count, index);
			}

			List<int> itemList = movedPages.OrderByDescending(i => i).ToList();

			// Descending removal keeps the remaining indexes in the list valid.
			foreach(int idx in itemList)
			{
				pages.RemoveAt(idx);
			}

			Dictionary<int, int> indexes1 = new Dictionary<int, int>();

			for(int i = 0; i < itemList.Count; i++)
			{
				// targetIndex is counted before removal, so it is reduced by the pages removed
				// ahead of it.
				pages.Insert(targetIndex - itemsInserted + i, backup[i]);
			}

			for(int i = 0; i < pages.Count; i++)
			{
				// Position i in the simulated list becomes the new index of the old page stored
				// there.
				indexes1.Add(pages[i], i);
			}

			UpdatePageIndexesForFieldOnMove(indexes1, _parent);
		}
	}
}
