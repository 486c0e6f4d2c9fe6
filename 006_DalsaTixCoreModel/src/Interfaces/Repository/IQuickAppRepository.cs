using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Defines methods to manage QuickApp in the repository
    /// </summary>
    public interface IQuickAppRepository
    {
        /// <summary>
        /// Gets the quick applications.
        /// </summary>
        /// <param name="quickAppFilter">The quick application filter.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        QuickAppSummaryCollection GetQuickApps(QuickAppFilter quickAppFilter, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Gets the quick application identity collection.
        /// </summary>
        /// <param name="categoryIdentity">Category Identity associated with QuickApp</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "OK")]
        QuickAppIdentityCollection GetQuickAppIdentityCollection(CategoryIdentity categoryIdentity);

        /// <summary>
        /// Gets the quick application.
        /// </summary>
        /// <param name="identity">The QuickApp identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns></returns>
        QuickApp GetQuickApp(QuickAppIdentity identity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Saves the QuickApp
        /// </summary>
        /// <param name="resourceIdentity">The resourceIdentity</param>
        /// <param name="quickApp">The QuickApp</param>
        /// <returns></returns>
        QuickAppSummary SaveQuickApp(ResourceIdentity resourceIdentity, QuickApp quickApp);

        /// <summary>
        /// Publishs the QuickApp.
        /// </summary>
        /// <param name="resourceIdentity">The Resource Identity.</param>
        /// <param name="quickApp">The QuickApp.</param>
        void PublishQuickApp(ResourceIdentity resourceIdentity, QuickApp quickApp);

        /// <summary>
        /// Deletes the selected QuickApp and its versions
        /// </summary>
        /// <param name="identity">The QuickApp identity.</param>
        /// <param name="deleteAllVersions">if set to <c>true</c> [delete all versions].</param>
        void DeleteQuickApp(QuickAppIdentity identity, bool deleteAllVersions);

        /// <summary>
        /// Locks the QuickApp.
        /// </summary>
        /// <param name="identity">The QuickApp identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        void LockQuickApp(QuickAppIdentity identity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Unlocks the QuickApp.
        /// </summary>
        /// <param name="identity">The QuickApp identity.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        void UnlockQuickApp(QuickAppIdentity identity, ResourceIdentity resourceIdentity);

        /// <summary>
        /// Force Unlocks the QuickApp.
        /// </summary>
        /// <param name="quickAppIdentity">The QuickApp identity.</param>
        void ForceUnlockQuickApp(QuickAppIdentity quickAppIdentity);        

        /// <summary>
        /// Gets the maximum version of quickApp
        /// </summary>
        /// <param name="quickAppId"></param>
        /// <param name="nextMajorVersion">if set to <c>true</c> add 1 to the major version.</param>
        /// <returns></returns>
        double GetQuickAppMaxVersion(string quickAppId, bool nextMajorVersion);

        /// <summary>
        /// Gets the associated artefacts.
        /// </summary>
        /// <param name="quickAppIdentity">The quick app identity.</param>
        /// <param name="fetchArtefactNames">Artefact names are retrieved only when this flag is set. This is needed when retrieving associated artefacts when deleting.</param>
        /// <returns></returns>
        QuickAppAssociations GetAssociatedArtefacts(QuickAppIdentity quickAppIdentity, bool fetchArtefactNames);

        /// <summary>
        /// Get the categoryId of quickApp
        /// </summary>
        /// <param name="quickAppId"></param>
        /// <returns></returns>
        string GetCategoryId(string quickAppId);

        /// <summary>
        /// Get the packageId of quickApp
        /// </summary>
        /// <param name="quickAppId"></param>
        /// <returns></returns>
        string GetPackageId(string quickAppId);

        /// <summary>
        /// Route exception if quickApp name is already being used.
        /// </summary>
        /// <param name="quickAppId">The QuickApp Identity.</param>
        /// <param name="quickAppName">The QuickApp name.</param>
        void CheckIsNameInUseByAnotherQuickApp(string quickAppId, string quickAppName);

        /// <summary>
        /// Determines whether [is quick application locked] [the specified quick application identity].
        /// </summary>
        /// <param name="quickAppIdentity">The quick application identity.</param>
        /// <returns></returns>
        ResourceIdentity IsQuickAppLocked(QuickAppIdentity quickAppIdentity);

        /// <summary>
        /// Determines whether [is artefact in quick workflow solution] [the specified artefact Type].
        /// </summary>
        /// <param name="artefactType">Type of the artefact.</param>
        /// <param name="artefactId">The artefact identifier.</param>
        /// <returns>Quick App Identity</returns>
        QuickAppIdentity IsArtefactInQuickWorkflowSolution(QuickWorkflowSolutionArtefactType artefactType, string artefactId);

        /// <summary>
        /// Gets the QuickApp Identity.
        /// </summary>
        /// <param name="quickAppIdentity">The Quick App Identity.</param>
        /// <returns></returns>
        QuickAppIdentity GetQuickAppIdentity(QuickAppIdentity quickAppIdentity);

        /// <summary>
        /// Gets the QuickApp Summary
        /// </summary>
        /// <param name="quickAppIdentity">The quickApp identity.</param>
        /// <returns></returns>
        QuickAppSummary GetQuickAppSummary(QuickAppIdentity quickAppIdentity);

        /// <summary>
        /// Gets the quick application designer settings.
        /// </summary>
        /// <param name="identity">The quick application identity.</param>
        /// <returns></returns>
        QuickAppDesignSettings GetQuickAppDesignSettings(QuickAppIdentity identity);

        /// <summary>
        /// Does the quick application exist.
        /// </summary>
        /// <param name="quickAppIdentity">The quick application identity.</param>
        /// <returns></returns>
        bool DoesQuickAppExist(QuickAppIdentity quickAppIdentity);

        /// <summary>
        /// Has the quick application been saved.
        /// </summary>
        /// <param name="quickAppIdentity">The quick application identity.</param>
        /// <returns></returns>
        bool HasQuickAppBeenSaved(QuickAppIdentity quickAppIdentity);

        /// <summary>
        /// Gets the number of process quick applications.
        /// </summary>
        /// <param name="quickAppType">The quick application type.</param>
        /// <returns></returns>
        int GetNumberOfQuickApps(QuickAppType quickAppType);

        /// <summary>
        /// Search the values from the QuickApp export.
        /// </summary>
        /// <param name="searchItemFilter">The Search Filter.</param>
        /// <returns></returns>
        QuickAppSearchItemResultCollection SearchItems(QuickAppSearchItemsFilter searchItemFilter);

        /// <summary>
        /// Gets the quick apps that are available to be deleted.
        /// </summary>
        /// <param name="numberToRetain"> The number to retain.</param>
        /// <returns></returns>
        QuickAppIdentityCollection GetQuickAppsToDelete(short numberToRetain);

        /// <summary>
        /// Gets the quick apps that are available to be deleted.
        /// </summary>
        /// <param name="quickAppId"> The quick app Id.</param>
        /// <returns></returns>
        QuickAppIdentity GetQuickAppToDelete(string quickAppId);
    }
}
