using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using System.Collections.Specialized;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Exposes all methods necessary for performing Checklist operations
    /// </summary>
    public interface IChecklistRepository
    {
        /// <summary>
        /// Returns ChecklistItemIdentity variant appropriate for the version.  If the version is 4.5, null will be returned.
        /// </summary>
        /// <param name="checklistItemIdentity"></param>
        /// <returns></returns>
        ChecklistItemIdentity GetChecklistItemIdentity(ChecklistItemIdentity checklistItemIdentity);

        /// <summary>
        /// Returns ChecklistTemplateIdentity variant appropriate for the version.  If the version is 4.5, null will be returned.
        /// </summary>
        /// <param name="checklistTemplateIdentity"></param>
        /// <returns></returns>
        ChecklistTemplateIdentity GetChecklistTemplateIdentity(ChecklistTemplateIdentity checklistTemplateIdentity);

        /// <summary>
        /// Add a checklist item to system
        /// </summary>
        /// <param name="checklistItem">Checklist item to be added</param>
        /// <param name="lastModifiedResource">resource identity of the lastmodified by user</param>
        /// <param name="isImport">true if the call is made while import</param>
        /// <param name="overwrite">true if the import overwrites the existing item</param>
        /// <param name="currentChecklistItem">Details of the existing Checklist item in system</param>
        /// <returns>Result of importing</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "It is required to pass currentChecklistItem as ref parameter.")]
        ProcessImportItemValidationData AddChecklistItem(ChecklistItem checklistItem, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, ref ChecklistItem currentChecklistItem);

        /// <summary>
        /// Add checklist items in collection to system
        /// </summary>
        /// <param name="checklistItems">Checklist item collection to be added</param>
        /// <param name="lastModifiedResource">resource identity of the lastmodified by user</param>
        /// <param name="overwrite">Overwrite the existing artifact</param>
        /// <param name="isImport">flag to indicate that the operation initiated as part of application level or file level import operation</param>
        /// <returns>Collection containing result of importing</returns>
        ProcessImportItemValidationData AddChecklistItems(ChecklistItemCollection checklistItems, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport);

        /// <summary>
        /// Add a checklist template to the system
        /// </summary>
        /// <param name="checklistTemplate">Checklist template to be added</param>
        /// <param name="lastModifiedResource">resource identity of the lastmodified by user</param>
        /// <param name="isImport">true if the call is made while import</param>
        /// <param name="overwrite">true if the import overwrites the existing item</param>
        /// <param name="currentChecklistTemplate">Details of the existing checklist ite in system</param>
        /// <returns>Result of importing</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "It is required to pass currentChecklistTemplate as ref parameter.")]
        ProcessImportItemValidationData AddChecklistTemplate(ChecklistTemplate checklistTemplate, ResourceIdentity lastModifiedResource, bool isImport, bool overwrite, ref ChecklistTemplate currentChecklistTemplate);

        /// <summary>
        /// Add checklist templates in collection to system
        /// </summary>
        /// <param name="checklistTemplates">Checklist templates collection</param>
        /// <param name="lastModifiedResource">resource identity of the lastmodified by user</param>
        /// <param name="overwrite">Overwrite the existing artifact</param>
        /// <param name="isImport">flag to indicate that the operation initiated as part of application level or file level import operation</param>
        /// <returns>Collection containing result of importing</returns>
        ProcessImportItemValidationData AddChecklistTemplates(ChecklistTemplateCollection checklistTemplates, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport);

        /// <summary>
        /// Updates an existing Checklist Item
        /// </summary>
        /// <param name="checklistItem"></param>
        /// <param name="lastModifiedResource">resource identity of the user who is updating</param>
        /// <param name="overwrite">Overwrite the existing artifact</param>
        /// <param name="isImport">flag to indicate that the operation initiated as part of application level or file level import operation</param>
        /// <returns></returns>
        ChecklistItem UpdateChecklistItem(ChecklistItem checklistItem, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport);

        /// <summary>
        /// Updates the value of a checklist variable
        /// </summary>
        /// <param name="checklistVariable"></param>
        void UpdateChecklistVariableValue(VariableSummary checklistVariable);

        /// <summary>
        /// Updates an existing Checklist Template
        /// </summary>
        /// <param name="checklistTemplate"></param>
        /// <param name="lastModifiedResource">resource identity of the user who is updating</param>
        /// <param name="overwrite">Overwrite the existing artifact</param>
        /// <param name="isImport">flag to indicate that the operation initiated as part of application level or file level import operation</param>
        /// <returns></returns>
        ChecklistTemplate UpdateChecklistTemplate(ChecklistTemplate checklistTemplate, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport);

        /// <summary>
        /// Gets a Checklist Item
        /// </summary>
        /// <param name="checklistIdentity"></param>
        /// <returns></returns>
        ChecklistItem GetChecklistItem(ChecklistItemIdentity checklistIdentity);

        /// <summary>
        /// Gets a Checklist Template
        /// </summary>
        /// <param name="checklistTemplateIdentity"></param>
        /// <returns></returns>
        ChecklistTemplate GetChecklistTemplate(ChecklistTemplateIdentity checklistTemplateIdentity);

        /// <summary>
        /// Gets all Checklist Items that meet the specified filter criteria
        /// </summary>
        /// <param name="checklistItemFilter"></param>
        /// <param name="resourceIdentity">The resource making the request.  This will be used to check if permission was granted.</param>
        /// <returns></returns>
        ChecklistItemCollection GetChecklistItems(ChecklistItemFilter checklistItemFilter, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets all Checklist Templates that meet the specified filter criteria
        /// </summary>
        /// <param name="checklistTemplateFilter"></param>
        /// <param name="resourceIdentity">The resource making the request.  This will be used to check if permission was granted.</param>
        /// <returns></returns>
        ChecklistTemplateCollection GetChecklistTemplates(ChecklistTemplateFilter checklistTemplateFilter, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Deletes an existing Checklist Item
        /// </summary>
        /// <param name="checklistItem">Identity of the checklist item</param>
        void DeleteChecklistItem(ChecklistItemIdentity checklistItem);

        /// <summary>
        /// Deletes an existing Checklist Template
        /// </summary>
        /// <param name="checklistTemplate">Identity of the checklist template</param>
        void DeleteChecklistTemplate(ChecklistTemplateIdentity checklistTemplate);

        /// <summary>
        /// Check whether checklist template is used in listening certain conditions
        /// </summary>
        /// <param name="checklistTemplate">Identity of the checklist template</param>
        /// <returns>Returns whether checklist template is used or not.</returns>
        bool IsChecklistTemplateInUse(ChecklistTemplateIdentity checklistTemplate);

        /// <summary>
        /// Drops all the columns associated with checklists from CHdrData and CHdrDataFlat tables.
        /// </summary>
        void DropChecklistColumns();

        /// <summary>
        /// Drops all the checklist related temp tables.
        /// </summary>
        void DropChecklistTempTables();

        /// <summary>
        /// Generates a temp table with all the checklists related columns if not already present.
        /// </summary>
        void GenerateChecklistsTempTable();

        /// <summary>
        /// Updates the default values of checklist variables.
        /// </summary>
        /// <param name="checklistVariables"></param>
        void UpdateChecklistVariables(VariableSummaryCollection checklistVariables);

        /// <summary>
        /// Updates all checklist rows in database with new similar rows with GUID based identities.
        /// </summary>
        void UpdateChecklistTablesWithGuids();

        /// <summary>
        /// Gets all the checklist variables in the server.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        VariableSummaryCollection GetAllChecklistVariables();

        /// <summary>
        /// Retrieves a collection of checklist item identities for the specified checklist template identity.
        /// </summary>
        /// <param name="checklistTemplateIdentity">Checklist template identity</param>
        /// <returns>Checklist item collection</returns>
        ChecklistItemCollection GetChecklistItemsInTemplate(ChecklistTemplateIdentity checklistTemplateIdentity);

        /// <summary>
        /// Retrieves a collection of checklist template columns for the specified checklist template identity.
        /// </summary>
        /// <param name="checklistTemplateIdentity">Checklist template identity</param>
        /// <returns>Checklist Template Column Collection</returns>
        ChecklistTemplateColumnCollection GetChecklistTemplateColumns(ChecklistTemplateIdentity checklistTemplateIdentity);

        /// <summary>
        /// Gets the list of ChecklistItem objects based on the specified identities.
        /// </summary>
        /// <param name="collection">List of ChecklistItem identities which needs to be populated.</param>
        /// <returns>Collection of ChecklistItem objects </returns>
        ChecklistItemCollection GetChecklistItemsByIdentities(StringCollection collection);

        /// <summary>
        /// Gets the list of ChecklistTemplate objects based on the specified identities.
        /// </summary>
        /// <param name="collection">List of ChecklistTemplate identities which needs to be populated.</param>
        /// <returns>Collection of ChecklistTemplate objects </returns>
        ChecklistTemplateCollection GetChecklistTemplatesByIdentities(StringCollection collection);

        /// <summary>
        /// Get the checklist template identities for given categories
        /// </summary>
        /// <returns>Returns the list of checklist template identities</returns>
        ChecklistTemplateIdentityCollection GetChecklistTemplateIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

        /// <summary>
        /// Get the checklist item identities for given categories
        /// </summary>
        /// <returns>Returns the list of checklist item identities</returns>
        ChecklistItemIdentityCollection GetChecklistItemIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

        /// <summary>
        /// Gets the unique name of the checklist template.
        /// </summary>
        /// <param name="checklistTemplateIdentity"></param>
        /// <param name="category"></param>
        /// <param name="copyNumber"></param>
        /// <returns></returns>
        string GetUniqueChecklistTemplateName(ChecklistTemplateIdentity checklistTemplateIdentity, Categories.CategoryIdentity category, short copyNumber);


        /// <summary>
        /// Determines if a checklist item exists in the system (used for import)
        /// </summary>
        /// <param name="checklistIdentity">The checklist item identity.</param>
        /// <param name="categoryId">Category id.</param>
        /// <returns>true if the checklist item exists</returns>
        bool DoesChecklistItemExist(ChecklistItemIdentity checklistIdentity, string categoryId);

        /// <summary>
        /// Determines if a checklist template exists in the system (used for import)
        /// </summary>
        /// <param name="checklistTemplateIdentity">The checklist template identity.</param>
        /// <param name="categoryId">Category id.</param>
        /// <returns>true if the checklist template exists</returns>
        bool DoesChecklistTemplateExist(ChecklistTemplateIdentity checklistTemplateIdentity, string categoryId);
    }
}
