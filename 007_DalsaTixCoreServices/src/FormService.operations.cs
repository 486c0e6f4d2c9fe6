/*
 * Implements the form, site, theme, template and connection-string operations of the form service
 * contract as thin wrappers. Every wrapper except RetrieveSiteLanguages runs
 * SessionValidator.Validate first. Each then creates a fresh FormReader, FormWriter, FormBuilder
 * or StandardFormBuilder and returns its result, so nothing is cached or shared between calls. Any
 * exception, including a rejected session, is caught and replaced by the object that
 * ExceptionHandler.ProcessExceptionAsFault returns. Most wrappers discard the identity that
 * Validate returns; the filter, recent-item, lock and theme-identity calls use it. The add, copy
 * and build calls ask Validate for a Forms create permission as well.
 */
using System;
using System.Collections.Generic;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.BuildForms;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// The form, site and theme operations of the contract that hand straight on to the form
    /// reader and writer.
    /// </summary>
    public partial class FormService
    {
        /// <summary>
        /// Connection strings are handled as plain strings. Add, update and delete each pass the
        /// text straight to FormWriter with no check at this layer.
        /// </summary>
        public void AddConnectionString(string sessionId, string connectionString)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Only the session is checked here; the caller's identity is not handed to the
                // writer.
                new FormWriter().AddConnectionString(connectionString);
            }
            catch (System.Exception exception)
            {
                // Every catch in this file has this shape. It takes any exception and throws what
                // ProcessExceptionAsFault returns for it, always with true as the second argument.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The layout identity goes to the writer as is. No existence check is made first.
        /// </summary>
        public void DeleteCaptureControlLayout(string sessionId, CaptureControlLayoutIdentity identity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new FormWriter().DeleteCaptureControlLayout(identity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The string itself is what the writer receives; there is no separate identity for a
        /// connection string.
        /// </summary>
        public void DeleteConnectionString(string sessionId, string connectionString)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new FormWriter().DeleteConnectionString(connectionString);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// A valid session is enough at this layer. No Forms permission is requested, unlike
        /// AddForm, and only the site identity reaches the writer.
        /// </summary>
        public void DeleteSite(string sessionId, SiteIdentity siteIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new FormWriter().DeleteSite(siteIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Mirrors DeleteSite for themes: session check, then the writer, with no caller identity
        /// passed.
        /// </summary>
        public void DeleteTheme(string sessionId, ThemeIdentity themeIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new FormWriter().DeleteTheme(themeIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The default form is looked up by site name and target device, not by a SiteIdentity.
        /// </summary>
        public string GetDefaultFormNameForSite(string sessionId, string siteName, FormTargetDevice targetDevice)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetDefaultFormNameForSite(siteName, targetDevice);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// retainNavigationName is passed through unchanged. GetFormCacheData reads forms through
        /// the reader's one-argument GetForm instead.
        /// </summary>
        public Form GetForm(string sessionId, FormIdentity formIdentity, bool retainNavigationName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // A fresh reader per call means nothing read here is reused by later calls through
                // this wrapper.
                return new FormReader().GetForm(formIdentity, retainNavigationName);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Identity in, identity out. GetFormTemplateIdentity, GetFormTypeIdentity, GetSiteIdentity
        /// and GetThemeIdentity below follow the same pattern.
        /// </summary>
        public FormIdentity GetFormIdentity(string sessionId, FormIdentity formIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetFormIdentity(formIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The language is a plain string passed as given. No default language is chosen here when
        /// it is null or empty.
        /// </summary>
        public LocalisedStringCollection GetFormLocalisedStrings(string sessionId, FormIdentity formIdentity, string language)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetFormLocalisedStrings(formIdentity, language);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Takes a bare form id rather than a FormIdentity, so no version is supplied.
        /// </summary>
        public string GetFormName(string sessionId, string formId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetFormName(formId);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormTemplate GetFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetFormTemplate(formTemplateIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormTemplateIdentity GetFormTemplateIdentity(string sessionId, FormTemplateIdentity formTemplateIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetFormTemplateIdentity(formTemplateIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Lists the versions of one template. GetFormVersions below does the same for forms, with
        /// FormSummary2Collection as its result.
        /// </summary>
        public FormTemplateSummaryCollection GetFormTemplateVersions(string sessionId, FormTemplateIdentity formTemplateIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetFormTemplateVersions(formTemplateIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormTemplateSummaryCollection GetFormTemplates(string sessionId, FormTemplateFilter formTemplateFilter)
        {
            try
            {
                // Validate's result is kept only to supply a default owner for the filter.
                ResourceIdentity caller = SessionValidator.Validate(ref sessionId);
                // A filter without a ResourceIdentity gets the caller's identity. For example, a
                // filter with a null ResourceIdentity sent by user U goes to the reader naming U,
                // while a filter that already names a resource is left alone. The filter is not
                // null-checked, so a null filter ends in the catch as a fault.
                formTemplateFilter.ResourceIdentity = formTemplateFilter.ResourceIdentity ?? caller;
                return new FormReader().GetFormTemplates(formTemplateFilter);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormType GetFormType(string sessionId, FormIdentity formIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetFormType(formIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormTypeIdentity GetFormTypeIdentity(string sessionId, FormTypeIdentity formTypeIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetFormTypeIdentity(formTypeIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormSummary2Collection GetFormVersions(string sessionId, FormIdentity formIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetFormVersions(formIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormSummary2Collection GetForms(string sessionId, FormFilter formFilter)
        {
            try
            {
                ResourceIdentity caller = SessionValidator.Validate(ref sessionId);
                // Uses the same defaulting as GetFormTemplates, writing the caller's identity into
                // the client's filter object only when its ResourceIdentity is null. A null filter
                // fails here in the same way.
                formFilter.ResourceIdentity = formFilter.ResourceIdentity ?? caller;
                return new FormReader().GetForms(formFilter);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The version comes back as a double straight from the reader.
        /// </summary>
        public double GetLatestFormVersion(string sessionId, FormIdentity formIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetLatestFormVersion(formIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Lets the client choose the target device. GetFormCacheData always asks for
        /// FormTargetDevice.Default.
        /// </summary>
        public RuntimeFormSummary GetRuntimeFormSummary(string sessionId, RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetRuntimeFormSummary(runtimeFormIdentity, formTargetDevice);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public Site GetSite(string sessionId, SiteIdentity siteIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetSite(siteIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public SiteIdentity GetSiteIdentity(string sessionId, SiteIdentity siteIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetSiteIdentity(siteIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public SiteSummary GetSiteSummary(string sessionId, SiteIdentity siteIdentity, FormTargetDevice targetDevice)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetSiteSummary(siteIdentity, targetDevice);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public SiteIdentityCollection GetSites(string sessionId, SiteFilter filter)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // Unlike GetForms, a null filter is allowed here and reaches the reader as null.
                // Only a non-null filter gets the caller as its default ResourceIdentity.
                if (filter != null)
                {
                    filter.ResourceIdentity = filter.ResourceIdentity ?? resourceIdentity;
                }

                return new FormReader().GetSites(filter);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public ThemeIdentity GetThemeIdentity(string sessionId, ThemeIdentity themeIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().GetThemeIdentity(themeIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Compatibility is asked for a process activity identity, not a form identity. The rule
        /// itself is applied by the reader.
        /// </summary>
        public bool IsFormCompatible(string sessionId, ProcessActivityIdentity processActivityIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().IsFormCompatible(processActivityIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The result is a ResourceIdentity rather than a bool. What a null result means is settled
        /// by the reader.
        /// </summary>
        public ResourceIdentity IsFormLocked(string sessionId, FormIdentity formIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().IsFormLocked(formIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The answer is an int passed through from the reader, not a bool.
        /// </summary>
        public int IsProcessExists(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().IsProcessExists(processIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The last-modified user and date come from the arguments, not from the validated session.
        /// The returned DateTime is whatever the writer gives back.
        /// </summary>
        public DateTime RenameForm(string sessionId, string solutionId, Form newForm, FormIdentity oldFormIdentity, ResourceIdentity lastModifiedUser, DateTime lastModifiedDate)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormWriter().RenameForm(solutionId, newForm, oldFormIdentity, lastModifiedUser, lastModifiedDate);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Takes only the session; base form types are not filtered by caller or by any other
        /// argument.
        /// </summary>
        public FormTypeCollection RetrieveBaseFormTypes(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveBaseFormTypes();
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Connection strings come back as a List of strings rather than a typed collection.
        /// </summary>
        public List<string> RetrieveConnectionStrings(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveConnectionStrings();
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Both names go to the reader as strings. RetrieveControlActions and RetrieveControlStyles
        /// below take only the control name.
        /// </summary>
        public FormActionCollection RetrieveControlActionEvents(string sessionId, string controlName, string actionName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveControlActionEvents(controlName, actionName);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public List<string> RetrieveControlActions(string sessionId, string controlName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveControlActions(controlName);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public StyleCollection RetrieveControlStyles(string sessionId, string controlName)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveControlStyles(controlName);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public DeployerEntityCollection RetrieveDeployers(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveDeployers();
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The CSS file is named by a string and passed on untouched. No path check is made at this
        /// layer.
        /// </summary>
        public List<string> RetrieveFormColours(string sessionId, string cssFile)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveFormColours(cssFile);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The given session id is validated, but it is not passed to the reader. The returned
        /// string is whatever the reader's parameterless RetrieveSessionId yields.
        /// </summary>
        public string RetrieveSessionId(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveSessionId();
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public ThemeCollection RetrieveStyleList(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveStyleList();
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// adapterId is the only input and goes through unchanged.
        /// </summary>
        public SubFormTypeCollection RetrieveSubFormTypes(string sessionId, string adapterId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveSubFormTypes(adapterId);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public Theme RetrieveThemeDetails(string sessionId, ThemeIdentity themeIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveThemeDetails(themeIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Unlike GetThemeIdentities below, the theme filter receives no caller identity here.
        /// </summary>
        public ThemeCollection RetrieveThemes(string sessionId, ThemeFilter filter)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new FormReader().RetrieveThemes(filter);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Takes a filter and a form identity and passes no caller identity. UnLockForm below sends
        /// the caller with its force flag.
        /// </summary>
        public void UNLockFormForce(string sessionId, FormFilter formFilter, FormIdentity formIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new FormWriter().UNLockFormForce(formFilter, formIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The resource written with the activity details is the resource argument, not the
        /// identity that Validate returns.
        /// </summary>
        public void UpdateAssociatedFile(string sessionId, LiveActivityCollection liveActivityDetails, ResourceIdentity resource)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new FormWriter().UpdateAssociatedFile(liveActivityDetails, resource);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The new value is passed first and the old value second, in the order the writer takes
        /// them.
        /// </summary>
        public void UpdateConnectionString(string sessionId, string connectionString, string oldConnectionString)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new FormWriter().UpdateConnectionString(connectionString, oldConnectionString);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// numberOfForms is not range-checked; zero or negative values reach the reader as given.
        /// The list is always asked for the session's own identity.
        /// </summary>
        public RecentFormCollection GetRecentForms(string sessionId, int numberOfForms)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new FormReader().GetRecentForms(resourceIdentity, numberOfForms);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Recent sites are read for the identity returned by Validate, so a client cannot ask for
        /// another user's list through this call.
        /// </summary>
        public SiteIdentityCollection GetRecentSites(string sessionId)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new FormReader().GetRecentSites(resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The resource identity from Validate is passed with the form. The lock is therefore
        /// requested for the session's caller, not for a resource the client names.
        /// </summary>
        public void LockForm(string sessionId, FormIdentity formIdentity)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                new FormWriter().LockForm(formIdentity, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Same as LockForm for templates, again using the session's identity.
        /// </summary>
        public void LockFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                new FormWriter().LockFormTemplate(formTemplateIdentity, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Both force and the caller's identity go to the writer. What force changes is decided
        /// there.
        /// </summary>
        public void UnLockForm(string sessionId, FormIdentity formIdentity, bool force)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                new FormWriter().UnLockForm(formIdentity, force, resourceIdentity);
            }
            catch (System.Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    

        /// <summary>
        /// Validate is also given AclType.Forms and PermissionType.Create, so the session must hold
        /// that permission. CopyForm, CopyFormTemplate, BuildStandardForm and
        /// InitializeStandardForm make the same request.
        /// </summary>
        public FormIdentity AddForm(string sessionId, Form form)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                return new FormWriter().AddForm(form);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Only a valid session is required, not the Forms create permission that AddForm asks for.
        /// </summary>
        public SiteIdentity AddSite(string sessionId, Site site)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The writer takes a RollbackLog by ref. It starts null here, and whatever the
                // writer leaves in it is not used after the call.
                RollbackLog rollbackLog = null;
                return new FormWriter().AddSite(site, false, false, ref rollbackLog);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The site goes to the writer as sent, with a fixed false flag.
        /// </summary>
        public void UpdateSite(string sessionId, Site site)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new FormWriter().UpdateSite(site, false);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Follows AddSite's pattern for themes: a null RollbackLog by ref, two false flags and
        /// nothing returned.
        /// </summary>
        public void NewTheme(string sessionId, Theme theme)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                RollbackLog rollbackLog = null;
                new FormWriter().NewTheme(theme, false, false, ref rollbackLog);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Mirrors UpdateSite, passing the theme with a fixed false flag.
        /// </summary>
        public void UpdateTheme(string sessionId, Theme theme)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                new FormWriter().UpdateTheme(theme, false);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Only the caller's Id, not the whole ResourceIdentity, goes to the reader alongside the
        /// filter. The filter object itself is left unchanged.
        /// </summary>
        public ThemeIdentityCollection GetThemeIdentities(string sessionId, ThemeFilter filter)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                return new FormReader().GetThemeIdentities(resourceIdentity.Id, filter);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// The one method in this file without a session id. No session check runs, but exceptions
        /// are still turned into faults.
        /// </summary>
        public SiteLanguageCollection RetrieveSiteLanguages(SiteIdentity siteIdentity)
        {
            try
            {
                return new FormReader().RetrieveSiteLanguages(siteIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// sessionId is passed to Validate by ref and then handed to FormBuilder, so the builder
        /// receives whatever value Validate leaves in it.
        /// </summary>
        public FormIdentity CopyForm(string sessionId, FormIdentity formIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                return new FormBuilder().CopyForm(sessionId, formIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Copies a template under the same Forms create permission and with the same session
        /// handling as CopyForm.
        /// </summary>
        public FormTemplateIdentity CopyFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                return new FormBuilder().CopyFormTemplate(sessionId, formTemplateIdentity);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// A new StandardFormBuilder is made from the build data on each call. GenerateStandardForm
        /// receives the session id and returns a FormIdentity.
        /// </summary>
        public FormIdentity BuildStandardForm(string sessionId, BuildStandardFormData buildFormData)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                return new StandardFormBuilder(buildFormData).GenerateStandardForm(sessionId);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Uses the same permission check and builder as BuildStandardForm but calls
        /// InitializeStandardForm. That method takes no session id and returns a Form rather than
        /// an identity.
        /// </summary>
        public Form InitializeStandardForm(string sessionId, BuildStandardFormData buildFormData)
        {
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                return new StandardFormBuilder(buildFormData).InitializeStandardForm();
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }
    }
}
