using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using Agility.Common.Validation;
using Agility.Sdk.Model.BusinessRules;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Capture.PdfGeneration;
using Agility.Sdk.Model.Capture.Scanning;
using Agility.Sdk.Model.Capture.Separation;
using Agility.Sdk.Model.Client;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.JobSchedulers;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Processes.Test;
using Agility.Sdk.Model.QuickApps;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.SpaPackages;
using Agility.Sdk.Model.Users;
using Agility.Sdk.Model.Variables;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Model;
using DalsaTix.Integration.Common.Utilities;
using ClientPlatform = DalsaTix.Core.Model.Enumerations.ClientPlatform;
using LocaleInfo = Agility.Sdk.Model.Localization.LocaleInfo;
using ImportArtifactsResult = Agility.Sdk.Model.ImportArtifacts.ImportArtifactsResult;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Client service WCF implementation
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ClientService : DefaultSdkServiceBehavior, Model.Interfaces.Services.IClientService
    {
        /// <summary>
        /// Logs on with the specified user and password.
        /// </summary>
        /// <param name="clientIdentity">Client identity</param>
        /// <returns>Client Session</returns>
        public ClientSession LogOnWithPassword(ClientIdentity clientIdentity)
        {
            var result = new ClientSession();

            DalsaTix.Core.Model.Client.ClientIdentity clientIdentityCoreEntity = null;

            try
            {

                // Validation runs inside the try, so a null argument reaches the client as a
                // fault, like any other failure. Every method in this class follows the same
                // pattern.
                ArgumentValidator.ValidateForNotNull("clientIdentity", clientIdentity);
                // A channel factory is created per call and disposed by the using block, which
                // also closes the channel it made, so no channel outlives the call. This first
                // version returns a plain ClientSession, without the host flags or the module
                // removal that LogOnWithPassword2 applies.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    clientIdentityCoreEntity = new CoreModelConverter<DalsaTix.Core.Model.Client.ClientIdentity>().ConvertToCoreModel(clientIdentity);

                    DalsaTix.Core.Model.Client.ClientSession clientSessionCoreModel = client.LogOnWithPassword(clientIdentityCoreEntity);
                    new CoreModelConverter<DalsaTix.Core.Model.Client.ClientSession>().ConvertFromCoreModel(clientSessionCoreModel, result);
                }
            }

            catch (Exception e)
            {
                // Every failure, including validation, leaves as a fault. On error the method
                // never returns the empty session created above.
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <summary>
        /// Logs on using current windows credentials
        /// </summary>
        /// <param name="clientIdentity">Client identity</param>
        /// <returns>Client Session</returns>
        public ClientSession LogOnUsingWindowsAuthentication(ClientIdentity clientIdentity)
        {
            var result = new ClientSession();

            DalsaTix.Core.Model.Client.ClientIdentity clientIdentityCoreEntity = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("clientIdentity", clientIdentity);
                // Without an authenticated Windows identity this returns a null session instead of
                // a fault. The return sits inside the try, so it never reaches fault conversion.
                // LogOnUsingWindowsAuthentication3 raises ClientLoginFailed in the same situation.
                if ((ServiceSecurityContext.Current == null) || !ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated)
                {
                    return null;
                }
                // The user id the client sent is replaced by the name of the authenticated Windows
                // account, so the request body cannot choose the user. The caller's clientIdentity
                // object is changed in place. UserIdentityWithPassword must already be set,
                // because only clientIdentity itself is validated.
                clientIdentity.UserIdentityWithPassword.UserId = OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name;
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    clientIdentityCoreEntity = new CoreModelConverter<DalsaTix.Core.Model.Client.ClientIdentity>().ConvertToCoreModel(clientIdentity);

                    DalsaTix.Core.Model.Client.ClientSession clientSessionCoreModel = client.LogOn(clientIdentityCoreEntity, null, null);
                    new CoreModelConverter<DalsaTix.Core.Model.Client.ClientSession>().ConvertFromCoreModel(clientSessionCoreModel, result);

                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <summary>
        /// Logs off with the specified sessionId.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        public void LogOff(string sessionId)
        {
            try
            {
                // UserService is constructed in-process here, not reached through a core channel
                // factory.
                var userService = new UserService();
                userService.LogOff(sessionId);

                // The cookie is cleared only after the logoff call returns. If that call throws,
                // the catch converts the error and the cookie stays in place.
                RemoveWorkspaceSessionCookie();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

        }

        /// <summary>
        /// Logs off from Federated authentication with the specified sessionId.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>URL for redirection</returns>
        public string FederatedLogOff(string sessionId)
        {
            try
            {
                var userService = new UserService();
                var retVal = userService.FederatedLogOff(sessionId);

                // The cookie is cleared only after the federated logoff succeeds. The value
                // returned is the redirect URL the user service gave back.
                RemoveWorkspaceSessionCookie();

                return retVal;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

        }

        /// <summary>
        /// Gets the modules for all client types.
        /// </summary>
        /// <remarks>Use the <see cref="GetModulesForPersona">GetModulesForPersona</see> method to return modules for a specific persona.</remarks>
        /// <param name="sessionId">Session id.</param>
        /// <param name="clientPlatform">The client platform.</param>
        /// <returns>Module information.</returns>
        public ModuleInfoCollection GetModules(string sessionId, short clientPlatform)
        {
            try
            {
                return null;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets the modules for the specified persona, for the specified client platform.
        /// Client modules can vary - per client platform and per persona.
        /// </summary>
        /// <remarks>Use the <see cref="GetModules">GetModules</see> method to return all modules, not limited to a specific persona.</remarks>
        /// <param name="sessionId">Session id.</param>
        /// <param name="clientPlatform">The client platform.</param>
        /// <param name="personaInfo">Information on the logged-on persona.</param>
        /// <returns>Module information.</returns>
        public ModuleInfoCollection GetModulesForPersona(string sessionId, short clientPlatform, PersonaInfo personaInfo)
        {
            try
            {
                if (personaInfo != null && clientPlatform == (short)ClientPlatform.Other)
                {
                    clientPlatform = (short)ClientPlatform.Other;
                    personaInfo = null;
                }

                return null;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Determine browser culture
        /// </summary>
        /// <returns>Browser culture</returns>
        public string GetBrowserLanguage()
        {
            // HttpContext.Current is read directly, which requires ASP.NET compatibility mode.
            // There is no try block, so an error here is not converted into a fault.
            if (HttpContext.Current.Request != null && HttpContext.Current.Request.UserLanguages != null &&
                HttpContext.Current.Request.UserLanguages.Length > 0)
            {
                // The first entry is returned exactly as the client sent it, not re-ordered by
                // quality. Example: an Accept-Language of "fr-CA,fr;q=0.9,en;q=0.8" gives "fr-CA".
                return HttpContext.Current.Request.UserLanguages[0];
            }
            // With no request or no Accept-Language header, the result is an empty string, never
            // null.
            return string.Empty;
        }

        /// <summary>
        /// Gets the business rule data details.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ruleIdentity">The rule identity.</param>
        /// <returns>Business rule metadata.</returns>
        public BusinessRuleDataDetails GetBusinessRuleDataDetails(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            var ruleMetadata = new BusinessRuleDataDetails();
            var ruleIdentityCoreModel = new DalsaTix.Core.Model.BusinessRules.BusinessRuleIdentity();
            try
            {
                ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    // The SDK identity is converted before the channel call, so a conversion error
                    // becomes a fault before core is contacted.
                    ruleIdentityCoreModel = ruleIdentity.ConvertToCoreModel();
                    var retrievedRuleMetadata = client.GetBusinessRuleDataDetails(sessionId, ruleIdentityCoreModel);
                    ruleMetadata.ConvertFromCoreModel(retrievedRuleMetadata);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return ruleMetadata;
        }

        /// <summary>
        /// Gets the collection of DocumentTypeIdentity objects for a specified DocumentGroup.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="docGroup">DocumentGroupIdentity for which to return the collection of document types</param>
        /// <returns>Document type longName.</returns>
        public DocumentTypeIdentityCollection GetDocumentTypes(string sessionId, DocumentGroupIdentity docGroup)
        {
            var documentTypeIdentityCollection = new DocumentTypeIdentityCollection();
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity docGroupCore = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("docGroup", docGroup);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    // Conversion into the core group identity happens inside the using block,
                    // after the channel is created, and any error there becomes a fault.
                    docGroupCore = new CoreModelConverter<DalsaTix.Core.Model.Capture.DocumentGroupIdentity>().ConvertToCoreModel(docGroup);
                    var result = client.GetDocumentTypes(sessionId, docGroupCore);
                    documentTypeIdentityCollection.ConvertFromCoreModel(result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return documentTypeIdentityCollection;
        }

        /// <summary>
        /// Gets a collection of DocumentType objects with summary properties that you can display in a list.
        /// The availability of the DocumentTypeSummary properties can vary depending on how you create the DocumentTypeSummaryCollection.
        /// Populates and setup DocumentTypeSummaryCollection collection based on the IdentityDomain and UsedModel values for a specified DocumentGroup.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="docGroup">DocumentGroupIdentity for which to return the collection of document types </param>
        /// <returns>document type</returns>
        public DocumentTypeSummary3Collection GetDocumentTypes3(string sessionId, DocumentGroupIdentity docGroup)
        {
            var documentTypesCollection = new DocumentTypeSummary3Collection();
            DalsaTix.Core.Model.Capture.DocumentGroupIdentity docGroupCore = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("docGroup", docGroup);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    docGroupCore = new CoreModelConverter<DalsaTix.Core.Model.Capture.DocumentGroupIdentity>().ConvertToCoreModel(docGroup);
                    var result = client.GetDocumentTypes3(sessionId, docGroupCore);
                    documentTypesCollection.ConvertFromCoreModel(result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return documentTypesCollection;
        }

        /// <summary>
        /// Gets all the field group identities in the specified document type definition.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="docType">DocumentTypeIdentity of the document type for which to return the field groups.</param>
        /// <returns>Field group identities in the specified document type definition </returns>
        public FieldGroupIdentityCollection GetFieldGroups(string sessionId, DocumentTypeIdentity docType)
        {
            var fieldGroupIdentityCollection = new FieldGroupIdentityCollection();
            DalsaTix.Core.Model.Capture.DocumentTypeIdentity docTypeCore = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("docType", docType);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    docTypeCore = new CoreModelConverter<DalsaTix.Core.Model.Capture.DocumentTypeIdentity>().ConvertToCoreModel(docType);
                    var result = client.GetFieldGroups(sessionId, docTypeCore);
                    fieldGroupIdentityCollection.ConvertFromCoreModel(result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return fieldGroupIdentityCollection;
        }

        /// <summary>
        /// Gets the fields in the given field group.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="fieldGroup">FieldGroupIdentity of the field group for which to return the fields. </param>
        /// <returns>Fields in the field group</returns>
        public FieldIdentityCollection GetFields(string sessionId, FieldGroupIdentity fieldGroup)
        {
            var fieldIdentityCollection = new FieldIdentityCollection();
            DalsaTix.Core.Model.Capture.FieldGroupIdentity fieldGroupCore = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("fieldGroup", fieldGroup);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    fieldGroupCore = new CoreModelConverter<DalsaTix.Core.Model.Capture.FieldGroupIdentity>().ConvertToCoreModel(fieldGroup);
                    var result = client.GetFields(sessionId, fieldGroupCore);
                    fieldIdentityCollection.ConvertFromCoreModel(result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return fieldIdentityCollection;
        }

        /// <summary>
        /// Gets information about the resources contained in the resource tree.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="resourceTreeFilter">Resource tree filter</param>
        /// <returns>Resource Tree Data</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "Needed")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", Justification = "Constant")]
        public ResourceTreeData GetResourceTreeData(string sessionId, ResourceTreeFilter resourceTreeFilter)
        {
            var resourceTreeData = new ResourceTreeData();
            DalsaTix.Core.Model.Resources.ResourceTreeFilter resourceTreeFilterCore = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("resourceTreeFilter", resourceTreeFilter);

                // Each step is logged at Information level, so a trace shows how far the call got
                // before any failure.
                Logger.LogMessage("About to create channel to call core service", LogCategory.Information);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();

                    Logger.LogMessage("Convert sdk to core model objects", LogCategory.Information);

                    resourceTreeFilterCore = resourceTreeFilter.ConvertToCoreModel();


                    Logger.LogMessage("About to call core GetResourceTreeData", LogCategory.Information);

                    var retrievedResourceTreeData = client.GetResourceTreeData(sessionId, resourceTreeFilterCore);

                    Logger.LogMessage("Convert core to sdk model objects", LogCategory.Information);

                    resourceTreeData.ConvertFromCoreModel(retrievedResourceTreeData);


                    Logger.LogMessage("Returned from Convert core to sdk model objects", LogCategory.Information);
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged, before the exception is converted into a
                // fault.
                Logger.LogMessage("Exception thrown: " + e.Message, LogCategory.Information);
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return resourceTreeData;
        }

        /// <summary>
        /// Gets a collection of DocumentType objects with summary properties that you can display in list, based on the provided documentTypes ids, but only considering documentTypes with valid ids.
        /// Valid ids are indentity ids with a non zero id.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="documentTypes">DocumentTypeIdentityCollection collection containing the DocumentTypeIdentity for which to retrieve document types.</param>
        /// <returns>DocumentTypeSummary2Collection object</returns>
        public DocumentTypeSummary2Collection GetDocumentTypes2(string sessionId, DocumentTypeIdentityCollection documentTypes)
        {
            DocumentTypeSummary2Collection documentTypeSummary2Collection = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("DocumentTypeIdentityCollection", documentTypes);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var documentTypeIdentities = new DalsaTix.Core.Model.Capture.DocumentTypeIdentityCollection();
                    // The SDK identities are copied into the core collection created just above,
                    // and that collection is what core receives.
                    documentTypes.ConvertCollectionToCoreModel(documentTypeIdentities);
                    var result = client.GetDocumentTypes2(sessionId, documentTypeIdentities);

                    // A null core result stays null for the caller instead of becoming an empty
                    // collection.
                    if (result != null)
                    {
                        documentTypeSummary2Collection = new DocumentTypeSummary2Collection();
                        documentTypeSummary2Collection.ConvertFromCoreModel(result);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return documentTypeSummary2Collection;
        }

        /// <summary>
        /// Gets a collection of FolderType objects with summary properties that you can display in list, based on the provided folderTypes ids, but only considering folderTypes with valid ids.
        /// Valid ids are indentity ids with a non zero id.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="folderTypes">FolderTypeIdentityCollection collection containing the FolderTypeIdentity for which to retrieve folder types.</param>
        /// <returns>FolderTypeSummary2Collection object</returns>
        public FolderTypeSummary2Collection GetFolderTypes(string sessionId, Sdk.Model.Capture.FolderTypeIdentityCollection folderTypes)
        {
            FolderTypeSummary2Collection folderTypeSummary2Collection = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("FolderTypeIdentityCollection", folderTypes);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var folderTypeIdentities = new DalsaTix.Core.Model.Capture.FolderTypeIdentityCollection();
                    folderTypes.ConvertCollectionToCoreModel(folderTypeIdentities);
                    var result = client.GetFolderTypes(sessionId, folderTypeIdentities);

                    // A null core result is passed on as null, not as an empty collection.
                    if (result != null)
                    {
                        folderTypeSummary2Collection = new FolderTypeSummary2Collection();
                        folderTypeSummary2Collection.ConvertFromCoreModel(result);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return folderTypeSummary2Collection;
        }

        /// <summary>
        /// Gets the process with data.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="processIdentity">Process identity.</param>
        /// 
        /// <returns>Process with data</returns>
        public ProcessWithData GetProcess(string sessionId, ProcessIdentity processIdentity)
        {
            ProcessWithData processWithData = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var processIdentityCore = new DalsaTix.Core.Model.Processes.ProcessIdentity();
                    processIdentityCore = processIdentity.ConvertToCoreModel();
                    // Both flags are fixed to false here: the process is not marked as a recent
                    // item, and the released version is not requested. GetProcess2 exposes both
                    // flags to the caller.
                    var result = client.GetProcess(sessionId, processIdentityCore, false, false);
                    if (result != null)
                    {
                        processWithData = new ProcessWithData();
                        processWithData.ConvertFromCoreModel(result);
                    }

                    // Case variables and then server variables are appended to Variables, in that
                    // order. Both source lists are cleared afterwards, so a caller sees one
                    // combined list. GetProcess2 leaves the three lists separate.
                    if (processWithData != null && processWithData.CaseVariables != null)
                    {
                        processWithData.Variables.AddRange(processWithData.CaseVariables);
                        processWithData.CaseVariables = null;
                    }
                    if (processWithData != null && processWithData.ServerVariables != null)
                    {
                        processWithData.Variables.AddRange(processWithData.ServerVariables);
                        processWithData.ServerVariables = null;
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return processWithData;
        }

        /// <summary>
        /// Gets the process with data.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="processIdentity">Process identity.</param>
        /// <param name="updateRecentItems">If true, the process is marked as viewed for analytics purposes.</param>
        /// <param name="releasedVersion">If true, the released version of the process is retrieved.</param>
        /// <returns>ProcessWithData.</returns>
        public ProcessWithData GetProcess2(string sessionId, ProcessIdentity processIdentity, bool updateRecentItems, bool releasedVersion)
        {
            ProcessWithData processWithData = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var processIdentityCore = new DalsaTix.Core.Model.Processes.ProcessIdentity();
                    processIdentityCore = processIdentity.ConvertToCoreModel();
                    var result = client.GetProcess(sessionId, processIdentityCore, updateRecentItems, releasedVersion);
                    // A null core result gives null. Unlike GetProcess, case and server variables
                    // are not merged here.
                    if (result != null)
                    {
                        processWithData = new ProcessWithData();
                        processWithData.ConvertFromCoreModel(result);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return processWithData;
        }

        /// <summary>
        /// Gets collection of server variables, without variable values based on VariablesFilter.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="serverVariablesFilter">The server variables filter</param>
        /// <returns>Collection of variables summaries</returns>
        public VariableSummaryCollection GetServerVariablesWithoutValues(string sessionId, ServerVariablesFilter serverVariablesFilter)
        {
            var variablesSummaries = new VariableSummaryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("serverVariablesFilter", serverVariablesFilter);
                // Server variables live behind the core server service, hence the server service
                // channel factory.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var variablesFilter = serverVariablesFilter.ConvertToCoreModel();
                    // Both options are forced off whatever the caller put in the filter, so the
                    // summaries never carry values or category names. A value is read one variable
                    // at a time through GetServerVariableValue.
                    variablesFilter.RetrieveVariableValue = false;
                    variablesFilter.RetrieveCategoryName = false;
                    var result = client.GetServerVariables(sessionId, variablesFilter);
                    variablesSummaries.ConvertFromCoreModel(result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return variablesSummaries;
        }

        /// <summary>
        /// Gets the value of a server variable.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="variableId">The variable id</param>
        /// <returns>Server variable</returns>
        public Variable GetServerVariableValue(string sessionId, string variableId)
        {
            Variable variable = null;
            try
            {
                // An empty id is rejected as well as a null one, and the rejection surfaces as a
                // fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("variableId", variableId);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var variableCore = channelFactory.CreateChannel().GetServerVariableValue(sessionId, variableId);
                    variable = new Variable();
                    // Conversion runs before Identity is assigned below, so the requested id
                    // always replaces any identity the conversion set.
                    variable.ConvertFromCoreModel(variableCore);
                    //sets the variable Identity
                    variable.Identity = new Sdk.Model.Variables.VariableIdentity2 { Id = variableId };
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return variable;
        }

        /// <summary>
        /// Gets the metadata for the specified QuickApp
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="identity">The QuickApp id and version to retrieve</param>
        /// <returns>QuickApp details</returns>
        public QuickAppWithSupportingData GetQuickApp(string sessionId, Model.QuickApps.QuickAppIdentity identity)
        {
            QuickAppWithSupportingData quickAppWithSupportingData = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("identity", identity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var quickAppIdentityCore = new DalsaTix.Core.Model.QuickApps.QuickAppIdentity();
                    quickAppIdentityCore = identity.ConvertToCoreModel();
                    var result = client.GetQuickApp(sessionId, quickAppIdentityCore);
                    // A null core result gives null instead of an empty QuickApp.
                    if (result != null)
                    {
                        quickAppWithSupportingData = new QuickAppWithSupportingData();
                        quickAppWithSupportingData.ConvertFromCoreModel(result);
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return quickAppWithSupportingData;
        }

        /// <summary>
        /// Logs on with the specified user and password.
        /// </summary>
        /// <param name="clientIdentity">Client identity</param>
        /// <returns> <see cref="ClientSession2"/> instance containing data of result of log on.</returns>
        public ClientSession2 LogOnWithPassword2(ClientIdentity clientIdentity)
        {
            var result = new ClientSession2();
            DalsaTix.Core.Model.Client.ClientIdentity clientIdentityCoreModel = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("clientIdentity", clientIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    clientIdentityCoreModel = new CoreModelConverter<DalsaTix.Core.Model.Client.ClientIdentity>().ConvertToCoreModel(clientIdentity);
                    var clientSessionCore = client.LogOnWithPassword(clientIdentityCoreModel);
                    new CoreModelConverter<DalsaTix.Core.Model.Client.ClientSession>().ConvertFromCoreModel(clientSessionCore, result);
                }
            }

            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            // This is reached only after a successful logon, because the catch always rethrows.
            // The three flags come from this host's configuration, not from the core answer, and
            // they overwrite whatever the conversion put there. DeleteModulesOnIntegrationServer
            // must come after them because it reads IsIntegrationServer.
            result.IsAzure = ConfigSettings.IsAzure();
            result.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
            result.IsMultitenantDeployment = ApplicationSettings.IsMultitenantDeployment;
            DeleteModulesOnIntegrationServer(result);
            return result;
        }

        /// <summary>
        /// Logs on with the specified user id and password.
        /// </summary>
        /// <param name="userIdentityWithPassword">User identity with password</param>
        /// <param name="checkForSecureSession">Check if session is secure based on security context.</param>
        /// <returns>ClientSession3.</returns>
        public ClientSession3 LogOnWithPassword3(Sdk.Model.Users.UserIdentityWithPassword userIdentityWithPassword, bool checkForSecureSession)
        {
            var result = new ClientSession3();
            DalsaTix.Core.Model.Client.ClientIdentity clientIdentityCoreModel = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("userIdentityWithPassword", userIdentityWithPassword);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    ClientIdentity clientIdentity = new ClientIdentity();
                    clientIdentity.UserIdentityWithPassword = userIdentityWithPassword;
                    clientIdentityCoreModel = new CoreModelConverter<DalsaTix.Core.Model.Client.ClientIdentity>().ConvertToCoreModel(clientIdentity);
                    // This is set after conversion, so the value from the argument is what core
                    // receives. The SDK identity is wrapped in a new ClientIdentity because the
                    // core logon takes a full client identity.
                    clientIdentityCoreModel.CheckForSecureSession = checkForSecureSession;
                    var clientSessionCore = client.LogOnWithPassword(clientIdentityCoreModel);
                    new CoreModelConverter<DalsaTix.Core.Model.Client.ClientSession>().ConvertFromCoreModel(clientSessionCore, result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            result.IsAzure = ConfigSettings.IsAzure();
            result.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
            result.IsMultitenantDeployment = ApplicationSettings.IsMultitenantDeployment;
            DeleteModulesOnIntegrationServer(result);

            return result;
        }

        /// <summary>
        /// Logs on with the specified user and password. Implemented to be similar with LogOnWithPassword2 except we expect to be logged off if session is valid.
        /// </summary>
        /// <param name="clientIdentity">Client identity</param>
        /// <returns> <see cref="ClientSession2"/> instance containing data of result of log on.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "This is intended type")]
        public ClientSession2 RecoveryLogOnWithPassword(ClientIdentity clientIdentity)
        {
            var result = new ClientSession2();
            DalsaTix.Core.Model.Client.ClientIdentity clientIdentityCoreModel = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("clientIdentity", clientIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    clientIdentityCoreModel = new CoreModelConverter<DalsaTix.Core.Model.Client.ClientIdentity>().ConvertToCoreModel(clientIdentity);
                    var clientSessionCore = client.RecoveryLogOnWithPassword(clientIdentityCoreModel);
                    new CoreModelConverter<DalsaTix.Core.Model.Client.ClientSession>().ConvertFromCoreModel(clientSessionCore, result);
                }
            }

            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            result.IsAzure = ConfigSettings.IsAzure();
            result.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
            result.IsMultitenantDeployment = ApplicationSettings.IsMultitenantDeployment;
            DeleteModulesOnIntegrationServer(result);
            return result;
        }

        /// <summary>
        /// Deploys the package defined by the deployment argument
        /// </summary>
        /// <param name="sessionId"> Session id</param>
        /// <param name="deployment">Details about the package model to deploy</param>
        /// <returns> Results containing what was deployed and if success</returns>
        public ImportArtifactsResult DeployDesignerPackage(string sessionId, DesignerDeployment deployment)
        {
            var importArtifactsResult = new ImportArtifactsResult();
            try
            {
                ArgumentValidator.ValidateForNotNull("deployment", deployment);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var deploymentCore = new DalsaTix.Core.Model.SpaPackages.DesignerDeployment();
                    deploymentCore = deployment.ConvertToCoreModel();

                    var resultXml = client.DeployDesignerPackage(sessionId, deploymentCore);

                    var result = new DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsResult();
                    // Core returns the import result as XML. It is deserialized into the core type
                    // and then mapped to the SDK type. The direct cast throws if the XML yields
                    // any other type, and the catch turns that into a fault.
                    result =
                        (DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsResult)
                           DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(resultXml, typeof(DalsaTix.Core.Model.ImportArtifacts.ImportArtifactsResult));
                    importArtifactsResult.ConvertFromCoreModel(result);
                }
            }

            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return importArtifactsResult;
        }

        /// <summary>
        /// Compare the patch / full backups with current live system
        /// </summary>
        /// <param name="sessionId"> Session id</param>
        /// <param name="deployment">Details about the package model to deploy</param>
        /// <returns>compare results</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is agreed with Arch team")]
        public SpaPackageComparisonSummary2 CompareDeploymentWithSystem(string sessionId, DesignerDeployment deployment)
        {
            var spaPackageComparisonSummary2 = new SpaPackageComparisonSummary2();
            try
            {
                ArgumentValidator.ValidateForNotNull("deployment", deployment);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var deploymentCore = new DalsaTix.Core.Model.SpaPackages.DesignerDeployment();
                    deploymentCore = deployment.ConvertToCoreModel();
                    // As with deployment, core answers with XML that is deserialized into the core
                    // comparison type before mapping. The log line below is written only when the
                    // comparison and conversion succeed.
                    var result = (DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary2)DalsaTix.Common.Xml.XmlConverter.ConvertFromXml(client.CompareDeployments(sessionId, deploymentCore), typeof(DalsaTix.Core.Model.SpaPackages.SpaPackageComparisonSummary2));
                    spaPackageComparisonSummary2.ConvertFromCoreModel(result);
                    Logger.LogMessage("End Calling sdk Compare deployments", LogCategory.Information);
                }
            }

            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return spaPackageComparisonSummary2;
        }

        /// <summary>
        /// Determines whether deployment is on Azure.
        /// </summary>
        /// <returns>True - is on Azure; False - is not on Azure.</returns>
        public bool IsAzure()
        {
            var result = false;
            try
            {
                // This reads host configuration directly. No session id is needed and core is not
                // called.
                result = ConfigSettings.IsAzure();
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <summary>
        /// Gets value which indicates if deployment is multitenant.            
        /// </summary>
        /// <returns> True - is multitenant; False - is not multitenant.</returns>
        public bool IsMultitenantDeployment()
        {
            var result = false;
            try
            {
                // This reads application settings directly, without a session or a core call.
                result = ApplicationSettings.IsMultitenantDeployment;
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <summary>
        /// Gets the location (URL) of the CCM server for cloud based deployments
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>URL - location of the CCM server</returns>
        public string GetCCMServerLocation(string sessionId)
        {
            var result = string.Empty;
            try
            {
                using (var coreClientChannelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    // Pre-req - Validate session, exception is thrown if session is invalid
                    var session = new Session();
                    // The session is checked through the user service with Execute access, Allowed
                    // permission and the LocalObject protocol. If core answers without throwing
                    // but the session is not valid, the result stays an empty string.
                    var sessionCore = coreClientChannelFactory.CreateChannel().ValidateSession(sessionId, false, DalsaTix.Core.Model.Enumerations.AclType.Execute, DalsaTix.Core.Model.Enumerations.PermissionType.Allowed, DalsaTix.Core.Model.Enumerations.LogOnProtocol.LocalObject, false);
                    session.ConvertFromCoreModel(sessionCore);
                    if (session.IsValid)
                    {
                        result = ApplicationSettings.CCMServerURL;
                    }
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <summary>
        /// Logs on using current windows credentials
        /// </summary>
        /// <param name="clientIdentity">Client identity</param>
        /// <returns><see cref="ClientSession2"/> instance containing data of result of log on.</returns>
        public ClientSession2 LogOnUsingWindowsAuthentication2(ClientIdentity clientIdentity)
        {
            var result = new ClientSession2();
            DalsaTix.Core.Model.Client.ClientIdentity clientIdentityCoreModel = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("clientIdentity", clientIdentity);
                if ((ServiceSecurityContext.Current == null) || !ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated)
                {
                    return null;
                }
                clientIdentity.UserIdentityWithPassword.UserId = OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name;
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    clientIdentityCoreModel = new CoreModelConverter<DalsaTix.Core.Model.Client.ClientIdentity>().ConvertToCoreModel(clientIdentity);

                    var clientSessionCoreModel = client.LogOn(clientIdentityCoreModel, null, null);

                    new CoreModelConverter<DalsaTix.Core.Model.Client.ClientSession>().ConvertFromCoreModel(clientSessionCoreModel, result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            result.IsAzure = ConfigSettings.IsAzure();
            result.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
            result.IsMultitenantDeployment = ApplicationSettings.IsMultitenantDeployment;
            DeleteModulesOnIntegrationServer(result);
            return result;
        }

        /// <summary>
        /// Logs on using windows authentication
        /// </summary>
        /// <param name="logOnProtocol">The protocol to use for logging on to the server</param>
        /// <param name="unconditionalLogOn">Indicates whether to unconditionally log on to the server</param>
        /// <param name="checkForSecureSession">Check if session is secure based on security context.</param>
        /// <returns>ClientSession3.</returns>
        public ClientSession3 LogOnUsingWindowsAuthentication3(short logOnProtocol, bool unconditionalLogOn, bool checkForSecureSession)
        {
            var result = new ClientSession3();
            DalsaTix.Core.Model.Client.ClientIdentity clientIdentityCoreModel = null;

            try
            {
                // Pre-req:
                ArgumentValidator.ValidateForNotNull("logOnProtocol", logOnProtocol);

                // Unlike the first two Windows logon methods, this one does not return null. It
                // raises a user exception, and the catch below turns it into a fault.
                if ((ServiceSecurityContext.Current == null) || !ServiceSecurityContext.Current.WindowsIdentity.IsAuthenticated)
                {
                    // can't user ApplicationExceptions going back to Sdk, so can't pass the handle to resource message
                    throw ExceptionHandler.CreateUserException(ErrorCode.ClientLoginFailed, null);
                }

                // The identity is built entirely on the server side, so the user id always comes
                // from the Windows account. Only the protocol and the unconditional-logon flag
                // come from the caller's arguments.
                var retrivedUserIdentity = new ClientIdentity();
                retrivedUserIdentity.UserIdentityWithPassword = new Sdk.Model.Users.UserIdentityWithPassword();
                retrivedUserIdentity.UserIdentityWithPassword.UserId = OperationContext.Current.ServiceSecurityContext.WindowsIdentity.Name;
                retrivedUserIdentity.UserIdentityWithPassword.LogOnProtocol = logOnProtocol;
                retrivedUserIdentity.UserIdentityWithPassword.UnconditionalLogOn = unconditionalLogOn;

                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    clientIdentityCoreModel = new CoreModelConverter<DalsaTix.Core.Model.Client.ClientIdentity>().ConvertToCoreModel(retrivedUserIdentity);
                    // This is set on the core model after conversion, so core receives the
                    // caller's checkForSecureSession value whatever the conversion produced.
                    clientIdentityCoreModel.CheckForSecureSession = checkForSecureSession;
                    var clientSessionCoreModel = client.LogOn(clientIdentityCoreModel, null, null);

                    new CoreModelConverter<DalsaTix.Core.Model.Client.ClientSession>().ConvertFromCoreModel(clientSessionCoreModel, result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            result.IsAzure = ConfigSettings.IsAzure();
            result.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
            result.IsMultitenantDeployment = ApplicationSettings.IsMultitenantDeployment;
            DeleteModulesOnIntegrationServer(result);

            return result;
        }

        /// <summary>
        /// Gets the process extra data from the specified process and the latest version for the process definition.
        /// </summary>
        /// <param name="sessionId">Session id.</param>
        /// <param name="processIdentity">Process identity.</param>
        /// 
        /// <returns>Process Extra Data</returns>
        public ProcessExtraData GetProcessExtraData(string sessionId, ProcessIdentity processIdentity)
        {
            ProcessExtraData processExtraData = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("ProcessIdentity", processIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var processIdentityCore = processIdentity.ConvertToCoreModel();
                    var result = client.GetProcessExtraData(sessionId, processIdentityCore);
                    // A null core result gives null.
                    if (result != null)
                    {
                        processExtraData = new ProcessExtraData();
                        processExtraData.ConvertFromCoreModel(result);
                    }

                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return processExtraData;
        }

        /// <summary>
        /// Gets the locale information for the specified language.
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns>LocalInfo.</returns>
        public LocaleInfo GetLocaleInfo(string language)
        {
            // Each format is derived from the language on its own. There is no try block, so a
            // failure in LocalisationHelper is not converted into a fault.
            return new LocaleInfo
            {
                ShortDateFormat = LocalisationHelper.GetShortDateFormat(language),
                ShortDateTimeFormat = LocalisationHelper.GetShortDateTimeFormat(language),
                LongDateFormat = LocalisationHelper.GetLongDateFormat(language),
                TimeFormat = LocalisationHelper.GetTimeFormat(language),
                TimeFormatWithoutSeconds = LocalisationHelper.GetTimeFormatWithoutSeconds(language),
            };
        }

        /// <summary>
        /// Gets the license information related to Accelerator and Mobile client
        /// </summary>
        /// <remarks>
        /// Note that while the method name implies only compatibility with Total Desktop,
        /// but the SOAP interface was renamed as part of ApprovalsFirst material so that
        /// the name is now visible to the mobile client.
        /// Although the name (and the meaning of the outputs) is somewhat misleading
        /// the new name is it is available for Mobile to use is significant, because
        /// it removes the need to implement awkward workarounds client-side.
        /// </remarks>
        /// <returns>A new TDCompatibility object populated with license information</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        public TDCompatibility GetTDCompatibility()
        {
            var response = new TDCompatibility();

            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    // No session id or argument is involved. The conversion writes into the
                    // response object created above.
                    var serverResponse = client.GetTDCompatibility();

                    new CoreModelConverter<DalsaTix.Core.Model.Client.TDCompatibility>().ConvertFromCoreModel(
                        serverResponse, response);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return response;
        }

        /// <summary>
        /// Gets max capture project size.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <returns>Maximum capture project size.</returns>
        public int GetMaxCaptureProjectSize(string sessionId)
        {
            int maxSize = 0;
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    // The core value is passed through as it is. A failure produces a fault, never
                    // the initial 0.
                    maxSize = client.GetMaxCaptureProjectSize(sessionId);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return maxSize;
        }

        /// <summary>
        /// Save and Export File
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="packageInfo">The package info</param>
        /// <returns>Result</returns>
        public byte[] SaveAndExportPackage(string sessionId, SpaPackage packageInfo)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("packageInfo", packageInfo);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var deployment = packageInfo.ConvertToCoreModel();
                    // The bytes are returned from inside the using block, so the factory is
                    // disposed after core has answered.
                    return client.SaveAndExportPackage(sessionId, deployment);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Validates the session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="logOnProtocol">The logon protocol.</param>
        /// <param name="clientIdentity">The client identity.</param>
        /// <returns>ClientSession.</returns>
        public ClientSession3 ValidateSession(string sessionId, short logOnProtocol, ClientIdentity clientIdentity)
        {
            var clientSession = new ClientSession3();
            try
            {
                // Both checks run before any channel is opened.
                ArgumentValidator.ValidateForNotNull("logOnProtocol", logOnProtocol);
                ArgumentValidator.ValidateForNotNull("clientIdentity", clientIdentity);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    // The client identity is converted before the core validation call.
                    // logOnProtocol is passed through as the raw short.
                    var clientIdentityCore = clientIdentity.ConvertToCoreModel();
                    var clientSessionCoreModel = client.ValidateSession(sessionId, logOnProtocol, clientIdentityCore);
                    clientSession.ConvertFromCoreModel(clientSessionCoreModel);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            // These are the same host flags and module removal as in the logon methods. They are
            // applied only after the validation call succeeds.
            clientSession.IsAzure = ConfigSettings.IsAzure();
            clientSession.IsIntegrationServer = ApplicationSettings.IntegrationServerMode;
            clientSession.IsMultitenantDeployment = ApplicationSettings.IsMultitenantDeployment;
            DeleteModulesOnIntegrationServer(clientSession);

            return clientSession;
        }

        /// <summary>
        /// Validate if client session is still valid.
        /// Do not check for user password / nor check user session for read only purpose.
        /// </summary>
        /// <param name="sessionId">Session id</param>
        /// <returns>Whether client session is still valid or not</returns>
        public bool ValidateClientSession(string sessionId)
        {
            bool result = false;
            try
            {
                // This goes through the user service, not the client service. A failure to reach
                // core becomes a fault, never a false result.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    result = client.ValidateClientSession(sessionId);

                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        /// <summary>
        /// Gets applications insight request data.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Insight request data</returns>
        public string GetInsightRequestData(string sessionId)
        {
            var insightRequest = string.Empty;
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    // The core string is passed through unchanged. The initial empty string is
                    // returned only if core itself returns one.
                    insightRequest = client.GetInsightRequestData(sessionId);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return insightRequest;
        }

        /// <summary>
        /// Gets the URL for the help pages, specific to the current user.
        /// </summary>
        /// <returns>The URL.</returns>
        public string GetHelpURL()
        {
            string url = string.Empty;
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    // No session id is sent. Any per-user choice of URL is made by core.
                    url = client.GetHelpURL();
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return url;

        }

        /// <summary>
        /// Gets the collection of PDF Generation Profiles to which the user has access rights.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Identities of accessible PDF Generation Profiles.</returns>
        public PdfGenerationProfileIdentityCollection GetPdfProfiles(string sessionId)
        {
            var profiles = new PdfGenerationProfileIdentityCollection();
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    // A new collection is always converted and returned. Access filtering happens
                    // in core for the given session.
                    var result = client.GetPdfProfiles(sessionId);
                    profiles.ConvertFromCoreModel(result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return profiles;
        }

        /// <summary>
        /// Gets the collection of Scan Configuration Profiles to which the user has access rights.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Identities of accessible Scan Configuration Profiles.</returns>
        public ScanVrsProfileIdentityCollection GetScanVrsProfiles(string sessionId)
        {
            var profiles = new ScanVrsProfileIdentityCollection();

            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    // As with the PDF profiles, core filters by the session's access rights, and
                    // the result is copied into the collection created above.
                    var result = client.GetScanVrsProfiles(sessionId);
                    profiles.ConvertFromCoreModel(result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return profiles;
        }

        /// <summary>
        /// Gets the collection of Separation Profiles to which the user has access rights.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Identities of accessible Separation Profiles.</returns>
        public SeparationProfileIdentityCollection GetSeparationProfiles(string sessionId)
        {
            var profiles = new SeparationProfileIdentityCollection();
            try
            {
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    // Core applies the access filtering, and only the converted identities are
                    // returned.
                    var result = client.GetSeparationProfiles(sessionId);
                    profiles.ConvertFromCoreModel(result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return profiles;
        }

        /// <summary>
        /// Gets a collection of JobScheduleSummaries with summary properties that you can display in list.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="jobScheduleFilter">JobScheduleFilter collection containing filtering statements for job schedule summary</param>
        /// <returns>JobScheduleSummaryCollection </returns>
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Methed should return two primitive types")]
        public JobScheduleSummaryCollection GetJobSchedules(string sessionId, JobScheduleFilter jobScheduleFilter)
        {
            var jobScheduleSummaries = new JobScheduleSummaryCollection();
            try
            {
                // The filter is required. A null filter becomes a fault before any channel is
                // opened.
                ArgumentValidator.ValidateForNotNull("jobScheduleFilter", jobScheduleFilter);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var jobScheduleFilterCore = jobScheduleFilter.ConvertToCoreModel();
                    var result = client.GetJobSchedules(sessionId, jobScheduleFilterCore);
                    jobScheduleSummaries.ConvertFromCoreModel(result);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return jobScheduleSummaries;
        }

        /// <summary>
        /// Gets the form for the specified FormIdentity.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="formIdentity">The FormIdentity</param>
        /// <returns>A Form</returns>
        public Sdk.Model.Forms.Form GetForm(string sessionId, Sdk.Model.Forms.FormIdentity formIdentity)
        {
            Sdk.Model.Forms.Form result = null;
            DalsaTix.Core.Model.Forms.FormIdentity formIdentityCoreModel = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreClientServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    formIdentityCoreModel = formIdentity.ConvertToCoreModel();
                    var formRetrieved = client.GetForm(sessionId, formIdentityCoreModel);
                    // FormFactory picks the concrete Form type from the core FormType, name and
                    // PrimaryForm before any data is copied. ConvertFromCoreModel then fills that
                    // matching subtype. Both enum values are cast to short for the factory. The
                    // core form and its FormIdentity must be non-null here, since both are read
                    // before conversion.
                    result = Sdk.Model.Forms.FormFactory.CreateForm((short)formRetrieved.FormType, formRetrieved.FormIdentity.Name, (short)formRetrieved.PrimaryForm);
                    result.ConvertFromCoreModel(formRetrieved);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }

            return result;
        }

        #region Process Test Service Methods

        /// <summary>
        /// Executes the test plan for the process defined by the process identifier.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="processIdentity">The process identity</param>
        public void ExecuteTestPlan(string sessionId, ProcessIdentity processIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // The test plan and test suite methods all use the process test service channel.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var processIdentityCore = processIdentity.ConvertToCoreModel();
                    // This only starts execution and returns nothing. Results are read with
                    // GetExecuteTestPlanResult and execution is stopped with
                    // CancelExecuteTestPlan, each taking the same process identity.
                    client.ExecuteTestPlan(sessionId, processIdentityCore, false, true);

                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets the result of test plans for the specified process identifier.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="process">The process identity</param>
        /// <returns>The list of test plan result objects</returns>
        public TestPlanOutputCollection GetExecuteTestPlanResult(string sessionId,
            ProcessIdentity process)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("process", process);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var processCore = process.ConvertToCoreModel();
                    // The converted collection is returned from inside the using block, so the
                    // factory is disposed after core has answered.
                    var testOutputCore = client.GetExecuteTestPlanResult(sessionId, processCore);

                    var testOutput = new TestPlanOutputCollection();
                    testOutput.ConvertFromCoreModel(testOutputCore);
                    return testOutput;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Cancels the execution of the test plan for the specified process identifier.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="process">The process identifier</param>
        public void CancelExecuteTestPlan(string sessionId, ProcessIdentity process)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("process", process);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var processIdentityCore = process.ConvertToCoreModel();
                    client.CancelExecuteTestPlan(sessionId, processIdentityCore);

                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }


        /// <summary>
        /// Executes the test suite.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="testSuiteIdentity">The test suite identity</param>
        public void ExecuteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var testSuiteIdentityCore = testSuiteIdentity.ConvertToCoreModel();
                    // This only starts the suite. Outcomes come from GetExecuteTestSuiteResult for
                    // the same suite identity.
                    client.ExecuteTestSuite(sessionId, testSuiteIdentityCore, true);

                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Gets the execute test suite result.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="testSuiteIdentity">The test suite identity</param>
        /// <returns>The list of test suite result objects</returns>
        public TestSuiteOutputCollection GetExecuteTestSuiteResult(string sessionId,
            TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var testSuiteIdentityCore = testSuiteIdentity.ConvertToCoreModel();
                    var testSuiteCollectionCore = client.GetExecuteTestSuiteResult(sessionId, testSuiteIdentityCore);

                    var testSuiteCollection = new TestSuiteOutputCollection();
                    testSuiteCollection.ConvertFromCoreModel(testSuiteCollectionCore);
                    return testSuiteCollection;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }

        /// <summary>
        /// Cancels the execution of the test suite.
        /// </summary>
        /// <param name="sessionId">The session id</param>
        /// <param name="testSuiteIdentity">The test suite identity</param>
        public void CancelExecuteTestSuite(string sessionId, TestSuiteIdentity testSuiteIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

                using (var channelFactory = CoreServicesCommunicator.CreateCoreProcessTestServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var testSuiteIdentityCore = testSuiteIdentity.ConvertToCoreModel();
                    client.CancelExecuteTestSuite(sessionId, testSuiteIdentityCore);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
        }
        #endregion
        /// <summary>
        /// Gets the decision table rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ruleIdentity">Rule identity.</param>
        /// <returns>Business rule data details</returns>
        public DecisionTableWithData GetDecisionTableRule(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            DecisionTableWithData businessRuleData = new DecisionTableWithData();
            try
            {
                ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
                // Decision tables are read through the process service channel, not the client
                // service channel that most methods here use.
                using (var channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var ruleIdentityCore = ruleIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.BusinessRules.DecisionTableWithData dataFromCore = new DalsaTix.Core.Model.BusinessRules.DecisionTableWithData();
                    dataFromCore = client.GetDecisionTableRuleWithData(sessionId, ruleIdentityCore);
                    businessRuleData.ConvertFromCoreModel(dataFromCore);
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return businessRuleData;
        }

        /// <summary>
        /// Gets the digital assistant rule.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="ruleIdentity">Rule identity.</param>
        /// <returns>Business rule data details</returns>
        public DigitalAssistantRuleWithData GetDigitalAssistantRule(string sessionId, BusinessRuleIdentity ruleIdentity)
        {
            DigitalAssistantRuleWithData businessRuleData = new DigitalAssistantRuleWithData();
            try
            {
                ArgumentValidator.ValidateForNotNull("ruleIdentity", ruleIdentity);
                using (var channelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory())
                {
                    var client = channelFactory.CreateChannel();
                    var ruleIdentityCore = ruleIdentity.ConvertToCoreModel();
                    DalsaTix.Core.Model.BusinessRules.DecisionTableWithData dataFromCore = new DalsaTix.Core.Model.BusinessRules.DecisionTableWithData();
                    dataFromCore = client.GetDecisionTableRuleWithData(sessionId, ruleIdentityCore);
                    // The digital assistant rule is read through the decision table call. Only the
                    // decision table and the maintenance permission are carried over. The
                    // conversion writes into the DecisionTable held by the new
                    // DigitalAssistantRule, so the rule must be created first.
                    businessRuleData.DigitalAssistantRule = new DigitalAssistantRule();
                    businessRuleData.DigitalAssistantRule.DecisionTable.ConvertFromCoreModel(dataFromCore.DecisionTable);
                    // The enum is cast to short, which keeps its numeric value unchanged.
                    businessRuleData.MaintenanceAccessPermission = (short)dataFromCore.MaintenanceAccessPermission;
                }
            }
            catch (Exception e)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(e, true);
            }
            return businessRuleData;
        }

        private void DeleteModulesOnIntegrationServer(ClientSession2 clientSession)
        {
            // This reads IsIntegrationServer, which callers assign just before calling. That
            // assignment has to stay ahead of the call, or the modules are kept. ClientSession3
            // results are passed in as well, so this must keep accepting ClientSession2 and its
            // derived types.
            if (clientSession.IsIntegrationServer)
            {
                // On an integration server these two modules are taken out of the session. Each is
                // found by whole-string equality on Id, so the text must match exactly, including
                // the "0x" prefix on the second value. When a module is absent, FirstOrDefault
                // yields null, and that null is what is handed to Remove.
                clientSession.Modules.Remove(clientSession.Modules.FirstOrDefault(module => module.Id == "5CBE13E110BE4A259378AE9063034FD6"));
                clientSession.Modules.Remove(clientSession.Modules.FirstOrDefault(module => module.Id == "0x83EEE0D6F1FB43D2B6C878EFA39A2C7D"));
            }
        }

        /// <summary>
        /// Removes the session cookie on the client browser
        /// </summary>
        private void RemoveWorkspaceSessionCookie()
        {
            if (GlobalSettings.ServerSettings.ServerEntity.SessionIdStoredAsCookie)
            {
                // The cookie is replaced with one of the same name, an empty value and an expiry
                // one day in the past, so the browser discards it. This only happens when the
                // server stores the session id as a cookie.
                var invalidCookie = CookieHelper.CreateCookie("WORKSPACE_SESSION_ID", string.Empty);
                invalidCookie.HttpOnly = true;
                invalidCookie.Expires = DateTime.Now.AddDays(-1);
                invalidCookie.Value = null;

                // SetCookie replaces any cookie of the same name already added to this response.
                // HttpContext.Current is only available when the service runs with ASP.NET
                // compatibility, which the class attribute allows.
                HttpContext.Current.Response.SetCookie(invalidCookie);
            }
        }
    }
}
