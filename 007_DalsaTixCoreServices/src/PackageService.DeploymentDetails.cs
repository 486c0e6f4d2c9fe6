/*
 * Collects the items that go into a package deployment or export: forms, global and server
 * variables, web services, connector deployment properties, capture project settings and custom
 * services with their groups. The form, form template and process helpers walk the item IDs of one
 * package item and merge what they find into shared collections on PackageDeploymentItems, mostly
 * through AddUnique helpers. Data read once per call, such as session variables and exportable web
 * service references, is shared across all IDs in that call. Capture project settings are built by
 * walking the ConfigurationSet XML of each project. Custom services and groups are merged into the
 * package data, and the association step uses a flag taken before that merge.
 */
namespace DalsaTix.Core.Services
{
    using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel.Activation;
    using System.Xml;

    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Forms;
    using DalsaTix.Core.ImportExport;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.BusinessCalendars;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Annotations;
    using DalsaTix.Core.Model.Capture.Export;
    using DalsaTix.Core.Model.Capture.Projects;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.DotNet;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Groupings;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Logging;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.References.WebServices;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Roles;
    using DalsaTix.Core.Model.Scripting;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Processes;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.SpaPackage;
    using DalsaTix.Core.Variables;

    using ApplicationException = DalsaTix.Common.ErrorHandling.ApplicationException;

    /// <summary>
    /// Implements the Package Service API methods.
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        #region Private Methods

        /// <summary>Populate forms associated with site.</summary>
        /// <param name="spaPackageData">spa package data object.</param>
        /// <param name="formCollection">form collection.</param>
        /// <param name="site">Site from which to extract form info.</param>
        private static void GetFormsAssociatedWithSite(SpaPackageData spaPackageData, StringCollection formCollection, Site site)
        {
            // Get the site header form...
            if (!string.IsNullOrEmpty(site.Settings.DesktopSite.HeaderForm.Id))
            {
                // Six slots are checked in turn: header and default form for the desktop, tablet
                // and mobile sites. A slot is skipped when its form Id is null or empty. Each form
                // found is added to the package data and its Id to formCollection, so the two
                // collections stay in step.
                spaPackageData.Forms.AddUniqueForm(site.Settings.DesktopSite.HeaderForm);
                formCollection.AddUniqueString(site.Settings.DesktopSite.HeaderForm.Id);
            }

            // Get the site default form...
            if (!string.IsNullOrEmpty(site.Settings.DesktopSite.DefaultForm.Id))
            {
                spaPackageData.Forms.AddUniqueForm(site.Settings.DesktopSite.DefaultForm);
                formCollection.AddUniqueString(site.Settings.DesktopSite.DefaultForm.Id);
            }

            // Get the site header form...
            if (!string.IsNullOrEmpty(site.Settings.TabletSite.HeaderForm.Id))
            {
                spaPackageData.Forms.AddUniqueForm(site.Settings.TabletSite.HeaderForm);
                formCollection.AddUniqueString(site.Settings.TabletSite.HeaderForm.Id);
            }

            // Get the site default form...
            if (!string.IsNullOrEmpty(site.Settings.TabletSite.DefaultForm.Id))
            {
                spaPackageData.Forms.AddUniqueForm(site.Settings.TabletSite.DefaultForm);
                formCollection.AddUniqueString(site.Settings.TabletSite.DefaultForm.Id);
            }

            // Get the site header form...
            if (!string.IsNullOrEmpty(site.Settings.MobileSite.HeaderForm.Id))
            {
                spaPackageData.Forms.AddUniqueForm(site.Settings.MobileSite.HeaderForm);
                formCollection.AddUniqueString(site.Settings.MobileSite.HeaderForm.Id);
            }

            // Get the site default form...
            if (!string.IsNullOrEmpty(site.Settings.MobileSite.DefaultForm.Id))
            {
                spaPackageData.Forms.AddUniqueForm(site.Settings.MobileSite.DefaultForm);
                formCollection.AddUniqueString(site.Settings.MobileSite.DefaultForm.Id);
            }
        }

