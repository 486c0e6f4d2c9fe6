#region Using Directives

using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Variables;

#endregion

namespace DalsaTix.Core.Checklists
{
    /// <summary>
    /// Thin transactional wrapper over the checklist repository. Each public call opens its own
    /// scope, makes exactly one repository call, and commits only if that call returns normally, so
    /// two calls to this class are never atomic together.
    /// </summary>
    public class ChecklistWriter
    {
        #region Public Methods and Operators

        /// <summary>
        /// Add the checklist items.
        /// </summary>
        /// <param name="checklistItems">The checklist items.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param><param name="overwrite">
        /// Controls whether or not the overwrite flag was pressed and might overwrite a checklist item.
        /// </param>
        /// <param name="isImport">True if checklist items are from an import.</param>
        /// <returns>A validation summary from add the checklist items.</returns>
        public ProcessImportItemValidationData AddChecklistItems(
            ChecklistItemCollection checklistItems, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            // Only the bulk adds check their collection here, so a null collection fails before
            // any transaction is opened. The single-item update, delete and add methods pass their
            // arguments straight through unchecked.
            ArgumentValidator.ValidateForNotNull("checklistItems", checklistItems);

            var processImportItemValidationData = new ProcessImportItemValidationData();

            using (var scope = TransactionFactory.CreateTransaction())
            {
                // The value returned by the repository replaces the empty summary created above.
                // That empty summary is only returned if this assignment is reached, which means
                // it is never returned on the success path.
                processImportItemValidationData =
                    RepositoryFactory.CreateChecklistRepository()
                                     .AddChecklistItems(checklistItems, lastModifiedResource, overwrite, isImport);

                // Complete() is the only commit signal. If the repository throws first, disposing
                // the scope rolls back every item in the batch, so a bulk add either stores the
                // whole collection or none of it. Keep Complete() as the last statement inside the
                // using block.
                scope.Complete();
            }

            return processImportItemValidationData;
        }

        /// <summary>
        /// Add the checklist templates.
        /// </summary>
        /// <param name="checklistTemplates">The checklist templates.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param><param name="overwrite">
        /// Controls whether or not the overwrite flag was pressed and might overwrite a checklist template.
        /// </param>
        /// <param name="isImport">True if checklist templates are from an import.</param>
        /// <returns>A validation summary from add the checklist templates.</returns>
        public ProcessImportItemValidationData AddChecklistTemplates(
            ChecklistTemplateCollection checklistTemplates, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            // Same rule as AddChecklistItems: a null template collection is rejected before any
            // transaction starts.
            ArgumentValidator.ValidateForNotNull("checklistTemplates", checklistTemplates);

            var processImportItemValidationData = new ProcessImportItemValidationData();

            using (var scope = TransactionFactory.CreateTransaction())
            {
                processImportItemValidationData = RepositoryFactory.CreateChecklistRepository()
                                                                   .AddChecklistTemplates(
                                                                       checklistTemplates,
                                                                       lastModifiedResource,
                                                                       overwrite,
                                                                       isImport);

                // Commit point for the whole template batch. Any exception before this line rolls
                // back all templates added in this call.
                scope.Complete();
            }

            return processImportItemValidationData;
        }

        /// <summary>
        /// Update the checklist item.
        /// </summary>
        /// <param name="checklistItem">The checklist item.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param><param name="overwrite">
        /// Controls whether or not the overwrite flag was pressed and might overwrite a checklist item.
        /// </param>
        /// <param name="isImport">True if checklist item is from an import.</param>
        public void UpdateChecklistItem(ChecklistItem checklistItem, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            // An overwrite or import update commits as a single unit. A failed update leaves the
            // stored item as it was before the call.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateChecklistRepository()
                                 .UpdateChecklistItem(checklistItem, lastModifiedResource, overwrite, isImport);

                scope.Complete();
            }
        }

