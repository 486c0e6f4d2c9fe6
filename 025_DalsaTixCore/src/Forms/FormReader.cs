namespace DalsaTix.Core.Forms
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Transactions;
    using Agility.Common.Validation;
    using DalsaTix.Common.Database;
#if (!FORNTEND_SERVER)
    using DalsaTix.Common.ErrorHandling;
#else
    using DalsaTix.Frontend.Enterprise.ErrorHandling;
#endif // !FRONTEND_SERVER

    using DalsaTix.Common.Utilities;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.IO;
    using global::System.Xml;
    using DalsaTix.Common;

    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Variant;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Forms.FormVariants;
    using DalsaTix.Core.Model.Interfaces.Repository;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Search;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SpaPackages;
#if(!FORNTEND_SERVER)
#else
    using DalsaTix.Frontend.Managers.Tasks;
#endif // !FRONTEND_SERVER
    using DalsaTix.Core.Processes;
    using Agility.Common;

    /// <summary>
    /// Provides functionality to retrieve forms
    /// </summary>
    public class FormReader
    {
        /// <summary>
        /// Gets latest form version of a form
        /// </summary>
        /// <param name="formIdentity">Unique identity of form</param>
        /// <returns>latest form version</returns>
        public double GetLatestFormVersion(FormIdentity formIdentity)
        {
            double formVersion = 0;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formVersion = RepositoryFactory.CreateFormRepository().GetLatestFormVersion(formIdentity);

                transactionScope.Complete();
            }

            return formVersion;
        }

        /// <summary>
        /// Gets the Form identified by unique form identity.
        /// </summary>
        /// <param name="formIdentity">Unique identity of form</param>
        /// <returns>Form</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public Form GetForm(FormIdentity formIdentity, bool retainNavigationName = false)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            Form formToBeRetrieved = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formToBeRetrieved = RepositoryFactory.CreateFormRepository().GetForm(formIdentity);
                formToBeRetrieved.HorizontalNavigationMenu = this.GetNavigationMenu(formToBeRetrieved.HorizontalNavigationMenu, retainNavigationName);
                formToBeRetrieved.VerticalNavigationMenu = this.GetNavigationMenu(formToBeRetrieved.VerticalNavigationMenu, retainNavigationName);
                ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
                formToBeRetrieved.ResourceAccessTokens = securityRepository.GetResourceAccessTokens(formIdentity.Id, formIdentity.Version);
                formToBeRetrieved.ResourceAccessTokens.RemoveAll(delegate (ResourceAccess accessToken)
                {
                    return accessToken.AccessType == AccessType.DENY;
                });

                transactionScope.Complete();
            }

            return formToBeRetrieved;
        }

        /// <summary>
        /// Gets the Category Identity associated with the particular form identity
        /// </summary>
        /// <param name="formIdentity">Unique identity of form</param>
        /// <returns>Form</returns>
        public CategoryIdentity GetAssociatedCategoryForForm(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            CategoryIdentity associatedCategory = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                associatedCategory = RepositoryFactory.CreateFormRepository().GetAssociatedCategoryForForm(formIdentity);

                transactionScope.Complete();
            }

            return associatedCategory;
        }

        /// <summary>
        /// Gets the latest form version of a form variant
        /// </summary>
        /// <param name="variantIdentity">form variant identifier</param>
        /// <param name="formIdentity">form identifier</param>
        /// <returns>latest form version</returns>
        public double GetLatestFormVariantVersion(VariantIdentity variantIdentity, FormIdentity formIdentity)
        {
            double formVersion = 0;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formVersion = RepositoryFactory.CreateFormRepository().GetLatestFormVariantVersion(variantIdentity, formIdentity);

                transactionScope.Complete();
            }

            return formVersion;
        }

        /// <summary>
        /// Gets the FormTemplate identified by unique form template identity.
        /// </summary>
        /// <param name="formTemplateIdentity">Unique identity of form template</param>
        /// <returns>FormTemplate</returns>
        public FormTemplate GetFormTemplate(FormTemplateIdentity formTemplateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);

            FormTemplate formToBeRetrieved = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formToBeRetrieved = RepositoryFactory.CreateFormRepository().GetFormTemplate(formTemplateIdentity);
                ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
                formToBeRetrieved.FormData.ResourceAccessTokens = securityRepository.GetResourceAccessTokens(formTemplateIdentity.Id, formTemplateIdentity.Version);
                formToBeRetrieved.FormData.ResourceAccessTokens.RemoveAll(delegate (ResourceAccess accessToken)
                {
                    return accessToken.AccessType == AccessType.DENY;
                });

                transactionScope.Complete();
            }

            return formToBeRetrieved;
        }

        /// <summary>
        /// Gets all the FormTemplates based on the filter.
        /// </summary>
        /// <param name="formTemplateFilter">formTemplateFilter Used to filter the retrieved FormTemplates.</param>
        /// <returns>FormTemplateSummaryCollection</returns>
        public FormTemplateSummaryCollection GetFormTemplates(FormTemplateFilter formTemplateFilter)
        {
            FormTemplateSummaryCollection formTemplates = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formTemplates = RepositoryFactory.CreateFormRepository().GetFormTemplates(formTemplateFilter);

                transactionScope.Complete();
            }

            return formTemplates;
        }

        /// <summary>
        /// Gets the latest version of the FormTemplate associated with the formTemplateId.
        /// </summary>
        /// <param name="formTemplateIdentity">Unique identity of form template</param>
        /// <returns>current version of the FormTemplate identified by the formTemplateId.</returns>
        public double GetLatestFormTemplateVersion(FormTemplateIdentity formTemplateIdentity)
        {
            double formTemplateVersion = 0;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formTemplateVersion = RepositoryFactory.CreateFormRepository().GetLatestFormTemplateVersion(formTemplateIdentity);

                transactionScope.Complete();
            }

            return formTemplateVersion;
        }

        /// <summary>
        /// Gets all the versions of FormTemplate associated with the formTemplateId.
        /// </summary>
        /// <param name="formTemplateIdentity">Unique identity of form template</param>
        /// <returns>FormTemplateSummaryCollection</returns>
        public FormTemplateSummaryCollection GetFormTemplateVersions(FormTemplateIdentity formTemplateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formTemplateIdentity Id ", formTemplateIdentity.Id);
            FormTemplateSummaryCollection formTemplates = new FormTemplateSummaryCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formTemplates = RepositoryFactory.CreateFormRepository().GetFormTemplateVersions(formTemplateIdentity);
                transactionScope.Complete();
            }

            return formTemplates;
        }

        /// <summary>
        /// Check if the capture control layout exists or not.
        /// </summary>
        /// <param name="captureControlLayoutIdentity">Capture control layout identity to check for.</param>
        /// <returns>true if it exists false if not.</returns>
        public bool DoesCaptureControlLayoutExist(CaptureControlLayoutIdentity captureControlLayoutIdentity)
        {
            bool doesExist = false;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                doesExist = RepositoryFactory.CreateFormRepository().DoesCaptureControlLayoutExist(captureControlLayoutIdentity);
                transactionScope.Complete();
            }

            return doesExist;
        }

        /// <summary>
        /// Validate Form Exists or not
        /// </summary>
        /// <param name="formIdentity">Form Identity</param>
        /// <returns>True, if form Exists otherwise false</returns>
        public bool DoesFormExists(FormIdentity formIdentity)
        {
            bool doesFormExists = false;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                doesFormExists = RepositoryFactory.CreateFormRepository().DoesFormExists(formIdentity);
                transactionScope.Complete();
            }

            return doesFormExists;
        }

        /// <summary>
        /// Retrieves all form names
        /// </summary>
        /// <param name="formIdentity">formIdentity whose names needs to be retrieved</param>
        /// <returns>form names collection</returns>
        public StringCollection GetFormNames(FormIdentity formIdentity)
        {
            StringCollection formNames = new StringCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formNames = RepositoryFactory.CreateFormRepository().GetFormNames(formIdentity);
                transactionScope.Complete();
            }

            return formNames;
        }

        /// <summary>
        /// This method will return released version of specified form revision.
        /// </summary>
        /// <param name="formIdentity">Unique identity of the form whose latest released version is required.</param>
        /// <returns>Returns form.</returns>
        public Form GetLatestReleasedForm(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            Form formToBeRetrieved = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formToBeRetrieved = RepositoryFactory.CreateFormRepository().GetLatestReleasedForm(formIdentity);
                formToBeRetrieved.HorizontalNavigationMenu = this.GetNavigationMenu(formToBeRetrieved.HorizontalNavigationMenu);
                formToBeRetrieved.VerticalNavigationMenu = this.GetNavigationMenu(formToBeRetrieved.VerticalNavigationMenu);
                ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
                formToBeRetrieved.ResourceAccessTokens = securityRepository.GetResourceAccessTokens(formIdentity.Id, formIdentity.Version);
                formToBeRetrieved.ResourceAccessTokens.RemoveAll(delegate (ResourceAccess accessToken)
                {
                    return accessToken.AccessType == AccessType.DENY;
                });

                transactionScope.Complete();
            }

            return formToBeRetrieved;
        }

        /// <summary>
        /// Gets the form Identity for the for the given input form Identity
        /// </summary>
        /// <param name="formIdentity">The Form Identity</param>
        /// <returns>Returns the form Identity</returns>
        public FormIdentity GetFormIdentity(FormIdentity formIdentity)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formIdentity = RepositoryFactory.CreateFormRepository().GetFormIdentity(formIdentity);
                transactionScope.Complete();
            }

            return formIdentity;
        }

        /// <summary>
        /// Gets the form template identity for the specified form template identity
        /// </summary>
        /// <param name="formTemplateIdentity">The form template Identity</param>
        /// <returns>Returns the form template identity</returns>
        public FormTemplateIdentity GetFormTemplateIdentity(FormTemplateIdentity formTemplateIdentity)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formTemplateIdentity = RepositoryFactory.CreateFormRepository().GetFormTemplateIdentity(formTemplateIdentity);
                transactionScope.Complete();
            }

            return formTemplateIdentity;
        }

        /// <summary>
        /// This method provides the latest released versions of all recent forms.
        /// </summary>
        /// <param name="resourceIdentity">resource identity</param>
        /// <param name="numberOfForms">number of recent forms are required?</param>
        /// <returns>returns the latest released versions of all recent forms</returns>
        public RecentFormCollection GetRecentForms(ResourceIdentity resourceIdentity, int numberOfForms)
        {
            RecentFormCollection recentForms = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                recentForms = new RecentFormCollection();
                recentForms = formRepository.GetRecentForms(resourceIdentity, numberOfForms);
                transactionScope.Complete();
            }

            return recentForms;
        }

        /// <summary>
        /// Gets all the forms based on the filter EVEN completed forms
        /// </summary>
        /// <param name="formFilter">
        /// formFilter Used to filter the retrieved forms.
        /// </param>
        /// <returns>FormSummary2Collection</returns>
        public FormSummary2Collection GetForms(FormFilter formFilter)
        {
            FormSummary2Collection forms = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                forms = new FormSummary2Collection();
                forms = formRepository.GetForms(formFilter);
                transactionScope.Complete();
            }

            return forms;
        }

        /// <summary>
        /// Search the form variants based on FormFilter object.
        /// </summary>
        /// <param name="formFilter">Contains filters for various fields to be searched</param>
        /// <returns>Form variant collection containing the results.</returns>
        public SearchArtifactsResultCollection SearchFormVariants(FormFilter formFilter)
        {
            ArgumentValidator.ValidateForNotNull("formFilter", formFilter);
            SearchArtifactsResultCollection searchResults = new SearchArtifactsResultCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                foreach (FormSummary2 formSummary in formRepository.GetForms(formFilter))
                {
                    if (this.IsValidFormTypeForFormVariant(formSummary.FormType))
                    {
                        SearchArtifactsResult searchResult = new SearchArtifactsResult();
                        searchResult.Id = formSummary.FormIdentity.Id;
                        searchResult.Name = formSummary.FormIdentity.Name;
                        searchResult.SearchItemType = SearchItemType.Form;
                        searchResult.Version = formSummary.FormIdentity.Version;
                        searchResult.IsItemLocked = formSummary.LockedBy != null && !string.IsNullOrEmpty(formSummary.LockedBy.Id);
                        searchResult.Description = formSummary.FormIdentity.Name;
                        searchResults.Add(searchResult);
                    }
                }

                foreach (VariantSummary variantSummary in formRepository.SearchFormVariants(formFilter))
                {
                    SearchArtifactsResult searchResult = new SearchArtifactsResult();
                    searchResult.Id = variantSummary.VariantIdentity.Id;
                    searchResult.Name = variantSummary.VariantIdentity.Name;                    
                    searchResult.SearchItemType = SearchItemType.FormVariant;
                    searchResult.Version = variantSummary.VariantIdentity.Version;
                    searchResult.IsItemLocked = variantSummary.LockedBy != null && !string.IsNullOrEmpty(variantSummary.LockedBy.Id);
                    searchResult.Description = variantSummary.Description;
                    searchResults.Add(searchResult);
                }

                transactionScope.Complete();
            }

            return searchResults;
        }

        /// <summary>
        /// Gets the FormIdentity present in DB.
        /// </summary>
        /// <param name="formType">The Form type.</param>
        /// <param name="captureReferenceId">The capture reference ID.</param>
        /// <param name="checkForReleased">Flag for Check for Released Forms.</param>
        /// <returns>FormIdentity.</returns>
        public FormIdentity GetCaptureFormIdentity(FormType formType, string captureReferenceId, bool checkForReleased = false)
        {
            FormIdentity formIdentity = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formIdentity = RepositoryFactory.CreateFormRepository().GetCaptureFormIdentity(formType, captureReferenceId, checkForReleased);
                transactionScope.Complete();
            }

            return formIdentity;
        }

        /// <summary>
        /// Gets the default form id for a site
        /// </summary>
        /// <param name="siteName">name of the site</param>
        /// <param name="targetDevice">device on which the site will be running</param>
        /// <returns>default form id as a string</returns>
        public string GetDefaultFormNameForSite(string siteName, FormTargetDevice targetDevice)
        {
            string defaultForm = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                defaultForm = RepositoryFactory.CreateFormRepository().GetDefaultFormNameForSite(siteName, targetDevice);
                transactionScope.Complete();
            }

            return defaultForm;
        }

        /// <summary>
        /// Gets runtime form details for childForm or parentForm based on the form identity and targetDevice.
        /// </summary>
        /// <remarks>
        /// The retrieved formDetails contains childForm details if form type is document otherwise parent Form.
        /// </remarks>
        /// <param name="runtimeFormIdentity">unique form reference</param>
        /// <param name="formTargetDevice">target device by which form type will be retrieved</param>
        /// <returns>RuntimeFormSummary collection. </returns>
        public RuntimeFormSummary GetRuntimeFormSummary(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice)
        {
            RuntimeFormSummary runtimeFormSummary = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                runtimeFormSummary = new RuntimeFormSummary();
                runtimeFormSummary = formRepository.GetRuntimeFormSummary(runtimeFormIdentity, formTargetDevice);
                transactionScope.Complete();
            }

            return runtimeFormSummary;
        }

        /// <summary>
        /// Gets forms information for those forms associated with businessRule
        /// </summary>
        /// <param name="businessRuleIdentity">unique identify for businessRule</param>
        /// <returns>If businessRule is associated with forms then returns forms list otherwise returns null</returns>
        public FormCollection GetBusinessRuleFormAssociations(BusinessRuleIdentity businessRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("businessRule", businessRuleIdentity);

            FormCollection forms = new FormCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                forms = RepositoryFactory.CreateFormRepository().GetBusinessRuleFormAssociations(businessRuleIdentity);
                transactionScope.Complete();
            }

            return forms;
        }

        /// <summary>
        /// Check if form is locked or not.
        /// </summary>
        /// <param name="formIdentity">The form Identity</param>
        /// <returns>identity of the resource holding the lock on the form.</returns>
        public ResourceIdentity IsFormLocked(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formIdentity", formIdentity.Id);

            ResourceIdentity resourceIdentity = new ResourceIdentity();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceIdentity = RepositoryFactory.CreateFormRepository().IsFormLocked(formIdentity);
                transactionScope.Complete();
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Gets form template locked by user details.
        /// </summary>
        /// <param name="formTemplateIdentity">The Form Template Identity</param>
        /// <returns>Resource Identity</returns>
        public ResourceIdentity GetFormTemplateLockedByDetails(FormTemplateIdentity formTemplateIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formTemplateIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formIdentity", formTemplateIdentity.Id);

            ResourceIdentity resourceIdentity = new ResourceIdentity();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceIdentity = RepositoryFactory.CreateFormRepository().IsFormTemplateLocked(formTemplateIdentity);
                transactionScope.Complete();
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Check if businessRule is associated with any formsversion or not.
        /// </summary>
        /// <param name="businessRuleIdentity">Business rule identity.</param>
        /// <returns>true if business rule has any associated forms otherwise false.</returns>
        public bool IsBusinessRuleInUse(BusinessRuleIdentity businessRuleIdentity)
        {
            ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("businessRuleId", businessRuleIdentity.Id);

            bool formAssociated = false;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formAssociated = RepositoryFactory.CreateFormRepository().IsBusinessRuleInUse(businessRuleIdentity);
                transactionScope.Complete();
            }

            return formAssociated;
        }

        /// <summary>
        /// Retrieves base form types.
        /// </summary>
        /// <returns>returns back all base form types.</returns>
        public FormTypeCollection RetrieveBaseFormTypes()
        {
            FormTypeCollection formTypeCollection = new FormTypeCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formTypeCollection = RepositoryFactory.CreateFormRepository().RetrieveBaseFormTypes();
                transactionScope.Complete();
            }

            return formTypeCollection;
        }

        /// <summary>
        /// Retrieves connection strings from server
        /// </summary>
        /// <returns>required connection strings</returns>
        public List<string> RetrieveConnectionStrings()
        {
            List<string> connectionStrings = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                connectionStrings = RepositoryFactory.CreateFormRepository().RetrieveConnectionStrings();
                transactionScope.Complete();
            }

            return connectionStrings;
        }

        /// <summary>
        /// Retrieves actions of control
        /// </summary>
        /// <param name="controlName">control name for which actions will be retrieved</param>
        /// <param name="actionName">Action name for which control type will be returned</param>
        /// <returns>FormActionCollection</returns>
        public FormActionCollection RetrieveControlActionEvents(string controlName, string actionName)
        {
            FormActionCollection formActionCollection = new FormActionCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formActionCollection = RepositoryFactory.CreateFormRepository().RetrieveControlActionEvents(controlName, actionName);
                transactionScope.Complete();
            }

            return formActionCollection;
        }

        /// <summary>
        /// Retrieves actions of control
        /// </summary>
        /// <param name="controlName">control name for which actions will be retrieved</param>
        /// <returns>control actions</returns>
        public List<string> RetrieveControlActions(string controlName)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("controlName", controlName);
            List<string> controlActions = new List<string>();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                controlActions = RepositoryFactory.CreateFormRepository().RetrieveControlActions(controlName);
                transactionScope.Complete();
            }

            return controlActions;
        }

        /// <summary>
        /// Retrieves styles of control
        /// </summary>
        /// <param name="controlName">control name</param>
        /// <returns>styles collection</returns>
        public StyleCollection RetrieveControlStyles(string controlName)
        {
            StyleCollection styleCollection = new StyleCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                styleCollection = RepositoryFactory.CreateFormRepository().RetrieveControlStyles(controlName);
                transactionScope.Complete();
            }

            return styleCollection;
        }

        /// <summary>
        /// Retrieves session Id
        /// </summary>
        /// <returns>session id as a string</returns>
        public string RetrieveSessionId()
        {
            string sessionId = string.Empty;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                sessionId = RepositoryFactory.CreateFormRepository().RetrieveSessionId();
                transactionScope.Complete();
            }

            return sessionId;
        }

        /// <summary>
        /// Retrieves sub form types
        /// </summary>
        /// <param name="adapterId">adapter Id</param>
        /// <returns>sub form types</returns>
        public SubFormTypeCollection RetrieveSubFormTypes(string adapterId)
        {
            SubFormTypeCollection subFormTypeCollection = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                subFormTypeCollection = new SubFormTypeCollection();
                subFormTypeCollection = formRepository.RetrieveSubFormTypes(adapterId);
                transactionScope.Complete();
            }

            return subFormTypeCollection;
        }

        /// <summary>
        /// Retrieves theme details containing all the properties
        /// </summary>
        /// <param name="themeIdentity">theme Identity</param>
        /// <returns>theme details</returns>
        public Theme RetrieveThemeDetails(ThemeIdentity themeIdentity)
        {
            Theme theme = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                theme = new Theme();
                theme = formRepository.RetrieveThemeDetails(themeIdentity);
                transactionScope.Complete();
            }

            return theme;
        }

        /// <summary>
        /// Retrieves theme collection
        /// </summary>
        /// <param name="filter">filter based on which themes will be filtered</param>
        /// <returns>theme collection</returns>
        public ThemeCollection RetrieveThemes(ThemeFilter filter)
        {
            ThemeCollection themeCollection = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                themeCollection = new ThemeCollection();
                themeCollection = formRepository.RetrieveThemes(filter);
                transactionScope.Complete();
            }

            return themeCollection;
        }

        /// <summary>
        /// Gets all the formIds using the given form reference
        /// </summary>
        /// <param name="formReference">Containing the reference id and reference type</param>        
        /// <returns>Dataset containing the referenced FormIds</returns>
        public FormIdentityCollection GetFormsUsingFormReference(FormReference formReference)
        {
            ArgumentValidator.ValidateForNotNull("formsReference", formReference);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formsReference Id", formReference.ReferenceId);            
            FormIdentityCollection formIdentityCollection;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formIdentityCollection = RepositoryFactory.CreateFormRepository().GetFormsUsingFormReference(formReference);
                transactionScope.Complete();
            }

            return formIdentityCollection;
        }

        /// <summary>
        /// Gets all the Form Template Ids using the given form reference
        /// </summary>
        /// <param name="formReference">Containing the reference id and reference type</param>        
        /// <returns>Dataset containing the referenced Form Template Ids</returns>
        public FormTemplateIdentityCollection GetFormTemplatesUsingFormReference(FormReference formReference)
        {
            ArgumentValidator.ValidateForNotNull("formsReference", formReference);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formsReference Id", formReference.ReferenceId);
            FormTemplateIdentityCollection formTemplateIdentities;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formTemplateIdentities = RepositoryFactory.CreateFormRepository().GetFormTemplatesUsingFormReference(formReference);
                transactionScope.Complete();
            }

            return formTemplateIdentities;
        }

        /// <summary>
        /// Validates whether the process exists or not
        /// </summary>
        /// <param name="processIdentity">contains id,name and version information of process</param>
        /// <returns>1-If process exists otherwise 0</returns>
        public int IsProcessExists(ProcessIdentity processIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
            int resultFromDb = 0;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resultFromDb = RepositoryFactory.CreateFormRepository().IsProcessExists(processIdentity);
                transactionScope.Complete();
            }

            return resultFromDb;
        }

        /// <summary>
        /// Checks if form-id for form exists or not
        /// </summary>
        /// <param name="formIdentity">contains id,name and version information of form</param>
        /// <returns> true-If form id exists otherwise false</returns>    
        public bool CheckFormIdExists(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("FormId", formIdentity.Id);
            bool checkFormId = false;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                checkFormId = RepositoryFactory.CreateFormRepository().CheckFormIdExists(formIdentity);
                transactionScope.Complete();
            }

            return checkFormId;
        }

        /// <summary>
        /// Get the Form Type of the specified Form Identity
        /// </summary>
        /// <param name="formIdentity">The Form Identity</param>
        /// <returns>The form Type</returns>
        public FormType GetFormType(FormIdentity formIdentity)
        {
            FormType formType = FormType.None;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formType = RepositoryFactory.CreateFormRepository().GetFormType(formIdentity);
                transactionScope.Complete();
            }

            return formType;
        }

        /// <summary>
        /// Determines whether the form is compatible with the prcoess activity.
        /// Call this method BEFORE starting an activity
        /// </summary>
        /// <param name="processActivityIdentity">
        /// Contains ProcessId, NodeId and Version
        /// </param>
        /// <returns>True if the usages are compatible otherwise false</returns>
        public bool IsFormCompatible(ProcessActivityIdentity processActivityIdentity)
        {
            ArgumentValidator.ValidateForNotNull("processActivityIdentity", processActivityIdentity);

            ProcessReader processReader = new ProcessReader();
            ProcessIdentity parentProcessIdentity = new ProcessIdentity();
            parentProcessIdentity.Id = processActivityIdentity.ProcessId;
            parentProcessIdentity.Version = processActivityIdentity.Version;
            parentProcessIdentity.Name = processActivityIdentity.ProcessName;

            ProcessActivitySummaryCollection autoActivities = processReader.GetActivityDetailsForMap(parentProcessIdentity, ActivityTypeFilters.Client, false);

            bool clientActivityPresent = false;
            foreach (ProcessActivitySummary activitySummary in autoActivities)
            {
                if (activitySummary.ProcessActivityIdentity.NodeId == processActivityIdentity.NodeId)
                {
                    clientActivityPresent = true;
                    break;
                }
            }

            return clientActivityPresent;
        }

        /// <summary>
        /// Retrieve style list from database
        /// </summary>
        /// <returns>list of themes</returns>
        public ThemeCollection RetrieveStyleList()
        {
            ThemeCollection themeCollection = new ThemeCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                themeCollection = RepositoryFactory.CreateFormRepository().RetrieveStyleList();
                transactionScope.Complete();
            }

            return themeCollection;
        }

        /// <summary>
        /// Retrieves deployment file based on file type
        /// </summary>
        /// <returns>collection of deployment files</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        public DeployerEntityCollection RetrieveDeployers()
        {
            DeployerEntityCollection deployers = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                deployers = new DeployerEntityCollection();
                deployers = formRepository.RetrieveDeployers();
                transactionScope.Complete();
            }

            return deployers;
        }

        /// <summary>
        /// Gets the navigation data for upgrade.
        /// </summary>
        /// <returns>Returns navigation data.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public Hashtable GetNavigationDataForUpgrade()
        {
            Hashtable hashTable = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                hashTable = new Hashtable();
                hashTable = formRepository.GetNavigationDataForUpgrade();
                transactionScope.Complete();
            }

            return hashTable;
        }

        /// <summary>
        /// Retrieves colours for selected file
        /// </summary>
        /// <param name="cssFile">css file path</param>
        /// <returns>colours list</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Usage", "CA2202:DoNotDisposeObjectsMultipleTimes", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public List<string> RetrieveFormColours(string cssFile)
        {
            StreamReader streamReader = null;
            string[] colours = null;
            try
            {
                streamReader = new StreamReader(cssFile);
                string valuesFromCssFile = streamReader.ReadToEnd();
                streamReader.Close();

                string[] styles = valuesFromCssFile.Split('}');
                colours = new string[] { "#000000", "#004080" };
                foreach (string style in styles)
                {
                    string styleName = style.Replace("\r\n", string.Empty);
                    string[] values = styleName.Split('{');
                    if (values[0].Trim() == "BODY" && values[1].Length > 0)
                    {
                        string[] details = values[1].Split(';');
                        if (details.Length != 0)
                        {
                            foreach (string detail in details)
                            {
                                string[] backGroundValues = detail.Split(':');
                                if (backGroundValues.Length != 0)
                                {
                                    if (backGroundValues[0].Trim() == "background-color")
                                    {
                                        colours[0] = backGroundValues[1].Trim();
                                    }

                                    if (backGroundValues[0].Trim() == "color")
                                    {
                                        colours[1] = backGroundValues[1].Trim();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }

            return new List<string>(colours);
        }

        /// <summary>
        /// Retrieves folder names
        /// </summary>
        /// <param name="path">path of folder where it will copy file</param>
        /// <param name="extension">extension</param>
        /// <param name="returnedPath">if true than it will return path otherwise only folder names</param>
        /// <returns>path or folder names string collection</returns>
        public List<string> RetrieveFolderNames(string path, string extension, bool returnedPath)
        {
            List<string> directoryList = null;
            try
            {
                directoryList = FileAccessor.GetDirectoryList(path, extension, returnedPath);
            }
            catch (Exception e)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.ForIoExceptionMessage, e);
            }

            return directoryList;
        }

        /// <summary>
        /// Gets all versions for specified form identity.
        /// </summary>
        /// <param name="formIdentity">The identity of the form whose versions needs to be retrieved. </param>
        /// <returns>the collection of Forms matching the specified criteria. </returns>
        public FormSummary2Collection GetFormVersions(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("formId ", formIdentity.Id);
            FormSummary2Collection forms = new FormSummary2Collection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                forms = RepositoryFactory.CreateFormRepository().GetFormVersions(formIdentity);

                transactionScope.Complete();
            }

            return forms;
        }

        /// <summary>
        /// Gets the sites
        /// </summary>
        /// <param name="filter">
        /// site filter corresponding to which the records will be retrieved
        /// </param>
        /// <returns>returns site collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public SiteIdentityCollection GetSites(SiteFilter filter)
        {
            SiteIdentityCollection sites = new SiteIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                sites = RepositoryFactory.CreateFormRepository().GetSites(filter);

                transactionScope.Complete();
            }

            return sites;
        }

        /// <summary>
        /// Gets the site with the specified identity
        /// </summary>
        /// <param name="siteIdentity">the site identity against which the data is to be retrieved</param>
        /// <returns>returns the site</returns>
        public Site GetSite(SiteIdentity siteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("SiteIdentity", siteIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("SiteIdentity Id", siteIdentity.Id);
            Site site = new Site();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                site = RepositoryFactory.CreateFormRepository().GetSite(siteIdentity);

                transactionScope.Complete();
            }

            return site;
        }

        /// <summary>
        /// Retrieves the latest theme Identity for the given theme Identity
        /// </summary>
        /// <param name="themeIdentity">The theme Identity</param>
        /// <returns>Returns the latest theme Identity</returns>
        public ThemeIdentity GetThemeIdentity(ThemeIdentity themeIdentity)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                RepositoryFactory.CreateFormRepository().GetThemeIdentity(themeIdentity);
                transactionScope.Complete();
            }

            return themeIdentity;
        }

        /// <summary>
        /// Retrieves the recent sites
        /// </summary>
        /// <param name="resourceIdentity">the identity of the resource </param>
        /// <returns>returns back a site collection</returns>
        public SiteIdentityCollection GetRecentSites(ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ResourceIdentity Id", resourceIdentity.Id);
            SiteIdentityCollection siteCollection = new SiteIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                siteCollection = RepositoryFactory.CreateFormRepository().GetRecentSites(resourceIdentity);

                transactionScope.Complete();
            }

            return siteCollection;
        }

        /// <summary>
        /// Retrieves languages for a particular site identity.
        /// </summary>
        /// <param name="siteIdentity">contains id information of site</param>
        /// <returns>collection containing language and menu identity</returns>
        public SiteLanguageCollection RetrieveSiteLanguages(SiteIdentity siteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("siteIdentity", siteIdentity);
            SiteLanguageCollection siteLanguages = new SiteLanguageCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                siteLanguages = RepositoryFactory.CreateFormRepository().RetrieveSiteLanguages(siteIdentity);
                transactionScope.Complete();
            }

            return siteLanguages;
        }

        /// <summary>
        /// Allows the consumer to check the existence of passed identity and retrieve the 
        /// identity with latest version information
        /// </summary>
        /// <param name="siteIdentity">identity of a site of which version needs to be retrieved</param>
        /// <returns>same identity object supplied in arguments, containing latest version information</returns>
        public SiteIdentity GetSiteIdentity(SiteIdentity siteIdentity)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                siteIdentity = RepositoryFactory.CreateFormRepository().GetSiteIdentity(siteIdentity);
                transactionScope.Complete();
            }

            return siteIdentity;
        }

        /// <summary>
        /// Gets localised strings for a form.
        /// </summary>
        /// <param name="formIdentity">The form Identity</param>
        /// <param name="language">The language for which strings needs to be retrieved</param>
        /// <returns>Returns the localised strings</returns>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localised", Justification = "This is OK")]
        public LocalisedStringCollection GetFormLocalisedStrings(FormIdentity formIdentity, string language)
        {
            LocalisedStringCollection localisedStrings = new LocalisedStringCollection();

            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                LocalisationIdentity localisationIdentity = new LocalisationIdentity { Id = formIdentity.Id, Version = formIdentity.Version, Language = language };
                localisedStrings = serverRepository.GetLocalisedStrings(localisationIdentity);
                transactionScope.Complete();
            }

            return localisedStrings;
        }

        /// <summary>
        /// Get the Form Type Identity for the specified Form Type Identity
        /// </summary>
        /// <param name="formTypeIdentity">The form Type Identity</param>
        /// <returns>The form Type Identity</returns>
        public FormTypeIdentity GetFormTypeIdentity(FormTypeIdentity formTypeIdentity)
        {
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formTypeIdentity = RepositoryFactory.CreateFormRepository().GetFormTypeIdentity(formTypeIdentity);
                transactionScope.Complete();
            }

            return formTypeIdentity;
        }

        /// <summary>
        /// Gets the site summary for the specified site identity and target device
        /// </summary>
        /// <param name="siteIdentity">Site Identity</param>
        /// <param name="targetDevice">Target device</param>
        /// <returns>Returns the site summary</returns>
        public SiteSummary GetSiteSummary(SiteIdentity siteIdentity, FormTargetDevice targetDevice)
        {
            SiteSummary siteSummary = new SiteSummary();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                siteSummary = RepositoryFactory.CreateFormRepository().GetSiteSummary(siteIdentity, targetDevice);
                transactionScope.Complete();
            }

            return siteSummary;
        }

        /// <summary>
        /// Get form Name
        /// </summary>
        /// <param name="formId">Form Identity</param>
        /// <returns>form identity</returns>
        public string GetFormName(string formId)
        {
            string taskName;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                taskName = RepositoryFactory.CreateFormRepository().GetFormName(formId);
                transactionScope.Complete();
            }

            return taskName;
        }

        /// <summary>
        /// Retrieves latest form identities.
        /// </summary>
        /// <param name="formIds">form identities</param>
        /// <returns>latest form identities</returns>
        public FormIdentityCollection GetLatestFormIdentities(StringCollection formIds)
        {
            FormIdentityCollection forms = new FormIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                forms = RepositoryFactory.CreateFormRepository().GetLatestFormIdentities(formIds);
                transactionScope.Complete();
            }

            return forms;
        }

        /// <summary>
        /// Gets Capture Form Identities information whose data is present in database.
        /// </summary>
        /// <returns>Returns the Form Identity Collection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Required here")]
        public FormIdentityCollection GetCaptureFormIdentities()
        {
            FormIdentityCollection forms = new FormIdentityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                forms = RepositoryFactory.CreateFormRepository().GetCaptureFormIdentities();
                transactionScope.Complete();
            }

            return forms;
        }

        /// <summary>
        /// Gets MFP Form Identities information whose data is present in database.
        /// </summary>
        /// <returns>Returns the MFP Form Identity Collection</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method is required")]
        public FormIdentityCollection GetMFPFormIdentities()
        {
            FormIdentityCollection forms = new FormIdentityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                forms = RepositoryFactory.CreateFormRepository().GetMFPFormIdentities();
                transactionScope.Complete();
            }

            return forms;
        }

        /// <summary>
        /// Get forms to delete based on input parameter
        /// </summary>
        /// <param name="numberToRetain">
        /// Holds the number of last form forms to retain
        /// </param>
        /// <returns>
        /// Returns the collection of Forms to be deleted
        /// </returns>
        public FormIdentityCollection GetFormsToDelete(short numberToRetain)
        {
            FormIdentityCollection forms = new FormIdentityCollection();           

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                forms = RepositoryFactory.CreateFormRepository().GetFormsToDelete(numberToRetain);
                transactionScope.Complete();
            }

            return forms;
        }

        /// <summary>
        /// Get forms to delete based on form ID
        /// </summary>
        /// <param name="formId">Contains Id of the Form</param>
        /// <returns>Returns the form identity</returns>
        public FormIdentity GetFormToDelete(string formId)
        {
            FormIdentity formIdentity = new FormIdentity();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formIdentity = RepositoryFactory.CreateFormRepository().GetFormToDelete(formId);
                transactionScope.Complete();
            }

            return formIdentity;
        }

        /// <summary>
        /// Get forms based on forms identity
        /// </summary>
        /// <param name="collection">Form identity collection</param>
        /// <returns>The collection of summary information</returns>
        public FormCollection GetFormsByIdentities(StringCollection collection)
        {
            FormCollection forms = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                forms = RepositoryFactory.CreateFormRepository().GetForms2(collection, null, false, false);
                transactionScope.Complete();
            }

            return forms;
        }

        /// <summary>
        /// Get form templates based on form template identity
        /// </summary>
        /// <param name="collection">Form template identity collection</param>
        /// <returns>The Form templates</returns>
        public FormTemplateCollection GetFormTemplatesByIdentities(StringCollection collection)
        {
            FormTemplateCollection forms = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                forms = RepositoryFactory.CreateFormRepository().GetFormTemplates(collection);
                transactionScope.Complete();
            }

            return forms;
        }

        /// <summary>
        /// Gets the forms
        /// </summary>
        /// <param name="formFilter">
        /// formFilter Used to filter the retrieved forms.
        /// </param>
        /// <returns>The collection of Forms</returns>
        public FormCollection GetForms2(FormFilter formFilter)
        {
            FormCollection formCollection = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formCollection = RepositoryFactory.CreateFormRepository().GetForms2(new StringCollection(), formFilter, formFilter == null, true);
                transactionScope.Complete();
            }

            return formCollection;
        }

        /// <summary>
        /// Gets a collection of sites based on identities
        /// </summary>
        /// <param name="siteIdCollection">Site Id collection</param>
        /// <returns>Site collection</returns>
        public SiteCollection GetSitesByIdentities(StringCollection siteIdCollection)
        {
            SiteCollection siteCollection = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                siteCollection = RepositoryFactory.CreateFormRepository().GetSites(siteIdCollection);
                transactionScope.Complete();
            }

            return siteCollection;
        }


        /// <summary>
        /// Retrieves a collection of themes based on the theme identifiers
        /// </summary>
        /// <param name="themeIds">theme identifiers</param>
        /// <param name="getAll">Flag - Whether to get all themes or based on theme identifiers</param>
        /// <returns>theme collection based on the theme identifiers</returns>
        public ThemeCollection GetThemes(StringCollection themeIds, bool getAll)
        {
            ThemeCollection themeCollection = null;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                themeCollection = RepositoryFactory.CreateFormRepository().GetThemes(themeIds, getAll);

                transactionScope.Complete();
            }

            return themeCollection;
        }

        /// <summary>
        /// Gets the identities of themes based on the resource Id and filter
        /// </summary>
        /// <param name="resourceId">Resource Identifier</param>
        /// <param name="filter">Theme filter</param>
        /// <returns>Returns the theme identity collection</returns>
        public ThemeIdentityCollection GetThemeIdentities(string resourceId, ThemeFilter filter)
        {
            ThemeIdentityCollection themeIdentities = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                themeIdentities = RepositoryFactory.CreateFormRepository().GetThemeIdentities(resourceId, filter);
                transactionScope.Complete();
            }

            return themeIdentities;
        }

        /// <summary>
        /// Gets all form identities matching the passed filtering criteria.
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        /// <returns>Returns matching form identities.</returns>
        public FormIdentityCollection GetFormIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            FormIdentityCollection formIdentities = new FormIdentityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formIdentities = RepositoryFactory.CreateFormRepository().GetFormIdentitiesForCategories(packageArtifactFilter);
                transactionScope.Complete();
            }

            return formIdentities;
        }

        /// <summary>
        /// Gets all navigation identities matching the passed filtering criteria.
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        /// <returns>Returns matching navigation identities.</returns>
        public NavigationMenuIdentityCollection GetNavigationIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            NavigationMenuIdentityCollection navigationIdentities = new NavigationMenuIdentityCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                navigationIdentities = RepositoryFactory.CreateFormRepository().GetNavigationIdentitiesForCategories(packageArtifactFilter);
                transactionScope.Complete();
            }

            return navigationIdentities;
        }

        /// <summary>
        /// Gets all site identities matching the passed filtering criteria.
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        /// <returns>Returns matching site identities.</returns>
        public SiteIdentityCollection GetSiteIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            SiteIdentityCollection siteIdentities = new SiteIdentityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                siteIdentities = RepositoryFactory.CreateFormRepository().GetSiteIdentitiesForCategories(packageArtifactFilter);
                transactionScope.Complete();
            }

            return siteIdentities;
        }

        /// <summary>
        /// Gets all theme identities matching the passed filtering criteria.
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        /// <returns>Returns matching theme identities.</returns>
        public ThemeIdentityCollection GetThemeIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            ThemeIdentityCollection themeIdentities = new ThemeIdentityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                themeIdentities = RepositoryFactory.CreateFormRepository().GetThemeIdentitiesForCategories(packageArtifactFilter);
                transactionScope.Complete();
            }

            return themeIdentities;
        }

        /// <summary>
        /// Gets all form template identities matching the passed filtering criteria.
        /// </summary>
        /// <param name="packageArtifactFilter">The package artifact filter.</param>
        /// <returns>Returns matching form template identities.</returns>
        public FormTemplateIdentityCollection GetFormTemplateIdentitiesForCategories(PackageArtifactFilter packageArtifactFilter)
        {
            ArgumentValidator.ValidateForNotNull("packageArtifactFilter", packageArtifactFilter);

            FormTemplateIdentityCollection formTemplateIdentities = new FormTemplateIdentityCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formTemplateIdentities = RepositoryFactory.CreateFormRepository().GetFormTemplateIdentitiesForCategories(packageArtifactFilter);
                transactionScope.Complete();
            }

            return formTemplateIdentities;
        }

        /// <summary>
        /// Gets the form variant for the specified identity.
        /// </summary>
        /// <param name="variantIdentity">form variant identity</param>
        /// <returns>form variant details</returns>
        public FormVariant GetFormVariant(VariantIdentity variantIdentity)
        {
            FormVariant formVariant = new FormVariant();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formVariant = RepositoryFactory.CreateFormRepository().GetFormVariant(variantIdentity);
                transactionScope.Complete();
            }

            return formVariant;
        }

        /// <summary>
        /// get the form variant identiy
        /// </summary>
        /// <param name="formName">form name</param>
        /// <param name="formVariantName">form variants name</param>
        /// <returns>form varaint identifier</returns>
        public VariantIdentity GetFormVariantIdentity(string formName, string formVariantName)
        {
            VariantIdentity variantIdentity = new VariantIdentity();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                variantIdentity = RepositoryFactory.CreateFormRepository().GetFormVariantIdentity(formName, formVariantName);
                transactionScope.Complete();
            }

            return variantIdentity;
        }

        /// <summary>
        /// Check if form variant is locked or not.
        /// </summary>
        /// <param name="variantIdentity">identity of the variant</param>
        /// <returns>identity of the resource holding the lock on the form variant.</returns>
        public ResourceIdentity IsFormVariantLocked(VariantIdentity variantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variantIdentity id", variantIdentity.Id);
            ResourceIdentity resourceIdentity = new ResourceIdentity();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                resourceIdentity = RepositoryFactory.CreateFormRepository().IsFormVariantLocked(variantIdentity);
                transactionScope.Complete();
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Get the forms that are associated with the given form/variant/condition.
        /// </summary>
        /// <param name="formIdentity">Form identifier for which associations are to be retrieved.</param>
        /// <param name="formAssociationsFilter">Filters for which associations are to be retrieved.</param>
        /// <param name="formTargetDevice">Contains the form target device filter.</param>
        /// <returns>form association object.</returns>
        public FormAssociations GetFormAssociations(FormIdentity formIdentity, FormAssociationsFilter formAssociationsFilter, FormTargetDevice formTargetDevice)
        {
            FormAssociations formAssociations = new FormAssociations();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formAssociations = RepositoryFactory.CreateFormRepository().GetFormAssociations(formIdentity, formAssociationsFilter, formTargetDevice);
                transactionScope.Complete();
            }

            return formAssociations;
        }

        /// <summary>
        /// Get list of variants saved for the form.
        /// </summary>
        /// <param name="formIdentity">form identity</param>
        /// <returns>variant summary collection</returns>
        public VariantSummaryCollection GetFormVariants(FormIdentity formIdentity)
        {
            VariantSummaryCollection variantSummaries = new VariantSummaryCollection();

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                variantSummaries = RepositoryFactory.CreateFormRepository().GetFormVariants(formIdentity);
                transactionScope.Complete();
            }

            return variantSummaries;
        }

        /// <summary>
        /// Gets the capture control layout details.
        /// </summary>
        /// <param name="identity">The capture control layout identity, whose details are required</param>
        /// <returns>The details of the requested capture control layout</returns>
        public CaptureControlLayout GetCaptureControlLayout(CaptureControlLayoutIdentity identity)
        {
            CaptureControlLayout captureControlLayout = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                captureControlLayout = RepositoryFactory.CreateFormRepository().GetCaptureControlLayout(identity);
                transactionScope.Complete();
            }

            return captureControlLayout;
        }

        /// <summary>
        /// Gets the default capture control layout for the given capture control type.
        /// </summary>
        /// <param name="captureControlType">The control type for whom the default layout has to be retrieved</param>
        /// <returns>The details of the default layout</returns>
        public CaptureControlLayout GetDefaultCaptureControlLayout(FormControlType captureControlType)
        {
            CaptureControlLayout captureControlLayout = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                captureControlLayout = RepositoryFactory.CreateFormRepository().GetDefaultCaptureControlLayout(captureControlType);
                transactionScope.Complete();
            }

            return captureControlLayout;
        }

        /// <summary>
        /// Gets the capture control layouts identity collection for a given capture control type.
        /// </summary>
        /// <param name="captureControlType">The control type for whom all associated layouts have to be retrieved</param>
        /// <returns>The identity collection of capture control layouts</returns>
        public CaptureControlLayoutIdentityCollection GetCaptureControlLayouts(FormControlType captureControlType)
        {
            CaptureControlLayoutIdentityCollection captureControlLayoutIdentityCollection = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                captureControlLayoutIdentityCollection = RepositoryFactory.CreateFormRepository().GetCaptureControlLayouts(captureControlType);
                transactionScope.Complete();
            }

            return captureControlLayoutIdentityCollection;
        }

        /// <summary>
        /// Gets the capture control layouts identity collection for all supported capture control types.
        /// </summary>
        /// <returns>The identity collection of capture control layouts</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public CaptureControlLayoutSummaryCollection GetAllCaptureControlLayouts()
        {
            CaptureControlLayoutSummaryCollection captureControlLayoutSummaryCollection = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                captureControlLayoutSummaryCollection = RepositoryFactory.CreateFormRepository().GetAllCaptureControlLayouts();
                transactionScope.Complete();
            }

            return captureControlLayoutSummaryCollection;
        }

        /// <summary>
        /// Gets the Capture Control Layouts
        /// </summary>
        /// <param name="identityCollection">Collection of capture control layout identities</param>
        /// <returns>Collection of Capture Control Layouts</returns>
        public CaptureControlLayoutCollection GetCaptureControlLayoutsByIdentities(StringCollection identityCollection)
        {
            CaptureControlLayoutCollection captureControlLayoutSummaryCollection = new CaptureControlLayoutCollection();
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                captureControlLayoutSummaryCollection = RepositoryFactory.CreateFormRepository().GetCaptureControlLayoutsByIdentities(identityCollection);
                transactionScope.Complete();
            }

            return captureControlLayoutSummaryCollection;
        }

        /// <summary>
        /// Gets the unique form name.
        /// </summary>
        /// <param name="formIdentity">Form identity for which copy to be done</param>
        /// <param name="copyNumber">Input with zero value and output will be with incremental for sequence database calls</param>
        /// <returns>unique form name</returns>
        public string GetUniqueFormName(FormIdentity formIdentity, short copyNumber)
        {
            string uniqueName = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                uniqueName = RepositoryFactory.CreateFormRepository().GetUniqueFormName(formIdentity, copyNumber);
                transactionScope.Complete();
            }

            return uniqueName;
        }

        /// <summary>
        /// Gets the unique form template name.
        /// </summary>
        /// <param name="formTemplateIdentity">formTemplateIdentity for which copy to be done</param>
        /// <param name="copyNumber">Input with zero value and output will be with incremental for sequence database calls</param>
        /// <returns>unique form template name</returns>
        public string GetUniqueFormTemplateName(FormTemplateIdentity formTemplateIdentity, short copyNumber)
        {
            string nameGenerated = null;
            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                nameGenerated = RepositoryFactory.CreateFormRepository().GetUniqueFormTemplateName(formTemplateIdentity, copyNumber);
                transactionScope.Complete();
            }

            return nameGenerated;
        }

        /// <summary>
        /// Validate whether the site exists with the given identity
        /// </summary>
        /// <param name="siteIdentity">contains the complete site identity information</param>
        /// <returns>true if the site exists, otherwise false</returns>
        public bool DoesSiteExist(SiteIdentity siteIdentity)
        {
            bool doesSiteExist = false;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                doesSiteExist = RepositoryFactory.CreateFormRepository().DoesSiteExist(siteIdentity);
                transactionScope.Complete();
            }

            return doesSiteExist;
        }

        /// <summary>
        /// Checks if form is referenced in any other forms.
        /// </summary>
        /// <param name="referenceId">contains the referenced form ID</param>
        /// <param name="referenceType">contains the reference type</param>
        /// <returns>true if form is referenced in other forms else false.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InForms")]
        public bool IsReferenceUsedInForms(string referenceId, short referenceType)
        {
            bool formReferenceExist = false;

            using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                formReferenceExist = RepositoryFactory.CreateFormRepository().IsReferenceUsedInforms(referenceId, referenceType);
                transactionScope.Complete();
            }

            return formReferenceExist;
        }

        /// <summary>
        /// Get the navigation menu identity for the specified input identity
        /// </summary>
        /// <param name="navigationMenuIdentity">Input navigation menu identity</param>
        /// <param name="retainNavigationName">Flag whether to retain navigation name or get the name from db.</param>
        /// <returns>The navigation menu identity </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is required")]
        private NavigationMenuIdentity GetNavigationMenu(NavigationMenuIdentity navigationMenuIdentity, bool retainNavigationName = false)
        {
            NavigationMenu menu = new NavigationMenu();
                        
            if (navigationMenuIdentity != null && !string.IsNullOrEmpty(navigationMenuIdentity.Id))
            {
                menu = RepositoryFactory.CreateServerRepository().GetNavigationMenu(navigationMenuIdentity, false);
                if (menu == null)
                {
                    if (!retainNavigationName)
                    {
                        navigationMenuIdentity.Name = ErrorStrings.GetErrorString(ErrorCode.OrphanFormNavigationMenu);
                    }                    
                }
                else
                {
                    navigationMenuIdentity.Name = menu.Identity.Name;
                }
            }
            return navigationMenuIdentity;
        }

        /// <summary>
        /// Specifies whether the form type is valid for form variant or not.
        /// </summary>
        /// <param name="formType">form type</param>
        /// <returns>true if it is a valid type otherwise false.</returns>
        private bool IsValidFormTypeForFormVariant(FormType formType)
        {
            bool isValidFormType = true;

            switch (formType)
            {
                case FormType.Dialog:
                case FormType.Error:
                case FormType.MobileError:
                case FormType.Login:
                case FormType.Link:
                case FormType.ExternalLink:
                case FormType.TaskList:
                case FormType.TaskProperty:
                case FormType.Results:
                case FormType.Runtime:
                case FormType.SearchResults:
                case FormType.SearchStart:
                case FormType.DocumentList:
                case FormType.DocumentExport:
                case FormType.Batch:
                case FormType.BatchList:
                case FormType.CaptureFreeForm:
                case FormType.CaptureIndexing:
                    isValidFormType = false;
                    break;
                default:
                    isValidFormType = true;
                    break;
            }

            return isValidFormType;
        }
    }
}