        /// <summary>Populate process details for deployment</summary>
        /// <param name="packageDeploymentItems">package deployment items</param>
        /// <param name="packageItem">Package Item. Ex: Process</param>
        private void PopulateProcessDetailsForDeployment(PackageDeploymentItems packageDeploymentItems, SpaPackageItem packageItem)
        {
            // Server variables are gathered before web services. Each of the two helpers creates
            // its own ProcessReader and reads every process ID on its own.
            this.PopulateProcessServerVariablesForDeployment(packageDeploymentItems, packageItem);
            this.PopulateProcessWebServicesForDeployment(packageItem, packageDeploymentItems.WebServices);
        }

        /// <summary>Populate form details for deployment</summary>
        /// <param name="packageDeploymentItems">package deployment items</param>
        /// <param name="packageItem">package item. Ex: Form</param>
        private void PopulateFormDetailsForDeployment(PackageDeploymentItems packageDeploymentItems, SpaPackageItem packageItem)
        {
            // The session variables and exportable web service references are read once here,
            // before the loop, and shared by every form ID in the item.
            var formReader = new FormReader();
            var serverReader = new ServerReader();
            var sessionVariablesCollection = new VariableReader().GetSessionVariables(null);
            var webServices = serverReader.GetWebServiceReferencesToExport();
            foreach (string id in packageItem.ItemIds)
            {
                var identity = new FormIdentity();
                identity.Id = id;
                Form form = null;
                try
                {
                    // A form that cannot be found is skipped so the rest of the IDs still get
                    // processed. Any other UserException is rethrown with "throw;", which keeps
                    // its original stack trace. Exceptions of other types are not caught here.
                    form = formReader.GetForm(identity, false);
                }
                catch (UserException ex)
                {
                    if (ex.ErrorCode.Equals(ErrorCode.FormNameNotFound))
                    {
                        continue;
                    }

                    throw;
                }

                this.PopuateGlobalVariables(packageDeploymentItems, form, sessionVariablesCollection);
                this.PopulateFormWebServiceReferences(form, packageDeploymentItems.WebServices, webServices);
            }
        }

        /// <summary>Populate form template details for deployment</summary>
        /// <param name="packageDeploymentItems">package deployment items</param>
        /// <param name="packageItem">package item. Ex: Form Template</param>
        private void PopulateFormTemplateDetailsForDeployment(PackageDeploymentItems packageDeploymentItems, SpaPackageItem packageItem)
        {
            // Works like PopulateFormDetailsForDeployment, but it loads form templates and reads
            // variables and web services from each template's FormData. A missing template is
            // detected by the same FormNameNotFound error code.
            var formReader = new FormReader();
            var serverReader = new ServerReader();
            var sessionVariablesCollection = new VariableReader().GetSessionVariables(null);
            var webServices = serverReader.GetWebServiceReferencesToExport();
            foreach (string id in packageItem.ItemIds)
            {
                var identity = new FormTemplateIdentity();
                identity.Id = id;
                FormTemplate formTemplate = null;
                try
                {
                    // A template that is not found is skipped. Any other UserException is rethrown
                    // unchanged.
                    formTemplate = formReader.GetFormTemplate(identity);
                }
                catch (UserException ex)
                {
                    if (ex.ErrorCode.Equals(ErrorCode.FormNameNotFound))
                    {
                        continue;
                    }

                    throw;
                }

                this.PopuateGlobalVariables(packageDeploymentItems, formTemplate.FormData, sessionVariablesCollection);
                this.PopulateFormWebServiceReferences(formTemplate.FormData, packageDeploymentItems.WebServices, webServices);
            }
        }

        /// <summary>Poplulate global variables.</summary>
        /// <param name="packageDeploymentItems">package deployment items.</param>
        /// <param name="form">form object.</param>
        /// <param name="allSessionVariables">all session variables.</param>
        private void PopuateGlobalVariables(PackageDeploymentItems packageDeploymentItems, Form form, SessionVariableCollection allSessionVariables)
        {
            // Keeps only the session variables whose Identity.Name exactly matches, by
            // case-sensitive ordinal ==, the name of a variable the form uses. For example, if the
            // form uses "Customer" and the server has "Customer" and "customer", only "Customer"
            // is added. Each candidate is checked against the whole in-use list.
            var sessionVariablesInUse = form.GetSessionVariablesAssociatedWithForm(FormTargetDevice.NotSpecified);
            packageDeploymentItems.GlobalVariables.AddUniqueRange(
                allSessionVariables.Where(
                    x => sessionVariablesInUse.Any(y => y.Name == x.Identity.Name)));
        }

