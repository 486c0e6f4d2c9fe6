namespace Agility.Sdk.Model.Interfaces.Services
{
    using DalsaTix.Core.Model.Common;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.Variant;
    using Agility.Sdk.Model.CaptureSolutions;
    using Agility.Sdk.Model.Forms;
    using Agility.Sdk.Model.Forms.BuildForms;
    using Agility.Sdk.Model.Forms.Events;
    using Agility.Sdk.Model.Forms.FormVariants;
    using Agility.Sdk.Model.Package;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Search;
    using Agility.Sdk.Model.Server;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel;
    using DalsaTix.Integration.Common.ErrorHandling;

    /// <summary>
    /// Expose form service interface.
    /// </summary>
    [ServiceContract(Namespace = "http://www.galtarix.example/agility/services/sdk", Name = "IFormService")]
    public interface IFormService
    {
        #region Forms

        /// <summary>
        /// Retrieves the latest version of the form.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">The form identity with the name of the form (sparse).</param>     
        /// <returns>The latest version of the form.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        double GetLatestFormVersion(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Get form versions.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity</param>
        /// <returns>Form identity collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentityCollection GetFormVersions(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Delete Variant and all its resources.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="variantIdentity">Variant identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFormVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Lock Variant.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="variantIdentity">Variant identity to lock</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockFormVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Check if the form or variant is locked.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="variantIdentity">Variant identity. Pass null to check complete form locking.</param>
        /// <returns>Lock resource Id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity IsFormVariantLocked(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Get form variants.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity. Need only name to be set.</param>
        /// <returns>Form variant summary (sparse).</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariantSummaryCollection GetFormVariants(string sessionId, FormIdentity formIdentity);
       
        /// <summary>
        /// Get form and its associations.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity.</param>
        /// <param name="formAssociationsFilter">Form association filter</param>
        /// <param name="formTargetDevice">Form target device</param>
        /// <returns>Form and its associations.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormAssociations GetFormAssociations(string sessionId, FormIdentity formIdentity, short formAssociationsFilter, short formTargetDevice);

        /// <summary>
        /// Unlocks Variant.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="variantIdentity">Variant identity to lock</param>        
        /// <param name="force">If set, takeover the lock owned by other resource</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockFormVariant(string sessionId, VariantIdentity variantIdentity, bool force);

        /// <summary>
        /// Gets inbuilt form elements which can be referenced in XMLForm
        /// </summary>        
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form Identity</param>
        /// <returns>Form elements.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormElements2 GetFormElements(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Saves form variant in the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formVariant">Form variant.</param>
        /// <returns>Variant.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariantIdentity SaveFormVariant(string sessionId, FormVariant formVariant);

        /// <summary>
        /// Gets form variant from the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="variantIdentity">Variant Identity.</param>
        /// <returns>Form variant.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormVariant GetFormVariant(string sessionId, VariantIdentity variantIdentity);
        
        /// <summary>
        /// Copies form variant.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="variantIdentity">Variant identity.</param>
        /// <returns>Copied variant.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormVariant CopyFormVariant(string sessionId, VariantIdentity variantIdentity);

        /// <summary>
        /// Gets form from the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity</param>
        /// <returns>Form.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Form GetForm(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Get form template.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formTemplateIdentity">Form template identity.</param>
        /// <returns>Form template (sparse).</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplate GetFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Lock form template.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formTemplateIdentity">Form template to lock</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Unlock form tempalte.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formTemplateIdentity">Form template to lock</param>        
        /// <param name="force">If set, takeover the lock owned by other resource</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un", Justification = "Required here")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "UnLock", Justification = "Required here")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity, bool force);
                
        /// <summary>
        /// Saves form in repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="form">Form.</param>
        /// <returns>Form identity, generated xmlform id and form type.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SavedForm SaveForm(string sessionId, Form form);

        /// <summary>
        /// Saves form in repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="form">Form to be saved.</param>
        /// <param name="options">Save form options</param>
        /// <returns>Form identity, generated xmlform id and form type.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SavedForm SaveForm2(string sessionId, Form form, SaveFormOptions options);

        /// <summary>
        /// Save form template in repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formTemplate">Form template to be saved.</param>
        /// <returns>Form template identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplateIdentity SaveFormTemplate(string sessionId, FormTemplate formTemplate);

        /// <summary>
        /// Delete form template.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formTemplateIdentity">Form template identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Gets recent forms.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="numberOfForms">Number of forms to retrieve.</param>
        /// <returns>Forms (sparse).</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentityCollection GetRecentForms(string sessionId, int numberOfForms);

        /// <summary>
        /// Gets recent forms.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="numberOfForms">Number of forms to retrieve.</param>
        /// <returns>Forms (sparse).</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RecentFormCollection GetRecentForms2(string sessionId, int numberOfForms);

        /// <summary>
        /// Gets recent forms.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="numberOfForms">Number of forms to retrieve.</param>
        /// <returns>Forms (sparse).</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RecentForm2Collection GetRecentForms3(string sessionId, int numberOfForms);

        /// <summary>
        /// Delete form.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity to delete.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteForm(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Deletes Form
        /// </summary>        
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form Identity</param>
        /// <param name="options">Options while deleting the form</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteForm2(string sessionId, FormIdentity formIdentity, DeleteFormOptions options);

        /// <summary>
        /// Executes form events like OnFormLoad, OnBlur events of a control and returns events output
        /// </summary>
        /// <param name="formIdentity">Idenfier to Load the form</param>
        /// <param name="methodName">Method that will invoke the events</param>
        /// <param name="eventsToExecute">Events that needs to be executed</param>
        /// <param name="locale">Locale</param>
        /// <param name="locale2">Locale 2</param>
        /// <param name="isMobile">Whether Client is Mobile</param>
        /// <returns>Event data</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventOutputDataCollection ExecuteFormEvents(FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, bool isMobile);

        /// <summary>
        /// Executes form events like OnFormLoad, OnBlur events of a control and returns events output
        /// </summary>
        /// <param name="formIdentity">Idenfier to Load the form</param>
        /// <param name="methodName">Method that will invoke the events</param>
        /// <param name="eventsToExecute">Events that needs to be executed</param>
        /// <param name="locale">Locale</param>
        /// <param name="locale2">Locale 2</param>
        /// <param name="formTargetDevice">Form Targetted Device</param>
        /// <returns>Event data</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventOutputDataCollection ExecuteFormEvents2(FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, short formTargetDevice);

        /// <summary>
        /// Executes form events like OnFormLoad, OnBlur events of a control and returns events output
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Idenfier to Load the form</param>
        /// <param name="methodName">Method that will invoke the events</param>
        /// <param name="eventsToExecute">Events that needs to be executed</param>
        /// <param name="locale">Locale</param>
        /// <param name="locale2">Locale 2</param>
        /// <param name="formTargetDevice">Form Targetted Device</param>
        /// <returns>Event data</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventOutputDataCollection ExecuteFormEvents3(string sessionId, FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, short formTargetDevice);
        
        /// <summary>
        /// Executes form events like OnFormLoad, OnBlur events of a control and returns events output
        /// </summary>
        /// <param name="formIdentity">Idenfier to Load the form</param>
        /// <param name="methodName">Method that will invoke the events</param>
        /// <param name="eventsToExecute">Events that needs to be executed</param>
        /// <param name="locale">Locale</param>
        /// <param name="locale2">Locale 2</param>
        /// <param name="formTargetDevice">Form Targetted Device</param>
        /// <returns>Event data</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        EventOutputDataCollection ExecuteTestFormEvents(FormIdentity formIdentity, string methodName, EventInputDataCollection eventsToExecute, string locale, string locale2, short formTargetDevice);

        /// <summary>
        /// Gets form summary collection based on the filter.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formFilter">Filter criteria.</param>
        /// <returns>Collection of form summaries.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormSummary2Collection GetForms(string sessionId, FormFilter formFilter);
        
        /// <summary>
        /// Gets runtime form. This also tries to load the form if it is not loaded already.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="runtimeFormIdentity">Runtime form identity</param>
        /// <returns>Loaded runtime form summary.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RuntimeFormSummary GetRuntimeFormSummary(string sessionId, RuntimeFormIdentity runtimeFormIdentity);
        
        #endregion

        #region Sites

        /// <summary>
        /// Adds site in the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="site">Site to be added.</param>
        /// <returns>Site identity.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SiteIdentity AddSite(string sessionId, Site site);

        /// <summary>
        /// Updates site in the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="site">Site to be updated.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateSite(string sessionId, Site site);

        /// <summary>
        /// Deletes site from the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="siteIdentity">Site identity to be deleted</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSite(string sessionId, SiteIdentity siteIdentity);

        /// <summary>
        /// Gets site identities based on the filter.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="filter">Filter criteria.</param>
        /// <returns>Site identities.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SiteIdentityCollection GetSites(string sessionId, SiteFilter filter);

        /// <summary>
        /// Gets site from the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="siteIdentity">Site identity.</param>
        /// <returns>Site</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Site GetSite(string sessionId, SiteIdentity siteIdentity);

        /// <summary>
        /// Gets recent sites from the repository.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <returns>Site identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SiteIdentityCollection GetRecentSites(string sessionId);
        #endregion

        #region Locking

        /// <summary>
        /// Lock form.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity to lock</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void LockForm(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Unlock form.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity to lock</param>        
        /// <param name="force">If set, takeover the lock owned by other resource</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnlockForm(string sessionId, FormIdentity formIdentity, bool force);

        #endregion

        #region Themes
        /// <summary>
        /// Adds theme in the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="theme">Theme to be added.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddTheme(string sessionId, Theme theme);

        /// <summary>
        /// Updates theme in the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="theme">Theme to be updated.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateTheme(string sessionId, Theme theme);

        /// <summary>
        /// Gets theme from the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="themeIdentity">Theme identity.</param>
        /// <returns>Theme</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Theme GetTheme(string sessionId, ThemeIdentity themeIdentity);

        /// <summary>
        /// Gets themes from the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="filter">Theme filter</param>
        /// <returns>Theme identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ThemeIdentityCollection GetThemes(string sessionId, ThemeFilter filter);
        
        /// <summary>
        /// Gets theme identities from the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="filter">Theme filter</param>
        /// <returns>Theme identities.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ThemeIdentityCollection GetThemeIdentities(string sessionId, ThemeFilter filter);

        /// <summary>
        /// Delete Theme.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="themeIdentity">Theme identity.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTheme(string sessionId, ThemeIdentity themeIdentity);

        #endregion

        /// <summary>
        /// Check if the form is locked.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity</param>
        /// <returns>Lock resource Id.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ResourceIdentity IsFormLocked(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Retrieves the list of CSS classes. Defined in the passed file (fileName)
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="fileName">The CSS file name to search for the CSS class names.  If it is empty, then the default css file is used</param>
        /// <returns>A collection of form element CSS class names defined in htmlform.css or the css file defined by <paramref name="fileName"/></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CssClassCollection GetCssClasses(string sessionId, string fileName);
                        
        /// <summary>
        /// Get Form Javascript files
        /// </summary>
        /// <param name="runtimeFormIdentity">Runtime form identity</param>
        /// <returns>Form JS path(hash + file name)</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetFormJSFileName(RuntimeFormIdentity runtimeFormIdentity);

        /// <summary>
        /// Get Form Javascript files
        /// </summary>
        /// <param name="runtimeFormIdentity">Runtime form identity</param>
        /// <returns>Form JS path(hash + file name) database id of the requested form js file</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormFileData GetFormJSFileName2(RuntimeFormIdentity runtimeFormIdentity);

        /// <summary>
        /// Get capture form javascript file name.
        /// </summary>
        /// <param name="formType">Form Type</param>
        /// <param name="captureReferenceId">Capture reference id.</param>
        /// <param name="version">Form version</param>
        /// <param name="siteIdentity">Site Identifier</param>
        /// <returns>Form info.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureFormInfo GetCaptureFormJSFileName(short formType, string captureReferenceId, double version, SiteIdentity siteIdentity);

        /// <summary>
        /// Import forms.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="exportedFormInfo">Form info i.e name and Id of the file in server and wheather messages and resources needs to be included i.e. a whole site and capsule import is needed to be done</param>
        /// <param name="formImportOptions">Options to overwrite</param>
        /// <returns>Import errors.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormImportErrorCollection ImportForms(string sessionId, ExportedFormInfo exportedFormInfo, FormImportOptions formImportOptions);

        /// <summary>
        /// Gets import form data. recursively add all the required form resrouces
        /// We need to send fully loaded form as we need it's template if any i.e. html, script and layout data. Site is also needed for same.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="importFormInfo">Raw form data of form to be imported</param>
        /// <returns>Import form data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportFormData GetImportFormData(string sessionId, ImportFormInfo importFormInfo);

        /// <summary>
        /// Gets import form data recursively add all the required form resrouces. Could be used for imoiling.
        /// We need to send fully loaded form as we need it's template if any i.e. html, script and layout data. Site is also needed for same.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="importFormInfo">Raw form data of form to be imported</param>
        /// <returns>Import form data.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ImportFormData2 GetImportFormData2(string sessionId, ImportFormInfo importFormInfo);

        /// <summary>
        /// Import forms
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="packageInformation">Package information</param>
        /// <param name="formImportOptions">Options to be used while import</param>
        /// <returns>Import error collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormImportErrorCollection ImportLegacyPackage(string sessionId, PackageInformation2 packageInformation, FormImportOptions2 formImportOptions);

        /// <summary>
        /// Get site languages.
        /// </summary>
        /// <param name="siteIdentity">Site identity</param>
        /// <returns>Localized site languages.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SiteLanguageCollection GetSiteLanguages(SiteIdentity siteIdentity);

        /// <summary>
        /// Builds the given form and its variants
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formType">Form Type i.e. WebForm/ActivityForm</param>
        /// <param name="buildFormData">Build form data i.e., formname (can be comma seperated), release and package completion</param>
        /// <returns>Output forms</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection BuildForms(string sessionId, short formType, BuildFormData buildFormData);

        /// <summary>
        /// Build standard form i.e. form  built using task type configuration in case of Document Processing.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="buildFormData">Build form data i.e. formname, release, autogenerate output</param>
        /// <returns>Output form id's</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentity BuildStandardForm(string sessionId, BuildStandardFormData buildFormData);

        /// <summary>
        /// Regenerate standard form
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="buildFormData">Build form data i.e. formname, release, autogenerate output</param>
        /// <returns>Output form</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Form InitializeStandardForm(string sessionId, BuildStandardFormData buildFormData);

        /// <summary>
        /// Regenrate form rather building forms.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Idenfier to Load the form</param>
        /// <param name="overwriteExisting">Whether to overwrite existing output form</param>
        /// <param name="release">whether to release form variant after build</param>
        /// <returns>Output forms</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection RegenerateForms(string sessionId, FormIdentity formIdentity, bool overwriteExisting, bool release);

        /// <summary>
        /// Regenrate form rather building forms.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Idenfier to Load the form</param>
        /// <param name="overwriteExisting">Whether to overwrite existing output form</param>
        /// <param name="release">whether to release form variant after build</param>
        /// <returns>Output forms</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RegenerateFormsResult RegenerateForms2(string sessionId, FormIdentity formIdentity, bool overwriteExisting, bool release);

        /// <summary>
        /// Regenerate form.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity</param>
        /// <param name="regenerateFormOptions">Regenerate form options</param>
        /// <returns>Regenerate form result</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        RegenerateFormsResult RegenerateForm(string sessionId, FormIdentity formIdentity, RegenerateFormOptions regenerateFormOptions);

        /// <summary>
        /// Copies the complete form with all its resources.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form Identity</param>
        /// <returns>Copied form identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentity CopyForm(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Copies the form template with all its resources.
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="formTemplateIdentity">Form Template Identity</param>
        /// <returns>Copied form identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplateIdentity CopyFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity);
        
        /// <summary>
        /// Get forms and its associations.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formFilter">Form filter</param>
        /// <returns>Forms and its associations</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormSummary3Collection GetForms2(string sessionId, FormFilter2 formFilter);

        /// <summary>
        /// Gets localised strings for a form (except the ones used in form events)
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">The form.</param>
        /// <param name="language">Language for which localised strings are needed</param>
        /// <returns>Localised strings.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "This is OK")]
        LocalisedStringCollection GetFormLocalisedStrings(string sessionId, FormIdentity formIdentity, string language);

        /// <summary>
        /// Import forms.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="exportedFormInfo">Form info i.e name and Id of the file in server and wheather messages and resources needs to be included i.e. a whole site and capsule import is needed to be done</param>
        /// <param name="formImportOptions">Options to overwrite</param>
        /// <returns>Import errors.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormImportErrorCollection ImportForms2(string sessionId, ExportedFormInfo2 exportedFormInfo, FormImportOptions2 formImportOptions);

        /// <summary>
        /// Get form versions.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity</param>
        /// <returns>Form identity collection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormSummary3Collection GetFormVersions2(string sessionId, FormIdentity formIdentity);

        /// <summary>
        /// Export forms. A zip file is added in client download folder
        /// which, should be imported in another environment using ImportForm.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="forms">List of form(s) to export</param>
        /// <param name="formExportOptions">Form export options i.e. wheather resources and croscomms messages needs to be included. This should be true in case of whole site and package export.</param>
        /// <returns>Output file</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        ExportedFormInfo ExportForms(string sessionId, FormIdentityCollection forms, FormExportOptions formExportOptions);

        /// <summary>
        /// Gets form initialization data i.e. all the required ata, resources and events at once.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formInitializationInput">Configuration information</param>
        /// <returns>All the required data for form initialization</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormInitializationData GetFormInitializationData(string sessionId, FormInitializationInput formInitializationInput);

        /// <summary>
        /// Build forms.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="buildFormInfoCollection">Build form info collection i.e. collection of formname and variant, release and package completion</param>
        /// <returns>Output forms</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection BuildForms2(string sessionId, BuildFormInfoCollection buildFormInfoCollection);

        /// <summary>
        /// Gets form file paths
        /// </summary>
        /// <param name="runtimeFormIdentity">Form identity</param>
        /// <returns>Form file paths</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormFiles GetFormFiles(RuntimeFormIdentity runtimeFormIdentity);

        /// <summary>
        /// Gets form file paths only
        /// </summary>
        /// <param name="runtimeFormIdentity">Form identity</param>
        /// <returns>Form file paths</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormFilePaths GetFormFilePaths(RuntimeFormIdentity runtimeFormIdentity);

        /// <summary>
        /// Gets form summaries based on the filter.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formFilter">Form filter</param>
        /// <returns>Form summaries</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormSummary4Collection GetForms3(string sessionId, FormFilter2 formFilter);

        /// <summary>
        /// Searches forms and variants based on the filter.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formFilter">Form filter</param>
        /// <returns>Search results</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        SearchArtifactsResultCollection SearchFormsAndVariants(string sessionId, FormFilter2 formFilter);

        /// <summary>
        /// Gets form templates based on the filter.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formTemplateFilter">Form template filter</param>
        /// <returns>Form template summaries</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplateSummaryCollection GetFormTemplates(string sessionId, FormTemplateFilter formTemplateFilter);

        /// <summary>
        /// Gets form template versions.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formTemplateIdentity">Form template identity</param>
        /// <returns>Form template summaries</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormTemplateSummaryCollection GetFormTemplateVersions(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Reverts form template to the version passed to API
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formTemplateIdentity">Form template identity with version to revert to</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RevertFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity);

        /// <summary>
        /// Reverts form to the version passed to API
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="formIdentity">Form identity with version to revert to</param>
        /// <param name="revertFormOptions">RevertForm options to track the azure deployment for revert</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RevertForm(string sessionId, FormIdentity formIdentity, RevertFormOptions revertFormOptions);
        
        /// <summary>
        /// Gets the form js file name of the variant; building if form hash is not found in the database
        /// </summary>
        /// <param name="variantIdentity">Variant name and version</param>
        /// <param name="runtimeFormIdentity">Form Identity</param>
        /// <returns>Variant js file name</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetFormVariantJSFileName(VariantIdentity variantIdentity, RuntimeFormIdentity runtimeFormIdentity);

        /// <summary>
        /// Adds capture control layout in the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="captureControlLayout">Capture control layout to be added</param>
        /// <returns>Capture control layout identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureControlLayoutIdentity AddCaptureControlLayout(string sessionId, CaptureControlLayout captureControlLayout);

        /// <summary>
        /// Updates capture control layout in the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="captureControlLayout">Capture control layout to be updated</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateCaptureControlLayout(string sessionId, CaptureControlLayout captureControlLayout);

        /// <summary>
        /// Gets capture control layout from the repository.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="identity">Capture control layout identity</param>
        /// <returns>Capture control layout</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureControlLayout GetCaptureControlLayout(string sessionId, CaptureControlLayoutIdentity identity);

        /// <summary>
        /// Gets default capture control layout for the control type.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="captureControlType">Capture control type</param>
        /// <returns>Capture control layout</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureControlLayout GetDefaultCaptureControlLayout(string sessionId, short captureControlType);

        /// <summary>
        /// Gets capture control layouts for the control type.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="captureControlType">Capture control type</param>
        /// <returns>Capture control layout identities</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureControlLayoutIdentityCollection GetCaptureControlLayouts(string sessionId, short captureControlType);

        /// <summary>
        /// Gets all capture control layouts.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>Capture control layout summaries</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CaptureControlLayoutSummaryCollection GetAllCaptureControlLayouts(string sessionId);

        /// <summary>
        /// Deletes capture control layout.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="identity">Capture control layout identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteCaptureControlLayout(string sessionId, CaptureControlLayoutIdentity identity);

        /// <summary>
        /// Build activity forms.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <param name="buildFormInfoCollection">Build form info collection</param>
        /// <returns>Build form results</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        BuildFormResultCollection BuildActivityForms(string sessionId, BuildFormInfoCollection buildFormInfoCollection);

        /// <summary>
        /// Get the Identity for the form with given name and type
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="formName">Form Name</param>
        /// <returns>Form Identity</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        FormIdentity GetFormIdentity(string sessionId, string formName);

        /// <summary>
        /// Gets the variable default values for the provided data object variables
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        /// <param name="dataObjectVariables">Form variable mapped to data object output variables</param>
        /// <returns>Form Name with Default values for required variables</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NameValuePairCollection GetDataObjectFormVariableDefaultValues(string sessionId, NameValuePairCollection dataObjectVariables);

        /// <summary>
        /// Validates if the custom form is accessible by checking the setting
        /// </summary>
        /// <param name="sessionId">Session Id</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void ValidateCustomFormAccess(string sessionId);

        /// <summary>
        /// Update form properties.
        /// </summary>
        /// <param name="sessionId">Session ID</param>
        /// <param name="formCopilotInsightsSettings">Form Copilot Insights Settings</param>
        /// <returns>A dictionary of formName against the form Ids if the user selects App choice of runtime build.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        NameValuePairCollection EnableCopilotInsights(string sessionId, FormCopilotInsightsSettings formCopilotInsightsSettings);

    }    
}
