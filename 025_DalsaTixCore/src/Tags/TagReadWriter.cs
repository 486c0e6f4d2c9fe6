/*
 * Thin wrappers over the tag repository, split into a reader and a writer. Each method gets a new
 * repository from RepositoryFactory inside a TransactionScope, makes a single call, completes the
 * scope and returns any result. Reads create their scopes with TransactionScopeOption.Suppress,
 * and writes with Required. If the repository call throws, Complete is skipped, and disposing the
 * scope rolls back the transaction it ran under.
 */
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tags;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;


namespace DalsaTix.Core.Tags
{
    public class TagReader
    {
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "required")]
        public TagCollection GetTags(TagFilter tagFilter)
        {
            TagCollection tagCollection = null;

            // Suppress keeps this read out of any transaction the caller already has open, so the
            // query does not enlist in it.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tagCollection = RepositoryFactory.CreateTagRepository().GetTags(tagFilter);

                scope.Complete();
            }

            return tagCollection;
        }



        public TagIdentityCollection GetTagsForItem(TagItemIdentity itemIdentity)
        {
            TagIdentityCollection tagCollection = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                tagCollection = RepositoryFactory.CreateTagRepository().GetTagsForItem(itemIdentity);

                scope.Complete();
            }

            return tagCollection;
        }

        public TaggedItemCollection GetTaggedItems(TaggedItemFilter filter)
        {
            TaggedItemCollection taggedItemCollection = null;

            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                taggedItemCollection = RepositoryFactory.CreateTagRepository().GetTaggedItems(filter);

                scope.Complete();
            }

            return taggedItemCollection;
        }
    }

    public class TagWriter
    {
        /// <summary>
        /// rollbackLog is passed by reference straight to the repository, so any entries or
        /// replacement it makes are visible to the caller even if the save later throws.
        /// </summary>
        public TagIdentity SaveTag(Tag tag, ResourceIdentity resource, bool isImport, ref RollbackLog rollbackLog)
        {
            TagIdentity tagIdentity = null;

            // Required joins the caller's ambient transaction when one exists, so the save is
            // committed only when the outermost scope completes.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                tagIdentity = RepositoryFactory.CreateTagRepository().SaveTag(tag, resource, isImport, ref rollbackLog);

                // Reached only when SaveTag returns normally; otherwise the scope is disposed
                // uncompleted and the save is rolled back.
                scope.Complete();
            }

            return tagIdentity;
        }



        public void TagItem(TaggedItem taggedItem)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTagRepository().TagItem(taggedItem);

                scope.Complete();
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un", Justification = "required")]
        public void UnTagItem(TaggedItem taggedItem)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTagRepository().UnTagItem(taggedItem);

                scope.Complete();
            }
        }



        /// <summary>
        /// The raw item id goes to the repository unchecked; this method does no validation of its
        /// own.
        /// </summary>
        public void DeleteItemAssociation(string itemId)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTagRepository().DeleteItemAssociation(itemId);

                scope.Complete();
            }
        }



        public void DeleteTag(TagIdentity tagIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required))
            {
                RepositoryFactory.CreateTagRepository().DeleteTag(tagIdentity);

                scope.Complete();
            }
        }
    }
}
