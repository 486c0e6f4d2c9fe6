using System.Collections;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Common;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.SpaPackages;
using System;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
	/// <summary>
	/// Provides the methods necessary to retrieve form data from the database
	/// </summary>
	public interface IFormRepository
	{
		#region Form/FormTemplate Methods
		/// <summary>
		/// Gets the name of the form.
		/// </summary>
		/// <param name="formId">The form id</param>
		/// <returns>The form name</returns>
		string GetFormName(string formId);
		/// <summary>
		/// Uses the form ids passed in to retrieve the FormIdentities of the latest forms.
		/// </summary>
		/// <param name="formIds">Form ids to search on</param>
		/// <returns>Collection of form identities of the latest versions.</returns>
		FormIdentityCollection GetLatestFormIdentities(StringCollection formIds);
		/// <summary>
		/// Gets the specified form.
		/// </summary>
		/// <param name="form">The form.</param>
		void GetForm(Core.Model.Forms.Form form);
		/// <summary>
		/// Gets the latest version of the form that is either Designed or Released.
		/// </summary>
		/// <param name="formIdentity">The form identity</param>
		/// <returns>The latest date-time of the form</returns>
		double GetLatestFormVersion(FormIdentity formIdentity);
		/// <summary>
		/// Adds a form and returns the identity the repository assigns to it. Callers that leave
		/// isImport out get false, so the form is treated as one created here rather than one
		/// brought in by an import. Because of the default value, a call written without the flag
		/// still compiles if the parameter list changes, which is why the design warning is
		/// suppressed.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
		FormIdentity AddForm(Core.Model.Forms.Form form, bool isImport = false);
		/// <summary>
		/// Saves a form template and returns its identity. The isImport flag has no default, so
		/// every caller has to state whether the template comes from an import.
		/// </summary>
		FormTemplateIdentity SaveFormTemplate(FormTemplate formTemplate, bool isImport);
		/// <summary>
		/// Gets the recent forms.
		/// </summary>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="numberOfForms">The number of forms.</param>
		/// <returns>RecentFormCollection</returns>
		RecentFormCollection GetRecentForms(ResourceIdentity resourceIdentity, int numberOfForms);
		/// <summary>
		/// Deletes a form and returns the identity of the form that was removed. Pass
		/// isSolutionRollback as true only when undoing a solution step; it defaults to false. The
		/// tags parameter defaults to null, so a caller may pass no tag collection at all.
		/// </summary>
		FormIdentity DeleteForm(FormIdentity formIdentity, bool isSolutionRollback = false, TagIdentityCollection tags = null);
		/// <summary>
		/// Deletes a form template. As with DeleteForm, isSolutionRollback defaults to false and
		/// marks a delete made while undoing a solution step.
		/// </summary>
		void DeleteFormTemplate(FormTemplateIdentity formTemplateIdentity, bool isSolutionRollback = false);
		/// <summary>
		/// Gets the forms.
		/// </summary>
		/// <param name="formFilter">The form filter.</param>
		/// <returns>FormSummary2Collection</returns>
		FormSummary2Collection GetForms(FormFilter formFilter);
		/// <summary>
		/// Gets the runtime form summary.
		/// </summary>
		/// <param name="runtimeFormIdentity">The runtime form identity.</param>
		/// <param name="formTargetDevice">form target device. (only used by the portal).</param>
		/// <returns>RuntimeFormSummary</returns>
		RuntimeFormSummary GetRuntimeFormSummary(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice);
		/// <summary>
		/// Gets the name of the default form for site.
		/// </summary>
		/// <param name="siteName">Name of the site.</param>
		/// <param name="targetDevice">Target device</param>
		string GetDefaultFormNameForSite(string siteName, FormTargetDevice targetDevice);
		/// <summary>
		/// Gets the form.
		/// </summary>
		/// <param name="formIdentity">The form identity.</param>
		/// <returns>form</returns>
		Form GetForm(FormIdentity formIdentity);
		/// <summary>
		/// Gets the associated category for form.
		/// </summary>
		/// <param name="formIdentity">The form identity.</param>
		/// <returns>CategoryIdentity</returns>
		CategoryIdentity GetAssociatedCategoryForForm(FormIdentity formIdentity);
		/// <summary>
		/// Gets the form template.
		/// </summary>
		FormTemplate GetFormTemplate(FormTemplateIdentity formTemplateIdentity);
		/// <summary>
		/// Gets the latest released form.
		/// </summary>
		Form GetLatestReleasedForm(FormIdentity formIdentity);
		/// <summary>
		/// gets the formidentity of design time form based on ReturnReferenceID 
		/// </summary>
		FormIdentity GetCaptureFormIdentity(FormType formType, string captureReferenceId, bool checkReleased);
		/// <summary>
		/// Gets the form associations for business rule.
		/// </summary>
		/// <param name="businessRuleIdentity">The business rule identity.</param>
		FormCollection GetBusinessRuleFormAssociations(BusinessRuleIdentity businessRuleIdentity);
		/// <summary>
		/// Gets the resource identity of the user who has this form checked out
		/// </summary>
		/// <param name="formIdentity">the form</param>
		/// <returns>resource Identity of the user who has this form checked out</returns>
		ResourceIdentity IsFormLocked(FormIdentity formIdentity);

        /// <summary>
        /// method to check whether integration with the Process Identity exists.
        /// </summary>

        int IsProcessExists(ProcessIdentity processIdentity);
        /// <summary>
        /// method to check existeance of formId
        /// </summary>
        bool CheckFormIdExists(FormIdentity formIdentity);
        /// <summary>
		/// Sets a form to checked out to a user.
		/// </summary>
		/// <param name="formIdentity">the form</param>
		/// <param name="resourceIdentity">the person who wants to check out the form</param>
		void LockForm(FormIdentity formIdentity, ResourceIdentity resourceIdentity);
		/// <summary>
		/// Renames a form
		/// </summary>
		/// <param name="solutionId">solution Id</param>
		/// <param name="newForm">the new form</param>
		/// <param name="oldFormIdentity">the old form identity</param>
		/// <param name="lastModifiedUser">resource identity of the last modified user</param>
		/// <param name="lastModifiedDate">last modified date time.</param>
		DateTime RenameForm(string solutionId, Form newForm, FormIdentity oldFormIdentity, ResourceIdentity lastModifiedUser, DateTime lastModifiedDate);
		/// <summary>
		/// Retrieves the sub form types 
		/// </summary>
		/// <param name="adapterId">Adapter Identity</param>
		SubFormTypeCollection RetrieveSubFormTypes(string adapterId);
		/// <summary>
		/// Retrieves the theme details
		/// </summary>
		/// <param name="themeIdentity">Theme Identity</param>
		/// <returns>Theme</returns>
		Theme RetrieveThemeDetails(ThemeIdentity themeIdentity);
		/// <summary>
		/// Retrieves the themes
		/// </summary>
		ThemeCollection RetrieveThemes(ThemeFilter filter);
		/// <summary>
		/// Retrieves the Solution Id
		/// </summary>
		/// <returns>solution Id</returns>
		int RetrieveSolutionId(string solutionName);
		/// <summary>
		/// Updates Solution Variable Description
		/// </summary>
		void UpdateSolutionVariableDescription(int solutionId, SolutionVariable solutionVariable);
		/// <summary>
		/// Gets the session id
		/// </summary>
		string RetrieveSessionId();
		/// <summary>
		/// UNLocks Solution
		/// </summary>
		void UNLockSolution(string resourceId, int solutionId);
		/// <summary>
		/// Forcefully unlocks the solution
		/// </summary>
		void UNLockSolutionForce(string resourceId, int solutionId);
		/// <summary>
		/// Method for forceFully UNlocking form
		/// </summary>
		void UNLockFormForce(FormFilter formFilter, FormIdentity formIdentity);
		/// <summary>
		/// Get the RetrieveSolutions
		/// </summary>
		 SolutionEntityCollection RetrieveSolutions();
		/// <summary>
		/// Gets the control action events.
		/// </summary>
		/// <param name="controlName">Name of the control.</param>
		/// <param name="actionName">Name of the action.</param>
		FormActionCollection RetrieveControlActionEvents(string controlName, string actionName);
		/// <summary>
		/// Gets the control actions.
		/// </summary>
		/// <param name="controlName">Name of the control.</param>
		System.Collections.Generic.List<string> RetrieveControlActions(string controlName);
		/// <summary>
		/// Gets the forms in solution.
		/// </summary>
		/// <param name="solutionId">The solution id.</param>
		/// <returns>The form collection</returns>
		FormCollection RetrieveSolutionForms(int solutionId);
		/// <summary>
		/// Gets the solution details.
		/// </summary>
		/// <param name="solutionId">The solution id.</param>
		/// <returns>The solution entity</returns>
		 SolutionEntity RetrieveSolutionDetails(int solutionId);
		/// <summary>
		/// Gets the connection strings.
		/// </summary>
		/// <returns>The connection string</returns>
		List<string> RetrieveConnectionStrings();
		/// <summary>
		/// Creates the solution.
		/// </summary>
		/// <param name="solutionEntity">The solution entity.</param>
		/// <returns>The solution entity</returns>
		SolutionEntity NewSolution(SolutionEntity solutionEntity);
		/// <summary>
		/// Determines whether [is business rule in use] [the specified business rule identity].
		/// </summary>
		/// <param name="businessRuleIdentity">The business rule identity.</param>
		/// <returns><c>true</c> if [is business rule in use] [the specified business rule identity]; otherwise, <c>false</c>.</returns>
		bool IsBusinessRuleInUse(BusinessRuleIdentity businessRuleIdentity);
        /// <summary>
        /// Retrieves the base form types.
        /// </summary>
        FormTypeCollection RetrieveBaseFormTypes();
        /// <summary>
        /// To retrieve Styles of the Control
        /// </summary>
        StyleCollection RetrieveControlStyles(string controlName);
        ///<summary>
        /// to get the formIdentities of forms which uses the webservice / database
        /// </summary>
        FormIdentityCollection GetFormsUsingFormReference(DalsaTix.Core.Model.Forms.FormReference formReference);
        /// <summary>
		/// Retrieves the style list
		/// </summary>
		ThemeCollection RetrieveStyleList();
		/// <summary>
		/// Retrieves the Deployers
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
		DeployerEntityCollection RetrieveDeployers();
		/// <summary>
		/// gets the Navigation Data For Upgrade from database
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		Hashtable GetNavigationDataForUpgrade();
		/// <summary>
		/// Updates a theme and returns the stored result. The rollbackLog is passed by reference,
		/// so the implementation may replace the caller's log rather than only add to it. Callers
		/// should read the variable again after the call.
		/// </summary>
		Theme UpdateTheme(Theme theme, bool import, ref RollbackLog rollbackLog);
		/// <summary>
		/// Both naming suppressions keep the UnLock casing as it is. Renaming the method would
		/// break every implementer and caller of this interface.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
		void UnLockForm(FormIdentity formIdentity, bool force, ResourceIdentity resourceIdentity);
		/// <summary>
		/// Returns one summary for each stored version of the form, in the same summary type that
		/// GetForms returns.
		/// </summary>
		FormSummary2Collection GetFormVersions(FormIdentity formIdentity);
		/// <summary>
		/// Adds a site and returns its identity. The import and overwrite flags decide how an
		/// existing site is treated. The rollbackLog is passed by reference and may be replaced by
		/// the implementation.
		/// </summary>
		SiteIdentity AddSite(Site site, bool import, bool overwrite, ref RollbackLog rollbackLog);
		/// <summary>
		/// This suppression sits on a method that takes a filter argument, so it covers GetSites
		/// with a filter.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		SiteIdentityCollection GetSites(SiteFilter filter);
		/// <summary>
		/// Returns the full site for a single site identity.
		/// </summary>
		Site GetSite(SiteIdentity siteIdentity);
		/// <summary>
		/// Returns the identities of the sites recently used by the given resource.
		/// </summary>
		SiteIdentityCollection GetRecentSites(ResourceIdentity resourceIdentity);
		/// <summary>
		/// Updates a site and returns the stored result. Unlike AddSite, it takes no overwrite flag
		/// and no rollback log.
		/// </summary>
		Site UpdateSite(Site site, bool import);
		/// <summary>
		/// Deletes the site with the given identity.
		/// </summary>
		void DeleteSite(SiteIdentity siteIdentity);
		/// <summary>
		/// Returns a form identity found by looking up the identity passed in. The result may
		/// differ from the input, for example in its version, so use the returned value.
		/// </summary>
		FormIdentity GetFormIdentity(FormIdentity formIdentity);
		/// <summary>
		/// Looks up a form template identity in the same way as GetFormIdentity.
		/// </summary>
		FormTemplateIdentity GetFormTemplateIdentity(FormTemplateIdentity formTemplateIdentity);
		/// <summary>
		/// Looks up a site identity in the same way as GetFormIdentity.
		/// </summary>
		SiteIdentity GetSiteIdentity(SiteIdentity siteIdentity);
		/// <summary>
		/// Looks up a theme identity in the same way as GetFormIdentity.
		/// </summary>
		ThemeIdentity GetThemeIdentity(ThemeIdentity themeIdentity);
		/// <summary>
		/// Returns the theme identities that match the filter, scoped by the given resource id.
		/// </summary>
		ThemeIdentityCollection GetThemeIdentities(string resourceId, ThemeFilter filter);
		/// <summary>
		/// The spelling Localisation is kept to match the table name, so do not rename it to match
		/// analyser spelling rules.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Having same name as the table")]
		void DeleteFormLocalisation(FormIdentity formIdentity, bool isSolutionRollback);
		/// <summary>
		/// Returns the languages configured for a site.
		/// </summary>
		SiteLanguageCollection RetrieveSiteLanguages(SiteIdentity siteIdentity);
		/// <summary>
		/// Returns the form type of the given form.
		/// </summary>
		FormType GetFormType(FormIdentity formIdentity);
		/// <summary>
		/// Looks up a form type identity in the same way as GetFormIdentity.
		/// </summary>
		FormTypeIdentity GetFormTypeIdentity(FormTypeIdentity formTypeIdentity);
		/// <summary>
		/// Returns a site summary for one target device, so the same site can give different
		/// summaries on different devices.
		/// </summary>
		SiteSummary GetSiteSummary(SiteIdentity siteIdentity, FormTargetDevice targetDevice);
		/// <summary>
		/// Returns the forms associated with a navigation menu.
		/// </summary>
		FormCollection GetNavigationFormAssociations(NavigationMenuIdentity navigationIdentity);
		/// <summary>
		/// Adds the references held by the form. The isUpgrade flag marks calls made while
		/// upgrading.
		/// </summary>
		void AddFormReferences(Form form, bool isUpgrade);
		/// <summary>
		/// Adds the form reference.
		/// </summary>
		/// <param name="formIdentity">The form identity.</param>
		/// <param name="referenceId">The reference id.</param>
		/// <param name="referenceType">Type of the reference.</param>
		/// <param name="referenceName">Name of the reference.</param>
		/// <param name="raisePrimaryKeyError">if set to <c>true</c> [raise primary key error].</param>
		/// <param name="usedBy">The used by.</param>
		/// <param name="formFactor">target device</param>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
		void AddFormReference(FormIdentity formIdentity, string referenceId, FormReferenceType referenceType, string referenceName, bool raisePrimaryKeyError, 
			string usedBy = "", FormTargetDevice formFactor = FormTargetDevice.Default);
		/// <summary>
		/// Determines whether [is web service reference in use] against any form.
		/// </summary>
		/// <param name="webService">The web service identity.</param>
		/// <returns><c>true</c> if [is web service reference in use] [the specified web service identity]; otherwise, <c>false</c>.</returns>
		bool IsWebServiceReferenceInUse(WebServiceIdentity webService);
		/// <summary>
		/// Gets the name of the form identity based on.
		/// </summary>
		/// <param name="formIdentity">The form identity.</param>
		/// <returns>Formidentity with latest version</returns>
		FormIdentity GetFormIdentityBasedOnNameForExport(FormIdentity formIdentity);
		/// <summary>
		/// Deletes every reference of a form. It uses the same isSolutionRollback default as
		/// DeleteForm.
		/// </summary>
		void DeleteFormReferences(FormIdentity formIdentity, bool isSolutionRollback = false);
		/// <summary>
		/// Returns the ids of the form's references that have the given reference type.
		/// </summary>
		StringCollection GetFormReferenceIds(FormIdentity formIdentity, FormReferenceType refType);
		/// <summary>
		/// Gets the capture form identities.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Required here")]
		FormIdentityCollection GetCaptureFormIdentities();
		/// <summary>
		/// Gets the MFP form identities.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required here")]
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Required here")]
        FormIdentityCollection GetMFPFormIdentities();
        /// <summary>
        /// get FormIdentities to delete
        /// </summary>
        FormIdentityCollection GetFormsToDelete(short numberToRetain);
        /// <summary>
        /// Gets FormIdentity to delete
        /// </summary>
        FormIdentity GetFormToDelete(string formId);
        /// <summary>
		/// Retrieves the collection of forms, based on a collection of ids passed in.
		/// </summary>
		/// <param name="returnAll">True if latest version of all forms need to be returned, false to return only the latest form - DEFAULT TRUE</param>
		/// <param name="returnFormData">True to return all form properties. False to minimize SQL execution time by not retrieving form data</param>
		FormCollection GetForms2(StringCollection ids, FormFilter formFilter, bool returnAll, bool returnFormData);
		/// <summary>
		/// Returns the themes for the given ids. The getAll flag changes how much is returned.
		/// </summary>
		ThemeCollection GetThemes(StringCollection themeIds, bool getAll);
		/// <summary>
		/// Returns the form templates for the given template ids.
		/// </summary>
		FormTemplateCollection GetFormTemplates(StringCollection formTemplateIds);
		/// <summary>
		/// Gets the FormTemplates.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is Ok")]
		FormTemplateCollection GetFormTemplates2();
		/// <summary>
		/// Overload of GetSites that takes a collection of site ids instead of a filter.
		/// </summary>
		SiteCollection GetSites(StringCollection siteIdCollection);
        /// <summary>
        /// Sets the form's last-modified date. UpdateFormInternalLastModifiedDate is a separate
        /// call, so updating one date does not update the other.
        /// </summary>
        void UpdateFormLastModifiedDate(FormIdentity formIdentity);
        /// <summary>
        /// For Upgrade Solution
        /// </summary>
        void UpdateFormTitleStringIdForUpgrade();

		/// <summary>
		/// Gets the form identities for categories.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		FormIdentityCollection GetFormIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

		/// <summary>
		/// Gets the navigation identities for categories.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		NavigationMenuIdentityCollection GetNavigationIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

		/// <summary>
		/// Gets the site identities for categories.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		SiteIdentityCollection GetSiteIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);
		
		/// <summary>
		/// Retrieves the theme identities for categories.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		ThemeIdentityCollection GetThemeIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);

		/// <summary>
		/// Gets the form template identities.
		/// </summary>
		/// <param name="packageArtifactFilter">The package artifact filter.</param>
		FormTemplateIdentityCollection GetFormTemplateIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter);
		/// <summary>
		/// Update the Last Modified Date of All forms to the servers server Date.
		/// This is used to reset the last modified date of all latest forms after moving a repository.
		/// </summary>
		void UpdateLastModifiedDateOfAllForms();
        #endregion

        #region FormVariant Methods

		/// <summary>
		/// Gets the latest version of the form variant
		/// </summary>
		double GetLatestFormVariantVersion(VariantIdentity variantIdentity, FormIdentity formIdentity);
		/// <summary>
        /// Finds out if a form variant is locked by some user or not
        /// </summary>
		ResourceIdentity IsFormVariantLocked(VariantIdentity variantIdentity);
		/// <summary>
		/// Locks the FormVariant
		/// </summary>
		void LockFormVariant(VariantIdentity variantIdentity, ResourceIdentity resourceIdentity);
		/// <summary>
		/// Locks the FormTemplate
		/// </summary>
		void LockFormTemplate(FormTemplateIdentity formTemplateIdentity, ResourceIdentity resourceIdentity);
		/// <summary>
		/// UnLocks the FormTemplate
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "UnLock", Justification = "OK")]
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un", Justification = "OK")]
		void UnLockFormTemplate(FormTemplateIdentity formTemplateIdentity, ResourceIdentity resourceIdentity, bool force);
		/// <summary>
        /// Returns the summary of the available form variants in the DB
        /// </summary>
		VariantSummaryCollection GetFormVariants(FormIdentity formIdentity);
        /// <summary>
        ///  Retrieves the associations details for a form
        /// </summary>
		FormAssociations GetFormAssociations(FormIdentity formIdentity, FormAssociationsFilter formAssociationsFilter, FormTargetDevice formTargetDevice);
		/// <summary>
		/// Searches the form variants
		/// </summary>
		VariantSummaryCollection SearchFormVariants(FormFilter formFilter);
		/// <summary>
		/// Gets the form variant.
		/// </summary>
		/// <param name="variantIdentity">The variant identity.</param>
		FormVariant GetFormVariant(VariantIdentity variantIdentity);
		/// <summary>
		/// UnLocks the FormVariant
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "UnLock", Justification = "OK")]
		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un", Justification = "OK")]
		void UnlockFormVariant(VariantIdentity variantIdentity, bool force, ResourceIdentity resourceIdentity);
        /// <summary>
        /// Save FormVariant
        /// </summary>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
		VariantIdentity SaveFormVariant(FormVariant formVariant, bool isImport = false);
		/// <summary>
		/// Gets the Variant Identity based on the Form Name and Variant Name
		/// </summary>
		VariantIdentity GetFormVariantIdentity(string formName, string formVariantName);
		/// <summary>
		/// Deletes the FormVariant
		/// </summary>
		void DeleteFormVariant(VariantIdentity variantIdentity, bool isSolutionRollback = false);
		/// <summary>
		/// Gets the FormTemplate summary
		/// </summary>
		FormTemplateSummaryCollection GetFormTemplates(FormTemplateFilter formTemplateFilter);
		/// <summary>
		/// Copies a form variant, with the given resource recorded as the one making the copy, and
		/// returns the new variant.
		/// </summary>
		FormVariant CopyFormVariant(VariantIdentity variantIdentity, ResourceIdentity resource);
		/// <summary>
		/// Finds out if a form template is locked by some user or not
		/// </summary>
		ResourceIdentity IsFormTemplateLocked(FormTemplateIdentity formTemplateIdentity);
		/// <summary>
		/// Returns the template version as a double, which matches the type GetLatestFormVersion
		/// returns for forms.
		/// </summary>
		double GetLatestFormTemplateVersion(FormTemplateIdentity formTemplateIdentity);
        /// <summary>
        /// Returns one summary for each stored version of the form template.
        /// </summary>
        FormTemplateSummaryCollection GetFormTemplateVersions(FormTemplateIdentity formTemplateIdentity);
		/// <summary> 
		/// method to get the formTemplateIdentities of FormTemplates which uses the formreference
		/// </summary>
		FormTemplateIdentityCollection GetFormTemplatesUsingFormReference(FormReference formReference);
		/// <summary>
		/// Updates the internal last-modified date, which is separate from the date set by
		/// UpdateFormLastModifiedDate.
		/// </summary>
		void UpdateFormInternalLastModifiedDate(FormIdentity formIdentity);
		/// <summary>
		/// Checks whether the form exists. This sits alongside CheckFormIdExists, which takes the
		/// same argument.
		/// </summary>
		bool DoesFormExists(FormIdentity formIdentity);

		/// <summary>
		/// Returns the names recorded for the given form as a collection of strings.
		/// </summary>
		StringCollection GetFormNames(FormIdentity formIdentity);
		#endregion
		#region Capture Control Layout Methods

		/// <summary>
		/// Check whether the selected Capture Control Layout exists or not
		/// </summary>
		bool DoesCaptureControlLayoutExist(CaptureControlLayoutIdentity captureControlLayoutIdentity);
		/// <summary>
		/// Add Capture Control Layout
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "It is required to pass control layout as ref parameter for rollback.")]
		CaptureControlLayoutIdentity AddCaptureControlLayout(CaptureControlLayout captureControlLayout, ResourceIdentity resourceIdentity, 
			bool isImport, bool overwrite, ref CaptureControlLayout currentCaptureControlLayout);
		/// <summary>
		/// Update Capture Control Layout
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
		CaptureControlLayout UpdateCaptureControlLayout(CaptureControlLayout captureControlLayout, ResourceIdentity resourceIdentity, bool isImport = false);
		/// <summary>
		/// Gets the Capture Control Layout
		/// </summary>
		CaptureControlLayout GetCaptureControlLayout(CaptureControlLayoutIdentity identity);
		/// <summary>
		/// Gets the Default Capture Control Layout
		/// </summary>
		CaptureControlLayout GetDefaultCaptureControlLayout(FormControlType captureControlType);
		/// <summary>
		/// Gets the Capture Control Layouts
		/// </summary>
		CaptureControlLayoutIdentityCollection GetCaptureControlLayouts(FormControlType captureControlType);
		/// <summary>
		/// Gets the Capture Control Layout Summary
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this should be a method")]
		CaptureControlLayoutSummaryCollection GetAllCaptureControlLayouts();
		/// <summary>
		/// Deletes the Capture Control Layout
		/// </summary>
		void DeleteCaptureControlLayout(CaptureControlLayoutIdentity identity);
		/// <summary>
		/// Gets the collection of Capture Control Layout
		/// </summary>
		CaptureControlLayoutCollection GetCaptureControlLayoutsByIdentities(StringCollection identityCollection);
		#endregion
		#region Data Push Form/FormTemplate Methods

		/// <summary>
		/// Gets the name of the unique form.
		/// </summary>
		/// <param name="formIdentity">The form identity.</param>
		/// <param name="copyNumber">The copy number.</param>
		string GetUniqueFormName(FormIdentity formIdentity, short copyNumber);
		/// <summary>
		/// Gets the name of the unique form template.
		/// </summary>
		/// <param name="formTemplateIdentity">The form template identity.</param>
		/// <param name="copyNumber">The copy number.</param>
		string GetUniqueFormTemplateName(FormTemplateIdentity formTemplateIdentity, short copyNumber);
		#endregion
        #region FormReferences

        /// <summary>
        /// Determines whether [is reference used in INFOBASEDB forms].
        /// </summary>
        /// <param name="referenceId">The reference id.</param>
        /// <param name="referenceType">referece type.</param>
        /// <returns><c>true</c> if [is reference used in INFOBASEDB and forms]; otherwise, <c>false</c>.</returns>
        bool IsReferenceUsedInforms(string referenceId, short referenceType);

        /// <summary>
        /// Deletes the rows from TableInformation and FormReference table based on the Referenceid and ReferenceType.
        /// </summary>
        /// <param name="referenceId">The reference id.</param>
        /// <param name="referenceType">Type of the reference.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        void DeleteProcessFormReference(string referenceId, FormReferenceType referenceType);

        /// <summary>
        /// Deletes the process form reference for regenerated form.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="referenceId">The reference id.</param>
        /// <param name="referenceType">Type of the reference.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        void DeleteProcessFormReferenceForRegeneratedForm(FormIdentity formIdentity, string referenceId, FormReferenceType referenceType);
        #endregion

        #region Site methods
        /// <summary>
        /// Determines whether [is site] [the specified site].
        /// </summary>
        /// <param name="siteIdentity">The site.</param>
        /// <returns><c>true</c> if [is site] [the specified site]; otherwise, <c>false</c>.</returns>
        bool DoesSiteExist(SiteIdentity siteIdentity);
        #endregion

    }
}