        /// <summary>Poplulate form web service references.</summary>
        /// <param name="form">form object.</param>
        /// <param name="webServiceCollection">web service collection.</param>
        /// <param name="allWebServiceCollection">all web services collection.</param>
        private void PopulateFormWebServiceReferences(Form form, WebServiceCollection webServiceCollection, WebServiceCollection allWebServiceCollection)
        {
            // Only WebService and Rest actions contribute. Other action types fall through the
            // loop without effect. A referenced ID that is not in allWebServiceCollection is
            // silently ignored.
            foreach (FormAction action in form.Actions)
            {
                if (action.Identity.ActionType == FormActionType.WebService)
                {
                    var webServiceAction = action as WebServiceAction;
                    if (!string.IsNullOrEmpty(webServiceAction.Id))
                    {
                        WebService webService = allWebServiceCollection.FindWebService(webServiceAction.Id);
                        if (webService != null)
                        {
                            webServiceCollection.AddUniqueWebService(webService);
                        }
                    }

                    continue;
                }

                if (action.Identity.ActionType == FormActionType.Rest)
                {
                    var webServiceAction = action as RestfulServiceAction;
                    // For a REST action, the web service ID is read from the second member of the
                    // second method parameter, counting from zero. An empty value there means no
                    // web service is referenced.
                    if (!string.IsNullOrEmpty(webServiceAction.Method.Parameters[1].Member[1].Value))
                    {
                        WebService webService = allWebServiceCollection.FindWebService(webServiceAction.Method.Parameters[1].Member[1].Value);
                        if (webService != null)
                        {
                            webServiceCollection.AddUniqueWebService(webService);
                        }
                    }

                    continue;
                }
            }
        }

        /// <summary>Populate process server variables for deployment.</summary>
        /// <param name="packageDeploymentItems"> package deployment items</param>
        /// <param name="packageItem">Package Item. Ex: Process</param>
        private void PopulateProcessServerVariablesForDeployment(PackageDeploymentItems packageDeploymentItems, SpaPackageItem packageItem)
        {
            // These accumulators are created once and shared by every process ID, so results from
            // all processes build up in them. After the loop only the variable collection and the
            // XML expression collection are read. The other collections are passed because the
            // reader call takes them.
            var processReader = new ProcessReader();

            var processVariableCollection = new VariableCollection();
            var xmlExpressionCollection = new XmlExpressionVariableCollection();

            var processGroupingCollection = new GroupingCollection();
            var processResourceIdCollection = new StringCollection();

            var processOrgUnitCollection = new CategoryCollection();
            var processLocationIdCollection = new StringCollection();
            var processGroupIdCollection = new StringCollection();
            var processDataExtractionIdCollection = new StringCollection();

            foreach (string processId in packageItem.ItemIds)
            {   
                var processIdentity = new ProcessIdentity();
                processIdentity.Id = processId;
                // The false argument and the collection order must match the reader's parameter
                // list. The call fills the collections in place rather than returning data.
                processReader.GetServerVariablesAssociatedWithMap(processIdentity, false, processResourceIdCollection, processOrgUnitCollection, processLocationIdCollection, processGroupingCollection, processGroupIdCollection, processVariableCollection, processDataExtractionIdCollection, xmlExpressionCollection);
            }

            var serverReader = new ServerReader();
            var variableCollection = new VariableCollection();
            foreach (var variable in processVariableCollection)
            {
                // The stored value of a JSON expression variable is XML text. It is converted in
                // place into a JsonExpressionVariableValue, so the variable placed in
                // ServerVariables later carries the converted object rather than the string.
                if (variable.VariableType == VariableType.JsonExpression)
                {
                    variable.Value = XmlConverter.ConvertFromXml<JsonExpressionVariableValue>(variable.Value.ToString());
                    var expr = variable.Value as JsonExpressionVariableValue;
                    if (!string.IsNullOrEmpty(expr.JsonExpression.SourceVariable.Id))
                    {
                        Variable sourceVariableData = new Variable();
                        // The source variable the JSON expression reads from is fetched from the
                        // server. Its OwnerId is set to this server's ID and its Id to the
                        // referenced ID, so the packaged copy matches the reference. The new
                        // Variable() on the line before is replaced at once by this result.
                        sourceVariableData = serverReader.GetServerVariable(expr.JsonExpression.SourceVariable.Id);
                        sourceVariableData.Identity.OwnerId = GlobalSettings.ServerId;
                        sourceVariableData.Identity.Id = expr.JsonExpression.SourceVariable.Id;
                        variableCollection.AddUniqueVariable(sourceVariableData);
                    }
                }
            }

            // Source variables are gathered in a separate collection and merged only after the
            // loop, so the collection being enumerated is not changed while the loop runs.
            processVariableCollection.AddUniqueRange(variableCollection);

            // Convert the collection to server variables.
            // Copy variables from collection.
            foreach (XmlExpressionVariable xmlExpression in xmlExpressionCollection)
            {
                var xmlExpressionVariable = new Variable();
                this.PopulateXmlExpressionDetails(xmlExpressionVariable, xmlExpression);
                packageDeploymentItems.ServerVariables.Add(xmlExpressionVariable);
            }

            // AddRange is used here, not a unique add, so any duplicates already in
            // ServerVariables are not filtered at this step.
            packageDeploymentItems.ServerVariables.AddRange(processVariableCollection);
        }

