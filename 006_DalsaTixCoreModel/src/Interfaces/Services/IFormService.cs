using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using DalsaTix.Common;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Interface that defines the Forms Service contract for WCF based services.
    /// </summary>
    [ServiceContract]
    public interface IFormService
    {
        /* Managing forms */
        /// <summary>
        /// Gets the latest form version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>The latest form version.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        double GetLatestFormVersion(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Gets the form variant js file name.
        /// </summary>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formType">Type of the form.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>The form variant js file name.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetFormVariantJSFileName(VariantIdentity variantIdentity, RuntimeFormIdentity runtimeFormIdentity, FormType formType, FormTargetDevice formTargetDevice);

        /// <summary>
        /// Gets an existing form.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="retainNavigationName">if set to <c>true</c> [retain navigation name].</param>
        /// <returns>
        /// The form.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Form GetForm(string sessionId, FormIdentity formIdentity, bool retainNavigationName = false);

        /// <summary>
        /// Gets the form using the runtime form identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <returns>Form</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Form GetFormUsingRuntimeFormIdentity(string sessionId, RuntimeFormIdentity runtimeFormIdentity);

        /// <summary>
        /// Gets an existing form template.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formTemplateIdentity">The form template identity.</param>
        /// <returns>
        /// The form template.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplate GetFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Gets an existing form template identity.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formTemplateIdentity">The Form Template identity.</param>
        /// <returns>
        /// The Form Template identity.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplateIdentity GetFormTemplateIdentity(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Gets the form JS file name.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formType">Type of the form.</param>
        /// <param name="captureReferenceId">The capture reference id.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>
        /// The form JS file data.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormFileData GetFormJSFileName(RuntimeFormIdentity runtimeFormIdentity, FormType formType, string captureReferenceId, FormTargetDevice formTargetDevice);

        /// <summary>
        /// Gets the capture form JS file name.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formType">Type of the form.</param>
        /// <param name="captureReferenceId">The capture reference id.</param>
        /// <param name="version">The version.</param>
        /// <returns>The capture form js file name.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureFormInfo GetCaptureFormJSFileName(RuntimeFormIdentity runtimeFormIdentity, FormType formType, string captureReferenceId, double version);

        /// <summary>
        /// Saves the form template.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formTemplate">The form template.</param>
        /// <returns>
        /// The form template identity.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplateIdentity SaveFormTemplate(string sessionId, FormTemplate formTemplate);

        /// <summary>
        /// Deletes a form template.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formTemplateIdentity">The form template identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Saves the form.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="form">The form.</param>
        /// <param name="options">The SaveArtefactOptions defining how the save should be processed.</param>
        /// <returns>
        /// The simple form.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SavedForm SaveForm(string sessionId, Form form, SaveArtefactOptions options);

        /// <summary>
        /// Locks the form variant.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockFormVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Determines whether the form variant is locked.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <returns>
        /// The resource that holds the lock.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity IsFormVariantLocked(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Unlocks the form variant.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <param name="force">Flag to force unlocking.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "UnLock", Justification = "ok")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un", Justification = "ok")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockFormVariant(string sessionId, VariantIdentity variantIdentity, bool force);

        /// <summary>
        /// Copies an existing form variant. Varient will not be locked.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <returns>
        /// The form variant.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormVariant CopyFormVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Gets the recently editted forms.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="numberOfForms">The number of forms.</param>
        /// <returns>
        /// The form summaries.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RecentFormCollection GetRecentForms(string sessionId, int numberOfForms);

        /// <summary>
        /// Locks the form for editting.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockForm(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Locks the form template for editting.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formTemplateIdentity">The form template identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Unlocks the form template.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formTemplateIdentity">The form template identity.</param>
        /// <param name="force">Flag to force unlocking.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "UnLock", Justification = "Required here")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un", Justification = "Required here")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity, bool force);

        /* Themes */
        /// <summary>
        /// Deletes the style.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="themeIdentity">The styleIdentity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTheme(string sessionId, ThemeIdentity themeIdentity);

        /// <summary>
        /// Retrieves the available deployers.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns>The deployer collection.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DeployerEntityCollection RetrieveDeployers(string sessionId);

        /// <summary>
        /// Adds the style.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="theme">The style.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void NewTheme(string sessionId, Theme theme);

        /// <summary>
        /// Renames the form.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="solutionId">The solution id.</param>
        /// <param name="newForm">The new form.</param>
        /// <param name="oldFormIdentity">The old form identity.</param>
        /// <param name="lastModifiedUser">The last modified user.</param>
        /// <param name="lastModifiedDate">The last modified date.</param>
        /// <returns>
        /// The last modified date.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        DateTime RenameForm(string sessionId, string solutionId, Form newForm, FormIdentity oldFormIdentity, ResourceIdentity lastModifiedUser, DateTime lastModifiedDate);

        /// <summary>
        /// Retrieves the style details.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="themeIdentity">The style identity.</param>
        /// <returns>The style.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Theme RetrieveThemeDetails(string sessionId, ThemeIdentity themeIdentity);

        /// <summary>
        /// Retrieves the styles.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>
        /// Collection of themes.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ThemeCollection RetrieveThemes(string sessionId, ThemeFilter filter);

        /// <summary>
        /// Updates the theme.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="theme">The style.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTheme(string sessionId, Theme theme);

        /* Managing File Operation */
        /// <summary>
        /// Checks whether the process exists.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <returns>The result of the check.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int IsProcessExists(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the latest form process version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>The latest version.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        double GetLatestFormProcessVersion(string sessionId, ProcessIdentity processIdentity, FormIdentity formIdentity);

        /// <summary>
        /// Deletes the form.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="forceDelete">if set to <c>true</c> [force delete].</param>
        /// <param name="options">The DeleteArtefactOptions defining how the delete should be processed.</param>
        /// <returns>
        /// The deleted form identity.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentity DeleteForm(string sessionId, FormIdentity formIdentity, bool forceDelete, DeleteArtefactOptions options);

        /// <summary>
        /// Gets the version collection.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formFilter">The form filter.</param>
        /// <returns>The form version collection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormSummary2Collection GetForms(string sessionId, FormFilter formFilter);

        /// <summary>
        /// Searches the forms and their variants.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formFilter">The form filter.</param>
        /// <returns>The search results.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SearchArtifactsResultCollection SearchFormsAndVariants(string sessionId, FormFilter formFilter);

        /// <summary>
        /// Gets the runtime form summary.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>The runtime form summary.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RuntimeFormSummary GetRuntimeFormSummary(string sessionId, RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice);

        /// <summary>
        /// Gets the form name for a given site.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="siteName">Name of the site.</param>
        /// <param name="targetDevice">The target device.</param>
        /// <returns>The name of the form.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetDefaultFormNameForSite(string sessionId, string siteName, FormTargetDevice targetDevice);

        /// <summary>
        /// Adds the connection string.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="connectionString">The connection string.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddConnectionString(string sessionId, string connectionString);

        /// <summary>
        /// Adds the specified form.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="form">The form.</param>
        /// <returns>The form identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentity AddForm(string sessionId, Form form);

        /// <summary>
        /// Checks the existence of the directory.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="path">The path.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool CheckDirectoryExists(string sessionId, string path);

        /// <summary>
        /// Creates the directory.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="path">The path.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void CreateDirectory(string sessionId, string path);

        /// <summary>
        /// Deletes the connection string.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="connectionString">The connection string.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteConnectionString(string sessionId, string connectionString);

        /// <summary>
        /// Updates the connection string.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="connectionString">The connection string.</param>
        /// <param name="oldConnectionString">The old connection string.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateConnectionString(string sessionId, string connectionString, string oldConnectionString);

        /// <summary>
        /// Unlocks the form.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="force">if set to <c>true</c> [force].</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnLockForm(string sessionId, FormIdentity formIdentity, bool force);

        /// <summary>
        /// Unlocks all the unlocked variant forms after the given time interval.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formFilter">FormFilter object defined the filter options to unlock variant form.</param>
        /// <param name="formIdentity">FormIdentity whose variants are to be unlocked.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UNLockFormForce(string sessionId, FormFilter formFilter, FormIdentity formIdentity);

        /// <summary>
        /// Retrieves the form colours.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="cssFile">The css file.</param>
        /// <returns>
        /// The form colours.
        /// </returns>       
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        List<string> RetrieveFormColours(string sessionId, string cssFile);
        /// <summary>
        /// Retrieves the style list.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns>The style list.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ThemeCollection RetrieveStyleList(string sessionId);

        /// <summary>
        /// Retrieves the sub form types.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="adapterId">The adapter id.</param>
        /// <returns> The sub form types.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SubFormTypeCollection RetrieveSubFormTypes(string sessionId, string adapterId);

        /// <summary>
        /// Retrieves session Id after checking whether connection to server is active or not 
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns>The sessionId.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string RetrieveSessionId(string sessionId);

        /// <summary>
        /// Retrieve control styles - Returns control styles which are listed for a particular control in ControlStyles.xml
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="controlName">The control name whose control styles are to be retreived from the ControlStyles.xml</param>
        /// <returns>Control styles</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StyleCollection RetrieveControlStyles(string sessionId, string controlName);

        /// <summary>
        /// Retrieves the control actions.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="controlName">The control name.</param>
        /// <returns>The control actions.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        List<string> RetrieveControlActions(string sessionId, string controlName);

        /// <summary>
        /// Retrieves the control action events.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="controlName">The control name.</param>
        /// <param name="actionName">The action name.</param>
        /// <returns>The form action collection for the sepcified control name and action name.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormActionCollection RetrieveControlActionEvents(string sessionId, string controlName, string actionName);

        /// <summary>
        /// Retrieves the connection strings.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns>The collection of connection strings.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        List<string> RetrieveConnectionStrings(string sessionId);

        /// <summary>
        /// Retrieves the form types.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns>The base form types.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTypeCollection RetrieveBaseFormTypes(string sessionId);

        /// <summary>
        /// Updates the associated file.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="liveActivityDetails">The live activity details.</param>
        /// <param name="resource">The resource.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAssociatedFile(string sessionId, LiveActivityCollection liveActivityDetails, ResourceIdentity resource);

        /// <summary>
        /// Determines whether the form is locked.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>
        /// The resource that holds the lock.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity IsFormLocked(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Determines whether the form of the process activity is compatible.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="processActivityIdentity">The process activity identity.</param>
        /// <returns>
        ///   <c>true</c> if the form is compatible; otherwise, <c>false</c>.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool IsFormCompatible(string sessionId, ProcessActivityIdentity processActivityIdentity);

        /// <summary>
        /// The form versions.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>The form versions.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormSummary2Collection GetFormVersions(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Creates a site
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="site">The site.</param>
        /// <returns>The site identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SiteIdentity AddSite(string sessionId, Site site);

        /// <summary>
        /// Updates a site.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="site">The site.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSite(string sessionId, Site site);

        /// <summary>
        /// Deletes a site.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="siteIdentity">The site identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSite(string sessionId, SiteIdentity siteIdentity);

        /// <summary>
        /// Gets sites.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>A collection of sites.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SiteIdentityCollection GetSites(string sessionId, SiteFilter filter);

        /// <summary>
        /// Gets the site.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <returns>The site.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Site GetSite(string sessionId, SiteIdentity siteIdentity);

        /// <summary>
        /// Gets the most recently updated Sites
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <returns>Recently modified site collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SiteIdentityCollection GetRecentSites(string sessionId);

        /// <summary>
        /// Gets the CSS classes.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>The css classes from the file.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CssClassCollection GetCssClasses(string sessionId, string fileName);

        /// <summary>
        /// Imports the forms.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="exportedFormInfo">The exported form info.</param>
        /// <param name="formImportOptions">The form import options.</param>
        /// <returns>The error status.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormImportErrorCollection ImportForms(string sessionId, ExportedFormInfo exportedFormInfo, FormImportOptions formImportOptions);

        /// <summary>
        /// Imports the legacy package.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="packageInformation">The package information.</param>
        /// <param name="formImportOptions">The form import options.</param>
        /// <returns>The error status.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormImportErrorCollection ImportLegacyPackage(string sessionId, PackageInformation packageInformation, FormImportOptions formImportOptions);


        /// <summary>
        /// Gets the import form data.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="importFormInfo">The import form info.</param>
        /// <returns>The import form data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportFormData GetImportFormData(string sessionId, ImportFormInfo importFormInfo);

        /// <summary>
        /// Gets the site languages.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <returns>The site languages.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SiteLanguageCollection RetrieveSiteLanguages(SiteIdentity siteIdentity);

        /// <summary>
        /// Builds the forms.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formType">Type of the form.</param>
        /// <param name="buildFormData">The build form data.</param>
        /// <returns>
        /// The collection of forms identifiers.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection BuildForms(string sessionId, FormType formType, BuildFormData buildFormData);

        /// <summary>
        /// Builds the standard form.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="buildFormData">The build form data.</param>
        /// <returns>
        /// The form identity.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentity BuildStandardForm(string sessionId, BuildStandardFormData buildFormData);

        /// <summary>
        /// Initializes the standard form.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="buildFormData">The build form data.</param>
        /// <returns>The form.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Form InitializeStandardForm(string sessionId, BuildStandardFormData buildFormData);

        /// <summary>
        /// Regenerates the forms.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="overwriteExisting">if set to <c>true</c> [overwrite existing].</param>
        /// <param name="release">if set to <c>true</c> [release].</param>
        /// <returns>
        /// A string collection of the regenerated forms.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection RegenerateForms(string sessionId, FormIdentity formIdentity, bool overwriteExisting, bool release);

        /// <summary>
        /// Regenerates the form.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="regenerateFormOptions">The regenerate form options.</param>
        /// <returns>
        /// The result of the regeneration.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RegenerateFormsResult RegenerateForm(string sessionId, FormIdentity formIdentity, RegenerateFormOptions regenerateFormOptions);


        /// <summary>
        /// Copies the form.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>
        /// The form identity.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentity CopyForm(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Copies the form template.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formTemplateIdentity">The form template identity.</param>
        /// <returns>
        /// The form template identity.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplateIdentity CopyFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Gets the form identity.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>
        /// The form identity.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentity GetFormIdentity(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Gets the theme identity.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="themeIdentity">The theme identity.</param>
        /// <returns>The theme identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ThemeIdentity GetThemeIdentity(string sessionId, ThemeIdentity themeIdentity);

        /// <summary>
        /// Gets the theme identities.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="filter">The filter.</param>
        /// <returns>The theme identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ThemeIdentityCollection GetThemeIdentities(string sessionId, ThemeFilter filter);

        /// <summary>
        /// Gets the site identity.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <returns>
        /// The site identity.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SiteIdentity GetSiteIdentity(string sessionId, SiteIdentity siteIdentity);

        /// <summary>
        /// Gets the strings that are used on the form and that can be localised.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="language">The language to find strings in.</param>
        /// <returns>
        /// The strings that are used on the form and can be localised.
        /// </returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "This is OK")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LocalisedStringCollection GetFormLocalisedStrings(string sessionId, FormIdentity formIdentity, string language);

        /// <summary>
        /// Returns the Form Type of the given form
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Form Type</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormType GetFormType(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Gets an existing form type identity.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formTypeIdentity">The form type identity.</param>
        /// <returns>The form type identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTypeIdentity GetFormTypeIdentity(string sessionId, FormTypeIdentity formTypeIdentity);

        /// <summary>
        /// Returns the Document Or Folder Generic Type Form 
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="captureReferenceId">The Capture Reference ID.</param>
        /// <param name="version">The Version</param>
        /// <param name="formType">The form type.</param>
        /// <returns>Document Or Folder Generic Form</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Form GetGenericDocumentOrFolderTypeForm(string sessionId, string captureReferenceId, double version, FormType formType);

        /// <summary>
        /// Gets the site summary.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="targetDevice">The target device.</param>
        /// <returns>
        /// Site Navigator
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SiteSummary GetSiteSummary(string sessionId, SiteIdentity siteIdentity, FormTargetDevice targetDevice);

        /// <summary>
        /// Exports the forms.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="forms">The forms.</param>
        /// <param name="formExportOptions">The form export options.</param>
        /// <param name="isFormTemplateExport">if set to <c>true</c> form templates are exported.</param>
        /// <param name="isSourceControlExport">if set to <c>true</c> the export is for source control.</param>
        /// <param name="sourceControlItemsNotCheckedOut">The source control items that are not checked out.</param>
        /// <returns>The exported form info.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Required")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedFormInfo ExportForms(string sessionId, FormIdentityCollection forms, FormExportOptions formExportOptions
            , bool isFormTemplateExport = false
            , bool isSourceControlExport = false
            , SourceControlItemSummaryCollection sourceControlItemsNotCheckedOut = null);

        /// <summary>
        /// Compiles the assembly.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="outputAssemblyFileName">Name of the output assembly file.</param>
        /// <returns>The errors.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        List<ErrorInfo> CompileAssembly(string text, string outputAssemblyFileName);

        /// <summary>
        /// Gets the name of the form.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formId">The form id.</param>
        /// <returns>The form name.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetFormName(string sessionId, string formId);

        /* Managing Form Events */
        /// <summary>
        /// Executes the form events.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="eventsToExecute">The events to execute.</param>
        /// <param name="locale">The locale.</param>
        /// <param name="locale2">The locale2.</param>
        /// <param name="siteName">Name of the site.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>The executed form events.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventOutputDataCollection ExecuteFormEvents(FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, string siteName, FormTargetDevice formTargetDevice);

        /// <summary>
        /// Executes the form events.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="eventsToExecute">The events to execute.</param>
        /// <param name="locale">The locale.</param>
        /// <param name="locale2">The locale2.</param>
        /// <param name="siteName">Name of the site.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>The executed form events.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventOutputDataCollection ExecuteFormEvents3(string sessionId, FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, string siteName, FormTargetDevice formTargetDevice);

        /// <summary>
        /// Executes the test form events.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="eventsToExecute">The events to execute.</param>
        /// <param name="locale">The locale.</param>
        /// <param name="locale2">The locale2.</param>
        /// <param name="siteName">Name of the site.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>The executed form events.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventOutputDataCollection ExecuteTestFormEvents(FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, string siteName, FormTargetDevice formTargetDevice);

        /// <summary>
        /// Gets the form initialization data.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formInitializationInput">The formInitializationInput.</param>
        /// <returns>FormInitializationData</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormInitializationData GetFormInitializationData(string sessionId, FormInitializationInput formInitializationInput);
        /// <summary>
        /// Builds the forms2.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="buildFormInfoCollection">The build form info collection.</param>
        /// <param name="process">The process.</param>
        /// <returns>The build form result 2.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Default value is required")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BuildFormResult2 BuildForms2(string sessionId, BuildFormInfoCollection buildFormInfoCollection, Process process = null);

        /////Forms Services:

        /// <summary>
        /// Gets the form files on the server. These may not be deployed.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>
        /// The form files that are on the server.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormFiles GetFormFiles(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice);

        /// <summary>
        /// Gets the form to delete.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formId">The form id.</param>
        /// <returns>The form identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentity GetFormToDelete(string sessionId, string formId);

        /// <summary>
        /// Updates the form title string id for upgrade.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateFormTitleStringIdForUpgrade(string sessionId);

        /// <summary>
        /// Reverts the form.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="revertFormOptions">The revert form option</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RevertForm(string sessionId, FormIdentity formIdentity, RevertFormOptions revertFormOptions);

        /// <summary>
        /// Gets the form variants.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Form variants</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariantSummaryCollection GetFormVariants(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Gets the form associations.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="formAssociationsFilter">The form associations filter.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>Form associations</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormAssociations GetFormAssociations(string sessionId, FormIdentity formIdentity, FormAssociationsFilter formAssociationsFilter, FormTargetDevice formTargetDevice);

        /// <summary>
        /// Gets the form variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        /// <returns>The form variant</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormVariant GetFormVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Gets the form elements.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>Form elements</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormElements2 GetFormElements(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Gets the form templates.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formTemplateFilter">The form template filter.</param>
        /// <returns>The form templates</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplateSummaryCollection GetFormTemplates(string sessionId, FormTemplateFilter formTemplateFilter);

        /// <summary>
        /// Saves the form variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formVariant">The form variant.</param>
        /// <param name="isLockedBy">if set to <c>true</c> [is locked by].</param>
        /// <returns>The variant identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariantIdentity SaveFormVariant(string sessionId, FormVariant formVariant, bool isLockedBy);

        /// <summary>
        /// Gets the form template version.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formTemplateIdentity">The form template identity.</param>
        /// <returns>FormTemplate summary collection </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplateSummaryCollection GetFormTemplateVersions(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Reverts the form template.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formTemplateIdentity">The form template identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RevertFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Deletes the form variant.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variantIdentity">The variant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFormVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Gets the form variant identity.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="formName">Name of the form.</param>
        /// <param name="formVariantName">Name of the form variant.</param>
        /// <returns>The variant identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariantIdentity GetFormVariantIdentity(string sessionId, string formName, string formVariantName);

        /// <summary>
        /// Adds the capture control layout.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="captureControlLayout">The capture control layout.</param>
        /// <returns>The capture control Identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureControlLayoutIdentity AddCaptureControlLayout(string sessionId, CaptureControlLayout captureControlLayout);

        /// <summary>
        /// Updates the capture control layout.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="captureControlLayout">The capture control layout.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCaptureControlLayout(string sessionId, CaptureControlLayout captureControlLayout);

        /// <summary>
        /// Gets the capture control layout.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The identity.</param>
        /// <returns>Capture control layout</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureControlLayout GetCaptureControlLayout(string sessionId, CaptureControlLayoutIdentity identity);

        /// <summary>
        /// Gets the default capture control layout.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="captureControlType">Type of the capture control.</param>
        /// <returns>Capture control layout</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureControlLayout GetDefaultCaptureControlLayout(string sessionId, FormControlType captureControlType);

        /// <summary>
        /// Gets the capture control layouts.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="captureControlType">Type of the capture control.</param>
        /// <returns>Capture control layout identities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureControlLayoutIdentityCollection GetCaptureControlLayouts(string sessionId, FormControlType captureControlType);

        /// <summary>
        /// Gets all the capture control layout summaries from all solutions.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>CaptureControlLayoutSummaryCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureControlLayoutSummaryCollection GetAllCaptureControlLayouts(string sessionId);

        /// <summary>
        /// Deletes the capture control layout.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="identity">The identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteCaptureControlLayout(string sessionId, CaptureControlLayoutIdentity identity);

        /// <summary>
        /// Builds the forms based on the forms away tree.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="buildFormInfoCollection">The build form info collection.</param>
        /// <returns>The build form results.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BuildFormResultCollection BuildActivityForms(string sessionId, BuildFormInfoCollection buildFormInfoCollection);

        /// <summary>
        /// Gets the form capture data.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <returns>The capture layout data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormCaptureLayoutData GetFormCaptureData(RuntimeFormIdentity runtimeFormIdentity);

        /// <summary>
        /// Gets the defaults and the available options for the data object form variables.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="dataObjectVariables">The data object variables.</param>
        /// <returns>
        /// The defaults and available options for the data object form variables.
        /// </returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NameValuePairCollection GetDataObjectFormVariableDefaultValues(string sessionId, NameValuePairCollection dataObjectVariables);

        /// <summary>
        /// Validate the access to the Custom Form Event Create/Edit and Form API's
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="UseDesignerSession">if set to <c>true</c> the designer session is used.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ValidateCustomFormAccess(string sessionId, bool UseDesignerSession = false);

        /// <summary>
        /// Enables the or disables the Copilot Insights Settings and Injections.
        /// </summary>
        /// <param name="sessionId">The session ID.</param>
        /// <param name="formCopilotInsightsSettings">The form Copilot insights settings.</param>
        /// <returns>The Copilot insights injection.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NameValuePairCollection EnableCopilotInsights(string sessionId, FormCopilotInsightsSettings formCopilotInsightsSettings);
    }
}
