/*
 * Reads checklist items, templates, template columns, identities and variables, and runs three
 * table maintenance calls, by passing each request to a checklist repository from
 * RepositoryFactory. Every public method follows the same steps: open a scope from
 * TransactionFactory with TransactionScopeOption.Suppress, create a fresh repository, call the
 * matching repository method with the arguments unchanged, call Complete, and return what the
 * repository gave. The class keeps no fields, so calls share no state here and this code imposes
 * no order between them. Results reach the caller exactly as the repository returns them, null
 * included.
 */
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Checklists
{
    /// <summary>
    /// Holds no instance data; each method builds its own repository and scope, so nothing carries
    /// over from one call to the next.
    /// </summary>
    public class ChecklistReader
    {
        /// <summary>
        /// Returns the checklist items that match the filter for the given resource; the filtering
        /// itself is done entirely by the repository.
        /// </summary>
        public ChecklistItemCollection GetChecklistItems(ChecklistItemFilter checklistItemFilter, ResourceIdentity resourceIdentity)
        {
            ChecklistItemCollection checklistItems = new ChecklistItemCollection();

            // Suppress asks for a scope with no ambient transaction, so the repository work
            // neither joins nor rolls back with any transaction the caller already has open.
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistItems = RepositoryFactory.CreateChecklistRepository().GetChecklistItems(checklistItemFilter, resourceIdentity);

                // Complete runs only when the repository call returns normally; an exception skips
                // it, and the using block still disposes the scope before the exception leaves the
                // method.
                scope.Complete();

                // The return value is captured first and the scope is disposed on the way out of
                // the using block.
                return checklistItems;
            }
        }

        /// <summary>
        /// Template counterpart of GetChecklistItems: the filter and resource identity are
        /// forwarded as given.
        /// </summary>
        public ChecklistTemplateCollection GetChecklistTemplates(ChecklistTemplateFilter checklistTemplateFilter, ResourceIdentity resourceIdentity)
        {
            ChecklistTemplateCollection checklistTemplates = new ChecklistTemplateCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistTemplates = RepositoryFactory.CreateChecklistRepository().GetChecklistTemplates(checklistTemplateFilter, resourceIdentity);

                scope.Complete();

                return checklistTemplates;
            }
        }

        /// <summary>
        /// Fetches one item by identity; what an unknown identity produces (null, an empty item or
        /// an exception) is decided by the repository.
        /// </summary>
        public ChecklistItem GetChecklistItem(ChecklistItemIdentity checklistIdentity)
        {
            ChecklistItem checklistItem = new ChecklistItem();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistItem = RepositoryFactory.CreateChecklistRepository().GetChecklistItem(checklistIdentity);

                scope.Complete();

                return checklistItem;
            }
        }

        /// <summary>
        /// Fetches one template by identity under the same suppressed scope.
        /// </summary>
        public ChecklistTemplate GetChecklistTemplate(ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            ChecklistTemplate checklistTemplate = new ChecklistTemplate();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistTemplate = RepositoryFactory.CreateChecklistRepository().GetChecklistTemplate(checklistTemplateIdentity);

                scope.Complete();

                return checklistTemplate;
            }
        }

        /// <summary>
        /// Kept as a method although it takes no arguments, because each call makes a repository
        /// round trip rather than reading a stored value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public VariableSummaryCollection GetAllChecklistVariables()
        {
            VariableSummaryCollection checklistVariables = new VariableSummaryCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistVariables = RepositoryFactory.CreateChecklistRepository().GetAllChecklistVariables();

                scope.Complete();

                return checklistVariables;
            }
        }

        /// <summary>
        /// The answer comes entirely from the repository; this method adds no checks of its own.
        /// </summary>
        public bool IsChecklistTemplateInUse(ChecklistTemplateIdentity checklistTemplate)
        {
            bool isInUse = false;

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                isInUse = RepositoryFactory.CreateChecklistRepository().IsChecklistTemplateInUse(checklistTemplate);

                scope.Complete();

                return isInUse;
            }
        }

        /// <summary>
        /// categoryId is forwarded unchanged together with the identity, so existence is judged by
        /// the repository against both values.
        /// </summary>
        public bool DoesChecklistItemExist(ChecklistItemIdentity checklistIdentity, string categoryId)
        {
            bool itemExists = false;

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                itemExists = RepositoryFactory.CreateChecklistRepository().DoesChecklistItemExist(checklistIdentity, categoryId);

                scope.Complete();

                return itemExists;
            }
        }

        /// <summary>
        /// Same as DoesChecklistItemExist but for templates; the repository result is passed
        /// straight back.
        /// </summary>
        public bool DoesChecklistTemplateExist(ChecklistTemplateIdentity checklistTemplateIdentity, string categoryId)
        {
            bool itemExists = false;

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                itemExists = RepositoryFactory.CreateChecklistRepository().DoesChecklistTemplateExist(checklistTemplateIdentity, categoryId);

                scope.Complete();

                return itemExists;
            }
        }

        /// <summary>
        /// Returns nothing; a failure can only surface as an exception from the repository, and
        /// because the call runs under the suppressed scope, its effect does not wait on the
        /// caller's ambient transaction committing.
        /// </summary>
        public void DropChecklistColumns()
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateChecklistRepository().DropChecklistColumns();

                scope.Complete();
            }
        }

        /// <summary>
        /// This class does not link this call to DropChecklistTempTables; the caller decides when
        /// each one runs.
        /// </summary>
        public void GenerateChecklistsTempTable()
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateChecklistRepository().GenerateChecklistsTempTable();

                scope.Complete();
            }
        }

        /// <summary>
        /// Runs under its own suppressed scope, separate from the scope GenerateChecklistsTempTable
        /// used.
        /// </summary>
        public void DropChecklistTempTables()
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateChecklistRepository().DropChecklistTempTables();

                scope.Complete();
            }
        }

        /// <summary>
        /// Returns the items that belong to the given template, as listed by the repository.
        /// </summary>
        public ChecklistItemCollection GetChecklistItemsInTemplate(ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            ChecklistItemCollection checklistItems = new ChecklistItemCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistItems = RepositoryFactory.CreateChecklistRepository().GetChecklistItemsInTemplate(checklistTemplateIdentity);

                scope.Complete();

                return checklistItems;
            }
        }

        /// <summary>
        /// Returns the column definitions of the given template, as listed by the repository.
        /// </summary>
        public ChecklistTemplateColumnCollection GetChecklistTemplateColumns(ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            ChecklistTemplateColumnCollection templateColumns = new ChecklistTemplateColumnCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                templateColumns = RepositoryFactory.CreateChecklistRepository().GetChecklistTemplateColumns(checklistTemplateIdentity);

                scope.Complete();

                return templateColumns;
            }
        }

        /// <summary>
        /// Reassigning the parameter changes only the local reference; the caller's variable still
        /// points at what it passed in, and the resolved identity arrives only through the return
        /// value.
        /// </summary>
        public ChecklistItemIdentity GetChecklistItemIdentity(ChecklistItemIdentity checklistItemIdentity)
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistItemIdentity = RepositoryFactory.CreateChecklistRepository().GetChecklistItemIdentity(checklistItemIdentity);

                scope.Complete();

                return checklistItemIdentity;
            }
        }

        /// <summary>
        /// Same pattern as GetChecklistItemIdentity: the resolved template identity is returned,
        /// and the caller's own variable is left pointing at the original.
        /// </summary>
        public ChecklistTemplateIdentity GetChecklistTemplateIdentity(ChecklistTemplateIdentity checklistTemplateIdentity)
        {
            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistTemplateIdentity = RepositoryFactory.CreateChecklistRepository().GetChecklistTemplateIdentity(checklistTemplateIdentity);

                scope.Complete();

                return checklistTemplateIdentity;
            }
        }

        /// <summary>
        /// The StringCollection of identity strings goes straight to the repository, so how empty,
        /// null or duplicate entries are handled is up to the repository.
        /// </summary>
        public ChecklistItemCollection GetChecklistItemsByIdentities(StringCollection collection)
        {
            ChecklistItemCollection checklistItems = new ChecklistItemCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistItems = RepositoryFactory.CreateChecklistRepository().GetChecklistItemsByIdentities(collection);

                scope.Complete();

                return checklistItems;
            }
        }

        /// <summary>
        /// Template counterpart of GetChecklistItemsByIdentities; the input collection is forwarded
        /// untouched.
        /// </summary>
        public ChecklistTemplateCollection GetChecklistTemplatesByIdentities(StringCollection collection)
        {
            ChecklistTemplateCollection checklistTemplates = new ChecklistTemplateCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistTemplates = RepositoryFactory.CreateChecklistRepository().GetChecklistTemplatesByIdentities(collection);

                scope.Complete();

                return checklistTemplates;
            }
        }

        /// <summary>
        /// Collects identities of the templates in the categories that the package artifact filter
        /// selects.
        /// </summary>
        public ChecklistTemplateIdentityCollection GetChecklistTemplateIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ChecklistTemplateIdentityCollection checklistTemplateIdentities = new ChecklistTemplateIdentityCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistTemplateIdentities = RepositoryFactory.CreateChecklistRepository().GetChecklistTemplateIdentitiesForCategories(packageArtifactFilter);

                scope.Complete();

                return checklistTemplateIdentities;
            }
        }

        /// <summary>
        /// Item counterpart of GetChecklistTemplateIdentitiesForCategories, using the same filter
        /// type.
        /// </summary>
        public ChecklistItemIdentityCollection GetChecklistItemIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ChecklistItemIdentityCollection checklistItems = new ChecklistItemIdentityCollection();

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checklistItems = RepositoryFactory.CreateChecklistRepository().GetChecklistItemIdentitiesForCategories(packageArtifactFilter);

                scope.Complete();

                return checklistItems;
            }
        }

        /// <summary>
        /// The name comes entirely from the repository, built from the template identity, category
        /// and copyNumber forwarded as given; a null from the repository passes straight through.
        /// </summary>
        public string GetUniqueChecklistTemplateName(ChecklistTemplateIdentity checklistTemplateIdentity, CategoryIdentity category, short copyNumber)
        {
            string uniqueChecklistTemplateName = null;

            using (var scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                uniqueChecklistTemplateName = RepositoryFactory.CreateChecklistRepository().GetUniqueChecklistTemplateName(checklistTemplateIdentity, category, copyNumber);

                scope.Complete();

                return uniqueChecklistTemplateName;
            }
        }
    }
}