        /// <summary>Populate process web services for deployment.</summary>
        /// <param name="packageItem">Package Item. Ex: Process</param>
        /// <param name="webServiceCollection">Web service collection</param>
        private void PopulateProcessWebServicesForDeployment(SpaPackageItem packageItem, WebServiceCollection webServiceCollection)
        {
            var processReader = new ProcessReader();

            // These two collections are reused for each process and cleared after each one. That
            // way every iteration starts empty and merges only that process's web services into
            // the shared collection.
            var webServiceAssociationIdCollection = new StringCollection();
            var processWebServiceCollection = new WebServiceCollection();
            foreach (string processId in packageItem.ItemIds)
            {
                var processIdentity = new ProcessIdentity();
                processIdentity.Id = processId;
                processReader.GetWebServicesAssociatedWithMap(processIdentity, webServiceAssociationIdCollection, processWebServiceCollection);
                foreach (WebService webService in processWebServiceCollection)
                {
                    webServiceCollection.AddUniqueWebService(webService);
                }

                processWebServiceCollection.Clear();
                webServiceAssociationIdCollection.Clear();
            }
        }

        /// <summary>Populate xml expression details.</summary>
        /// <param name="serverXmlExpression">server xml expression.</param>
        /// <param name="xmlExpression">xml expression.</param>
        private void PopulateXmlExpressionDetails(Variable serverXmlExpression, XmlExpressionVariable xmlExpression)
        {
            // The variable's Name is taken from the expression's Identity.Id, not a separate name,
            // so Id and Name end up equal. The other flags and values are copied field by field.
            serverXmlExpression.Identity.Id = xmlExpression.Identity.Id;
            serverXmlExpression.Identity.Name = xmlExpression.Identity.Id;
            serverXmlExpression.VariableType = VariableType.XmlExpression;
            serverXmlExpression.Value = xmlExpression.Value;
            serverXmlExpression.Dynamic = xmlExpression.Dynamic;
            serverXmlExpression.Entity = xmlExpression.Entity;
            serverXmlExpression.Category = xmlExpression.Category;
            serverXmlExpression.Grouping = xmlExpression.Grouping;
            serverXmlExpression.ProcessSummary = xmlExpression.ProcessSummary;
            serverXmlExpression.IsSecure = xmlExpression.IsSecure;
        }