        /// <summary>
        /// Update the checklist template.
        /// </summary>
        /// <param name="checklistTemplate">The checklist template.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param><param name="overwrite">
        /// Controls whether or not the overwrite flag was pressed and might overwrite a checklist template.
        /// </param>
        /// <param name="isImport">True if checklist template is from an import.</param>
        public void UpdateChecklistTemplate(ChecklistTemplate checklistTemplate, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            // A failed template update is rolled back when the scope is disposed without
            // Complete().
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateChecklistRepository()
                                 .UpdateChecklistTemplate(checklistTemplate, lastModifiedResource, overwrite, isImport);

                scope.Complete();
            }
        }

        /// <summary>
        /// Delete a checklist item.
        /// </summary>
        /// <param name="checklistItem">The checklist item to delete.</param>
        public void DeleteChecklistItem(ChecklistItemIdentity checklistItem)
        {
            // The deletion is committed only when the repository call returns. An exception from
            // the repository leaves the item in place.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateChecklistRepository().DeleteChecklistItem(checklistItem);

                scope.Complete();
            }
        }

        /// <summary>
        /// Delete a checklist template.
        /// </summary>
        /// <param name="checklistTemplate">The checklist template to delete.</param>
        public void DeleteChecklistTemplate(ChecklistTemplateIdentity checklistTemplate)
        {
            // The template is removed only if the repository call returns without throwing.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateChecklistRepository().DeleteChecklistTemplate(checklistTemplate);

                scope.Complete();
            }
        }

        /// <summary>
        /// Drop checklist columns.
        /// </summary>
        public void DropChecklistColumns()
        {
            // Column removal runs in a transaction like every other call here. Whether it can
            // actually be undone on failure depends on the database behind the repository, not on
            // this scope.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateChecklistRepository().DropChecklistColumns();

                scope.Complete();
            }
        }

        /// <summary>
        /// Drop checklist temp tables.
        /// </summary>
        public void DropChecklistTempTables()
        {
            // Upkeep step that is independent of GenerateChecklistsTempTable. This class enforces
            // no order between the two, so callers must generate the temp tables before they use
            // them and drop them afterwards.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateChecklistRepository().DropChecklistTempTables();

                scope.Complete();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Add a checklist item.
        /// </summary>
        /// <param name="checklistItem">The checklist item to add.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        /// <param name="isImport">True if checklist items are from an import.</param>
        /// <param name="overwrite">
        /// Controls whether or not the overwrite flag was pressed and might overwrite a checklist item.
        /// </param>
        /// <param name="currentChecklistItem">The current checklist item.</param>
        /// <returns>A validation summary from add the checklist item.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1045:DoNotPassTypesByReference",
            MessageId = "4#",
            Justification = "Need to pass currentChecklistItem as a ref parameter")]
        public ProcessImportItemValidationData AddChecklistItem(
            ChecklistItem checklistItem,
            ResourceIdentity lastModifiedResource,
            bool isImport,
            bool overwrite,
            ref ChecklistItem currentChecklistItem)
        {
            var processImportItemValidationData = new ProcessImportItemValidationData();

            // The repository may assign currentChecklistItem by ref before the scope commits. If
            // it then throws, the caller's variable can already hold the new value while the write
            // itself has been rolled back. Callers should not trust it after an exception.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                processImportItemValidationData =
                    RepositoryFactory.CreateChecklistRepository()
                                     .AddChecklistItem(
                                         checklistItem, lastModifiedResource, isImport, overwrite, ref currentChecklistItem);

                // Reached only when the repository returns normally. The returned summary then
                // describes committed data.
                scope.Complete();
            }

            return processImportItemValidationData;
        }

        /// <summary>
        /// Add a checklist template.
        /// </summary>
        /// <param name="checklistTemplate">The checklist template to add.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        /// <param name="isImport">True if checklist templates are from an import.</param>
        /// <param name="overwrite">
        /// Controls whether or not the overwrite flag was pressed and might overwrite a checklist template.
        /// </param>
        /// <param name="currentChecklistTemplate">The current checklist template.</param>
        /// <returns>A validation summary from add the checklist template.</returns>
        [SuppressMessage(
            "Microsoft.Design",
            "CA1045:DoNotPassTypesByReference",
            MessageId = "4#",
            Justification = "Need to pass currentChecklistTemplate as a ref parameter")]
        public ProcessImportItemValidationData AddChecklistTemplate(
            ChecklistTemplate checklistTemplate,
            ResourceIdentity lastModifiedResource,
            bool isImport,
            bool overwrite,
            ref ChecklistTemplate currentChecklistTemplate)
        {
            var processImportItemValidationData = new ProcessImportItemValidationData();

            // Same ref rule as AddChecklistItem: a value written to currentChecklistTemplate stays
            // visible to the caller even when the transaction rolls back.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                processImportItemValidationData =
                    RepositoryFactory.CreateChecklistRepository()
                                     .AddChecklistTemplate(
                                         checklistTemplate, lastModifiedResource, isImport, overwrite, ref currentChecklistTemplate);

                // Commit point for the single template. Exceptions before this line discard the
                // write.
                scope.Complete();
            }

            return processImportItemValidationData;
        }

        /// <summary>
        /// Generate checklists temp table.
        /// </summary>
        public void GenerateChecklistsTempTable()
        {
            // The temp table is created in its own committed transaction, so it remains after this
            // method returns and must be removed separately with DropChecklistTempTables.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateChecklistRepository().GenerateChecklistsTempTable();

                scope.Complete();
            }
        }

        /// <summary>
        /// Update the checklist variables.
        /// </summary>
        /// <param name="checklistVariables">The checklist variables to update.</param>
        public void UpdateChecklistVariables(VariableSummaryCollection checklistVariables)
        {
            // The whole variable collection is written in one transaction. A failure part-way
            // through leaves none of the variables updated.
            using (var scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateChecklistRepository().UpdateChecklistVariables(checklistVariables);

                scope.Complete();
            }
        }

        /// <summary>
        /// Update the checklist tables with guids.
        /// </summary>
        public void UpdateChecklistTablesWithGuids()
        {
            using (var scope = TransactionFactory.CreateTransaction())
            {
                // GUID backfill over the checklist tables commits as one unit. On failure no table
                // is left partly updated by this call.
                RepositoryFactory.CreateChecklistRepository().UpdateChecklistTablesWithGuids();

                scope.Complete();
            }
        }

        #endregion
    }
}
