/*
 * Exposes the operations that designer, workspace and capture clients call to log on and to read
 * the data they work with. Most methods check the session id and then hand the work to readers or
 * other services. Each log-on path gets a Session from UserService and passes it to
 * PopulateClientSession, which adds the worker resource, the modules for the client platform and
 * flags from the deployment settings. Methods that do their own work wrap it in a try block that
 * turns any exception into a fault through ExceptionHandler.ProcessExceptionAsFault. Methods that
 * only forward to ServerService, FormService, QuickAppService, ProcessService or PackageService
 * leave validation and error handling to those services. SessionValidator.Validate takes the
 * session id by ref, so later calls receive whatever id it leaves in the variable.
 */
#region Using Directives

using System.IO;
using System.Linq;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Constants;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.BusinessIntelligenceService;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Client;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Client;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;

#endregion Using Directives

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;

    /// <summary>
    /// Client Service class: the log on of the clients (designer, workspace, capture clients) with
    /// the data they start with, and the reads they make of processes, forms, apps, capture
    /// configuration, resources and packages.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public partial class ClientService : DefaultServiceBehavior, IClientService
    {
        #region Log On and Sessions

        /// <summary>
        /// Logs on with the user identity carried by the client identity and passes the optional
        /// provider identity and settings through unchanged. The two false arguments and the false
        /// recovery flag are fixed, so this path never produces a recovery session.
        /// </summary>
        public ClientSession LogOn(ClientIdentity clientIdentity, AuthenticationProviderIdentity authenticationProviderIdentity = null, LoggedOnUserSettings loggedOnUserSettings = null)
        {
            // This check sits outside any try block, so whatever the validator throws for a null
            // identity is not turned into a fault here.
            ArgumentValidator.ValidateForNotNull("clientIdentity", clientIdentity);
            // Errors from UserService.LogOn are likewise left to that service; only the session
            // population step that follows has its own fault conversion.
            Session session = new UserService().LogOn(clientIdentity.UserIdentity, authenticationProviderIdentity, false, false, loggedOnUserSettings);
            return this.PopulateClientSession(session, clientIdentity, false);
        }

        /// <summary>
        /// Follows the same flow as LogOn, but authenticates with the identity that carries a
        /// password and takes no provider identity or settings.
        /// </summary>
        public ClientSession LogOnWithPassword(ClientIdentity clientIdentity)
        {
            ArgumentValidator.ValidateForNotNull("clientIdentity", clientIdentity);
            Session session = new UserService().LogOnWithPassword(clientIdentity.UserIdentityWithPassword);
            return this.PopulateClientSession(session, clientIdentity, false);
        }

        /// <summary>
        /// Logs on with a password as LogOnWithPassword; the session is marked as a recovery one.
        /// </summary>
        public ClientSession RecoveryLogOnWithPassword(ClientIdentity clientIdentity)
        {
            ArgumentValidator.ValidateForNotNull("clientIdentity", clientIdentity);
            Session session = new UserService().LogOnWithPassword(clientIdentity.UserIdentityWithPassword);
            // This line differs from LogOnWithPassword only in the true recoveryMode argument,
            // which ends up in ClientSession.RecoveryMode.
            return this.PopulateClientSession(session, clientIdentity, true);
        }

        /// <summary>
        /// Ends the session with LogonStateType.Valid as its state; no session validation or fault
        /// conversion happens here.
        /// </summary>
        public void LogOff(string sessionId)
        {
            new UserService().LogOff(sessionId, LogonStateType.Valid);
        }

        public ClientSession ValidateSession(string sessionId, short logOnProtocol, ClientIdentity clientIdentity)
        {
            Session session;
            try
            {
                // ValidateSession returns the whole Session rather than the resource identity that
                // Validate returns, because PopulateClientSession needs the session and its
                // ResourceId.
                session = SessionValidator.ValidateSession(ref sessionId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // A null client identity is replaced by a default one so PopulateClientSession can
            // still read ClientPlatform from it. The modules then follow whatever platform a new
            // ClientIdentity holds.
            return this.PopulateClientSession(session, clientIdentity ?? new ClientIdentity(), false);
        }

        /// <summary>
        /// Reports the deployment flag without asking for a session, as IsMultitenantDeployment
        /// below also does.
        /// </summary>
        public bool IsAzure()
        {
            return ApplicationSettings.UsingAzureDeployment;
        }

        public bool IsMultitenantDeployment()
        {
            return ApplicationSettings.IsMultitenantDeployment;
        }

        public TDCompatibility GetTDCompatibility()
        {
            // Pairs the minimum version from GeneralConstants with the server's current product
            // version; no session is needed.
            return new TDCompatibility { MinimumTDVersion = GeneralConstants.MinimumTDVersion, CurrentTAVersion = GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion };
        }

        public string GetHelpURL()
        {
            try
            {
                string helpURLBase = ApplicationSettings.OnlineHelpURL;
                // An empty or whitespace-only base URL gives an empty string. Otherwise the result
                // is the base, a slash and the product version as formatted by
                // OnlineHelp.GetProductVersionForURL, so a base B and formatted version V give
                // B/V.
                return string.IsNullOrWhiteSpace(helpURLBase) ? string.Empty : helpURLBase + "/" + OnlineHelp.GetProductVersionForURL(GlobalSettings.ServerSettings.ProductVersionDetails.ProductVersion);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public int GetMaxCaptureProjectSize(string sessionId)
        {
            try
            {
                // The returned identity is discarded; the call is used only for its check of the
                // session, which runs before the setting is read.
                SessionValidator.Validate(ref sessionId);
                return ApplicationSettings.MaxCaptureProjectSize;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The address of the business intelligence (Insight) server the client sends its requests to.
        /// </summary>
        public string GetInsightRequestData(string sessionId)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // The false argument goes straight to the helper, and only the server URL from the
                // returned configuration reaches the client.
                return BusinessIntelligenceHelper.GetInsightServerConfiguration(false).InsightServerUrl;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        #region Modules and Capture Configuration

        /// <summary>
        /// This overload needs no session and filters only by platform. The overload below also
        /// takes a persona and first validates the session.
        /// </summary>
        public ModuleInfoCollection RetrieveModules(ClientPlatform clientType)
        {
            try
            {
                return new ClientReader().RetrieveModules(clientType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public ModuleInfoCollection RetrieveModules(string sessionId, ClientPlatform clientType, PersonaInfo personaInfo)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ClientReader().RetrieveModules(clientType, personaInfo);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public DocumentTypeIdentityCollection GetDocumentTypes(string sessionId, DocumentGroupIdentity docGroup)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Returns the identities as the reader gives them, including a null result,
                // whereas GetDocumentTypes3 also walks the child types.
                return new CaptureConfigurationReader().GetDocumentTypeIdentities(docGroup);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The document types of the group, each with its child document types.
        /// </summary>
        public DocumentTypeSummary3Collection GetDocumentTypes3(string sessionId, DocumentGroupIdentity docGroup)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // A single reader instance serves the whole recursive walk, including every child
                // lookup.
                var reader = new CaptureConfigurationReader();
                var summaries = new DocumentTypeSummary3Collection();
                // A null result from the reader counts as an empty collection, so a group with no
                // types gives an empty summary collection rather than null.
                foreach (DocumentTypeIdentity documentType in reader.GetDocumentTypeIdentities(docGroup) ?? new DocumentTypeIdentityCollection())
                {
                    // Each top-level type is expanded recursively. For example, a type with two
                    // children, where the first child has one child of its own, gives one summary
                    // with two ChildDocumentTypes, and the first of those holds one more entry.
                    summaries.Add(GetDocumentTypeSummary3(reader, documentType));
                }

                return summaries;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public FieldGroupIdentityCollection GetFieldGroups(string sessionId, DocumentTypeIdentity docType)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                var fieldGroups = new FieldGroupIdentityCollection();
                DalsaTix.Core.Model.Capture.DocumentType documentType = new CaptureConfigurationReader().GetDocumentType(docType);
                // Only the identities of the field groups are returned, in the order the document
                // type lists them; null FieldGroups gives an empty result.
                foreach (FieldGroup fieldGroup in documentType.FieldGroups ?? new FieldGroupCollection())
                {
                    fieldGroups.Add(fieldGroup.Identity);
                }

                return fieldGroups;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The fields of a field group, looked up in the document types of the document groups.
        /// </summary>
        public FieldIdentityCollection GetFields(string sessionId, FieldGroupIdentity fieldGroup)
        {
            try
            {
                // The group is checked before the session, and inside the try block, so a null
                // group also comes back as a fault.
                ArgumentValidator.ValidateForNotNull("fieldGroup", fieldGroup);
                SessionValidator.Validate(ref sessionId);
                var reader = new CaptureConfigurationReader();
                var fields = new FieldIdentityCollection();
                var documentGroups = new DocumentGroupIdentityCollection();
                // An empty filter is passed, and every returned group identity is collected so
                // that the search covers the types of all document groups.
                foreach (DocumentGroupSummary documentGroup in reader.GetDocumentGroups(new DocumentGroupFilter()) ?? new DocumentGroupSummaryCollection())
                {
                    documentGroups.Add(documentGroup.Identity);
                }

                // The types of all those groups are fetched in one call. Each type is then loaded
                // in full so that its field groups can be searched.
                foreach (DocumentTypeIdentity documentType in reader.GetDocumentTypeIdentities(documentGroups) ?? new DocumentTypeIdentityCollection())
                {
                    // Groups match by Id alone, and groups with no identity are skipped. The first
                    // matching group within a type is used.
                    FieldGroup group = (reader.GetDocumentType(documentType).FieldGroups ?? new FieldGroupCollection()).FirstOrDefault(g => g.Identity != null && g.Identity.Id == fieldGroup.Id);
                    if (group != null)
                    {
                        foreach (CaptureField field in group.Fields ?? new CaptureFieldCollection())
                        {
                            fields.Add(field.Identity);
                        }

                        // The search stops at the first document type that holds a matching group.
                        // If two types share a group Id, only the first one's fields are returned,
                        // and no match gives an empty collection.
                        break;
                    }
                }

                return fields;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public DocumentTypeSummary2Collection GetDocumentTypes2(string sessionId, DocumentTypeIdentityCollection documentTypes)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                // Summaries come from ClientReader for exactly the identities the caller lists.
                // GetFolderTypes below works the same way for folder types.
                return new ClientReader().GetDocumentTypes2(documentTypes);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public FolderTypeSummary2Collection GetFolderTypes(string sessionId, FolderTypeIdentityCollection folderTypes)
        {
            try
            {
                SessionValidator.Validate(ref sessionId);
                return new ClientReader().GetFolderTypes(folderTypes);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public PdfGenerationProfileIdentityCollection GetPdfProfiles(string sessionId)
        {
            // Forwards to ServerService with the session id and leaves validation and fault
            // conversion to it. The scan and separation profile methods below do the same.
            return new ServerService().GetPdfGenerationProfileIdentities(sessionId);
        }

        public ScanVrsProfileIdentityCollection GetScanVrsProfiles(string sessionId)
        {
            return new ServerService().GetScanVrsProfiles(sessionId);
        }

        public SeparationProfileIdentityCollection GetSeparationProfiles(string sessionId)
        {
            return new ServerService().GetSeparationProfiles(sessionId);
        }

        #endregion

        #region Processes, Apps, Forms and Resources

        /// <summary>
        /// The process with the server variables and the caller's permission on it.
        /// </summary>
        public ProcessWithData GetProcess(string sessionId, ProcessIdentity processIdentity, bool updateRecentItems = false, bool releasedVersion = false)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // The session's resource identity is kept so that the permission lookup below is
                // made for the caller.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                // Three lookups fill the result. The process is read with releasedVersion passed
                // through, all server variables are read through an empty filter, and the caller's
                // read access is looked up by the process Id and Version.
                return new ProcessWithData
                {
                    Process = new ProcessReader().GetProcess(processIdentity, releasedVersion),
                    ServerVariables = new ServerService().GetServerVariables(sessionId, new ServerVariablesFilter()),
                    ACLPermission = SessionValidator.GetArtifactAccess(resourceIdentity, AccessType.Read, processIdentity.Id, processIdentity.Version)
                };
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        public QuickAppWithSupportingData GetQuickApp(string sessionId, QuickAppIdentity identity)
        {
            // Loads the quick app through QuickAppService with false as its third argument; that
            // service handles the session and errors.
            QuickApp quickApp = new QuickAppService().GetQuickApp(sessionId, identity, false);
            // The associated process is wrapped in a ProcessWithData with only Process set, so
            // unlike GetProcess it carries no server variables or permission.
            return new QuickAppWithSupportingData
            {
                Id = quickApp.Id,
                Name = quickApp.Name,
                Version = quickApp.Version,
                Description = quickApp.Description,
                AssociatedProcess = new ProcessWithData { Process = quickApp.AssociatedProcess },
                DesignSettings = quickApp.DesignSettings,
                CategoryIdentity = quickApp.CategoryIdentity,
                ProcessIdentity = quickApp.ProcessIdentity,
                WorkQueueQueryId = quickApp.WorkQueueQueryId,
                JobQueryId = quickApp.JobQueryId,
                LandingPageId = quickApp.LandingPageId,
                LastModifiedBy = quickApp.LastModifiedBy,
                LastModified = quickApp.LastModified,
                LockedBy = quickApp.LockedBy,
                PackageId = quickApp.PackageId,
                ResourcePermissionType = quickApp.ResourcePermissionType,
                AIAgentProvider = quickApp.AIAgentProvider
            };
        }

        public ProcessExtraData GetProcessExtraData(string sessionId, ProcessIdentity processIdentity)
        {
            // Requests the process initialization in XML format from ProcessService, which handles
            // the session.
            return new ProcessExtraData { ProcessInitialization = new ProcessService().GetProcessInitialization(sessionId, processIdentity, DataFormat.Xml) };
        }

        public Form GetForm(string sessionId, FormIdentity formIdentity)
        {
            // Forwards with false as the third argument; validation is left to FormService.
            return new FormService().GetForm(sessionId, formIdentity, false);
        }

        public JobScheduleSummaryCollection GetJobSchedules(string sessionId, JobScheduleFilter jobScheduleFilter)
        {
            // Passes the filter unchanged to ServerService.
            return new ServerService().GetJobSchedules(sessionId, jobScheduleFilter);
        }

        /// <summary>
        /// The categories, resources, subordinates and process roles the filter asks for.
        /// </summary>
        public ResourceTreeData GetResourceTreeData(string sessionId, ResourceTreeFilter resourceTreeFilter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("resourceTreeFilter", resourceTreeFilter);
                // The caller's resource identity is used for categories and subordinates, so those
                // two are read in the caller's context. Resources and roles are read from the
                // filter's contents alone.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                var treeData = new ResourceTreeData();
                // Each part of the tree is filled only when its flag is set, and the other parts
                // stay unset, so a filter with every flag false returns an empty ResourceTreeData.
                if (resourceTreeFilter.ShowCategories)
                {
                    treeData.RootLevelCategories = new CategoryReader().GetCategories(resourceIdentity, new CategoryFilter { CategoryLevel = CategoryLevel.Root });
                }

                // Resources also need a ResourceFilter; if ShowResources is true but no filter is
                // given, Resources stays unset.
                if (resourceTreeFilter.ShowResources && resourceTreeFilter.ResourceFilter != null)
                {
                    treeData.Resources = new ResourceReader().GetResources(resourceTreeFilter.ResourceFilter);
                }

                // Either subordinate flag triggers the same GetSubordinates call. Which flag was
                // set is not passed on; only the SubordinateFilter is.
                if ((resourceTreeFilter.ShowSubordinatesOnly || resourceTreeFilter.ShowSupervisorsOnly) && resourceTreeFilter.SubordinateFilter != null)
                {
                    treeData.Subordinates = new ResourceReader().GetSubordinates(resourceIdentity, resourceTreeFilter.SubordinateFilter);
                }

                // Roles need a process identity with a non-empty Id. RoleFilter is passed as
                // given.
                if (resourceTreeFilter.ShowRoles && resourceTreeFilter.ProcessIdentity != null && !string.IsNullOrEmpty(resourceTreeFilter.ProcessIdentity.Id))
                {
                    treeData.Roles = new ProcessReader().GetProcessRoles(resourceTreeFilter.ProcessIdentity, resourceTreeFilter.RoleFilter);
                }

                return treeData;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The data models of the process and of the form, and those of the server.
        /// </summary>
        public DataModelCollection GetLocalAndServerDataModels(Process process, Form form)
        {
            try
            {
                // The result keeps a fixed order: process models, then form models, then the
                // server's own models. Nothing is deduplicated, so a model found in both the
                // process and the server appears twice.
                var dataModels = new DataModelCollection();
                if (process != null && process.Data != null && process.Data.ProcessDataModels != null)
                {
                    dataModels.AddRange(process.Data.ProcessDataModels);
                }

                if (form != null && form.FormDataModels != null)
                {
                    dataModels.AddRange(form.FormDataModels);
                }

                // Server models are those whose owner is the server Id from GlobalSettings; a null
                // reader result adds nothing.
                dataModels.AddRange(new DataModelReader().GetLocalDataModels(new DataModelFilter { OwnerId = DalsaTix.Core.Model.GlobalSettings.ServerId }) ?? new DataModelCollection());
                return dataModels;
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The fields of the data models of the data object variables, each named after its
        /// variable ("variable.field").
        /// </summary>
        public VariableSummaryCollection GetDataObjectFields(VariableCollection processVariables, DataModelCollection dataModels, bool isFormGeneration)
        {
            var fields = new VariableSummaryCollection();
            // The result is built from the arguments alone, with no session or reader; a null
            // variable collection gives an empty result.
            foreach (Variable variable in processVariables ?? new VariableCollection())
            {
                // Only variables bound to a data model are expanded. Variables that are themselves
                // data object fields are skipped so their fields are not listed again.
                if (variable.DataModelIdentity == null || variable.IsDataObjectField)
                {
                    continue;
                }

                // The model is found by Id among the supplied models, and the first match is used.
                // A variable whose model is missing or has no fields adds nothing.
                DalsaTix.Core.Model.Server.DataModel dataModel = (dataModels ?? new DataModelCollection()).FirstOrDefault(model => model.Identity != null && model.Identity.Id == variable.DataModelIdentity.Id);
                if (dataModel == null || dataModel.Data == null || dataModel.Data.Fields == null)
                {
                    continue;
                }

                foreach (DataModelField field in dataModel.Data.Fields)
                {
                    // Id, Name and DisplayName each join the variable part and the field part with
                    // a dot. A variable named Order with a field named Total gives the name
                    // Order.Total, and the display name uses the variable's Name with the field's
                    // DisplayName.
                    fields.Add(new VariableSummary
                    {
                        Identity = new VariableIdentity { Id = variable.Identity.Id + "." + field.Identity.Id, Name = variable.Identity.Name + "." + field.Identity.Name, DisplayName = variable.Identity.Name + "." + field.Identity.DisplayName }
                    });
                }
            }

            return fields;
        }

        public BusinessRuleDataDetails GetBusinessRuleDataDetails(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            // One ServerService instance serves both the rule lookup and the business data lookup.
            var serverService = new ServerService();
            // This lookup runs before and outside the try block, so its errors are left to
            // ServerService. It must come first because ProcessSummary depends on the rule's
            // ProcessIdentity.
            BusinessRule businessRule = serverService.GetBusinessRule(sessionId, ruleIdentity);
            try
            {
                // ProcessSummary is null when the rule names no process or the process has an
                // empty Id; otherwise the summary is read for that process.
                return new BusinessRuleDataDetails
                {
                    BusinessData = serverService.GetBusinessData(sessionId, ruleIdentity),
                    ProcessSummary = businessRule.ProcessIdentity == null || string.IsNullOrEmpty(businessRule.ProcessIdentity.Id) ? null : new ProcessReader().GetProcessSummary(businessRule.ProcessIdentity)
                };
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        #endregion

        #region Packages

        public byte[] SaveAndExportPackage(string sessionId, DalsaTix.Core.Model.SpaPackages.SpaPackage packageInfo)
        {
            var packageService = new PackageService();
            // The package is saved first, and then exported by the identity that the save
            // returned, with null as the deployment identity; the exported bytes are returned.
            SpaPackageIdentity packageIdentity = packageService.SavePackage(sessionId, packageInfo);
            return packageService.ExportPackage(sessionId, packageIdentity, null);
        }

        /// <summary>
        /// Deploys the package on this server; the import result comes back as XML.
        /// </summary>
        public string DeployDesignerPackage(string sessionId, DesignerDeployment deployment)
        {
            ResourceIdentity resourceIdentity;
            try
            {
                // Only the session check is wrapped, so errors from the deployment itself are left
                // to PackageService.
                resourceIdentity = SessionValidator.Validate(ref sessionId);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // The caller's resource identity goes to the deployment along with fixed false and
            // null arguments, and the import result is serialized with ConvertToXml.
            return new PackageService().DeployDesignerPackage(sessionId, deployment, resourceIdentity, false, null, false).ConvertToXml();
        }

        /// <summary>
        /// Compares the package of the deployment with this server; the comparison comes back as XML.
        /// </summary>
        public string CompareDeployments(string sessionId, DesignerDeployment deployment)
        {
            // The deployment is checked first because both of its identities are read on the next
            // line.
            ArgumentValidator.ValidateForNotNull("deployment", deployment);
            var packageService = new PackageService();
            // The package is exported by both its package identity and its deployment identity,
            // and then compared from an in-memory stream over those bytes. The stream is disposed
            // once the comparison returns.
            byte[] package = packageService.ExportPackage(sessionId, deployment.PackageIdentity, deployment.PackageDeploymentIdentity);
            using (var packageData = new MemoryStream(package))
            {
                return packageService.ComparePackageWithSystem(sessionId, packageData).ConvertToXml();
            }
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// The client session of a session: the session's resource, the client's modules and the server's deployment.
        /// </summary>
        private ClientSession PopulateClientSession(Session session, ClientIdentity clientIdentity, bool recoveryMode)
        {
            try
            {
                // The session comes from the caller, the resource and modules come from readers,
                // and the Azure, multitenant, server Id and cookie values come from the current
                // settings.
                return new ClientSession
                {
                    Session = session,
                    Resource = new ResourceReader().GetWorkerResource(new ResourceIdentity { Id = session.ResourceId }),
                    Modules = new ClientReader().RetrieveModules(clientIdentity.ClientPlatform),
                    IsAzure = ApplicationSettings.UsingAzureDeployment,
                    IsMultitenantDeployment = ApplicationSettings.IsMultitenantDeployment,
                    Server = new ServerIdentity { Id = GlobalSettings.ServerId },
                    RecoveryMode = recoveryMode,
                    SessionIdStoredAsCookie = GlobalSettings.ServerSettings.ServerEntity.SessionIdStoredAsCookie
                };
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        private static DocumentTypeSummary3 GetDocumentTypeSummary3(CaptureConfigurationReader reader, DocumentTypeIdentity documentType)
        {
            // Builds the summary for one type and recurses into its children with the same reader,
            // so the depth of the result follows the depth of the type hierarchy. A type with no
            // children, or with a null child list, gets an empty ChildDocumentTypes collection.
            var summary = new DocumentTypeSummary3 { Identity = documentType, ChildDocumentTypes = new DocumentTypeSummary3Collection() };
            foreach (DocumentTypeIdentity child in reader.GetChildDocumentTypeIdentities(documentType) ?? new DocumentTypeIdentityCollection())
            {
                summary.ChildDocumentTypes.Add(GetDocumentTypeSummary3(reader, child));
            }

            return summary;
        }

        #endregion
    }
}