        /// <summary>Populate web service details.</summary>
        /// <param name="webServiceCollection">web service collection.</param>
        private void PopulateWebServiceDetails(WebServiceCollection webServiceCollection)
        {
            foreach (WebService webService in webServiceCollection)
            {
                // Each web service is stamped with the local current time and a new, empty
                // ResourceIdentity as the last modifier. Its settings are then parsed with the
                // password decrypted.
                webService.LastModifiedDate = DateTime.Now;
                webService.LastModifiedResource = new ResourceIdentity();
                this.PopulateWebServiceSettings(webService, true);
            }
        }

        /// <summary>Decrypt connector deployment property values.</summary>
        /// <param name="connectorDeploymentPropertyCollection">connector deployment properties.</param>
        private void PopulateConnectorDeploymentProperties(ImportExportPackageSummaryCollection<ConnectorDeploymentProperty> connectorDeploymentPropertyCollection)
        {
            foreach (var item in connectorDeploymentPropertyCollection)
            {
                // A value is decrypted when the property is named "Default Password" or "Default
                // User Name", ignoring case, or when either Encrypted flag is set. Empty or null
                // values are skipped, so decryption is never called on them.
                if (item.Identity.Property.Equals("Default Password", StringComparison.OrdinalIgnoreCase)
                    || item.Identity.Property.Equals("Default User Name", StringComparison.OrdinalIgnoreCase)
                    || item.Identity.Encrypted
                    || item.Identity.Encrypted2)
                {
                    if (!string.IsNullOrEmpty(item.Identity.Value))
                    {
                        // The value is replaced in place and the Encrypted flags are left
                        // unchanged.
                        item.Identity.Value = this.DecryptDeviceSettingsValue(item.Identity.Value);
                    }
                }
            }
        }

        /// <summary>Populate web service settings.</summary>
        /// <param name="webService">web service.</param>
        /// <param name="decrypt">flag to indicate that whether password needs to be decrypted.</param>
        private void PopulateWebServiceSettings(WebService webService, bool decrypt)
        {
            // A new settings entity is built on each call, replacing any earlier one, by parsing
            // the WebServiceSettings XML. When decrypt is true, the stored password is replaced by
            // its value decrypted with the global security key.
            webService.WebServiceSettingsEntity = new WebServiceSettingsEntity();
            var xmlData = new XmlData(webService.WebServiceSettings);
            webService.WebServiceSettingsEntity.ConvertFromXml(xmlData, null);
            if (decrypt)
            {
                webService.WebServiceSettingsEntity.Password = webService.DecryptPassword(webService.WebServiceSettingsEntity, GlobalSettings.SecurityKey);
            }
        }

        /// <summary>Update table field for is-verification-display-field.</summary>
        /// <param name="documentGroup">document group</param>
        private void UpdateTableFieldForIsVerificationDisplayField(DocumentGroup documentGroup)
        {
            // Iterate through all document types...
            foreach (var documentType in documentGroup.DocumentTypes)
            {
                // Every field group of every document type is visited. Only fields of type Table
                // are changed, and fields of any other type keep their verification setting.
                foreach (FieldGroup fieldGroup in documentType.FieldGroups)
                {
                    // Iterate through all fields...
                    foreach (CaptureField column in fieldGroup.Fields)
                    {
                        // check for field type if it is Table field, then update IsVerificationFlag to false.
                        if (column.FieldType == CaptureFieldType.Table)
                        {
                            column.Verification.IsVerificationDisplayField = false;
                        }
                    }
                }
            }
        }

