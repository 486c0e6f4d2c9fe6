using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Common.Security;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.FormsServer.Common;
using DalsaTix.FormsServer.Html.Deployer;
using DalsaTix.FormsServer.Html.Deployer.Themes;
using DalsaTix.FormsServer.Html.Forms;
using DalsaTix.FormsServer.Html.Forms.Deployer;
using DalsaTix.FormsServer.Html.Forms.Themes;
using DalsaTix.FormsServer.Html.Header;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Interfaces.FormsServer;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.FormsServer.Html
{
    /// <summary>
    /// This a sample FormServer that renders Html forms and is meant as a reference implementation
    /// for custom FormServers. 
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is needed")]
    public class HtmlFormsServer : BaseFormsServer
    {
        /// <summary>
        /// Current form
        /// </summary>
        private Form form;

        /// <summary>
        /// Theme
        /// </summary>
        private Theme theme;

        /// <summary>
        /// Contains list of entity definition guids which are already parsed for entity localization
        /// </summary>
        private StringCollection populatedEntityDefinitions;

        /// <summary>
        /// Horizontal navigation menu
        /// </summary>
        private NavigationMenu hnavigationMenu;

        /// <summary>
        /// Vertical navigation menu
        /// </summary>
        private NavigationMenu vnavigationMenu;

        private Form headerForm;
        private SessionVariableCollection sessionVariables;
        private double horizontalNavigationHeight;
        private double verticalNavigationWidth;
        private DateTime sessionVariablesLastModifiedDate;

        /// <summary>
        /// Initializes a new instance of the HtmlFormsServer class.
        /// </summary>
        public HtmlFormsServer()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets HeaderHeight.
        /// </summary>
        /// <value>
        /// Height of header or main menu.
        /// </value>
        public double HeaderHeight { get; set; }

        /// <summary>
        /// Gets or sets Height of horizontal navigation.
        /// </summary>
        /// <value>
        /// Height of horizontal navigation.
        /// </value>
        public double HNavigationHeight
        {
            get
            {
                return horizontalNavigationHeight;
            }

            set
            {
                horizontalNavigationHeight = value;
            }
        }

        /// <summary>
        /// Gets or sets Width of vertical navigation.
        /// </summary>
        /// <value>
        /// Width of vertical navigation.
        /// </value>
        public double VNavigationWidth
        {
            get
            {
                return verticalNavigationWidth;
            }

            set
            {
                verticalNavigationWidth = value;
            }
        }

        public string FormJSName
        {
            get
            {
                if (form == null)
                {
                    return null;
                }

                return DeployerHelper.GetDeployedFileNamePartForForm(form.FormIdentity, form.FormType, IsGenericDocumentOrFolderForm, false);
            }
        }

        public bool IsGenericDocumentOrFolderForm { get; set; }

        /// <summary>
        /// This is called by the timer to build a packed events dll.
        /// </summary>
        /// <param name="formIdentity">Form Identity is a complex object that transfers Form Id and Version of a Form</param>
        /// <param name="siteName">Name of the Site</param>
        /// <param name="formTargetDevice">FormTargetDevice may hold the value of Browser, Mobile or Tablet</param>
        public void BuildEventsDll(
            FormIdentity formIdentity,
            string siteName,
            FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            RuntimeFormIdentity runtimeFormIdentity = new RuntimeFormIdentity();
            runtimeFormIdentity.FormIdentity = new FormIdentity();
            runtimeFormIdentity.SiteIdentity = new SiteIdentity();
            runtimeFormIdentity.FormIdentity.Name = formIdentity.Name;
            if (string.IsNullOrEmpty(siteName))
            {
                // An empty site name means the default workspace site.
                runtimeFormIdentity.SiteIdentity.Name = "TaldeRoWorkspace";
                runtimeFormIdentity.IsDefaultSite = true;
            }
            else
            {
                if (string.IsNullOrEmpty(runtimeFormIdentity.SiteIdentity.Name))
                {
                    runtimeFormIdentity.SiteIdentity.Name = siteName;
                }

                runtimeFormIdentity.IsDefaultSite = false;
            }

            runtimeFormIdentity.FormIdentity.Version = formIdentity.Version;

            // The site identity falls back to the default workspace when no site name is given,
            // and only the name and version of the passed identity are used. The id is passed
            // separately.
            GetFormAssembly(runtimeFormIdentity, formIdentity.Id, formTargetDevice);
        }

        /// <summary>
        /// Deploys the specified form type.
        /// </summary>
        /// <param name="runtimeFormIdentity">Form Identity is a complex object that transfers Form Id and Version of a Form</param>
        /// <param name="formTargetDevice">FormTargetDevice may hold the value of Browser, Mobile or Tablet</param>
        /// <param name="existForm">Form contains the deatlis about a perticular form</param>
        /// <param name="deployOptions">Used to store which version of the form should be deployed, latest or a specific version</param>
        /// <returns>
        /// File path of the deployed form.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This string is fine to be a lower case string")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is fine")]
        public override FormOutput GetForm(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice, Form existForm, DeployOptions deployOptions)
        {
            ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);
            ArgumentValidator.ValidateForNotNull("deployOptions", deployOptions);

            FormOutput formOutput = new FormOutput();

            bool isCustomWorkspaceForm = false;
            string htmlFilePath;

            bool isSiteModified = false;
            try
            {
                string outputFolder = FileAccessor.GetOutputFolder + "Deployed\\";

                if (!Directory.Exists(outputFolder))
                {
                    Directory.CreateDirectory(outputFolder);
                }

                // Retrieving Runtime Form Summary information
                RuntimeFormSummary runtimeFormSummary = new RuntimeFormSummary();
                runtimeFormSummary = GetRuntimeFormSummary(runtimeFormIdentity, existForm, formTargetDevice);
                // This date is kept on the instance. CheckSessionVariableData compares file times
                // with it, so it must be set before HasFormDeployed and HasHeaderFormDeployed run.
                sessionVariablesLastModifiedDate = runtimeFormSummary.SessionVariableLastModifiedDate;

                // Checking if the runtime form summary contains form details
                if (string.IsNullOrEmpty(runtimeFormSummary.FormSummary.FormIdentity.Id))
                {
                    // If Form Identity is empty then the form requested is a custom form stored in directory specified in the web.config.
                    if (HttpUtilities.IsCustomJavaScriptFileExists(FormConstants.GetCustomJSFilesLocation, runtimeFormIdentity.FormIdentity.Name))
                    {
                        // A form unknown to the core is served only if a matching custom script
                        // exists. Otherwise the request fails with "no form information".
                        isCustomWorkspaceForm = true;

                        GetRuntimeFormSummaryForCustomForm(runtimeFormIdentity, runtimeFormSummary);
                        runtimeFormIdentity.FormIdentity.AutomaticallyPopulate = false;
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoFormInformationFoundInCore, null, runtimeFormIdentity.FormIdentity.Name);
                    }
                }

                // The caller's identity takes the resolved version, so file names built later
                // carry the deployed version.
                runtimeFormIdentity.FormIdentity.Version = runtimeFormSummary.FormSummary.FormIdentity.Version;

                // The site is deployed first because its folder name, which is stamped with the
                // site's modified date, is part of every path built below.
                string siteFolder = DeploySite(runtimeFormIdentity, isCustomWorkspaceForm, out isSiteModified, outputFolder, runtimeFormSummary.SiteSummary);

                outputFolder = Path.Combine(outputFolder, siteFolder);

                //  Initializing Deployed Folder Location for Temp Localization, Images and Pics folders 
                InitializeLocalisationAndImagesDirectory(outputFolder);

                // Retrieving Form information from the core if the form is compiled in the studio
                if (!isCustomWorkspaceForm)
                {
                    if (existForm != null)
                    {
                        form = existForm;
                    }
                }
                else
                {
                    // Custom workspace forms are always produced for Browser, whatever device was
                    // requested.
                    formTargetDevice = FormTargetDevice.Browser;
                    form = GetCustomFormDetails(runtimeFormIdentity.FormIdentity, runtimeFormSummary.SiteSummary);
                }

                DeployerHelper deployerHelper = new DeployerHelper();

                // The returned script path carries the form's name, id, version, the
                // session-variable stamp and the product version as query values. A change in any
                // of these gives the browser a new URL.
                formOutput.FormJSPath = GetFormJSPath(runtimeFormSummary.FormSummary, formTargetDevice, deployOptions, isCustomWorkspaceForm, siteFolder, sessionVariablesLastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture), runtimeFormIdentity.FormIdentity.Name);

                // Creating HTML File Path
                htmlFilePath = GetHTMLFilePath(runtimeFormIdentity, formTargetDevice, outputFolder, runtimeFormSummary.FormSummary);

                // Performing checks to re-deploy header, theme, navigations & localisation
                bool hasFormDeployed = true;
                bool hasThemeDeployed = true;
                bool hasHeaderDeployed = true;
                bool hasHNavigationDeployed = true;
                bool hasVNavigationDeployed = true;

                // Deploy or Add the locations of theme CSS to the deployed form
                hasThemeDeployed = this.DeployTheme(outputFolder, runtimeFormSummary);

                // A null UseHeader means the site header applies. This must be resolved before the
                // self-reference check and header deployment below.
                if (runtimeFormSummary.FormSummary.UseHeader == null)
                {
                    runtimeFormSummary.FormSummary.HeaderIdentity = runtimeFormSummary.SiteSummary.HeaderForm;
                }

                // A form may not be its own header. Deploying it would require the form to contain
                // itself.
                if (runtimeFormSummary.FormSummary.HeaderIdentity != null && runtimeFormSummary.FormSummary.FormIdentity != null && runtimeFormSummary.FormSummary.HeaderIdentity.Id == runtimeFormSummary.FormSummary.FormIdentity.Id && runtimeFormSummary.FormSummary.HeaderIdentity.Name == runtimeFormSummary.FormSummary.FormIdentity.Name)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CurrentFormUsedToShowHeader, null);
                }

                // Deploys the Common Header if Exists
                if (runtimeFormSummary.FormSummary.HeaderIdentity != null && !string.IsNullOrEmpty(runtimeFormSummary.FormSummary.HeaderIdentity.Id))
                {
                    hasHeaderDeployed = this.DeployHeader(outputFolder, siteFolder, runtimeFormSummary.FormSummary.HeaderIdentity, runtimeFormIdentity, formTargetDevice, runtimeFormSummary.SiteSummary.ThemeSummary.Identity);
                }

                // Deploy or Add the locations of Common horizontal navigation to the deployed form
                if (runtimeFormSummary.FormSummary.UseHorizontalNavigation == null)
                {
                    runtimeFormSummary.FormSummary.HorizontalNavigationMenuIdentity = runtimeFormSummary.SiteSummary.HorizontalNavigationMenu;
                }

                if (runtimeFormSummary.FormSummary.HorizontalNavigationMenuIdentity != null && !string.IsNullOrEmpty(runtimeFormSummary.FormSummary.HorizontalNavigationMenuIdentity.Id))
                {
                    // The deployers hand back the menus, the horizontal height and the session
                    // variables through these out fields. Both navigation calls write
                    // sessionVariables, so the last one run wins.
                    hasHNavigationDeployed = deployerHelper.DeployHNavigation(outputFolder, runtimeFormSummary.FormSummary, runtimeFormIdentity.IsDefaultSite, formTargetDevice, ref this.hnavigationMenu, ref this.horizontalNavigationHeight, ref this.sessionVariables);
                }

                // Deploy or Add the locations of Common vertical navigation to the deployed form
                if (runtimeFormSummary.FormSummary.UseVerticalNavigation == null)
                {
                    runtimeFormSummary.FormSummary.VerticalNavigationMenuIdentity = runtimeFormSummary.SiteSummary.VerticalNavigationMenu;
                }

                if (runtimeFormSummary.FormSummary.VerticalNavigationMenuIdentity != null && !string.IsNullOrEmpty(runtimeFormSummary.FormSummary.VerticalNavigationMenuIdentity.Id))
                {
                    hasVNavigationDeployed = deployerHelper.DeployVNavigation(outputFolder, runtimeFormSummary.FormSummary, runtimeFormIdentity.IsDefaultSite, formTargetDevice, ref this.vnavigationMenu, ref this.sessionVariables);
                }

                // Checking if the form is already deployed
                hasFormDeployed = HasFormDeployed(runtimeFormIdentity.FormIdentity, outputFolder, formTargetDevice, isCustomWorkspaceForm, runtimeFormSummary);

                // The form is regenerated when any part it embeds is stale: site, theme, form
                // files, header or either navigation. A single stale part rebuilds everything.
                if (isSiteModified || !hasThemeDeployed || !hasFormDeployed || !hasHeaderDeployed || !hasHNavigationDeployed || !hasVNavigationDeployed)
                {
                    // Getting form details from core
                    if (form == null)
                    {
                        if (!isCustomWorkspaceForm)
                        {
                            form = GetFormDetails(runtimeFormSummary.FormSummary.FormIdentity, runtimeFormSummary, formTargetDevice, runtimeFormSummary.SiteSummary);
                        }
                        else
                        {
                            form = GetCustomFormDetails(runtimeFormSummary.FormSummary.FormIdentity, runtimeFormSummary.SiteSummary);
                        }
                    }

                    // Summary values resolved above override the form's own header, menus and
                    // theme, so site defaults applied there reach the deployer.
                    form.SiteIdentity = runtimeFormIdentity.SiteIdentity;
                    form.HeaderIdentity = runtimeFormSummary.FormSummary.HeaderIdentity;
                    form.HorizontalNavigationMenu = runtimeFormSummary.FormSummary.HorizontalNavigationMenuIdentity;
                    form.VerticalNavigationMenu = runtimeFormSummary.FormSummary.VerticalNavigationMenuIdentity;
                    form.ThemeSummary = runtimeFormSummary.SiteSummary.ThemeSummary;

                    LocalisationStringsCollection localisationStringsCollection = GetLocalisationStrings(isCustomWorkspaceForm, existForm != null);

                    // Session variables are fetched only if no navigation deployment already
                    // supplied them.
                    if (sessionVariables == null)
                    {
                        sessionVariables = deployerHelper.GetSessionVariablesFromCore();
                    }

                    if (theme == null)
                    {
                        theme = GetThemeFromCore(runtimeFormSummary.SiteSummary.ThemeSummary.Identity);
                    }

                    // Checking if the DeployOptions contains LatestVersion must be deployed as a characteristics of the form. This setting is on per projects.
                    if (!isCustomWorkspaceForm)
                    {
                        // Version rules from the deploy options are applied to the form before any
                        // file names are generated.
                        deployOptions.ApplyVersion(form);
                        DeployStandardForm(outputFolder, siteFolder, runtimeFormIdentity, formTargetDevice, localisationStringsCollection, runtimeFormSummary);
                    }
                    else
                    {
                        this.DeployCustomWorkspaceForm(outputFolder, siteFolder, runtimeFormIdentity, formTargetDevice, localisationStringsCollection);
                    }
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                // Every failure, including the user errors thrown above, is logged and rewrapped
                // as a form deployment failure that carries the original message.
                throw ExceptionHandler.CreateUserException(ErrorCode.FormDeploymentFailure, exception, exception.Message);
            }

            formOutput.HtmlFilePath = htmlFilePath;

            return formOutput;
        }

        /// <summary>
        /// Gets the associated Doc/Folder form file path.
        /// </summary>
        /// <param name="runtimeFormIdentity">Form Identity is a complex object that transfers Form Id and Version of a Form</param>
        /// <param name="formTargetDevice">FormTargetDevice may hold the value of Browser, Mobile or Tablet</param>
        /// <returns>
        /// The file path.
        /// </returns>
        public string GetAssociatedDocOrFolderFormFilePath(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);

            bool isCustomWorkspaceForm = false;
            string filePath = string.Empty;

            try
            {
                string outputFolder = FileAccessor.GetOutputFolder + "Deployed\\";

                RuntimeFormSummary runtimeFormSummary = GetRuntimeFormSummary(runtimeFormIdentity, formTargetDevice);

                if (runtimeFormSummary.FormSummary == null ||
                    runtimeFormSummary.FormSummary.FormIdentity == null ||
                    string.IsNullOrEmpty(runtimeFormSummary.FormSummary.FormIdentity.Id))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoFormInformationFoundInCore, null, runtimeFormIdentity.FormIdentity.Name);
                }

                SiteDeployer siteDeployer = new SiteDeployer(runtimeFormSummary.SiteSummary, outputFolder);
                string siteFolder = siteDeployer.GetSiteName(isCustomWorkspaceForm);

                outputFolder = Path.Combine(outputFolder, siteFolder);

                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    filePath = FileAccessor.GetTenantFolderPath;
                }

                // The file name is always built as a capture document type, whatever type the form
                // summary has.
                filePath = filePath + "Deployed\\" + siteFolder + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(runtimeFormSummary.FormSummary.FormIdentity, FormType.CaptureDocument, false, false)
                                     + ".formjs";

                filePath = filePath + "?FormName=" + runtimeFormSummary.FormSummary.FormIdentity.Name + "_" + runtimeFormSummary.FormSummary.FormIdentity.Id + "_" + runtimeFormSummary.FormSummary.FormIdentity.Version;
                filePath = filePath + "&ProductVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion;
                // The offset in this date format contains '+' and ':', so it is URL-encoded. The
                // other dates use a compact format that needs no encoding.
                filePath += "&FormLastModifiedDate=" + HttpUtility.UrlEncode(runtimeFormSummary.FormSummary.LastModifiedDate.ToString("yyyy-MM-ddTHH:mm:sszzz", CultureInfo.InvariantCulture));
                filePath += "&GlobalModified=" + runtimeFormSummary.SessionVariableLastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw ExceptionHandler.CreateUserException(ErrorCode.FormDeploymentFailure, exception, exception.Message);
            }

            return filePath;
        }

        /// <summary>
        /// Gets the generic doc or folder form file path.
        /// </summary>
        /// <param name="siteName">Name of the site.</param>
        /// <param name="formType">Type of the form.</param>
        ///  <param name="captureReferenceId">The capture reference id.</param>
        /// <param name="documentOrFolderTypeName">Name of the document or folder type.</param>
        /// <param name="version">Version of the form</param>
        /// <returns>The file path.</returns>
        public string GetGenericDocOrFolderFormFilePath(string siteName, FormType formType, string captureReferenceId, string documentOrFolderTypeName, double version)
        {
            return "Forms" + "/" + siteName + "/" + GetGenericDocOrFolderFormFileName(formType, captureReferenceId, documentOrFolderTypeName, version);
        }

        /// <summary>
        /// Builds the generic doc or folder form file name.
        /// </summary>
        /// <param name="formType">Type of the form.</param>
        ///  <param name="captureReferenceId">The capture reference id.</param>
        /// <param name="documentOrFolderTypeName">Name of the document or folder type.</param>
        /// <param name="version">Version of the form.</param>
        /// <returns>The file name.</returns>
        public string GetGenericDocOrFolderFormFileName(FormType formType, string captureReferenceId, string documentOrFolderTypeName, double version)
        {
            return DalsaTix.Core.Model.Constants.FormConstants.GetFormTypeIdBasedOnFormType(formType) + "_" + captureReferenceId + "_" + version + "_" + FormConstants.RemoveIllegalCharacters(documentOrFolderTypeName, false) + ".formjs" + "?ProductVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion;
        }

        /// <summary>
        /// Gets the form file path.
        /// </summary>
        /// <param name="runtimeFormIdentity">Form Identity is a complex object that transfers Form Id and Version of a Form</param>
        /// <param name="formTargetDevice">FormTargetDevice may hold the value of Browser, Mobile or Tablet</param>
        /// <returns>
        /// The file path.
        /// </returns>
        public string GetFormFilePath(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);

            bool isCustomWorkspaceForm = false;
            string filePath = string.Empty;

            try
            {
                string outputFolder = FileAccessor.GetOutputFolder + "Deployed\\";

                // Retrieving Runtime Form Summary information
                RuntimeFormSummary runtimeFormSummary = new RuntimeFormSummary();
                runtimeFormSummary = GetRuntimeFormSummary(runtimeFormIdentity, null, formTargetDevice);

                SiteSummary siteConfiguration = new DeployerHelper().GetSite(runtimeFormIdentity.SiteIdentity, formTargetDevice);

                // Checking if the runtime form summary contains form details
                if (string.IsNullOrEmpty(runtimeFormSummary.FormSummary.FormIdentity.Id))
                {
                    // If Form Identity is empty then the form requested is a custom form stored in directory specified in the web.config.
                    if (HttpUtilities.IsCustomJavaScriptFileExists(FormConstants.GetCustomJSFilesLocation, runtimeFormIdentity.FormIdentity.Name))
                    {
                        isCustomWorkspaceForm = true;

                        GetRuntimeFormSummaryForCustomForm(runtimeFormIdentity, runtimeFormSummary);
                        runtimeFormIdentity.FormIdentity.AutomaticallyPopulate = false;
                    }
                    else
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoFormInformationFoundInCore, null, runtimeFormIdentity.FormIdentity.Name);
                    }
                }

                runtimeFormIdentity.FormIdentity.Version = runtimeFormSummary.FormSummary.FormIdentity.Version;

                SiteDeployer siteDeployer = new SiteDeployer(siteConfiguration, outputFolder);
                string siteFolder = siteDeployer.GetSiteName(isCustomWorkspaceForm);

                FormIdentity formIdentity = runtimeFormSummary.FormSummary.FormIdentity;

                outputFolder = Path.Combine(outputFolder, siteFolder);

                if (!isCustomWorkspaceForm)
                {
                    if (ApplicationSettings.IsMultitenantDeployment)
                    {
                        filePath = FileAccessor.GetTenantFolderPath;
                    }

                    string jsExtension = ".formjs";
                    // Device suffixes must match those used when the files were saved: "_mobile",
                    // "_tablet" or none for Browser.
                    if (formTargetDevice == FormTargetDevice.Phone)
                    {
                        filePath = filePath + "Deployed\\" + siteFolder + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(formIdentity, runtimeFormSummary.FormSummary.FormType, this.IsGenericDocumentOrFolderForm, false) + "_mobile" + jsExtension;
                    }
                    else if (formTargetDevice == FormTargetDevice.Tablet)
                    {
                        filePath = filePath + "Deployed\\" + siteFolder + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(formIdentity, runtimeFormSummary.FormSummary.FormType, this.IsGenericDocumentOrFolderForm, false) + "_tablet" + jsExtension;
                    }
                    else
                    {
                        filePath = filePath + "Deployed\\" + siteFolder + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(formIdentity, runtimeFormSummary.FormSummary.FormType, this.IsGenericDocumentOrFolderForm, false) + jsExtension;
                    }

                    filePath = filePath + "?FormName=" + formIdentity.Name + "_" + runtimeFormSummary.FormSummary.FormIdentity.Id + "_" + formIdentity.Version;
                    filePath = filePath + "&ProductVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion;
                    filePath = filePath + "&FormLastModifedDate=" + runtimeFormSummary.FormSummary.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
                    filePath = filePath + "&GlobalModified=" + runtimeFormSummary.SessionVariableLastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
                }
                else
                {
                    formTargetDevice = FormTargetDevice.Browser;
                    form = GetCustomFormDetails(runtimeFormIdentity.FormIdentity, siteConfiguration);
                    filePath = "Forms/Custom/" + runtimeFormIdentity.FormIdentity.Name + ".js";
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw ExceptionHandler.CreateUserException(ErrorCode.FormDeploymentFailure, exception, exception.Message);
            }

            return filePath;
        }

        /// <summary>
        /// Gets the JavaScript file paths required the form.
        /// </summary>
        /// <param name="runtimeFormIdentity">Form Identity is a complex object that transfers Form Id and Version of a Form</param>
        /// <param name="formTargetDevice">FormTargetDevice may hold the value of Browser, Mobile or Tablet</param>
        /// <returns>
        /// Returns a string collection of file paths.
        /// </returns>
        public FormFiles GetFormJSFilePaths(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice)
        {
            StringCollection paths = new StringCollection();
            FormFilePaths formFilePaths = new FormFilePaths();
            ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);

            // Retrieving Runtime Form Summary information
            RuntimeFormSummary runtimeFormSummary = new RuntimeFormSummary();
            runtimeFormSummary = GetRuntimeFormSummary(runtimeFormIdentity, null, formTargetDevice);

            SiteSummary siteConfiguration = new DeployerHelper().GetSite(runtimeFormIdentity.SiteIdentity, formTargetDevice);
            bool isCustomWorkspaceForm = false;

            // Checking if the runtime form summary contains form details
            if (string.IsNullOrEmpty(runtimeFormSummary.FormSummary.FormIdentity.Id))
            {
                // If Form Identity Id is empty then the form requested is a custom form stored in directory specified in the web.config.
                if (HttpUtilities.IsCustomJavaScriptFileExists(FormConstants.GetCustomJSFilesLocation, runtimeFormIdentity.FormIdentity.Name))
                {
                    isCustomWorkspaceForm = true;

                    GetRuntimeFormSummaryForCustomForm(runtimeFormIdentity, runtimeFormSummary);
                    runtimeFormIdentity.FormIdentity.AutomaticallyPopulate = false;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoFormInformationFoundInCore, null, runtimeFormIdentity.FormIdentity.Name);
                }
            }

            runtimeFormIdentity.FormIdentity.Version = runtimeFormSummary.FormSummary.FormIdentity.Version;
            formFilePaths.FormName = runtimeFormSummary.FormSummary.FormIdentity.Name;

            if (isCustomWorkspaceForm && string.IsNullOrEmpty(formFilePaths.FormName))
            {
                formFilePaths.FormName = runtimeFormIdentity.FormIdentity.Name;
            }

            // Retrieving Form information from the core if the form is compiled in the studio
            if (!isCustomWorkspaceForm)
            {
                // The form here is built from the summary plus site defaults, without fetching the
                // full form from the core.
                form = RetrieveFormDetails(runtimeFormSummary, siteConfiguration);
            }
            else
            {
                formTargetDevice = FormTargetDevice.Browser;
                form = GetCustomFormDetails(runtimeFormIdentity.FormIdentity, siteConfiguration);
            }

            bool isSiteModified = false;

            string outputFolder = FileAccessor.GetOutputFolder + "Deployed\\";

            if (!Directory.Exists(outputFolder))
            {
                Directory.CreateDirectory(outputFolder);
            }

            string siteFolder = this.DeploySite(runtimeFormIdentity, isCustomWorkspaceForm, out isSiteModified, outputFolder, siteConfiguration);

            this.sessionVariablesLastModifiedDate = runtimeFormSummary.SessionVariableLastModifiedDate;

            // Capture files come first in the list, so activity scripts and styles precede the
            // form's own scripts.
            StringCollection captureFiles = this.GetCaptureFiles(formTargetDevice, siteFolder, runtimeFormSummary);

            // The first capture file is provisionally the form script. It is overwritten below by
            // the standard form path.
            if (captureFiles.Count > 0)
            {
                formFilePaths.FormJS = captureFiles[0];
            }

            // Adding all the capture js files into paths collection
            paths.AddRange(captureFiles);

            // Adding Touch Enabled Navigations to the List
            if (runtimeFormSummary.FormSummary.TouchNavigations != null && runtimeFormSummary.FormSummary.TouchNavigations.Count > 0)
            {
                StringCollection touchNavigations = this.GetTouchNavigationJSFilePaths(runtimeFormSummary.FormSummary, siteConfiguration, siteFolder, formTargetDevice);
                paths.AddRange(touchNavigations);
                formFilePaths.TouchNavigations = touchNavigations;
            }

            // Adding Form Query Strings in Form Js Path
            string formJSPath = this.GetFormJSPath(runtimeFormSummary.FormSummary, formTargetDevice, new DeployOptions() { GenericForm = false }, isCustomWorkspaceForm, siteFolder, this.sessionVariablesLastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture), runtimeFormIdentity.FormIdentity.Name);

            paths.Add(formJSPath);
            formFilePaths.FormJS = formJSPath;

            // Adding Form Js Header Path
            if (form.HeaderIdentity != null && !string.IsNullOrEmpty(form.HeaderIdentity.Id))
            {
                string formHeaderPath = this.GetHeaderFormJSPath(formTargetDevice, siteFolder, this.sessionVariablesLastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture));
                paths.Add(formHeaderPath);
                formFilePaths.HeaderForm = formHeaderPath;
            }

            // Adding Form Js Navigation Path
            if (form.HorizontalNavigationMenu != null && !string.IsNullOrEmpty(form.HorizontalNavigationMenu.Id))
            {
                NavigationMenu hn = this.GetNavigationFromCore(form.HorizontalNavigationMenu);
                // The file name embeds the menu's modified date, so an edited menu gets a new file
                // and URL.
                string formHNavigationPath = @"Deployed/" + siteFolder + "/" + hn.Identity.Name + "_H_" + hn.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + ".formjs";
                formHNavigationPath = formHNavigationPath + @"?FormName=" + form.FormIdentity.Name + "_" + form.FormIdentity.Id + "_" + form.FormIdentity.Version + "&GlobalModified=" + this.sessionVariablesLastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "&productVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion;
                paths.Add(formHNavigationPath);
                formFilePaths.HorizontalNavigation = formHNavigationPath;
            }

            // Adding Form Js Navigation Path
            if (form.VerticalNavigationMenu != null && !string.IsNullOrEmpty(form.VerticalNavigationMenu.Id))
            {
                NavigationMenu vn = this.GetNavigationFromCore(form.VerticalNavigationMenu);
                string formVNavigationPath = @"Deployed/" + siteFolder + "/" + vn.Identity.Name + "_V_" + vn.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + ".formjs";
                formVNavigationPath = formVNavigationPath + @"?FormName=" + form.FormIdentity.Name + "_" + form.FormIdentity.Id + "_" + form.FormIdentity.Version + "&GlobalModified=" + this.sessionVariablesLastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + "&productVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion;
                paths.Add(formVNavigationPath);
                formFilePaths.VerticalNavigation = formVNavigationPath;
            }

            // Adding Form Main JS Path
            string formMainJSPath = this.GetMainFormJSPath(runtimeFormIdentity, formTargetDevice, siteFolder, this.sessionVariablesLastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture), runtimeFormSummary.FormSummary);
            paths.Add(formMainJSPath);
            formFilePaths.FormMainJS = formMainJSPath;

            // The toolbar flag is copied only when the summary sets it, otherwise the default is
            // kept.
            if (runtimeFormSummary.FormSummary.ToolBarsEnabled != null)
            {
                formFilePaths.ToolBarsEnabled = (bool)runtimeFormSummary.FormSummary.ToolBarsEnabled;
            }

            return new FormFiles()
            {
                Files = paths,
                IsTouch = form.TouchEnabled,
                FormFilePaths = formFilePaths,
                IsMultiview = form.IsMultiviewForm(runtimeFormSummary.FormSummary.FormType)
            };
        }

        /// <summary>
        /// Gets name of a file name part only if no form specific header is used, null overwise
        /// </summary>
        /// <param name="currentForm">form</param>
        /// <param name="formTargetDevice">Device type</param>
        /// <returns>header name</returns>
        public string GetHeaderFileName(Form currentForm, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("currentForm", currentForm);

            if (currentForm.HeaderIdentity != null && !string.IsNullOrEmpty(currentForm.HeaderIdentity.Id))
            {
                if (!string.IsNullOrEmpty(currentForm.HeaderIdentity.Id))
                {
                    GetHeaderForm(currentForm.HeaderIdentity, formTargetDevice);
                }

                // GetHeaderForm has just set headerForm, and the device-specific variant is used
                // when one exists.
                string headerName = DeployerHelper.GetDeployedFileNamePartForForm(headerForm.FormIdentity, FormType.Header, false, false);

                if (formTargetDevice == FormTargetDevice.Phone)
                {
                    headerName += "_mobile";
                }
                else if (formTargetDevice == FormTargetDevice.Tablet)
                {
                    headerName += "_tablet";
                }

                headerName += ".formjs";

                return headerName;
            }
            else
            {
                // Returns the literal text "null", not a null reference.
                return "null";
            }
        }

        /// <summary>
        /// Gets name of a file name part only if no form specific navigation is used, null otherwise.
        /// </summary>
        /// <param name="currentForm">the current form</param>
        /// <returns>horizontal navigation name</returns>
        public string GetHorizontalNavigationFileName(Form currentForm)
        {
            ArgumentValidator.ValidateForNotNull("currentForm", currentForm);

            if (currentForm.HorizontalNavigationMenu != null && !string.IsNullOrEmpty(currentForm.HorizontalNavigationMenu.Id))
            {
                NavigationMenu navigationMenu = GetNavigationFromCore(currentForm.HorizontalNavigationMenu);

                return navigationMenu.Identity.Name + "_H_" + navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + ".formjs";
            }
            else
            {
                // Returns the literal text "null", not a null reference.
                return "null";
            }
        }

        /// <summary>
        /// Gets name of a file name part only if no form specific navigation is used, null otherwise.
        /// </summary>
        /// <param name="currentForm">the current form</param>
        /// <returns>vertical navigation name</returns>
        public string GetVerticalNavigationFileName(Form currentForm)
        {
            ArgumentValidator.ValidateForNotNull("currentForm", currentForm);

            if (currentForm.VerticalNavigationMenu != null && !string.IsNullOrEmpty(currentForm.VerticalNavigationMenu.Id))
            {
                NavigationMenu navigationMenu = GetNavigationFromCore(currentForm.VerticalNavigationMenu);

                return navigationMenu.Identity.Name + "_V_" + navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + ".formjs";
            }
            else
            {
                // Returns the literal text "null", not a null reference.
                return "null";
            }
        }

        /// <summary>
        /// Get capture type form by form type.
        /// </summary>
        /// <param name="formType">form type</param>
        /// <param name="captureReferenceId">capture reference id</param>
        /// <param name="captureReferenceName">capture reference name</param>
        /// <param name="version">version</param>
        /// <param name="siteName">site name</param>
        /// <param name="formTargetDevice">form target device</param>
        /// <param name="isLocalizationJSRequest">true or false</param>
        /// <returns>path of form</returns>
        public string GetGenericDocumentOrFolderTypeForm(FormType formType, string captureReferenceId, string captureReferenceName, double version, string siteName, FormTargetDevice formTargetDevice, bool isLocalizationJSRequest)
        {
            string outputFolder = FileAccessor.GetOutputFolder + "Deployed\\";

            SiteSummary siteConfiguration = new DeployerHelper().GetSite(new SiteIdentity() { Name = siteName }, formTargetDevice);

            // The folder is built the same way as the site folder: site name plus last-modified
            // stamp. For example, "Site_20240101T120000\".
            outputFolder = outputFolder + siteConfiguration.SiteIdentity.Name + "_" + siteConfiguration.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + @"\";

            string captureReferenceName1 = DeployerHelper.GetDeployedFileNamePartForGenericDocumentOrFolderForm(captureReferenceName, captureReferenceId, version, formType);

            // The generic form is deployed only when its HTML file is missing. Later edits are not
            // picked up while that file exists.
            if (!File.Exists(outputFolder + captureReferenceName1 + ".html"))
            {
                Form form = null;

                using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                {
                    IFormService proxy = factory.CreateChannel();
                    form = proxy.GetGenericDocumentOrFolderTypeForm(GlobalSettings.SystemSessionId, captureReferenceId, version, formType);
                }

                form.FormIdentity.Id = captureReferenceId;
                form.FormIdentity.Version = version;

                // Its files are named as asked for: the caller's name, then the form's capture kind.
                form.FormIdentity.Name = captureReferenceName + form.FormIdentity.Name.Substring(form.FormIdentity.Name.LastIndexOf("_", StringComparison.Ordinal));

                DeployOptions deployOptions = new DeployOptions();
                deployOptions.GenericForm = true;
                deployOptions.UseVersion = false;
                deployOptions.Version = version;

                // The site counts as default only when the resolved site name equals the default
                // workspace name.
                this.GetForm(new RuntimeFormIdentity
                {
                    FormIdentity = form.FormIdentity,
                    IsDefaultSite = (siteConfiguration.SiteIdentity.Name == "TaldeRoWorkspace"),
                    SiteIdentity = new SiteIdentity() { Name = siteName }
                }, formTargetDevice, form, deployOptions);
            }

            // Localisation scripts are kept in the "Loc" subfolder next to the form files.
            outputFolder = outputFolder + (isLocalizationJSRequest ? "Loc" + @"\" : string.Empty);

            outputFolder = outputFolder + captureReferenceName1 + ".js";

            return outputFolder;
        }

        /// <summary>
        /// Determines whether a form is custom or not.
        /// </summary>
        /// <param name="formName">Name of the form.</param>
        public bool IsCustomForm(string formName)
        {
            FormIdentity formIdentity = new FormIdentity() { Name = formName, AutomaticallyPopulate = false };
            // The id of a new identity built only from a name is expected to stay empty, so the
            // result depends on the custom script existing.
            if ((string.IsNullOrEmpty(formIdentity.Id)) && HttpUtilities.IsCustomJavaScriptFileExists(FormConstants.GetCustomJSFilesLocation, formName))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Retrieves the runtime form summary from core. This website uses this method but other may not.
        /// </summary>
        /// <param name="formIdentity">Form Identity is a complex object that transfers Form Id and Version of a Form</param>
        /// <param name="targetDevice">FormTargetDevice may hold the value of Browser, Mobile or Tablet</param>
        /// <returns>The runtime form summary.</returns>
        public RuntimeFormSummary GetRuntimeFormSummary(RuntimeFormIdentity formIdentity, FormTargetDevice targetDevice)
        {
            using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                IFormService proxy = factory.CreateChannel();
                return proxy.GetRuntimeFormSummary(GlobalSettings.SystemSessionId, formIdentity, targetDevice);
            }
        }

        /// <summary>
        /// Gets the touch navigation file paths.
        /// </summary>
        /// <param name="formSummary">The form summary.</param>
        /// <param name="associatedSite">The associated site.</param>
        /// <param name="siteFolder">The site folder.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>The touch navigation file paths.</returns>
        private StringCollection GetTouchNavigationJSFilePaths(FormSummary formSummary, SiteSummary associatedSite, string siteFolder, FormTargetDevice formTargetDevice)
        {
            StringCollection touchNavigations = new StringCollection();
            DeployerHelper deployerHelper = new DeployerHelper();
            foreach (FormAction action in formSummary.TouchNavigations)
            {
                ShowNavigationAction actionCache = action as ShowNavigationAction;
                // Each action is assumed to be a ShowNavigationAction, and a cast failure gives
                // null here. The site's menu may replace the action's own menu according to
                // SiteNavigationToUse.
                NavigationMenuIdentity navigationMenuIdentity = deployerHelper.GetNavigationMenuIdentity(actionCache.NavigationMenuIdentity, associatedSite, actionCache.SiteNavigationToUse);
                string ds = "_touchmobile";

                // Any target other than Tablet uses the mobile touch suffix.
                if (formTargetDevice == FormTargetDevice.Tablet)
                {
                    ds = "_touchtablet";
                }

                if (navigationMenuIdentity != null && !string.IsNullOrWhiteSpace(navigationMenuIdentity.Id))
                {
                    NavigationMenu navigationMenu = GetNavigationFromCore(navigationMenuIdentity);
                    string formDSNavigationPath = @"Deployed/" + siteFolder + "/" + navigationMenu.Identity.Name + "_" + navigationMenu.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + ds + ".formjs";
                    formDSNavigationPath = formDSNavigationPath + @"?FormName=" + formSummary.FormIdentity.Name + "_" + formSummary.FormIdentity.Id + "_" + formSummary.FormIdentity.Version + "&GlobalModified=" + this.sessionVariablesLastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) +
                                   "&productVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion;
                    // Several touch actions may point at the same menu, so each path is added only
                    // once.
                    if (!touchNavigations.Contains(formDSNavigationPath))
                    {
                        touchNavigations.Add(formDSNavigationPath);
                    }
                }
            }

            return touchNavigations;
        }

        /// <summary>
        /// Deploys the site.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="isCustomWorkspaceForm">if set to true is custom workspace form.</param>
        /// <param name="isSiteModified">if set to true is site modified.</param>
        /// <param name="deployedFormsLocation">Location of the deployed forms.</param>
        /// <param name="associatedSite">The associated site.</param>
        /// <returns>The site folder.</returns>
        private string DeploySite(RuntimeFormIdentity runtimeFormIdentity, bool isCustomWorkspaceForm, out bool isSiteModified, string deployedFormsLocation, SiteSummary associatedSite)
        {
            // Deploying Site
            SiteDeployer siteDeployer = new SiteDeployer(associatedSite, deployedFormsLocation);
            isSiteModified = false;
            string siteFolder = siteDeployer.Deploy(isCustomWorkspaceForm, runtimeFormIdentity.IsDefaultSite, true, ref isSiteModified);
            return siteFolder;
        }

        /// <summary>
        /// Gets the capture files.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="siteFolder">The site folder.</param>
        /// <param name="runtimeFormSummary">The runtime form summary.</param>
        /// <returns>The capture files.</returns>
        private StringCollection GetCaptureFiles(FormTargetDevice formTargetDevice, string siteFolder, RuntimeFormSummary runtimeFormSummary)
        {
            StringCollection paths = new StringCollection();
            string productVersion = "productVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion;
            bool isCaptureForm = false;

            switch (form.FormType)
            {
                case FormType.ScanClient:
                    paths.Add(GetCaptureActivityFormJSPath(formTargetDevice, siteFolder, runtimeFormSummary));
                    paths.Add("Forms/Controls/Capture/ScanClient.js" + "?" + productVersion);
                    isCaptureForm = true;
                    break;
                case FormType.ScanActivity:
                    paths.Add(GetCaptureActivityFormJSPath(formTargetDevice, siteFolder, runtimeFormSummary));
                    paths.Add("Forms/Controls/Capture/ScanActivity.js" + "?" + productVersion);
                    isCaptureForm = true;
                    break;
                case FormType.ValidationActivity:
                    paths.Add(GetCaptureActivityFormJSPath(formTargetDevice, siteFolder, runtimeFormSummary));
                    // Unlike the scan scripts, these activity scripts get an empty query string
                    // with no product version.
                    paths.Add("Forms/Controls/Capture/ValidationActivity.js" + "?");
                    isCaptureForm = true;
                    break;
                case FormType.VerificationActivity:
                    paths.Add(GetCaptureActivityFormJSPath(formTargetDevice, siteFolder, runtimeFormSummary));
                    paths.Add("Forms/Controls/Capture/VerificationActivity.js" + "?");
                    isCaptureForm = true;
                    break;
                case FormType.DocumentReviewActivity:
                    paths.Add(GetCaptureActivityFormJSPath(formTargetDevice, siteFolder, runtimeFormSummary));
                    paths.Add("Forms/Controls/Capture/DocumentReviewActivity.js" + "?");
                    isCaptureForm = true;
                    break;
            }

            // The capture stylesheets are added only for the five capture activity types above.
            if (isCaptureForm)
            {
                // Add the capture css
                paths.Add("Forms/Plugins/Extjs/ux/statusbar/css/statusbar.css" + "?" + productVersion);
                paths.Add("Forms/Controls/Capture/resources/ThinClient.css" + "?" + productVersion);
            }

            return paths;
        }

        /// <summary>
        /// Gets the HTML file path.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="deployedFormsLocation">Location of the deployed forms.</param>
        /// <param name="formSummary">The form summary.</param>
        /// <returns>The HTML file path.</returns>
        private string GetHTMLFilePath(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice, string deployedFormsLocation, FormSummary formSummary)
        {
            string htmlFilePath;

            bool isCustomForm = false;
            string deployedFileName = DeployerHelper.GetDeployedFileNamePartForForm(runtimeFormIdentity.FormIdentity, formSummary.FormType, this.IsGenericDocumentOrFolderForm, isCustomForm);

            if (formTargetDevice == FormTargetDevice.Phone)
            {
                htmlFilePath = deployedFileName + "_mobile" + ".html";
            }
            else if (formTargetDevice == FormTargetDevice.Tablet)
            {
                htmlFilePath = deployedFileName + "_tablet" + ".html";
            }
            else
            {
                htmlFilePath = deployedFileName + ".html";
            }

            htmlFilePath = Path.Combine(deployedFormsLocation, htmlFilePath);
            return htmlFilePath;
        }

        /// <summary>
        /// Gets the form JS path.
        /// </summary>
        /// <param name="formSummary">The form summary.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="deployOptions">The deploy options.</param>
        /// <param name="isCustomWorkspaceForm">if set to true is custom workspace form.</param>
        /// <param name="siteFolder">The site folder. Note: the site folder should be the base deployment folder for the site - [Root]\Deployed\[SiteName]_[LastModifiedDate]</param>
        /// <param name="globalVariablesLastModifed">The global variables last modifed.</param>
        /// <param name="customFormFileName">Name of the custom form file.</param>
        /// <returns>The complete relative Form JS path, even for the versioned forms.</returns>
        private string GetFormJSPath(FormSummary formSummary, FormTargetDevice formTargetDevice, DeployOptions deployOptions, bool isCustomWorkspaceForm, string siteFolder, string globalVariablesLastModifed, string customFormFileName)
        {
            string formJSPath = string.Empty;
            if (!isCustomWorkspaceForm)
            {
                if (ApplicationSettings.IsMultitenantDeployment)
                {
                    formJSPath = FileAccessor.GetTenantFolderPath;
                }

                // Generic forms are served as plain .js files without query values. Other forms
                // get .formjs with cache-busting query values.
                string jsExtension = deployOptions.GenericForm ? ".js" : ".formjs";
                formJSPath = GetFormJSPathWithoutExtension(formTargetDevice, siteFolder, formSummary.FormIdentity, formJSPath, formSummary) + jsExtension;

                if (!deployOptions.GenericForm)
                {
                    formJSPath = formJSPath + @"?FormName=" + formSummary.FormIdentity.Name + "_" + formSummary.FormIdentity.Id + "_" + formSummary.FormIdentity.Version + "&GlobalModified=" + globalVariablesLastModifed + "&productVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion + "&LastModifiedDate=" + formSummary.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
                }
            }
            else
            {
                // Custom forms are served from the custom folder under the caller's name, not
                // under a deployed file name.
                formJSPath = "Forms/Custom/" + customFormFileName + ".js" + "?GlobalModified=" + globalVariablesLastModifed + "&productVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion + "&LastModifiedDate=" + formSummary.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            }

            return formJSPath;
        }

        /// <summary>
        /// Gets the capture activity form JS path.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="siteFolder">The site folder.</param>
        /// <param name="runtimeFormSummary">The runtime form summary.</param>
        /// <returns>The capture activity form JS path.</returns>
        private string GetCaptureActivityFormJSPath(FormTargetDevice formTargetDevice, string siteFolder, RuntimeFormSummary runtimeFormSummary)
        {
            string formJSPath = string.Empty;
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                formJSPath = FileAccessor.GetTenantFolderPath;
            }

            string jsExtension = ".formjs";
            // This uses the form field, so it must be set before GetCaptureFiles runs.
            formJSPath = GetFormJSPathWithoutExtension(formTargetDevice, siteFolder, form.FormIdentity, formJSPath, runtimeFormSummary.FormSummary);
            // The folder part of the standard path is kept up to and including the last '/'. The
            // file name is replaced by the capture-specific name (last flag true). For example,
            // "Deployed/Site_20240101T000000/abc_mobile" keeps "Deployed/Site_20240101T000000/".
            formJSPath = formJSPath.Substring(0, formJSPath.LastIndexOf("/", StringComparison.OrdinalIgnoreCase) + 1) + DeployerHelper.GetDeployedFileNamePartForForm(form.FormIdentity, form.FormType, false, true) + jsExtension;

            formJSPath = formJSPath + @"?FormName=" + form.FormIdentity.Name + "_" + form.FormIdentity.Id + "_" + form.FormIdentity.Version;
            formJSPath = formJSPath + "&ProductVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion;
            formJSPath = formJSPath + "&FormLastModifedDate=" + runtimeFormSummary.FormSummary.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            formJSPath = formJSPath + "&GlobalModified=" + runtimeFormSummary.SessionVariableLastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);

            return formJSPath;
        }

        /// <summary>
        /// Gets the header form JS path.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="siteFolder">The site folder.</param>
        /// <param name="globalVariablesLastModifed">The global variables last modifed.</param>
        /// <returns>The header form js</returns>
        private string GetHeaderFormJSPath(FormTargetDevice formTargetDevice, string siteFolder, string globalVariablesLastModifed)
        {
            if (!string.IsNullOrEmpty(form.HeaderIdentity.Id))
            {
                // headerForm is loaded from the core on every call, replacing any header loaded
                // before.
                GetHeaderForm(form.HeaderIdentity, formTargetDevice);
            }

            string formHeaderPath = @"Deployed/" + siteFolder + "/" + DeployerHelper.GetDeployedFileNamePartForForm(headerForm.FormIdentity, FormType.Header, false, false);

            if (formTargetDevice == FormTargetDevice.Phone)
            {
                formHeaderPath += "_mobile";
            }
            else if (formTargetDevice == FormTargetDevice.Tablet)
            {
                formHeaderPath += "_tablet";
            }

            formHeaderPath += ".formjs";

            // The header path carries the owning form's name, id and version, but the header's own
            // modified date.
            formHeaderPath = formHeaderPath + @"?FormName=" + form.FormIdentity.Name + "_" + form.FormIdentity.Id + "_" + form.FormIdentity.Version + "&GlobalModified=" + globalVariablesLastModifed + "&productVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion + "&LastModifiedDate=" + headerForm.LastModifiedDateTime.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            return formHeaderPath;
        }

        /// <summary>
        /// Gets the main form JS path.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="siteFolder">The site folder.</param>
        /// <param name="globalVariablesLastModifed">The global variables last modifed.</param>
        /// <param name="formSummary">The form summary.</param>
        /// <returns>The main form JS path.</returns>
        private string GetMainFormJSPath(RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice, string siteFolder, string globalVariablesLastModifed, FormSummary formSummary)
        {
            string formJSPath = string.Empty;
            if (ApplicationSettings.IsMultitenantDeployment)
            {
                formJSPath = FileAccessor.GetTenantFolderPath;
            }

            formJSPath = GetFormJSPathWithoutExtension(formTargetDevice, siteFolder, runtimeFormIdentity.FormIdentity, formJSPath, formSummary) + ".main.formjs";
            // The id comes from the form field while the name and version come from the caller's
            // identity, so the form field must belong to this request.
            formJSPath = formJSPath + @"?FormName=" + runtimeFormIdentity.FormIdentity.Name + "_" + form.FormIdentity.Id + "_" + runtimeFormIdentity.FormIdentity.Version + "&GlobalModified=" + globalVariablesLastModifed + "&productVersion=" + GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion + "&LastModifiedDate=" + formSummary.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            return formJSPath;
        }

        /// <summary>
        /// Gets the form JS path without extension.
        /// </summary>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="siteFolder">The site folder.</param>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="formJSPath">The form JS path.</param>
        /// <param name="formSummary">The form summary.</param>
        /// <returns>The form JS path without extension</returns>
        private string GetFormJSPathWithoutExtension(FormTargetDevice formTargetDevice, string siteFolder, FormIdentity formIdentity, string formJSPath, FormSummary formSummary)
        {
            bool isCustomForm = false;
            string deployedFileName = DeployerHelper.GetDeployedFileNamePartForForm(formIdentity, formSummary.FormType, this.IsGenericDocumentOrFolderForm, isCustomForm);

            if (formTargetDevice == FormTargetDevice.Phone)
            {
                formJSPath = formJSPath + "Deployed/" + siteFolder + "/" + deployedFileName + "_mobile";
            }
            else if (formTargetDevice == FormTargetDevice.Tablet)
            {
                formJSPath = formJSPath + "Deployed/" + siteFolder + "/" + deployedFileName + "_tablet";
            }
            else
            {
                formJSPath = formJSPath + "Deployed/" + siteFolder + "/" + deployedFileName;
            }

            return formJSPath;
        }

        /// <summary>
        /// Gets the runtime form summary for custom form.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="runtimeFormSummary">The runtime form summary.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "runtimeFormIdentity", Justification = "May be needed in the future")]
        private void GetRuntimeFormSummaryForCustomForm(RuntimeFormIdentity runtimeFormIdentity, RuntimeFormSummary runtimeFormSummary)
        {
            // Custom forms have no core version, so they are always treated as version 1.
            runtimeFormSummary.FormSummary.FormIdentity.Version = 1;
        }

        /// <summary>
        /// Initializes the localisation and images directory.
        /// </summary>
        /// <param name="location">The location.</param>
        private void InitializeLocalisationAndImagesDirectory(string location)
        {
            string validLocation = Path.Combine(location, "Loc");
            if (!Directory.Exists(validLocation))
            {
                // The Loc folder is created before deployment, since localisation scripts are
                // written there and HasFormDeployed looks for them.
                Directory.CreateDirectory(validLocation);
            }
        }

        /// <summary>
        /// Determines whether the Theme is present.
        /// </summary>
        /// <param name="runtimeFormSummary">Summary of the runtime form.</param>
        /// <param name="location">The location.</param>
        /// <returns>
        ///   <c>True</c> if the theme has been deployed; otherwise <c>False</c>.
        /// </returns>
        private bool HasThemeDeployed(RuntimeFormSummary runtimeFormSummary, string location)
        {
            // The file name includes the theme's last-modified stamp and, for touch forms, a Touch
            // part. A changed theme therefore gets a new file name.
            string themeFilePath = location + "\\" + this.GetThemeFileName(runtimeFormSummary) + ".css";
            if (File.Exists(themeFilePath))
            {
                // The theme file is stale if either the theme definition or its stylesheet asset
                // changed after the file was last written. Both dates are compared against the
                // file's write time.
                if (runtimeFormSummary.SiteSummary.ThemeSummary.LastModifiedDate > File.GetLastWriteTime(themeFilePath))
                {
                    return false;
                }

                if (File.GetLastWriteTime(themeFilePath) < runtimeFormSummary.SiteSummary.ThemeSummary.StyleSheetLastModifiedDateTime)
                {
                    return false;
                }

                return true;
            }

            // A missing theme file always counts as not deployed.
            return false;
        }

        /// <summary>
        /// Gets the name of the theme file.
        /// </summary>
        /// <param name="runtimeFormSummary">Summary of the runtime form.</param>
        /// <returns>
        /// The theme filename.
        /// </returns>
        private string GetThemeFileName(RuntimeFormSummary runtimeFormSummary)
        {
            if (!runtimeFormSummary.FormSummary.TouchEnabled)
            {
                return runtimeFormSummary.SiteSummary.ThemeSummary.Identity.Name + "_" + runtimeFormSummary.SiteSummary.ThemeSummary.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            }
            else
            {
                return runtimeFormSummary.SiteSummary.ThemeSummary.Identity.Name + "_" + "Touch" + "_" + runtimeFormSummary.SiteSummary.ThemeSummary.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Determines whether the CommonHeader form is present.
        /// </summary>
        /// <param name="header">The header.</param>
        /// <param name="location">The location.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>
        ///   <c>True </c> if the header have been deployed; otherwise <c>False</c>.
        /// </returns>
        private bool HasHeaderFormDeployed(FormIdentity header, string location, FormTargetDevice formTargetDevice)
        {
            string filePath = string.Empty;
            if (formTargetDevice == FormTargetDevice.Phone)
            {
                filePath = location + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(header, FormType.Header, false, false) + "_mobile" + ".js";
            }
            else if (formTargetDevice == FormTargetDevice.Tablet)
            {
                filePath = location + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(header, FormType.Header, false, false) + "_tablet" + ".js";
            }
            else
            {
                filePath = location + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(header, FormType.Header, false, false) + ".js";
            }

            if (File.Exists(filePath))
            {
                DateTime headerFormLastModifiedDate = File.GetLastWriteTime(filePath);

                // The header script is compared with the session-variable date, because variable
                // values end up in the generated header.
                if (!this.CheckSessionVariableData(headerFormLastModifiedDate))
                {
                    return false;
                }

                if (formTargetDevice == FormTargetDevice.Phone)
                {
                    filePath = location + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(header, FormType.Header, false, false) + "_mobile" + ".html";
                }
                else if (formTargetDevice == FormTargetDevice.Tablet)
                {
                    filePath = location + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(header, FormType.Header, false, false) + "_tablet" + ".html";
                }
                else
                {
                    filePath = location + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(header, FormType.Header, false, false) + ".html";
                }

                if (File.Exists(filePath))
                {
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether Form is present.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="location">The location.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isCustomWorkspaceForm">if set to true is custom workspace form.</param>
        /// <param name="runtimeFormSummary">Summary of the runtime form.</param>
        /// <returns>
        ///   <c>True</c> if it has been deployed; otherwise <c>False</c>.
        /// </returns>
        private bool HasFormDeployed(FormIdentity formIdentity, string location, FormTargetDevice formTargetDevice, bool isCustomWorkspaceForm, RuntimeFormSummary runtimeFormSummary)
        {
            string filePath = string.Empty;

            bool isCustomForm = false;
            string deployedFileName = DeployerHelper.GetDeployedFileNamePartForForm(formIdentity, runtimeFormSummary.FormSummary.FormType, this.IsGenericDocumentOrFolderForm, isCustomForm);
            if (formTargetDevice == FormTargetDevice.Phone)
            {
                filePath = location + "\\" + deployedFileName + "_mobile" + ".html";
            }
            else if (formTargetDevice == FormTargetDevice.Tablet)
            {
                filePath = location + "\\" + deployedFileName + "_tablet" + ".html";
            }
            else
            {
                filePath = location + "\\" + deployedFileName + ".html";
            }

            // A missing HTML file always forces redeployment, and the checks below are skipped.
            if (!File.Exists(filePath))
            {
                return false;
            }

            DateTime formFileLastModifiedDate = File.GetLastWriteTime(filePath);

            // Check for form changes in core
            if (runtimeFormSummary.FormSummary != null && !isCustomWorkspaceForm && formFileLastModifiedDate < runtimeFormSummary.FormSummary.LastModifiedDate)
            {
                return false;
            }

            if (runtimeFormSummary.FormSummary.HeaderIdentity != null)
            {
                string headerFilePath = location + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(runtimeFormSummary.FormSummary.HeaderIdentity, FormType.Header, false, false) + ".js";
                // File.GetLastWriteTime returns a very early fixed date for a missing file, so a
                // header or navigation file that is absent never triggers redeployment by itself.
                if (formFileLastModifiedDate < File.GetLastWriteTime(headerFilePath))
                {
                    return false;
                }
            }

            if (runtimeFormSummary.FormSummary.HorizontalNavigationMenuIdentity != null)
            {
                string hNavFilePath = location + "\\" + runtimeFormSummary.FormSummary.HorizontalNavigationMenuIdentity.Name + "_" + runtimeFormSummary.FormSummary.HorizontalNavigationMenuIdentity.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + ".js";
                if (formFileLastModifiedDate < File.GetLastWriteTime(hNavFilePath))
                {
                    return false;
                }
            }

            if (runtimeFormSummary.FormSummary.VerticalNavigationMenuIdentity != null)
            {
                string vNavFilePath = location + "\\" + runtimeFormSummary.FormSummary.VerticalNavigationMenuIdentity.Name + "_" + runtimeFormSummary.FormSummary.VerticalNavigationMenuIdentity.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + ".js";
                if (formFileLastModifiedDate < File.GetLastWriteTime(vNavFilePath))
                {
                    return false;
                }
            }

            // Touch navigations are checked only for Mobile or Tablet targets on touch-enabled
            // forms. This may load the form from the core as a side effect.
            if (formTargetDevice == FormTargetDevice.Phone || formTargetDevice == FormTargetDevice.Tablet)
            {
                DeployerHelper deployerHelper = new DeployerHelper();
                if (runtimeFormSummary.FormSummary.TouchEnabled)
                {
                    if (form == null)
                    {
                        form = GetFormDetails(runtimeFormSummary.FormSummary.FormIdentity, runtimeFormSummary, formTargetDevice, runtimeFormSummary.SiteSummary);
                    }

                    NavigationMenuIdentityCollection navigationIdentityCollection = GetUniqueNavigations();
                    NavigationMenuCollection touchNavigations = deployerHelper.GetNavigations(navigationIdentityCollection);
                    if (touchNavigations != null)
                    {
                        foreach (NavigationMenu nav in touchNavigations)
                        {
                            // The menu's modified date is copied onto its identity because
                            // HasNavigationDeployed is given only the identity.
                            nav.Identity.LastModifiedDate = nav.LastModifiedDate;
                            if (!deployerHelper.HasNavigationDeployed(nav.Identity, location, formTargetDevice, true))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            if (runtimeFormSummary.SiteSummary.ThemeSummary != null)
            {
                // This name omits the Touch part used by GetThemeFileName, so for touch forms it
                // looks for the non-touch theme file.
                string themeFilePath = location + "\\" + runtimeFormSummary.SiteSummary.ThemeSummary.Identity.Name + "_" + runtimeFormSummary.SiteSummary.ThemeSummary.LastModifiedDate.ToString("yyyyMMddTHHmmss", CultureInfo.InvariantCulture) + ".css";
                if (formFileLastModifiedDate < File.GetLastWriteTime(themeFilePath))
                {
                    return false;
                }
            }

            string localizationFilePath = location + "\\" + "Loc" + "\\" + DeployerHelper.GetDeployedFileNamePartForForm(formIdentity, runtimeFormSummary.FormSummary.FormType, this.IsGenericDocumentOrFolderForm, isCustomForm) + ".js";
            // A missing localisation script forces redeployment even when the HTML file is
            // current.
            if (!File.Exists(localizationFilePath))
            {
                return false;
            }

            // The form is stale if session variables changed after the HTML file was written.
            if (!this.CheckSessionVariableData(formFileLastModifiedDate))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets all the navigations that are defined from the FormActions.
        /// </summary>
        private NavigationMenuIdentityCollection GetUniqueNavigations()
        {
            NavigationMenuIdentityCollection navigationIdentityCollection = new NavigationMenuIdentityCollection();

            // Only ShowNavigation actions are considered. An identity is added once per matching
            // id and name pair, so each menu is checked once.
            IEnumerable<FormAction> action = form.Actions.Where(x => x.Identity.ActionType == FormActionType.ShowNavigationAction);
            foreach (FormAction item in action)
            {
                ShowNavigationAction nav = item as ShowNavigationAction;
                if (nav.NavigationMenuIdentity != null && !string.IsNullOrWhiteSpace(nav.NavigationMenuIdentity.Id) &&
                    navigationIdentityCollection.SingleOrDefault(x => x.Id == nav.NavigationMenuIdentity.Id && x.Name == nav.NavigationMenuIdentity.Name) == null)
                {
                    navigationIdentityCollection.Add(nav.NavigationMenuIdentity);
                }
            }

            return navigationIdentityCollection;
        }

        /// <summary>
        /// Deploys the Theme.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="runtimeFormSummary">Summary of the runtime form.</param>
        /// <returns>
        /// Status of the operation - Success or Failed.
        /// </returns>
        private bool DeployTheme(string location, RuntimeFormSummary runtimeFormSummary)
        {
            ArgumentValidator.ValidateForNotNull("runtimeFormSummary", runtimeFormSummary);

            bool hasThemeDeployed = true;
            string style = null;

            // A theme without an id is never written and is reported as deployed.
            if (!string.IsNullOrEmpty(runtimeFormSummary.SiteSummary.ThemeSummary.Identity.Id))
            {
                // Check for Theme Changes
                hasThemeDeployed = this.HasThemeDeployed(runtimeFormSummary, location);

                if (!hasThemeDeployed)
                {
                    DeployerHelper deployerHelper = new DeployerHelper();
                    // Older theme files with the same name are removed first, so only the current
                    // stamped file remains in the site folder.
                    deployerHelper.RemovePreviousVersionsWithName(location, runtimeFormSummary.SiteSummary.ThemeSummary.Identity.Name);

                    string path = this.GetThemeFileName(runtimeFormSummary);
                    string renderedTheme = string.Empty;

                    if (theme == null)
                    {
                        theme = GetThemeFromCore(runtimeFormSummary.SiteSummary.ThemeSummary.Identity);
                    }

                    Asset styleAsset = this.GetStyleSheetFromCore(runtimeFormSummary.SiteSummary.ThemeSummary.DefaultAssociatedStyleSheetLocation);
                    if (styleAsset != null)
                    {
                        // The stylesheet bytes are decoded as UTF-8, honouring any byte-order mark.
                        // With no asset, a null style is passed to the deployer.
                        using (StreamReader reader = new StreamReader(new MemoryStream(styleAsset.AssetData), Encoding.UTF8, true))
                        {
                            style = reader.ReadToEnd();
                        }
                    }

                    ThemeDeployer themeDeployer = ThemeDeployerFactory.CreateThemeDeployer(this.theme, style, runtimeFormSummary.FormSummary);
                    renderedTheme = themeDeployer.Deploy();
                    try
                    {
                        // StreamWriter overwrites any existing file and writes UTF-8.
                        using (StreamWriter outfile = new StreamWriter(location + "\\" + path + ".css"))
                        {
                            outfile.Write(renderedTheme);
                        }
                    }
                    catch (IOException exception)
                    {
                        // A write failure is treated as a possible lock by a concurrent
                        // deployment. The retry result replaces the flag, so GetForm redeploys the
                        // form only if the theme is still stale.
                        hasThemeDeployed = this.RetryDeployThemeOnIOException(location, runtimeFormSummary, exception);
                    }
                }
            }

            return hasThemeDeployed;
        }

        /// <summary>
        /// Retries deploying theme when an IO Exception occurs. This is to handle file locking issues.
        /// </summary>
        /// <param name="location">The location were the theme is to be deployed.</param>
        /// <param name="runtimeFormSummary">Runtime Form Summary of the form in question.</param>
        /// <param name="ex">The exception that is raised.</param>
        /// <returns>True if the theme is deployed successfully.</returns>
        private bool RetryDeployThemeOnIOException(string location, RuntimeFormSummary runtimeFormSummary, IOException ex)
        {
            bool hasThemeDeployed = false;
            // The loop makes at most three checks, 100 ms apart, which is about 300 ms in all. It
            // stops early once another writer has produced a current theme file. On the fourth
            // pass it rethrows the original IOException.
            for (int i = 0; i <= 3; i++)
            {
                if (i == 3)
                {
                    throw ex;
                }

                Thread.Sleep(100);
                // Success here means the file on disk is up to date, not that this call wrote it.
                // A concurrent request writing the same theme also counts.
                hasThemeDeployed = this.HasThemeDeployed(runtimeFormSummary, location);

                if (hasThemeDeployed)
                {
                    break;
                }
            }

            return hasThemeDeployed;
        }

        /// <summary>
        /// Deploys the Common Header form.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="headerIdentity">The header identity.</param>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="themeIdentity">Identity of the theme.</param>
        /// <returns>True or False</returns>
        private bool DeployHeader(string location, string folder, FormIdentity headerIdentity, RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice, ThemeIdentity themeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("headerIdentity", headerIdentity);

            bool hasHeaderDeployed = true;
            try
            {
                if (!string.IsNullOrEmpty(headerIdentity.Id))
                {
                    // Check for Header Changes
                    hasHeaderDeployed = this.HasHeaderFormDeployed(headerIdentity, location, formTargetDevice);

                    if (!hasHeaderDeployed)
                    {
                        // Get Form if not exist
                        this.GetHeaderForm(headerIdentity, formTargetDevice);

                        if (theme == null)
                        {
                            theme = GetThemeFromCore(themeIdentity);
                        }

                        DeployerHelper deployerHelper = new DeployerHelper();

                        // Removing Previously Deployed Header Forms
                        deployerHelper.RemovePreviousDeployedFormVersions(location, headerIdentity, false, FormType.Header);

                        // The same fixed header height that GetFormDetails uses is applied
                        // whenever a header is redeployed.
                        HeaderHeight = 79;

                        // Create header form deployer object
                        FormHeaderDeployer headerForElements = FormDeployerFactory.CreateFormDeployer(FormType.Header, headerForm, theme, formTargetDevice) as FormHeaderDeployer;

                        // Create header form deployer output object
                        FormHeaderDeployerOutput headerFormOutput = headerForElements.Deploy(folder, DeployMode.Default, this.sessionVariables, runtimeFormIdentity.IsDefaultSite, null) as FormHeaderDeployerOutput;

                        headerFormOutput.FormIdentity = headerForm.FormIdentity;
                        headerFormOutput.FormTargetDevice = formTargetDevice;

                        // Save the output
                        headerFormOutput.Save(location, runtimeFormIdentity.IsDefaultSite);
                    }
                }
            }
            catch (Exception exception)
            {
                ErrorCode faultCode = ExceptionHandler.GetFaultExceptionCode(exception);
                // A missing header form is reported as its own error instead of the generic fault.
                if (faultCode == ErrorCode.NoFormInformationFoundInCore)
                {
                    UserException formHeaderException = ExceptionHandler.CreateUserException(ErrorCode.FormHeaderFormDoesNotExists, exception);
                    throw ExceptionHandler.ProcessExceptionAsFault(formHeaderException, true);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                }
            }

            return hasHeaderDeployed;
        }

        /// <summary>
        /// Gets the common header form for the specific device type.
        /// </summary>
        /// <param name="headerIdentity">The header identity.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        private void GetHeaderForm(FormIdentity headerIdentity, FormTargetDevice formTargetDevice)
        {
            this.headerForm = this.GetFormFromCore(headerIdentity);

            // A device variant is used only when one exists, otherwise the base header is kept.
            if (formTargetDevice == FormTargetDevice.Phone && this.headerForm.MobileForm != null)
            {
                headerForm = this.headerForm.MobileForm;
            }

            if (formTargetDevice == FormTargetDevice.Tablet && this.headerForm.TabletForm != null)
            {
                this.headerForm = this.headerForm.TabletForm;
            }
        }

        /// <summary>
        /// Gets the navigation from core for the specific navigation menu identity information.
        /// </summary>
        /// <param name="navigationMenuIdentity">The navigation menu identity.</param>
        /// <returns>The navigation menu.</returns>
        private NavigationMenu GetNavigationFromCore(NavigationMenuIdentity navigationMenuIdentity)
        {
            NavigationMenu navigationMenu = null;
            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService proxy = factory.CreateChannel();
                navigationMenu = proxy.GetNavigationMenu(GlobalSettings.SystemSessionId, navigationMenuIdentity, false);
                navigationMenuIdentity = navigationMenu.Identity;
            }

            return navigationMenu;
        }

        /// <summary>
        /// Gets the runtime form summary from the core.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="existForm">The exist form.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <returns>The runtime form summary.</returns>
        private RuntimeFormSummary GetRuntimeFormSummary(RuntimeFormIdentity runtimeFormIdentity, Form existForm, FormTargetDevice formTargetDevice)
        {
            RuntimeFormSummary runtimeFormSummary;

            if (existForm != null)
            {
                runtimeFormSummary = new RuntimeFormSummary();
                runtimeFormSummary.FormSummary = new FormSummary();
                runtimeFormSummary.FormSummary.FormIdentity = existForm.FormIdentity;
                runtimeFormSummary.FormSummary.HeaderIdentity = existForm.HeaderIdentity;
                runtimeFormSummary.FormSummary.HorizontalNavigationMenuIdentity = existForm.HorizontalNavigationMenu;
                runtimeFormSummary.FormSummary.VerticalNavigationMenuIdentity = existForm.VerticalNavigationMenu;
                runtimeFormSummary.FormSummary.Status = FormStatus.Active;

                // The caller's identity is overwritten with the passed form's name and id.
                runtimeFormIdentity.FormIdentity.Name = existForm.FormIdentity.Name;
                runtimeFormIdentity.FormIdentity.Id = existForm.FormIdentity.Id;

                runtimeFormSummary.FormSummary.FormType = existForm.FormType;
                runtimeFormSummary.SiteSummary = this.GetSiteSummary(runtimeFormIdentity.SiteIdentity, formTargetDevice);
            }
            else
            {
                RuntimeFormSummary summary = this.GetRuntimeFormSummary(runtimeFormIdentity, formTargetDevice);

                // The caller's identity is updated only when the core knows the form. Custom forms
                // keep the requested name.
                if (!string.IsNullOrEmpty(summary.FormSummary.FormIdentity.Id))
                {
                    runtimeFormIdentity.FormIdentity.Name = summary.FormSummary.FormIdentity.Name;
                    runtimeFormIdentity.FormIdentity.Id = summary.FormSummary.FormIdentity.Id;
                }

                runtimeFormSummary = summary;
            }

            return runtimeFormSummary;
        }

        /// <summary>
        /// Gets the site configuration information from core. This method is valid only for this website, and may not be used by another implementation of a FormsServer
        /// </summary>
        /// <param name="siteIdentity">SiteIdentity identifies Name and Id of the Site</param>
        /// <param name="formTargetDevice">FormTargetDevice may hold the value of Browser, Mobile or Tablet</param>
        /// <returns>SiteSummary obtained from DalsaTix.Core.Model.Forms</returns>
        private SiteSummary GetSiteSummary(SiteIdentity siteIdentity, FormTargetDevice formTargetDevice)
        {
            SiteSummary siteConfiguration = null;

            using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                IFormService proxy = factory.CreateChannel();
                siteConfiguration = proxy.GetSiteSummary(GlobalSettings.SystemSessionId, siteIdentity, formTargetDevice);
            }

            return siteConfiguration;
        }

        /// <summary>
        /// Gets the form from core.
        /// </summary>
        /// <param name="formIdentity">Form Identity is a complex object that transfers Form Id and Version of a Form</param>
        /// <returns>Complex object that holds all information about the form</returns>
        private Form GetFormFromCore(FormIdentity formIdentity)
        {
            Form form = null;

            using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                IFormService proxy = factory.CreateChannel();
                form = proxy.GetForm(GlobalSettings.SystemSessionId, formIdentity);
                formIdentity = form.FormIdentity;
            }

            return form;
        }

        /// <summary>
        /// Gets the theme from core.
        /// </summary>
        /// <param name="themeIdentity">Identity of the theme.</param>
        /// <returns>
        /// Theme object
        /// </returns>
        private Theme GetThemeFromCore(ThemeIdentity themeIdentity)
        {
            Theme theme = null;
            using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
            {
                IFormService proxy = factory.CreateChannel();
                theme = proxy.RetrieveThemeDetails(GlobalSettings.SystemSessionId, themeIdentity);
                if (theme != null)
                {
                    themeIdentity = theme.ThemeIdentity;
                }
            }

            return theme;
        }

        /// <summary>
        /// Gets the style sheet associated with theme from the core.
        /// </summary>
        /// <param name="styleSheetName">Name of the style sheet.</param>
        /// <returns>
        /// The theme stylesheet
        /// </returns>
        private Asset GetStyleSheetFromCore(string styleSheetName)
        {
            Asset asset = null;
            AssetIdentity assetIdentity = new AssetIdentity();
            assetIdentity.Name = styleSheetName;
            assetIdentity.AssetType = AssetType.EE_CSS;

            using (CoreServiceChannelFactory<IAssetService> factory = CoreServicesCommunicator.CreateCoreAssetServiceChannelFactory())
            {
                IAssetService proxy = factory.CreateChannel();
                asset = proxy.GetAsset(GlobalSettings.SystemSessionId, assetIdentity);
            }

            return asset;
        }

        /// <summary>
        /// Deploys the standard form.
        /// </summary>
        /// <param name="location">The location to depoy the form (after version if used).</param>
        /// <param name="folder">The site folder, so the header and navs can be found.</param>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="localisationStringsCollection">The localisation strings collection.</param>
        /// <param name="runtimeFormSummary">RuntimeFormSummary form the core.</param>
        private void DeployStandardForm(string location, string folder, RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice, LocalisationStringsCollection localisationStringsCollection, RuntimeFormSummary runtimeFormSummary)
        {
            DeployerHelper deployerHelper = new DeployerHelper();
            // Earlier deployed versions of this form are removed before the new files are saved.
            deployerHelper.RemovePreviousDeployedFormVersions(location, runtimeFormIdentity.FormIdentity, this.IsGenericDocumentOrFolderForm, form.FormType);

            FormDeployer formDeployer = FormDeployerFactory.CreateFormDeployer(form.FormType, form, theme, formTargetDevice);
            formDeployer.HeaderHeight = HeaderHeight;
            formDeployer.HNavigationHeight = HNavigationHeight;
            formDeployer.VNavigationWidth = VNavigationWidth;
            formDeployer.SaveLocation = location;
            formDeployer.RuntimeFormSummary = runtimeFormSummary;
            formDeployer.IsGenericDocumentOrFolderFormDeployment = this.IsGenericDocumentOrFolderForm;
            FormDeployerOutput formDeployerOutput = formDeployer.Deploy(folder, DeployMode.Default, this.sessionVariables, runtimeFormIdentity.IsDefaultSite, false, localisationStringsCollection, false);
            formDeployerOutput.FormIdentity = runtimeFormIdentity.FormIdentity;
            formDeployerOutput.FormType = form.FormType;
            formDeployerOutput.FormTargetDevice = formTargetDevice;
            formDeployerOutput.IsCustomForm = false;
            formDeployerOutput.SaveHtmlFile = form.ShouldSaveGeneratedHtml;
            formDeployerOutput.SaveMainJSFile = form.ShouldSaveGeneratedMainJSFile;
            formDeployerOutput.IsGenericDocumentOrFolderForm = this.IsGenericDocumentOrFolderForm;
            formDeployerOutput.Save(location, runtimeFormIdentity.IsDefaultSite, false);
        }

        /// <summary>
        /// Retrieves the form assembly.
        /// </summary>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="id">The id.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        private void GetFormAssembly(RuntimeFormIdentity runtimeFormIdentity, string id, FormTargetDevice formTargetDevice)
        {
            ArgumentValidator.ValidateForNotNull("runtimeFormIdentity", runtimeFormIdentity);

            bool isGenericDocumentOrFolderForm = false;

            try
            {
                // Retrieving Runtime Form Summary information
                RuntimeFormSummary runtimeFormSummary = new RuntimeFormSummary();
                runtimeFormSummary = this.GetRuntimeFormSummary(runtimeFormIdentity, formTargetDevice);

                // Retrieving Form information from the core
                SiteSummary siteConfiguration = new DeployerHelper().GetSite(runtimeFormIdentity.SiteIdentity, formTargetDevice);

                // Checking if the runtime form summary contains form details
                if (string.IsNullOrEmpty(runtimeFormSummary.FormSummary.FormIdentity.Id))
                {
                    // If Form Identity is empty then the form requested is Currentdocument,Currentfolder and Optimisation Studio Forms
                    isGenericDocumentOrFolderForm = true;
                    // The capture kind is the text after the last underscore of the form name. For
                    // example, "Invoice_Scan" gives "Scan". A name with no underscore is used
                    // whole, since LastIndexOf returns -1 and Substring(0) follows.
                    string captureReferenceName = runtimeFormIdentity.FormIdentity.Name.Substring(runtimeFormIdentity.FormIdentity.Name.LastIndexOf("_", StringComparison.Ordinal) + 1);

                    ////Identify Capture or Celum form
                    FormType captureFormType = this.GetFormType(captureReferenceName, id, runtimeFormIdentity.FormIdentity.Version);

                    Form form = null;
                    using (CoreServiceChannelFactory<IFormService> factory = CoreServicesCommunicator.CreateCoreFormServiceChannelFactory())
                    {
                        IFormService proxy = factory.CreateChannel();
                        form = proxy.GetGenericDocumentOrFolderTypeForm(GlobalSettings.SystemSessionId, id, runtimeFormIdentity.FormIdentity.Version, captureFormType);
                    }

                    // A generic form that cannot be resolved is reported under the requested form
                    // name.
                    if (form == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.NoFormInformationFoundInCore, null, runtimeFormIdentity.FormIdentity.Name);
                    }

                    // The id and version passed in override whatever the core returned, so the
                    // generated output is keyed by the caller's values.
                    form.FormIdentity.Id = id;
                    form.FormIdentity.Version = runtimeFormIdentity.FormIdentity.Version;

                    runtimeFormIdentity.FormIdentity.Id = id;
                    this.form = form;
                }
                else
                {
                    runtimeFormIdentity.FormIdentity.Version = runtimeFormSummary.FormSummary.FormIdentity.Version;
                    this.form = GetFormDetails(runtimeFormIdentity.FormIdentity, runtimeFormSummary, formTargetDevice, siteConfiguration);
                }

                // Loading session variables
                DeployerHelper deployerHelper = new DeployerHelper();
                // Session variables are always reloaded here, unlike GetForm, which reuses any it
                // already holds.
                sessionVariables = deployerHelper.GetSessionVariablesFromCore();

                string formAssemblyOutputFolder = FileAccessor.GetFormAssembliesOutputFolder;

                ////Generating Generic Forms Assembly
                DeployFormAssembly(formAssemblyOutputFolder, runtimeFormIdentity, formTargetDevice, isGenericDocumentOrFolderForm);
            }
            catch (Exception exception)
            {
                ExceptionHandler.ProcessException(exception);
                throw ExceptionHandler.CreateUserException(ErrorCode.FormDeploymentFailure, exception, exception.Message);
            }
        }

        /// <summary>
        /// Gets the type of the form.
        /// </summary>
        /// <param name="captureType">Type of the capture.</param>
        /// <param name="id">The id.</param>
        /// <param name="version">Version of the form.</param>
        /// <returns>The form type.</returns>
        private FormType GetFormType(string captureType, string id, double version)
        {
            FormType formType = FormType.Undefined;

            bool isDocumentType = false;

            bool isFolderType = false;

            // Folder type is queried only when no document type matches, so a document type wins
            // when both exist.
            isDocumentType = this.IsDocumentType(id, version);

            if (!isDocumentType)
            {
                isFolderType = this.IsFolderType(id, version);
            }

            if (isDocumentType || isFolderType)
            {
                ////Validation form
                captureType = String.Format(CultureInfo.InvariantCulture, "_{0}", captureType);

                switch (captureType)
                {
                    case "_Scan":
                        formType = isDocumentType ? FormType.CaptureDocument : FormType.CaptureFolder;
                        break;

                    case "_Validation":
                        formType = isDocumentType ? FormType.ValidationDocumentActivity : FormType.ValidationFolderActivity;
                        break;

                    case "_Verification":
                        formType = isDocumentType ? FormType.VerificationDocumentActivity : FormType.VerificationFolderActivity;
                        break;

                    case "_DocumentReview":
                        formType = isDocumentType ? FormType.DocumentReviewDocumentActivity : FormType.DocumentReviewFolderActivity;
                        break;

                    default:
                        break;
                }
            }

            // Undefined is returned when the id is neither a document nor a folder type, or when
            // the capture kind is unrecognised.
            return formType;
        }

        /// <summary>
        /// Determines whether provided form is DocumentType or not.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="version">Version of the form.</param>
        /// <returns>
        ///   <c>true</c> if provided form is DocumentType; otherwise, <c>false</c>.
        /// </returns>
        private bool IsDocumentType(string id, double version)
        {
            DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
            documentTypeIdentity.Id = id;
            documentTypeIdentity.Version = version;
            bool isDocumentType = false;

            using (CoreServiceChannelFactory<ICaptureConfigurationService> factory2 = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
            {
                try
                {
                    ICaptureConfigurationService proxy2 = factory2.CreateChannel();
                    if (proxy2.GetDocumentType(GlobalSettings.SystemSessionId, documentTypeIdentity) != null)
                    {
                        isDocumentType = true;
                    }
                }
                catch (Exception exception)
                {
                    // Only the core's "does not exist" fault means "not this type". Any other
                    // fault is rethrown.
                    ErrorCode faultCode = ExceptionHandler.GetFaultExceptionCode(exception);
                    if (faultCode != ErrorCode.DocumentTypeDoesNotExist)
                    {
                        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                    }
                }
            }

            return isDocumentType;
        }

        /// <summary>
        /// Determines whether provided form is FolderType or not.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="version">Version of the form.</param>
        /// <returns>
        ///   <c>true</c> if provided form is FolderType; otherwise, <c>false</c>.
        /// </returns>
        private bool IsFolderType(string id, double version)
        {
            FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity();
            folderTypeIdentity.Id = id;
            folderTypeIdentity.Version = version;
            bool isFolderType = false;

            using (CoreServiceChannelFactory<ICaptureConfigurationService> factory2 = CoreServicesCommunicator.CreateCoreCaptureConfigurationServiceChannelFactory())
            {
                try
                {
                    ICaptureConfigurationService proxy2 = factory2.CreateChannel();
                    if (proxy2.GetFolderType(GlobalSettings.SystemSessionId, folderTypeIdentity) != null)
                    {
                        isFolderType = true;
                    }
                }
                catch (Exception exception)
                {
                    // Only the core's "does not exist" fault means "not this type". Any other
                    // fault is rethrown.
                    ErrorCode faultCode = ExceptionHandler.GetFaultExceptionCode(exception);
                    if (faultCode != ErrorCode.FolderTypeDoesNotExist)
                    {
                        throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
                    }
                }
            }

            return isFolderType;
        }

        /// <summary>
        /// Deploys the form assembly.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="isGenericDocumentOrFolderForm">To identify current document or folder form.</param>
        private void DeployFormAssembly(string location, RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice, bool isGenericDocumentOrFolderForm)
        {
            // The assembly is always built from the Browser deployer, whatever target device was
            // requested. The requested device is only stamped on the output.
            FormDeployer formDeployer = FormDeployerFactory.CreateFormDeployer(form.FormType, form, theme, FormTargetDevice.Browser);
            FormDeployerOutput formDeployerOutput = formDeployer.Deploy(string.Empty, DeployMode.Default, this.sessionVariables, runtimeFormIdentity.IsDefaultSite, true, new LocalisationStringsCollection(), false);
            formDeployerOutput.FormIdentity = runtimeFormIdentity.FormIdentity;
            formDeployerOutput.FormTargetDevice = formTargetDevice;
            formDeployerOutput.IsGenericDocumentOrFolderForm = isGenericDocumentOrFolderForm;
            // The assembly folder is created on demand, since it may not exist yet.
            if (!Directory.Exists(location))
            {
                Directory.CreateDirectory(location);
            }

            formDeployerOutput.Save(location, runtimeFormIdentity.IsDefaultSite, true);
        }

        /// <summary>
        /// Deploys the custom workspace form.
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="folder">The folder.</param>
        /// <param name="runtimeFormIdentity">The runtime form identity.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="localisationStringsCollection">The localisation strings collection.</param>
        private void DeployCustomWorkspaceForm(string location, string folder, RuntimeFormIdentity runtimeFormIdentity, FormTargetDevice formTargetDevice, LocalisationStringsCollection localisationStringsCollection)
        {
            DeployerHelper deployerHelper = new DeployerHelper();
            // Custom form files are matched by a truncated form name, so older files under that
            // name are removed.
            deployerHelper.RemovePreviousVersionsWithName(location, DeployerHelper.GetTruncatedFormNameForFormDeployment(runtimeFormIdentity.FormIdentity.Name));
            FormDeployer formDeployer = FormDeployerFactory.CreateFormDeployer(form.FormType, form, theme, formTargetDevice);
            formDeployer.HeaderHeight = HeaderHeight;
            formDeployer.HNavigationHeight = HNavigationHeight;
            formDeployer.VNavigationWidth = VNavigationWidth;
            FormDeployerOutput formDeployerOutput = formDeployer.Deploy(folder, DeployMode.Default, this.sessionVariables, runtimeFormIdentity.IsDefaultSite, localisationStringsCollection);
            formDeployerOutput.FormIdentity = runtimeFormIdentity.FormIdentity;
            formDeployerOutput.FormTargetDevice = formTargetDevice;
            formDeployerOutput.IsCustomForm = true;
            formDeployerOutput.Save(location, runtimeFormIdentity.IsDefaultSite);
        }

        /// <summary>
        /// Gets the form from core if form identity is not null.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="runtimeFormSummary">Summary of the runtime form.</param>
        /// <param name="formTargetDevice">The form target device.</param>
        /// <param name="siteConfiguration">Site Configuration</param>
        /// <returns>
        /// Form.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "runtimeFormSummary", Justification = "May be needed in the future")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "site", Justification = "May be needed in the future")]
        private Form GetFormDetails(FormIdentity formIdentity, RuntimeFormSummary runtimeFormSummary, FormTargetDevice formTargetDevice, SiteSummary siteConfiguration)
        {
            // Getting Form Details
            Form currentForm = new Form();
            currentForm = GetFormFromCore(formIdentity);

            // The caller's identity object is overwritten with the core's id, name and version.
            // GetForm relies on this to learn the resolved version.
            formIdentity.Id = currentForm.FormIdentity.Id;
            formIdentity.Name = currentForm.FormIdentity.Name;
            formIdentity.Version = currentForm.FormIdentity.Version;

            // Getting from Mobile form, if mobile form not available, taking from other form
            if (formTargetDevice == FormTargetDevice.Phone)
            {
                // A Mobile request uses the mobile layout if present. Otherwise it uses the tablet
                // layout only when the tablet is the primary design. Otherwise it falls back to
                // the base form as Browser.
                if (currentForm.MobileForm != null)
                {
                    currentForm = currentForm.MobileForm;
                }
                else if (currentForm.PrimaryForm == FormTargetDevice.Tablet && currentForm.TabletForm != null)
                {
                    currentForm = currentForm.TabletForm;
                }
                else
                {
                    // Switching to Browser here also skips the tablet block below. A Mobile
                    // request resolved to TabletForm keeps Mobile, so it skips that block too.
                    formTargetDevice = FormTargetDevice.Browser;
                }
            }

            // Getting from Tablet form, if tablet form not available, taking from other form
            if (formTargetDevice == FormTargetDevice.Tablet)
            {
                if (currentForm.TabletForm != null)
                {
                    currentForm = currentForm.TabletForm;
                }
                else if (currentForm.PrimaryForm == FormTargetDevice.Phone && currentForm.MobileForm != null)
                {
                    // A Tablet request borrows the mobile layout only when the mobile is the
                    // primary design.
                    currentForm = currentForm.MobileForm;
                }
                else
                {
                    formTargetDevice = FormTargetDevice.Browser;
                }
            }

            // Reading form Header
            if (currentForm.HeaderIdentity == null)
            {
                // Null Use* flags mean "inherit from the site". A false or true flag keeps the
                // form's own, possibly empty, setting.
                if (currentForm.UseHeader == null)
                {
                    currentForm.HeaderIdentity = siteConfiguration.HeaderForm;
                }
            }

            // Reading form HorizontalNavigation
            if (currentForm.HorizontalNavigationMenu == null)
            {
                if (currentForm.UseHorizontalNavigation == null)
                {
                    currentForm.HorizontalNavigationMenu = siteConfiguration.HorizontalNavigationMenu;
                }
            }

            // Reading form VerticalNavigation
            if (currentForm.VerticalNavigationMenu == null)
            {
                if (currentForm.UseVerticalNavigation == null)
                {
                    currentForm.VerticalNavigationMenu = siteConfiguration.VerticalNavigationMenu;
                }
            }

            // Setting Header, HorizontalNavigation and VerticalNavigation Height and Width
            if (currentForm.HeaderIdentity != null && !string.IsNullOrEmpty(currentForm.HeaderIdentity.Id))
            {
                // These layout sizes are stored on this instance and later copied into the
                // deployer by DeployStandardForm, so this method must run first.
                HeaderHeight = 79;
            }
            else
            {
                HeaderHeight = 0;
            }

            if (currentForm.HorizontalNavigationMenu != null && !string.IsNullOrEmpty(currentForm.HorizontalNavigationMenu.Id))
            {
                HNavigationHeight = 29;
            }
            else
            {
                HNavigationHeight = 0;
            }

            if (currentForm.VerticalNavigationMenu != null && !string.IsNullOrEmpty(currentForm.VerticalNavigationMenu.Id))
            {
                NavigationMenu vn = GetNavigationFromCore(currentForm.VerticalNavigationMenu);
                // The vertical menu width comes from the menu's own data, unlike custom forms,
                // which use a fixed width.
                VNavigationWidth = vn.NavigationData.properties.itemwidth;
            }
            else
            {
                VNavigationWidth = 0;
            }

            return currentForm;
        }

        /// <summary>
        /// Retrieves the form details.
        /// </summary>
        /// <param name="runtimeFormSummary">Summary of the runtime form.</param>
        /// <param name="siteConfiguration">Configuration of the site.</param>
        /// <returns>
        /// The form.
        /// </returns>
        private Form RetrieveFormDetails(RuntimeFormSummary runtimeFormSummary, SiteSummary siteConfiguration)
        {
            // Creating form object
            Form currentForm = new Form();

            // Getting Form Details
            currentForm.FormIdentity = runtimeFormSummary.FormSummary.FormIdentity;
            currentForm.HeaderIdentity = runtimeFormSummary.FormSummary.HeaderIdentity;
            currentForm.HorizontalNavigationMenu = runtimeFormSummary.FormSummary.HorizontalNavigationMenuIdentity;
            currentForm.VerticalNavigationMenu = runtimeFormSummary.FormSummary.VerticalNavigationMenuIdentity;
            currentForm.UseHeader = runtimeFormSummary.FormSummary.UseHeader;
            currentForm.UseHorizontalNavigation = runtimeFormSummary.FormSummary.UseHorizontalNavigation;
            currentForm.UseVerticalNavigation = runtimeFormSummary.FormSummary.UseVerticalNavigation;
            currentForm.TouchEnabled = runtimeFormSummary.FormSummary.TouchEnabled;

            // Reading form Header
            if ((currentForm.HeaderIdentity == null) || (currentForm.HeaderIdentity != null && string.IsNullOrEmpty(currentForm.HeaderIdentity.Id)))
            {
                if (currentForm.UseHeader == null)
                {
                    currentForm.HeaderIdentity = siteConfiguration.HeaderForm;
                }
            }

            // Reading form HorizontalNavigation
            if ((currentForm.HorizontalNavigationMenu == null) || (currentForm.HorizontalNavigationMenu != null && string.IsNullOrEmpty(currentForm.HorizontalNavigationMenu.Id)))
            {
                if (currentForm.UseHorizontalNavigation == null)
                {
                    currentForm.HorizontalNavigationMenu = siteConfiguration.HorizontalNavigationMenu;
                }
            }

            // Reading form VerticalNavigation
            if ((currentForm.VerticalNavigationMenu == null) || (currentForm.VerticalNavigationMenu != null && string.IsNullOrEmpty(currentForm.VerticalNavigationMenu.Id)))
            {
                if (currentForm.UseVerticalNavigation == null)
                {
                    currentForm.VerticalNavigationMenu = siteConfiguration.VerticalNavigationMenu;
                }
            }

            return currentForm;
        }

        /// <summary>
        /// Gets the custom form details.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        /// <param name="siteConfiguration">Configuration of the site.</param>
        /// <returns>The form.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "This is fine here")]
        private Form GetCustomFormDetails(FormIdentity formIdentity, SiteSummary siteConfiguration)
        {
            // For the Custom HTML form we put the form type to Other  because this value is passed to the html page
            // and we can use this property to know in the page what kind of form we are using currently.
            // In the studio once an HTML form is created, this is automatically set to Other
            Form currentForm = new Form();
            // Custom forms are always typed Other.
            currentForm.FormType = FormType.Other;
            currentForm.Width = 1300;
            // The caller's identity is lower-cased in place, so later paths and names use the
            // lower-case form name.
            formIdentity.Name = formIdentity.Name.ToLowerInvariant();
            currentForm.FormIdentity = formIdentity;
            currentForm.Title = string.Empty;

            currentForm.HeaderIdentity = siteConfiguration.HeaderForm;
            currentForm.HorizontalNavigationMenu = siteConfiguration.HorizontalNavigationMenu;
            currentForm.VerticalNavigationMenu = siteConfiguration.VerticalNavigationMenu;

            // Setting Header, HorizontalNavigation and VerticalNavigation Height and Width
            if (currentForm.HeaderIdentity != null && !string.IsNullOrEmpty(currentForm.HeaderIdentity.Id))
            {
                HeaderHeight = 79;
            }
            else
            {
                HeaderHeight = 0;
            }

            if (currentForm.HorizontalNavigationMenu != null && !string.IsNullOrEmpty(currentForm.HorizontalNavigationMenu.Id))
            {
                HNavigationHeight = 29;
            }
            else
            {
                HNavigationHeight = 0;
            }

            if (currentForm.VerticalNavigationMenu != null && !string.IsNullOrEmpty(currentForm.VerticalNavigationMenu.Id))
            {
                // Custom forms get a fixed vertical navigation width, because no menu data is read
                // for them.
                VNavigationWidth = 145;
            }
            else
            {
                VNavigationWidth = 0;
            }

            return currentForm;
        }

        /// <summary>
        /// Gets the localisation from core.
        /// </summary>
        /// <param name="localisationIdentity">The localisation identity.</param>
        /// <returns>The localization strings collection.</returns>
        private LocalisationStringsCollection GetLocalizationFromCore(LocalisationIdentity localisationIdentity)
        {
            LocalisationStringsCollection localisationStringsCollection = null;

            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService proxy = factory.CreateChannel();
                localisationStringsCollection = proxy.GetLocalisationStrings(GlobalSettings.SystemSessionId, localisationIdentity);
            }

            return localisationStringsCollection;
        }

        /// <summary>
        /// Gets the secure session variables from core.
        /// </summary>
        /// <returns>The session variable collection.</returns>
        private SessionVariableCollection GetSecureSessionVariables()
        {
            SessionVariableCollection sessionVariableCollection = new SessionVariableCollection();

            SessionVariableFilter filter = new SessionVariableFilter();
            filter.IsSecure = true;
            filter.UseIsSecure = true;

            // Setting Category Identity as External and Resource Identity as Miscellaneous
            filter.Category = new CategoryIdentity() { Id = "DF6F07856D1D47BBB68F35901162EAD1" };
            filter.ResourceIdentity = new ResourceIdentity() { Id = "7DF43CCDF24611D2804B00104B71BD15" };

            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService proxy = factory.CreateChannel();
                sessionVariableCollection = proxy.GetSessionVariables(GlobalSettings.SystemSessionId, filter);
            }

            return sessionVariableCollection;
        }

        /// <summary>
        /// Gets the entity localisation strings.
        /// </summary>
        /// <returns>The localisation strings.</returns>
        private LocalisationStringsCollection GetEntityLocalisationStrings()
        {
            LocalisationStringsCollection collection = new LocalisationStringsCollection();
            // The visited set is reset for each collection pass, so one form's parsing does not
            // suppress strings for the next form.
            this.populatedEntityDefinitions = new StringCollection();

            // Looping through Form Columns
            foreach (FormColumn column in form.Columns)
            {
                // Looping through column's rows
                foreach (Row row in column.Rows)
                {
                    // Looping through row's cells
                    foreach (Cell cell in row.Cells)
                    {
                        // Looping through cell's form controls
                        foreach (FormControl control in cell.CellControls)
                        {
                            if (control.ControlType == FormControlType.EntityInstanceControl)
                            {
                                EntityInstanceControl entityControl = control as EntityInstanceControl;
                                if (entityControl != null && entityControl.EntityDefinitionID != null && !string.IsNullOrEmpty(entityControl.EntityDefinitionID.ID))
                                {
                                    // Entity controls are looked for directly in cells and one
                                    // level inside tab controls. Controls nested deeper are not
                                    // searched.
                                    collection.AddRange(this.GetChildEntityLocalisationStrings(entityControl.EntityDefinitionID.ID));
                                }
                            }
                            else if (control.ControlType == FormControlType.Tab)
                            {
                                TabControl tabBasic = control as TabControl;
                                if (tabBasic != null)
                                {
                                    foreach (TabControlItem tab in tabBasic.Tabs)
                                    {
                                        // Looping through Tab Columns
                                        foreach (FormColumn tabColumn in tab.Columns)
                                        {
                                            // Looping through Column's Rows
                                            foreach (Row tabRow in tabColumn.Rows)
                                            {
                                                // Looping through Row's Cells
                                                foreach (Cell tabCell in tabRow.Cells)
                                                {
                                                    // Looping through cell's form controls
                                                    foreach (FormControl tabControl in tabCell.CellControls)
                                                    {
                                                        if (tabControl.ControlType == FormControlType.EntityInstanceControl)
                                                        {
                                                            EntityInstanceControl entityControl = tabControl as EntityInstanceControl;
                                                            if (entityControl != null && entityControl.EntityDefinitionID != null && !string.IsNullOrEmpty(entityControl.EntityDefinitionID.ID))
                                                            {
                                                                collection.AddRange(this.GetChildEntityLocalisationStrings(entityControl.EntityDefinitionID.ID));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return collection;
        }

        /// <summary>
        /// Gets the localisation strings of attributes that belong to a particular entity.
        /// </summary>
        /// <param name="entityDefinitionId">entity definition id</param>
        /// <returns>localisation strings</returns>
        private LocalisationStringsCollection GetChildEntityLocalisationStrings(string entityDefinitionId)
        {
            LocalisationStringsCollection localisationStringsCollection = new LocalisationStringsCollection();

            // Checking whether this entity Definition Id's localization details are already collected
            if (this.populatedEntityDefinitions.Contains(entityDefinitionId))
            {
                return localisationStringsCollection;
            }

            // Adding ENtity Definition Id to Collection that is already parsed - which avoids Infinite loop while parsing parent and chile entities
            this.populatedEntityDefinitions.Add(entityDefinitionId);

            LocalisationIdentity localisationIdentity = new LocalisationIdentity();
            localisationIdentity.Id = entityDefinitionId;

            localisationStringsCollection.AddRange(this.GetLocalizationFromCore(localisationIdentity));

            SPPEntityDefinition entityDefinition = this.GetEntityDefinitionCore(entityDefinitionId);

            foreach (ProcessDataFieldEntity dataField in entityDefinition.Entity.DataFieldsEntity.Fields)
            {
                if (dataField.Field.Type == ProcessDataType.Entity || dataField.Field.Type == ProcessDataType.EntityCollection)
                {
                    string entityDefitinitionId;
                    if (dataField.Field.Type == ProcessDataType.EntityCollection)
                    {
                        // Entity collection field values are stored as XML arrays. Only the first
                        // element's definition id is used; an empty array skips the field.
                        EntityField[] entityFields = (EntityField[])XmlConverter.ConvertFromXml(dataField.Field.Value.ToString(), typeof(EntityField[]));
                        if (entityFields.Length == 0)
                        {
                            continue;
                        }
                        entityDefitinitionId = entityFields[0].EntityID.DefinitionID;
                    }
                    else
                    {
                        // A single entity field holds one XML-serialised EntityField, and its
                        // definition id drives the recursion.
                        EntityField entityField = (EntityField)XmlConverter.ConvertFromXml(dataField.Field.Value.ToString(), typeof(EntityField));
                        entityDefitinitionId = entityField.EntityID.DefinitionID;
                    }

                    localisationStringsCollection.AddRange(this.GetChildEntityLocalisationStrings(entityDefitinitionId));
                }
            }

            return localisationStringsCollection;
        }

        /// <summary>
        /// Gets the entity definition from the core.
        /// </summary>
        /// <param name="entityDefinitionId">The entity definition id.</param>
        /// <returns>The entity definition.</returns>
        private SPPEntityDefinition GetEntityDefinitionCore(string entityDefinitionId)
        {
            SPPEntityDefinition entityDefinition = null;

            using (CoreServiceChannelFactory<IServerService> factory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
            {
                IServerService proxy = factory.CreateChannel();
                SPPEntityDefinitionIdentity identity = new SPPEntityDefinitionIdentity();
                identity.ID = entityDefinitionId;
                entityDefinition = proxy.GetEntityDefinition(GlobalSettings.SystemSessionId, identity, DataFormat.Xml, null);
            }

            return entityDefinition;
        }

        /// <summary>
        /// Gets the localisation strings.
        /// </summary>
        /// <param name="isCustomWorkspaceForm">b case is custom workspace form.</param>
        /// <param name="isGenericCaptureForm">if set to true [is from existing form].</param>
        /// <returns>The localization strings collection.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Okay for now")]
        private LocalisationStringsCollection GetLocalisationStrings(bool isCustomWorkspaceForm, bool isGenericCaptureForm)
        {
            LocalisationStringsCollection localisationStringsCollection = new LocalisationStringsCollection();

            LocalisationIdentity localisationIdentity = null;

            // A form passed in by the caller gets only its own base strings. Timer, header,
            // navigation and entity strings are skipped, and so is the merge step.
            if (isGenericCaptureForm)
            {
                // Field ids and string mappings are built for Browser first, so
                // LocalisedStringCollection is filled before it is read.
                this.form.EnsureFieldIdsAndStringMappings(FormTargetDevice.Browser);
                localisationStringsCollection.Add(new LocalisationStrings() { Language = "base", LocalisedStrings = this.form.LocalisedStringCollection });
                return localisationStringsCollection;
            }

            // Timer Localisation shouldn't be removed from Server
            if (this.form != null)
            {
                localisationIdentity = new LocalisationIdentity();
                localisationIdentity.Id = "BF6F07856D1D47CCC68F35901162EAD1";
                localisationIdentity.Version = 0;

                LocalisationStringsCollection timerLocalisationStringsCollection = this.GetLocalizationFromCore(localisationIdentity);

                if (timerLocalisationStringsCollection != null && timerLocalisationStringsCollection.Count > 0)
                {
                    // The secure variables are fetched only when timer strings exist. If the core
                    // returns none, the timer strings are added unencrypted.
                    SessionVariableCollection sessionVariableCollection = this.GetSecureSessionVariables();
                    if (sessionVariableCollection != null && sessionVariableCollection.Count > 0)
                    {
                        foreach (LocalisationStrings locStrings in timerLocalisationStringsCollection)
                        {
                            if (locStrings.LocalisedStrings != null)
                            {
                                foreach (LocalisedString locString in locStrings.LocalisedStrings)
                                {
                                    // Secure session variables are matched to localised strings by
                                    // id, ignoring case. Only strings whose id matches a secure
                                    // variable and whose value is non-empty get encrypted.
                                    SessionVariable variable = sessionVariableCollection.FirstOrDefault(var => var.Identity.Id.Equals(locString.Id, StringComparison.OrdinalIgnoreCase));

                                    if (variable != null && variable.IsSecure && !string.IsNullOrEmpty(locString.Value))
                                    {
                                        // The first 16 characters of the variable id are passed as
                                        // the third encryption argument. Substring throws if an id
                                        // is shorter than 16 characters, so every secure variable
                                        // id must be at least that long.
                                        locString.Value = CryptoHelper.EncryptAsHexString(locString.Value, GlobalSettings.SecurityKey, variable.Identity.Id.Substring(0, 16));
                                    }
                                }
                            }
                        }
                    }
                }

                localisationStringsCollection.AddRange(timerLocalisationStringsCollection);

                if (form.HeaderIdentity != null && !string.IsNullOrEmpty(form.HeaderIdentity.Id))
                {
                    localisationIdentity = new LocalisationIdentity();
                    localisationIdentity.Id = form.HeaderIdentity.Id;
                    localisationIdentity.Version = form.HeaderIdentity.Version;

                    localisationStringsCollection.AddRange(this.GetLocalizationFromCore(localisationIdentity));
                }

                if (form.HorizontalNavigationMenu != null && !string.IsNullOrEmpty(form.HorizontalNavigationMenu.Id))
                {
                    localisationIdentity = new LocalisationIdentity();
                    localisationIdentity.Id = form.HorizontalNavigationMenu.Id;
                    localisationIdentity.Version = 0;

                    localisationStringsCollection.AddRange(this.GetLocalizationFromCore(localisationIdentity));
                }

                if (form.VerticalNavigationMenu != null && !string.IsNullOrEmpty(form.VerticalNavigationMenu.Id))
                {
                    localisationIdentity = new LocalisationIdentity();
                    localisationIdentity.Id = form.VerticalNavigationMenu.Id;
                    localisationIdentity.Version = 0;

                    localisationStringsCollection.AddRange(this.GetLocalizationFromCore(localisationIdentity));
                }

                //// Entity Localisation Strings
                localisationStringsCollection.AddRange(this.GetEntityLocalisationStrings());

                // Form Localisation Strings
                if (!isCustomWorkspaceForm)
                {
                    localisationIdentity = new LocalisationIdentity();
                    localisationIdentity.Id = form.FormIdentity.Id;
                    localisationIdentity.Version = form.FormIdentity.Version;

                    localisationStringsCollection.AddRange(this.GetLocalizationFromCore(localisationIdentity));
                }
            }

            // Merging localization strings for same language that comes from other form strings or entity strings
            for (int i = 0; i < localisationStringsCollection.Count - 1; i++)
            {
                for (int j = i + 1; j < localisationStringsCollection.Count; j++)
                {
                    // An entry already blanked by an earlier merge has an empty language, so it
                    // never acts as a merge target and its strings are never copied twice.
                    if (!string.IsNullOrEmpty(localisationStringsCollection[i].Language) && localisationStringsCollection[i].Language == localisationStringsCollection[j].Language)
                    {
                        // The target's LocalisedStrings is extended in place, so the objects
                        // returned by the core are changed. Duplicate string ids from different
                        // sources are kept side by side.
                        localisationStringsCollection[i].LocalisedStrings.AddRange(localisationStringsCollection[j].LocalisedStrings);
                        localisationStringsCollection[j].Language = string.Empty;
                    }
                }
            }

            // Only entries that still carry a language survive, so the result holds at most one
            // entry per language.
            LocalisationStringsCollection collectionWithoutDublicateLanguages = new LocalisationStringsCollection();
            foreach (LocalisationStrings loccache in localisationStringsCollection)
            {
                if (!string.IsNullOrEmpty(loccache.Language))
                {
                    collectionWithoutDublicateLanguages.Add(loccache);
                }
            }

            return collectionWithoutDublicateLanguages;
        }

        /// <summary>
        /// Checks the session variable update date and form input file modified date.
        /// </summary>
        /// <param name="htmlFileLastModifiedDate">Last modified date of form.</param>
        /// <returns>Input file modified flag value</returns>
        private bool CheckSessionVariableData(DateTime htmlFileLastModifiedDate)
        {
            // A file written before the last session-variable change is stale, while an equal time
            // counts as current.
            if (htmlFileLastModifiedDate < sessionVariablesLastModifiedDate)
            {
                return false;
            }

            return true;
        }
    }
}
