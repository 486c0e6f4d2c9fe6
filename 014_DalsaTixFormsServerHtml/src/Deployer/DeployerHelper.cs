/*
 * Builds the file names under which forms and navigation menus are deployed, checks whether a
 * navigation menu's script file already exists, deploys the missing ones, and deletes older
 * deployed files. The horizontal and vertical navigation methods add an "_H" or "_V" suffix to the
 * menu name and ask HasNavigationDeployed for a path built from that name, the menu's
 * LastModifiedDate and a device suffix. Only when that file is missing do they fetch the menu from
 * the core server service, delete files that share its name prefix, run a NavigationDeployer from
 * NavigationDeployerFactory and save its output. Session variables are fetched only when the
 * caller passes null and are handed back by ref, so one fetch can serve several calls. Form file
 * names come from GetDeployedFileNamePartForForm, and RemovePreviousDeployedFormVersions builds
 * the same names again to make its delete pattern, so the two must change together.
 */
#pragma warning disable CS1591
namespace DalsaTix.FormsServer.Html.Deployer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Web;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Http;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.FormsServer.Html.Constants;
    using DalsaTix.FormsServer.Html.Deployer.Navigation;
    using DalsaTix.FormsServer.Html.Navigation;

    /// <summary>
    /// A class to help in the deployment of forms.
    /// </summary>
    public class DeployerHelper
    {
        /// <summary>
        /// Obtains the truncated form name for form deployment.
        /// </summary>
        /// <param name="formName">Name of the form.</param>
        /// <returns>a formName string</returns>
        public static string GetTruncatedFormNameForFormDeployment(string formName)
        {
            // A null name, or one of 20 characters or fewer, is returned as it is. A longer one
            // keeps only its first 20 characters, so "QuarterlyExpenseReportForm" (26 characters)
            // becomes "QuarterlyExpenseRepo".
            if (formName == null || formName.Length <= 20)
            {
                return formName;
            }

            return formName.Substring(0, 20);
        }

        /// <summary>
        /// Gets the truncated name of the form for a .NET form assembly.
        /// </summary>
        /// <param name="formName">Name of the form.</param>
        /// <param name="isGenericDocumentOrFolderForm">if set to <c>true</c> [is generic document or folder form].</param>
        /// <returns>a formName</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
        public static string GetTruncatedFormNameForGeneratedFormAssembly(string formName, bool isGenericDocumentOrFolderForm = false)
        {
            // The result is empty unless the flag is set and the name is non-empty. Any suffix
            // other than the four listed also gives an empty string.
            var truncatedFormName = string.Empty;
            if (isGenericDocumentOrFolderForm && !string.IsNullOrEmpty(formName))
            {
                // The text after the last underscore is the kind. With no underscore, LastIndexOf
                // returns -1, so Substring(0) takes the whole name and a bare "Scan" still maps to
                // "Scan". For example, "Invoice_Validation" gives "Validation", which matches
                // "_Validation" and returns "Val".
                var fromNameForAssembly = formName.Substring((formName.LastIndexOf("_", StringComparison.Ordinal)) + 1);
                // A name ending in an underscore leaves an empty kind, so the switch sees just
                // "_", matches no case and the result stays empty.
                switch ("_" + fromNameForAssembly)
                {
                    case "_Scan":
                        truncatedFormName = "Scan";
                        break;
                    case "_Validation":
                        truncatedFormName = "Val";
                        break;
                    case "_Verification":
                        truncatedFormName = "Ver";
                        break;
                    case "_DocumentReview":
                        truncatedFormName = "Doc";
                        break;
                }
            }
            else
            {
                truncatedFormName = string.Empty;
            }

            return truncatedFormName;
        }

        /// <summary>
        /// Gets the deployed file name part for form.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="formType">Type of the form.</param>
        /// <param name="isGenericDocumentOrFolderForm">if set to <c>true</c> [is generic document or folder form].</param>
        /// <param name="isCaptureActivityForm">if set to <c>true</c> [is capture activity form].</param>
        /// <returns>File name</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "needed")]
        public static string GetDeployedFileNamePartForForm(FormIdentity formIdentity, FormType formType, bool isGenericDocumentOrFolderForm = false, bool isCaptureActivityForm = false)
        {
            // The two flags and the form type only choose which naming rule applies. The identity
            // is the one required input.
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            var deployedFileName = string.Empty;

            // The checks run in order. The generic flag wins over the capture flag, which wins
            // over a Header form type. If both flags are true, the generic document or folder rule
            // is used.
            if (isGenericDocumentOrFolderForm)
            {
                deployedFileName = DeployerHelper.GetDeployedFileNamePartForGenericDocumentOrFolderForm(formIdentity, formType);
            }
            else if (isCaptureActivityForm)
            {
                deployedFileName = DeployerHelper.GetDeployedFileNamePartForCaptureActivityForm(formIdentity, formType);
            }
            else if (formType == FormType.Header)
            {
                deployedFileName = DeployerHelper.GetDeployedFileNamePartForHeaderForm(formIdentity);
            }
            else
            {
                deployedFileName = DeployerHelper.GetDeployedFileNamePartForNormalForm(formIdentity);
            }

            return deployedFileName;
        }

        /// <summary>
        /// Gets the deployed file name part for generic document or folder form.
        /// </summary>
        /// <param name="documentOrFolderTypeName">Name of the document or folder type.</param>
        /// <param name="documentOrFolderTypeId">The document or folder type id.</param>
        /// <param name="version">The version.</param>
        /// <param name="formType">Type of the form.</param>
        /// <returns>document or folder form name</returns>
        public static string GetDeployedFileNamePartForGenericDocumentOrFolderForm(string documentOrFolderTypeName, string documentOrFolderTypeId, double version, FormType formType)
        {
            // The name is cut to 20 characters before any suffix is added, so the limit check
            // below only has to allow room for that suffix.
            var deployedFileName = DeployerHelper.GetTruncatedFormNameForFormDeployment(documentOrFolderTypeName);

            // A capture form of the forms site's form types (DocumentScan, ...) is named as the
            // site asks for it, TYPEID_ID_VERSION_NAME, so that each kind has files of its own.
            string formTypeId = DalsaTix.Core.Model.Constants.FormConstants.GetFormTypeIdBasedOnFormType(formType);
            // When FormConstants gives a type id for this form type, the name is built as type id,
            // id, version and name, and the suffix switch and length limit below are skipped. Name
            // "Invoice", id "ABC" and version 2 give "<type id>_ABC_2_Invoice".
            if (formTypeId != null)
            {
                return formTypeId + "_" + documentOrFolderTypeId + "_" + version.ToString(CultureInfo.InvariantCulture) + "_" + deployedFileName;
            }

            // The 20-character limit covers the name and the suffix together, so the suffix is
            // never cut. A 20-character name "QuarterlyExpenseRepo" with "_Val" (4 characters)
            // totals 24, so it is cut to 16 characters and becomes "QuarterlyExpense_Val".
            const short FileNameLimit = 20;
            string suffixForCaptureActivityForms = string.Empty;
            // Form types not listed here get no suffix. Their name is already 20 characters or
            // fewer, so the check below leaves it unchanged.
            switch (formType)
            {
                case FormType.FolderLevelCaptureActiveTopLevelMetadataForm:
                case FormType.FolderLevelCaptureActiveChildMetadataForm:
                    suffixForCaptureActivityForms = "_Scan";
                    break;
                case FormType.FolderLevelValidationActiveTopLevelMetadataForm:
                case FormType.FolderLevelValidationActiveChildMetadataForm:
                    suffixForCaptureActivityForms = "_Val";
                    break;
                case FormType.FolderLevelVerificationActiveChildMetadataForm:
                case FormType.FolderLevelVerificationActiveTopLevelMetadataForm:
                    suffixForCaptureActivityForms = "_Ver";
                    break;
                case FormType.DocumentReviewActiveDocumentMetadataForm:
                case FormType.DocumentReviewActiveFolderMetadataForm:
                    suffixForCaptureActivityForms = "_Doc";
                    break;
            }

            if (deployedFileName.Length + suffixForCaptureActivityForms.Length > FileNameLimit)
            {
                deployedFileName = deployedFileName.Substring(0, FileNameLimit - suffixForCaptureActivityForms.Length);
            }

            deployedFileName += suffixForCaptureActivityForms;
            // The version is formatted with the invariant culture, so a value of 1.5 is written as
            // "1.5" and not "1,5" on a server that uses a comma as the decimal separator.
            deployedFileName = deployedFileName + "_" + documentOrFolderTypeId + "_" + version.ToString(CultureInfo.InvariantCulture);
            return deployedFileName;
        }

        /// <summary>
        /// Deploys the h navigation.
        /// </summary>
        /// <param name="deployedFormsLocation">The deployed forms location.</param>
        /// <param name="formSummary">The form summary.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="targetDevice">The target device.</param>
        /// <param name="horizontalNavigationMenu">The horizontal navigation menu.</param>
        /// <param name="horizontalNavigationHeight">Height of the horizontal navigation.</param>
        /// <param name="sessionVariables">The session variables.</param>
        /// <returns>true if deployed else false</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "5#", Justification = "OK")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "6#", Justification = "Ok")]
        public bool DeployHNavigation(string deployedFormsLocation, FormSummary formSummary, bool isDefaultSite, FormTargetDevice targetDevice, ref NavigationMenu horizontalNavigationMenu, ref double horizontalNavigationHeight, ref SessionVariableCollection sessionVariables)
        {
            // The horizontal menu identity must be non-null even when the summary has no
            // horizontal menu. An empty Id is how "no menu" is expressed.
            ArgumentValidator.ValidateForNotNull("formSummary", formSummary);
            ArgumentValidator.ValidateForNotNull("HorizontalNavigationMenu", formSummary.HorizontalNavigationMenuIdentity);

            bool isDeployed = true;
            // With an empty Id, the method returns true and leaves the menu, the height and the
            // session variables as they were.
            if (!string.IsNullOrEmpty(formSummary.HorizontalNavigationMenuIdentity.Id))
            {
                // The height is set to 29 before the existence check, so it is reported for a menu
                // that is already deployed as well as for one deployed now.
                horizontalNavigationHeight = 29;
                if (!string.IsNullOrEmpty(formSummary.HorizontalNavigationMenuIdentity.Name))
                {
                    // The "_H" suffix is appended to the caller's identity object itself, so
                    // calling this twice for the same summary adds the suffix twice. The suffixed
                    // name is what the existence check and the file names use.
                    formSummary.HorizontalNavigationMenuIdentity.Name += "_H";
                }

                // The existence check uses the summary identity's suffixed name, its
                // LastModifiedDate and the summary's touch flag to build the expected ".js" path.
                isDeployed = this.HasNavigationDeployed(formSummary.HorizontalNavigationMenuIdentity, deployedFormsLocation, targetDevice, formSummary.TouchEnabled);

                if (!isDeployed)
                {
                    // The menu fetched from core is a separate object with the unsuffixed name, so
                    // it is given the same "_H" suffix. That keeps the saved file in step with the
                    // name that was checked.
                    horizontalNavigationMenu = this.GetNavigationFromCore(formSummary.HorizontalNavigationMenuIdentity);
                    if (!string.IsNullOrEmpty(formSummary.HorizontalNavigationMenuIdentity.Name))
                    {
                        horizontalNavigationMenu.Name = horizontalNavigationMenu.Name + "_H";
                    }

                    if (!string.IsNullOrWhiteSpace(horizontalNavigationMenu.Name))
                    {
                        // The session variables are fetched only once. Through the ref parameter,
                        // the caller's later horizontal or vertical deployments reuse the same
                        // collection.
                        if (sessionVariables == null)
                        {
                            sessionVariables = this.GetSessionVariablesFromCore();
                        }

                        // Older files whose names start with the menu name and an underscore are
                        // deleted before the new output is saved. Files created in the last ten
                        // seconds are kept.
                        this.RemovePreviousVersionsWithName(deployedFormsLocation, horizontalNavigationMenu.Name);
                        NavigationDeployer deployer = NavigationDeployerFactory.CreateNavigationDeployer(horizontalNavigationMenu, (int)SiteNavigation.SiteHorizontal);

                        // The deployer is built with the horizontal site navigation value. The
                        // output is marked as non-touch and tagged with the menu identity and
                        // target device before it is saved to the deployed forms folder.
                        var deployerOutput = deployer.Deploy(isDefaultSite, sessionVariables) as FormNavigationDeployerOutput;
                        deployerOutput.NavigationMenu = horizontalNavigationMenu.Identity;
                        deployerOutput.FormTargetDevice = targetDevice;
                        deployerOutput.IsTouchEnabled = false;

                        deployerOutput.Save(deployedFormsLocation, false);
                    }
                }
            }

            // The result says whether the file already existed. After a fresh deployment it is
            // still false.
            return isDeployed;
        }

        /// <summary>
        /// Deploys the v navigation.
        /// </summary>
        /// <param name="deployedFormsLocation">The deployed forms location.</param>
        /// <param name="formSummary">The form summary.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="verticalNavigationMenu">The vertical navigation menu.</param>
        /// <param name="sessionVariables">The session variables.</param>
        /// <returns>true if deployed else false</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "4", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "Ok")]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "5#", Justification = "Ok")]
        public bool DeployVNavigation(string deployedFormsLocation, FormSummary formSummary, bool isDefaultSite, FormTargetDevice formTargetDevice, ref NavigationMenu verticalNavigationMenu, ref SessionVariableCollection sessionVariables)
        {
            // This follows the same rules as the horizontal method, but uses the "_V" suffix and
            // sets no height.
            ArgumentValidator.ValidateForNotNull("formSummary", formSummary);
            ArgumentValidator.ValidateForNotNull("VerticalNavigationMenu", formSummary.VerticalNavigationMenuIdentity);

            bool isDeployed = true;
            if (!string.IsNullOrEmpty(formSummary.VerticalNavigationMenuIdentity.Id))
            {
                if (!string.IsNullOrEmpty(formSummary.VerticalNavigationMenuIdentity.Name))
                {
                    // As with "_H", the suffix is written into the caller's summary, so the name
                    // checked below and later calls on the same summary see "_V" already appended.
                    formSummary.VerticalNavigationMenuIdentity.Name = formSummary.VerticalNavigationMenuIdentity.Name + "_V";
                }

                isDeployed = this.HasNavigationDeployed(formSummary.VerticalNavigationMenuIdentity, deployedFormsLocation, formTargetDevice, formSummary.TouchEnabled);

                // Deployment happens only when no file exists and the suffixed identity name is
                // non-blank. A menu that has an Id but no name is reported as not deployed, and
                // nothing is written.
                if (!isDeployed && !string.IsNullOrWhiteSpace(formSummary.VerticalNavigationMenuIdentity.Name))
                {
                    // The session variables are fetched here before the menu is fetched, and only
                    // when the caller had none to pass in.
                    if (sessionVariables == null)
                    {
                        sessionVariables = this.GetSessionVariablesFromCore();
                    }

                    verticalNavigationMenu = this.GetNavigationFromCore(formSummary.VerticalNavigationMenuIdentity);
                    if (!string.IsNullOrEmpty(formSummary.VerticalNavigationMenuIdentity.Name))
                    {
                        verticalNavigationMenu.Name = verticalNavigationMenu.Name + "_V";
                    }

                    this.RemovePreviousVersionsWithName(deployedFormsLocation, verticalNavigationMenu.Name);
                    NavigationDeployer deployer = null;

                    // A non-touch site always uses the vertical site navigation deployer. A touch
                    // site builds the deployer with 2 for a tablet target and with 3 for any other
                    // device.
                    if (!formSummary.TouchEnabled)
                    {
                        deployer = NavigationDeployerFactory.CreateNavigationDeployer(verticalNavigationMenu, (int)SiteNavigation.SiteVertical);
                    }
                    else
                    {
                        if (formTargetDevice == FormTargetDevice.Tablet)
                        {
                            deployer = NavigationDeployerFactory.CreateNavigationDeployer(verticalNavigationMenu, 2);
                        }
                        else
                        {
                            deployer = NavigationDeployerFactory.CreateNavigationDeployer(verticalNavigationMenu, 3);
                        }
                    }

                    // A direct cast is used here, so a deployer that returns some other output
                    // type raises an InvalidCastException instead of a null result.
                    var deployerOutput = (FormNavigationDeployerOutput)deployer.Deploy(isDefaultSite, sessionVariables);
                    deployerOutput.NavigationMenu = verticalNavigationMenu.Identity;
                    deployerOutput.FormTargetDevice = formTargetDevice;
                    deployerOutput.IsTouchEnabled = false;

                    deployerOutput.Save(deployedFormsLocation, false);
                }
            }

            return isDeployed;
        }

        /// <summary>
        /// Deploys the touch navigation.
        /// </summary>
        /// <param name="deployedFormsLocation">The deployed forms location.</param>
        /// <param name="navigationMenuIdentity">The navigation menu identity.</param>
        /// <param name="isDefaultSite">if set to <c>true</c> [is default site].</param>
        /// <param name="sessionVariables">The session variables.</param>
        /// <returns>name of the navigation menu file</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "1#", Justification = "Its ok for now")]
        public string DeployTouchNavigation(string deployedFormsLocation, NavigationMenuIdentity navigationMenuIdentity, bool isDefaultSite, SessionVariableCollection sessionVariables)
        {
            // The identity must be non-null. An empty Name returns an empty string without calling
            // core.
            ArgumentValidator.ValidateForNotNull("navigationMenuIdentity", navigationMenuIdentity);

            string navigationMenuFileName = string.Empty;
            NavigationMenu navigationMenu = null;
            if (!string.IsNullOrEmpty(navigationMenuIdentity.Name))
            {
                navigationMenu = this.GetNavigationFromCore(navigationMenuIdentity);
                // The target device is read from the current HTTP request, so this method needs
                // HttpContext.Current and cannot run outside a request.
                var targetDevice = HttpUtilities.GetTargetDevice(HttpContext.Current);
                // The menu's own LastModifiedDate is copied onto its identity, so the existence
                // check and the file name below both use the timestamp stored in core.
                navigationMenu.Identity.LastModifiedDate = navigationMenu.LastModifiedDate;

                // The check always asks for the touch variant. For a Desktop target
                // HasNavigationDeployed ignores the touch flag and looks for the plain
                // "name_yyyyMMddTHHmmss.js" file.
                bool isDeployed = this.HasNavigationDeployed(navigationMenu.Identity, deployedFormsLocation, targetDevice, true);
                if (!isDeployed)
                {
                    this.RemovePreviousVersionsWithName(deployedFormsLocation, navigationMenu.Name);
                    NavigationDeployer deployer = null;

                    // Only a Tablet target gets the deployer built with 2. Phone, Desktop and any
                    // other device get the one built with 3.
                    if (targetDevice == FormTargetDevice.Tablet)
                    {
                        deployer = NavigationDeployerFactory.CreateNavigationDeployer(navigationMenu, 2);
                    }
                    else
                    {
                        deployer = NavigationDeployerFactory.CreateNavigationDeployer(navigationMenu, 3);
                    }

                    var deployerOutput = (FormNavigationDeployerOutput)deployer.Deploy(isDefaultSite, sessionVariables);
                    deployerOutput.NavigationMenu = navigationMenu.Identity;
                    deployerOutput.FormTargetDevice = targetDevice;
                    deployerOutput.IsTouchEnabled = true;

                    deployerOutput.Save(deployedFormsLocation, false);
                    // The returned name is whatever the deployer's output reports after saving, so
                    // it matches the file just written.
                    navigationMenuFileName = deployerOutput.FileName;
                }

                // When the file already existed, or the output reported no name, the name is
                // rebuilt in the pattern HasNavigationDeployed uses, without ".js": name,
                // timestamp in yyyyMMddTHHmmss form, then "_touchtablet" for tablets or
                // "_touchmobile" for every other device.
                if (string.IsNullOrWhiteSpace(navigationMenuFileName))
                {
                    if (targetDevice == FormTargetDevice.Tablet)
                    {
                        navigationMenuFileName = navigationMenuIdentity.Name + "_" + navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_touchtablet";
                    }
                    else
                    {
                        navigationMenuFileName = navigationMenuIdentity.Name + "_" + navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_touchmobile";
                    }
                }
            }

            return navigationMenuFileName;
        }

        /// <summary>
        /// Gets the navigation identity.
        /// </summary>
        /// <param name="menuIdentity">The menu identity.</param>
        /// <param name="siteConfiguration">The site configuration.</param>
        /// <param name="siteNavigationToUse">The site navigation to use.</param>
        /// <returns>a NavigationMenuIdentity</returns>
        public NavigationMenuIdentity GetNavigationMenuIdentity(NavigationMenuIdentity menuIdentity, SiteSummary siteConfiguration, SiteNavigation siteNavigationToUse)
        {
            // The site configuration is required even when an explicit menu is passed. The menu
            // identity itself may be null.
            ArgumentValidator.ValidateForNotNull("siteConfiguration", siteConfiguration);

            // An explicitly named menu always wins over the site's default menus.
            if (menuIdentity != null && !string.IsNullOrWhiteSpace(menuIdentity.Name))
            {
                return menuIdentity;
            }

            // If no usable menu was passed, the site's menu for the requested orientation is used,
            // provided it exists and has a non-blank name. Any other SiteNavigation value, or an
            // unnamed site menu, gives null.
            if (siteNavigationToUse == SiteNavigation.SiteHorizontal)
            {
                if (siteConfiguration.HorizontalNavigationMenu != null)
                {
                    if (!string.IsNullOrWhiteSpace(siteConfiguration.HorizontalNavigationMenu.Name))
                    {
                        return siteConfiguration.HorizontalNavigationMenu;
                    }
                }
            }
            else if (siteNavigationToUse == SiteNavigation.SiteVertical)
            {
                if (siteConfiguration.VerticalNavigationMenu != null)
                {
                    if (!string.IsNullOrWhiteSpace(siteConfiguration.VerticalNavigationMenu.Name))
                    {
                        return siteConfiguration.VerticalNavigationMenu;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the navigation menu from core.
        /// </summary>
        /// <param name="navigationMenuIdentity">The navigation menu identity.</param>
        /// <returns>The navigation </returns>
        public NavigationMenu GetNavigationFromCore(NavigationMenuIdentity navigationMenuIdentity)
        {
            ArgumentValidator.ValidateForNotNull("NavigationMenuIdentity", navigationMenuIdentity);

            NavigationMenu navigationMenu = null;
            // A new channel factory is created for each call and disposed at the end of the using
            // block. The request is made with the global system session id, not a user session.
            using (var serviceFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverService = serviceFactory.CreateChannel();
                navigationMenu = serverService.GetNavigationMenu(GlobalSettings.SystemSessionId, navigationMenuIdentity, false);

                // A null result from core becomes a user-facing MenuNotFound exception carrying
                // the requested menu name, so callers never receive a null menu.
                if (navigationMenu == null)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.MenuNotFound, null, navigationMenuIdentity.Name);
                }

                navigationMenuIdentity = navigationMenu.Identity;
            }

            return navigationMenu;
        }

        /// <summary>
        /// Gets the navigations.
        /// </summary>
        /// <param name="navigations">The navigations.</param>
        /// <returns>a NavigationMenuCollection</returns>
        public NavigationMenuCollection GetNavigations(NavigationMenuIdentityCollection navigations)
        {
            ArgumentValidator.ValidateForNotNull("navigationMenus", navigations);

            using (var serviceFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverService = serviceFactory.CreateChannel();
                // The result is returned from inside the using block, so the factory is disposed
                // only after the service call completes.
                return serverService.GetNavigationMenus2(GlobalSettings.SystemSessionId, navigations);
            }
        }

        /// <summary>
        /// Determines whether [has navigation deployed] [the specified navigation menu].
        /// </summary>
        /// <param name="navigationMenu">The navigation menu.</param>
        /// <param name="location">The location.</param>
        /// <param name="targetDevice">The target device.</param>
        /// <param name="isTouch">if set to <c>true</c> [is touch].</param>
        /// <returns>true if has deployed else false</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Ok")]
        public bool HasNavigationDeployed(NavigationMenuIdentity navigationMenu, string location, FormTargetDevice targetDevice, bool isTouch)
        {
            // The expected path is the folder, a backslash, then name_yyyyMMddTHHmmss with an
            // optional device suffix and ".js". For name "Main_V" on a non-touch Tablet this gives
            // "location\Main_V_<timestamp>_tablet.js". These names must match what the navigation
            // deployers save.
            var filepath = string.Empty;

            // Desktop ignores the touch flag. Phone and Tablet pick a touch or non-touch suffix.
            if (targetDevice == FormTargetDevice.Desktop)
            {
                filepath = location + "\\" + navigationMenu.Name + "_" + navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + ".js";
            }
            else if (targetDevice == FormTargetDevice.Phone)
            {
                if (isTouch)
                {
                    filepath = location + "\\" + navigationMenu.Name + "_" + navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_touchmobile" + ".js";
                }
                else
                {
                    filepath = location + "\\" + navigationMenu.Name + "_" + navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_mobile" + ".js";
                }
            }
            else if (targetDevice == FormTargetDevice.Tablet)
            {
                if (isTouch)
                {
                    filepath = location + "\\" + navigationMenu.Name + "_" + navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_touchtablet" + ".js";
                }
                else
                {
                    filepath = location + "\\" + navigationMenu.Name + "_" + navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "_tablet" + ".js";
                }
            }

            // For any target device other than the three handled above, the path stays empty.
            // File.Exists then returns false, and the menu is treated as not deployed.
            return File.Exists(filepath);
        }

        /// <summary>
        /// Gets the full folder location.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>full folder location</returns>
        public string GetFullFolderLocation(string folder)
        {
            // The folder must be a non-empty string.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folder", folder);

            // In a multitenant deployment, every folder is placed under the tenant code,
            // deployment type and "/Deployed/", even a folder that already starts with "Deployed".
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                folder = ApplicationSettings.TenantCode + "_" + ApplicationSettings.DeploymentType + "/Deployed/" + GeneralConstants.UrlEncode(folder);
            }
            else if (!folder.StartsWith("Deployed", StringComparison.OrdinalIgnoreCase))
            {
                folder = "Deployed/" + GeneralConstants.UrlEncode(folder);
            }

            return folder;
        }

        /// <summary>
        /// Removes the previous versions with name.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="name">The name.</param>
        public void RemovePreviousVersionsWithName(string location, string name)
        {
            // The pattern is the name followed by "_*.*", so "Main_H" removes
            // "Main_H_<timestamp>.js" and any other file in that folder whose name begins with
            // "Main_H_".
            this.RemovePreviousVersions(location, name + "_*.*");
        }

        /// <summary>
        /// Removes the previous deployed form versions.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="isGenericDocumentOrFolderForm">if set to <c>true</c> [is generic document or folder form].</param>
        /// <param name="formType">Type of the form.</param>
        public void RemovePreviousDeployedFormVersions(string location, FormIdentity formIdentity, bool isGenericDocumentOrFolderForm, FormType formType)
        {
            // The pattern is built from the same name that deployment produces, so old versions of
            // the form are found whatever their version number.
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            var searchPattern = string.Empty;

            if (isGenericDocumentOrFolderForm)
            {
                string deployedFormName = DeployerHelper.GetDeployedFileNamePartForForm(formIdentity, formType, true);
                // This strips what follows the id ("_version", or "_version_name" of a capture
                // form named TYPEID_ID_VERSION_NAME), so one pattern covers every version.
                var deployedFileNameWithoutVersion = deployedFormName.Substring(0, deployedFormName.IndexOf("_" + formIdentity.Id + "_", StringComparison.Ordinal) + formIdentity.Id.Length + 1);

                searchPattern = deployedFileNameWithoutVersion + "_*.*";
            }
            else if (formType == FormType.Header)
            {
                // A header form name ends in "_version", so cutting at the last underscore turns
                // "Form_h_ABC_2" into "Form_h_ABC", and the pattern becomes "Form_h_ABC_*.*". A
                // decimal version such as 2.5 contains no underscore, so the cut still lands
                // before it.
                string deployedFormName = DeployerHelper.GetDeployedFileNamePartForForm(formIdentity, formType);
                var deployedFileNameWithoutVersion = deployedFormName.Substring(0, deployedFormName.LastIndexOf("_", StringComparison.Ordinal));

                searchPattern = deployedFileNameWithoutVersion + "_*.*";
            }
            else
            {
                // Every other form, including capture activity forms named "..._t_id_version", is
                // matched by its id with an underscore on each side, whatever name precedes it.
                searchPattern = "*_" + formIdentity.Id + "_*.*";
            }

            this.RemovePreviousVersions(location, searchPattern);
        }

        /// <summary>
        /// Gets the session variables from core.
        /// </summary>
        /// <returns>a SessionVariableCollection</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
        public SessionVariableCollection GetSessionVariablesFromCore()
        {
            // A new server service channel is opened for this single request and disposed
            // afterwards.
            SessionVariableCollection sessionVariables = null;
            using (var serviceFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService serverService = serviceFactory.CreateChannel();

                // get all variables under the category
                SessionVariableFilter filter = new SessionVariableFilter();
                // Only the variables of one fixed category, identified by this id, are requested.
                filter.Category = new CategoryIdentity();
                filter.Category.Id = "DF6F07856D1D47BBB68F35901162EAD1";

                sessionVariables = serverService.GetSessionVariables(GlobalSettings.SystemSessionId, filter);
            }

            return sessionVariables;
        }

        /// <summary>
        /// Gets the site.
        /// </summary>
        /// <param name="siteIdentity">The site identity.</param>
        /// <param name="targetDevice">The target device.</param>
        /// <returns>a SiteSummary</returns>
        public SiteSummary GetSite(SiteIdentity siteIdentity, FormTargetDevice targetDevice)
        {
            // This uses the form service channel factory, not the server service one that the
            // navigation methods use.
            using (var serviceFactory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                IFormService serverService = serviceFactory.CreateChannel();
                return serverService.GetSiteSummary(GlobalSettings.SystemSessionId, siteIdentity, targetDevice);
            }
        }

        /// <summary>
        /// Gets the composite actions.
        /// </summary>
        /// <param name="formActions">The form actions.</param>
        /// <param name="form">The form.</param>
        /// <returns>a FormActionSummaryCollection</returns>
        public FormActionSummaryCollection GetCompositeActions(FormActionSummaryCollection formActions, Form form)
        {
            // Composite actions are flattened depth-first into their member actions, keeping the
            // original order. A disabled composite is dropped along with all of its members.
            // Non-composite actions are added whether or not they are disabled. For example, [A,
            // C(B, D)] gives [A, B, D].
            ArgumentValidator.ValidateForNotNull("formActions", formActions);

            var actions = new FormActionSummaryCollection();

            // The form is only read when a composite action is present, so it may be null when
            // formActions contains no composites.
            foreach (FormActionSummary action in formActions)
            {
                if (action.Identity.ActionType == FormActionType.CompositeAction)
                {
                    if (!action.Disabled)
                    {
                        this.AddCompositeActionMembers(action, actions, form);
                    }
                }
                else
                {
                    actions.Add(action);
                }
            }

            return actions;
        }

        /// <summary>
        /// Gets the deployed file name part for normal form.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>File Name</returns>
        private static string GetDeployedFileNamePartForNormalForm(FormIdentity formIdentity)
        {
            // The name is trimmed and then cut to 20 characters, so Name must be non-null here.
            // Name "Leave Request " with id "ABC" and version 3 gives "Leave Request_ABC_3".
            string fileName = string.Empty;

            fileName = DeployerHelper.GetTruncatedFormNameForFormDeployment(formIdentity.Name.Trim());
            fileName = fileName + "_" + formIdentity.Id + "_" + formIdentity.Version.ToString(CultureInfo.InvariantCulture);

            return fileName;
        }

        /// <summary>
        /// Gets the deployed file name part for header form.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <returns>File name</returns>
        private static string GetDeployedFileNamePartForHeaderForm(FormIdentity formIdentity)
        {
            string fileName = string.Empty;

            // Unlike the normal form, a null name is allowed here. It passes through as null, and
            // the concatenation then yields "_h_ABC_3".
            fileName = DeployerHelper.GetTruncatedFormNameForFormDeployment(formIdentity.Name == null ? formIdentity.Name : formIdentity.Name.Trim());
            // The "_h_" marker before the id is what RemovePreviousDeployedFormVersions relies on
            // when it cuts a header name at its last underscore.
            fileName = fileName + "_h_" + formIdentity.Id + "_" + formIdentity.Version.ToString(CultureInfo.InvariantCulture);

            return fileName;
        }

        /// <summary>
        /// Gets the deployed file name part for capture activity form.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="formType">Type of the form.</param>
        /// <returns>File name</returns>
        private static string GetDeployedFileNamePartForCaptureActivityForm(FormIdentity formIdentity, FormType formType)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            var captureActivityType = string.Empty;
            // CapturePage, BulkMode, ImportActive and ExceptionActive all count as "Scan". The
            // activity word is removed from the form name so that it does not use up the
            // 20-character limit.
            switch (formType)
            {
                case FormType.CapturePage:
                    captureActivityType = "Scan";
                    break;
                case FormType.BulkMode:
                case FormType.ImportActive:
                case FormType.ExceptionActive:
                    captureActivityType = "Scan";
                    break;
                case FormType.ValidationPage:
                case FormType.ValidationException:
                    captureActivityType = "Validation";
                    break;
                case FormType.VerificationPage:
                case FormType.VerificationActive:
                    captureActivityType = "Verification";
                    break;
                case FormType.DocumentReview:
                case FormType.DocReview:
                    captureActivityType = "DocumentReview";
                    break;
            }

            // Every occurrence of the activity word is removed, so "InvoiceValidation" as a
            // ValidationPage becomes "Invoice" and then "Invoice_t_ABC_2". For a form type not
            // listed above, the word stays empty, and string.Replace rejects an empty old value
            // with an ArgumentException.
            var fileName = formIdentity.Name.Replace(captureActivityType, string.Empty);
            fileName = DeployerHelper.GetTruncatedFormNameForFormDeployment(fileName);

            // ALL CAPTURE ACTIVITY FORMS HAVE A '_t' THAT WILL ALLOW THE SERVER ABILITY TO IDENTIFY WHICH FORMS ARE FOR CAPTURE
            fileName += "_t";
            // The id and version follow the "_t" marker, so the general "*_id_*.*" delete pattern
            // also matches these files.
            fileName = fileName + "_" + formIdentity.Id + "_" + formIdentity.Version.ToString(CultureInfo.InvariantCulture);
            return fileName;
        }

        /// <summary>
        /// Gets the deployed file name part for generic document or folder form.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="formType">Type of the form.</param>
        /// <returns>a formname</returns>
        private static string GetDeployedFileNamePartForGenericDocumentOrFolderForm(FormIdentity formIdentity, FormType formType)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            // The name must contain an underscore, because a LastIndexOf result of -1 would make
            // Substring throw. The part before the last underscore becomes the base name, so
            // "Invoice_Scan" gives "Invoice".
            var fromName = formIdentity.Name.Substring(0, formIdentity.Name.LastIndexOf("_", StringComparison.Ordinal));

            // The dropped part of a document or folder form's name is its capture kind, which
            // gives the forms site's form type: "Invoice_Scan" of a document form is DocumentScan.
            FormType captureFormType;
            // Only DocumentForm and FolderForm are remapped. If the prefixed kind does not name a
            // FormType member, the original type is kept and falls through to the suffix switch in
            // the public overload.
            if ((formType == FormType.DocumentForm || formType == FormType.FolderForm)
                && Enum.TryParse((formType == FormType.FolderForm ? "Folder" : "Document") + formIdentity.Name.Substring(fromName.Length + 1), out captureFormType))
            {
                formType = captureFormType;
            }

            return DeployerHelper.GetDeployedFileNamePartForGenericDocumentOrFolderForm(fromName, formIdentity.Id, formIdentity.Version, formType);
        }

        /// <summary>
        /// Removes the previous versions.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="searchPattern">The search pattern.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        private void RemovePreviousVersions(string location, string searchPattern)
        {
            // Only the top level of the folder is searched, and the folder must exist.
            // Directory.GetFiles throws outside the try block when it does not.
            string[] files = Directory.GetFiles(location, searchPattern, SearchOption.TopDirectoryOnly);
            if (files.Length > 0)
            {
                DateTime dateCreated;
                foreach (string file in files)
                {
                    try
                    {
                        dateCreated = File.GetCreationTime(file);
                        // Files created within the last ten seconds are kept, so a file saved
                        // moments ago that matches the same pattern is not removed.
                        if (dateCreated < DateTime.Now.AddSeconds(-10))
                        {
                            File.Delete(file);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Adds the composite action members.
        /// </summary>
        /// <param name="compositeAction">The composite action.</param>
        /// <param name="childActions">The child actions.</param>
        /// <param name="form">The form.</param>
        private void AddCompositeActionMembers(FormActionSummary compositeAction, FormActionSummaryCollection childActions, Form form)
        {
            // The members are read from the full action definition on the form, found by the
            // summary's id. That definition is cast to CompositeAction, so the form must contain
            // an action with that id.
            var formAction = form.Actions.FirstOrDefault(x => x.Identity.Id == compositeAction.Identity.Id);
            foreach (FormActionSummary action in ((CompositeAction)formAction).Actions)
            {
                // Nested composites are expanded recursively under the same rule. Disabled ones
                // are skipped with all of their members, and every other action is appended to the
                // shared output collection in order.
                if (action.Identity.ActionType == FormActionType.CompositeAction)
                {
                    if (!action.Disabled)
                    {
                        this.AddCompositeActionMembers(action, childActions, form);
                    }
                }
                else
                {
                    childActions.Add(action);
                }
            }
        }
    }
}