        /// <summary>Update capture project data details for import/export, adding project settings.</summary>
        /// <param name="captureDataExport">capture project details</param>
        /// <param name="packageDeploymentItems">package deployment items.</param>
        private void UpdateCaptureProjectDataDetails(CaptureDataExport captureDataExport, PackageDeploymentItems packageDeploymentItems)
        {
            // Both arguments are checked up front, before any project is touched.
            ArgumentValidator.ValidateForNotNull("captureDataExport", captureDataExport);
            ArgumentValidator.ValidateForNotNull("packageDeploymentItems", packageDeploymentItems);

            // Iterate through all projects...
            foreach (CaptureProjectData projectData in captureDataExport.CaptureProjects)
            {
                var configSet = string.Empty;
                // Projects with no ProjectInfo or an empty ConfigurationSet are skipped, and no
                // settings object is added for them.
                if (projectData.ProjectInfo != null && !string.IsNullOrEmpty(projectData.ProjectInfo.ConfigurationSet))
                {
                    var captureProjectSettings = new CaptureProjectSettings();
                    captureProjectSettings.ProjectIdentity = new ProjectIdentity();

                    // The identity and project type are set only when both the project Id and Name
                    // are non-empty. Otherwise ProjectIdentity stays blank and ProjectType keeps
                    // its default, while the settings are still parsed and added.
                    if (!string.IsNullOrEmpty(projectData.ProjectInfo.Identity.Id) &&
                        !string.IsNullOrEmpty(projectData.ProjectInfo.Identity.Name))
                    {
                        captureProjectSettings.ProjectIdentity.Id = projectData.ProjectInfo.Identity.Id;
                        captureProjectSettings.ProjectIdentity.Name = projectData.ProjectInfo.Identity.Name;

                        // Example of the mapping: a stored type of 1 becomes 6, 2 becomes 5, and
                        // any other value, say 3, is copied as 3 after a cast to short.
                        if ((int)projectData.ProjectInfo.ProjectType == 1)
                        {
                            // In old list view, like project has project type set to 1, however for project settings, it requires value of 6
                            captureProjectSettings.ProjectType = 6;
                        }
                        else if ((int)projectData.ProjectInfo.ProjectType == 2)
                        {
                            // In old Lab project type is set to 2, however in new package requires it to be 5
                            captureProjectSettings.ProjectType = 5;
                        }
                        else
                        {
                            captureProjectSettings.ProjectType = (short)projectData.ProjectInfo.ProjectType;
                        }
                    }

                    captureProjectSettings.CaptureProjectSettingCollection = new CaptureProjectSettingCollection();
                    configSet = projectData.ProjectInfo.ConfigurationSet;
                    var doc = new XmlDocument();

                    // LoadXml throws an XmlException if the configuration set is not well-formed
                    // XML. That exception is not caught here.
                    doc.LoadXml(configSet);
                    // The // steps match ConfigSetGroup elements at any depth below Groups, which
                    // itself may sit at any depth below ConfigSetFile.
                    const string Xpath = "//ConfigSetFile//Groups//ConfigSetGroup";
                    foreach (XmlNode groupNode in doc.SelectNodes(Xpath))
                    {
                        XmlNodeList configSetNodes = groupNode.ChildNodes;
                        // Each group gets its own setting object. Its ItemType comes from the
                        // group's "Name" child, so children that come before that child in
                        // document order are handled with an empty ItemType.
                        var captureProjectSetting = new CaptureProjectSetting();

                        foreach (XmlNode configSetNode in configSetNodes)
                        {
                            // added check to skip OnlineLearning settings, since it is not currently implemented.
                            if (configSetNode.Name != null &&
                            string.Equals(configSetNode.InnerText, "OnlineLearning", StringComparison.OrdinalIgnoreCase))
                            {
                                // The break ends work on the current group only. Settings already
                                // added from earlier children of that group stay in the
                                // collection, and the next group is still processed.
                                break;
                            }

                            if (configSetNode.Name.Equals("Name", StringComparison.OrdinalIgnoreCase))
                            {
                                captureProjectSetting.ItemType = configSetNode.InnerText;
                            }

                            // Special handling for script variables...
                            if (string.Equals(captureProjectSetting.ItemType, "ScriptVariables", StringComparison.OrdinalIgnoreCase))
                            {
                                // For script variables, the child node itself is passed down, so
                                // its children hold the Name/Value/Index entries. In the other
                                // branch, lookup goes one level deeper.
                                this.UpdateCaptureProjectSettingValues(configSetNode, captureProjectSettings, captureProjectSetting);
                            }
                            else
                            {
                                foreach (XmlNode attributeNode in configSetNode.ChildNodes)
                                {
                                    foreach (XmlNode attributes in attributeNode.ChildNodes)
                                    {
                                        if (attributes.Name != null && attributes.Name.Equals("Name", StringComparison.OrdinalIgnoreCase))
                                        {
                                            // ConfigurableItem keeps the last "Name" seen and
                                            // carries over into later settings of the same group
                                            // until another "Name" replaces it.
                                            captureProjectSetting.ConfigurableItem = attributes.InnerText;
                                        }

                                        this.UpdateCaptureProjectSettingValues(attributes, captureProjectSettings, captureProjectSetting);
                                    }
                                }
                            }
                        }
                    }

                    // The project settings are added even when no setting was found, as long as
                    // the configuration set was present.
                    packageDeploymentItems.CaptureProjectSettings.AddUniqueData(captureProjectSettings);
                }
            }
        }

        /// <summary>Update capture project setting values</summary>
        /// <param name="configSetNode">configset node</param>
        /// <param name="settings">capture project settings.</param>
        /// <param name="setting">capture project setting.</param>
        private void UpdateCaptureProjectSettingValues(
            XmlNode configSetNode,
            CaptureProjectSettings settings,
            CaptureProjectSetting setting)
        {
            // Each child of configSetNode is taken as one candidate setting. Its own children
            // named Name, Value and Index, ignoring case, fill Property, Value and Index. A later
            // entry of the same name overwrites an earlier one.
            foreach (XmlNode attributeConfig in configSetNode.ChildNodes)
            {
                foreach (XmlNode attributeChildConfig in attributeConfig.ChildNodes)
                {
                    if (attributeChildConfig.Name != null)
                    {
                        if (attributeChildConfig.Name.Equals("Name", StringComparison.OrdinalIgnoreCase))
                        {
                            setting.Property = attributeChildConfig.InnerText;
                        }
                        else if (attributeChildConfig.Name.Equals("Value", StringComparison.OrdinalIgnoreCase))
                        {
                            setting.Value = attributeChildConfig.InnerText;
                        }
                        else if (attributeChildConfig.Name.Equals("Index", StringComparison.OrdinalIgnoreCase))
                        {
                            // An empty Index gives 0. Otherwise the text is parsed with the
                            // invariant culture, for example "12" gives 12. Text that is not a
                            // number throws a FormatException, and a value outside -32768 to 32767
                            // throws an OverflowException.
                            setting.Index = string.IsNullOrEmpty(attributeChildConfig.InnerText) ? (short)0 : Convert.ToInt16(attributeChildConfig.InnerText, CultureInfo.InvariantCulture);
                        }
                    }
                }

                // Add it to collection, if all relevant fields are not empty before adding
                if (!string.IsNullOrEmpty(setting.ItemType) && !string.IsNullOrEmpty(setting.Property))
                {
                    // A setting is added only when both ItemType and Property are set, and Value
                    // may be empty. Property, Value and Index are then reset, while ItemType and
                    // ConfigurableItem are kept for the next entry. When it is not added, the
                    // three values carry over to the next child.
                    settings.CaptureProjectSettingCollection.AddUniqueData(setting);
                    setting.Property = string.Empty;
                    setting.Value = string.Empty;
                    setting.Index = 0;
                }
            }
        }

        /// <summary>Populate Process Export ConnectorDeploymentProperties for deployment.</summary>
        /// <param name="sessionId">Session Identifier</param>
        /// <param name="packageItem">Package Item. Ex: Process</param>
        /// <param name="packageDeploymentItems">Collection of package import/export items</param>
        private void PopulateProcessExportConnectorDeploymentProperties(string sessionId, SpaPackageItem packageItem, PackageDeploymentItems packageDeploymentItems)
        {
            var processReader = new ProcessReader();
            var exportConnector = new ExportConnectorService();
            foreach (string processId in packageItem.ItemIds)
            {
                var processIdentity = new ProcessIdentity();
                processIdentity.Id = processId;
                // The process name is looked up from its ID before the properties are requested
                // with the caller's session ID.
                processIdentity.Name = processReader.GetProcessNameForIdAndVersion(processIdentity);

                var exportConnectorDeploymentPropertyCollection = exportConnector.GetProcessDeploymentProperties(sessionId, processIdentity);
                // AddRange appends every returned property, so the same process ID listed twice
                // adds its properties twice.
                packageDeploymentItems.ExportConnectorDeploymentProperties.AddRange(exportConnectorDeploymentPropertyCollection);
            }
        }

        /// <summary>Handle custom services and groups import/export.</summary>
        /// <param name="spaPackage">Spa Package here.</param>
        /// <param name="spaPackageExportHelper">SPA Package export Helper</param>
        /// <param name="spaPackageExport">SPA Package export</param>
        /// <param name="protectedCustomServices">Services which don't have custom dll.</param>
        private void HandleCustomServicesAndGroups(
            SpaPackage spaPackage,
            SpaPackageExportHelper spaPackageExportHelper,
            SpaPackageExport spaPackageExport,
            ProtectedItemCollection protectedCustomServices)
        {
            // The flag is computed before the export calls because HandleCustomServicesExport can
            // add identities and change the Count. For example, with 0 services and 2 groups in
            // the package and 3 services in the helper, the flag is true even though the package
            // holds 3 services afterwards.
            var isCustomServices = spaPackage.Data.CustomServiceIdentities.Count == 0 && spaPackage.Data.CustomServiceGroupIdentities.Count > 0;
            // Handle custom services export.
            this.HandleCustomServicesExport(spaPackage, spaPackageExportHelper);

            // Handle custom service groups export.
            this.HandleCustomServiceGroupsExport(spaPackage, spaPackageExportHelper);

            // Handle case for unsecured custom service groups export.
            this.HandleCustomServicesAndGroupsAssociationExport(spaPackage, spaPackageExportHelper, spaPackageExport, protectedCustomServices, isCustomServices);
        }

        /// <summary>Handle custom services import/export.</summary>
        /// <param name="spaPackage">Spa Package</param>
        /// <param name="spaPackageExportHelper">SPA Package export Helper</param>
        private void HandleCustomServicesExport(
            SpaPackage spaPackage,
            SpaPackageExportHelper spaPackageExportHelper)
        {
            // Custom services found by the export helper are merged into the package identities.
            // When both collections are empty, the merge is skipped.
            if (spaPackage.Data.CustomServiceIdentities.Count > 0 || spaPackageExportHelper.CustomServices.Count > 0)
            {
                var customServicesCollection = new CustomServiceIdentityCollection();
                foreach (CustomService customServicesList in spaPackageExportHelper.CustomServices)
                {
                    customServicesCollection.Add(customServicesList.Identity);
                }

                spaPackage.Data.CustomServiceIdentities.AddUniqueRange(customServicesCollection);
            }

            // Iterate through all custom services...
            foreach (CustomServiceIdentity service in spaPackage.Data.CustomServiceIdentities)
            {
                // Get all tags...
                new ImportExportHelper().GetTagsForItem(service.Id, TagItemType.CustomService, spaPackageExportHelper.TaggedItems);
            }
        }

        /// <summary>Handle custom service groups import/export.</summary>
        /// <param name="spaPackage">Spa Package</param>
        /// <param name="spaPackageExportHelper">SPA Package export Helper</param>
        private void HandleCustomServiceGroupsExport(
            SpaPackage spaPackage,
            SpaPackageExportHelper spaPackageExportHelper)
        {
            // Same merge as for custom services, applied to service groups, but no tags are
            // gathered for groups.
            if (spaPackage.Data.CustomServiceGroupIdentities.Count > 0 || spaPackageExportHelper.CustomServiceGroups.Count > 0)
            {
                var customServicesCollection = new CustomServiceGroupIdentityCollection();
                foreach (CustomServiceGroup customServicesList in spaPackageExportHelper.CustomServiceGroups)
                {
                    customServicesCollection.Add(customServicesList.Identity);
                }

                spaPackage.Data.CustomServiceGroupIdentities.AddUniqueRange(customServicesCollection);
            }
        }
        #endregion
    }
}
