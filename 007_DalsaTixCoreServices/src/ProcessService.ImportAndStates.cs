/*
 * Exposes service operations that export, import and read process maps, their versions, states and
 * related skins. Most operations follow one pattern: check arguments, validate the session through
 * SessionValidator with an ACL type and permission (the sessionId is passed by reference, so later
 * calls get whatever value the validator leaves in it), hand the work to a ProcessReader,
 * ProcessWriter or importer object, and turn any exception into a fault with
 * ExceptionHandler.ProcessExceptionAsFault. Several reads localize their results, but only when
 * session data exists and the logon protocol is neither Device nor Guest. Export builds one entry
 * for the requested map and may append child maps and skins. The ProcessFilter overload of
 * GetProcesses checks category access, appends skins as process summaries and sorts the result by
 * name.
 */
using System;
using System.ServiceModel;

using Agility.Common.Validation;
using CommonXml = DalsaTix.Common.Xml;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;

using Model = DalsaTix.Core.Model;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Users;
using DalsaTix.Core.Model.Integration.Xpdl;
using DalsaTix.Core.Integration.Trim;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Localization;
using DalsaTix.Core.Resource;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    #region ProcessService
    public partial class ProcessService : DefaultServiceBehavior, Model.Interfaces.Services.IProcessService
    {
        /// <summary>
        /// Exports the process and child maps and skin package.
        /// </summary>
        /// <param name="sessionId">Session Id of the session trying to export the process.</param>
        /// <param name="processToExport">Process identity.</param>
        /// <param name="exportOptions">The export options to be followed for export.</param>
        /// <returns></returns>
        public ExportedProcessCollection ExportProcess(string sessionId, ProcessIdentity processToExport, ProcessExportOptions exportOptions)
        {
            // These argument checks sit before the try block, so their exceptions leave the method
            // as ArgumentValidator raised them and are not passed through
            // ExceptionHandler.ProcessExceptionAsFault.
            ArgumentValidator.ValidateForNotNull("ProcessExportOptions ", exportOptions);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", processToExport);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processToExport.Id);

            // Returned collection. The requested map is added first, then child maps on Web
            // exports and, on non-SPA exports, unique skins.
            var hashEncryptedResult = new ExportedProcessCollection();
            // Collects skin entries from ExportAssociatedSkins. Afterwards they go either into the
            // returned collection or into the SPA helper, depending on IsSpaExport.
            ExportedProcessCollection skins = new ExportedProcessCollection();
            try
            {
                // Export requires Add permission on the Module ACL. The resource identity returned
                // here is handed to every export helper below.
                var resourceId = SessionValidator.Validate(ref sessionId, false, AclType.Module, PermissionType.Add);
                // InternalExportAsXML receives no separate process argument, so the process to
                // export has to be stored on the options before that call.
                exportOptions.ProcessIdentity = processToExport;

                // Setting Export XML
                var xmlData = new CommonXml.XmlData();
                // Fills xmlData in place. Its Xml is read right after, and the same xmlData object
                // is passed on to the child-map and skin steps.
                InternalExportAsXML(resourceId, exportOptions, xmlData, null);

                var processToExport1 = new ExportedProcess();
                processToExport1.Process = processToExport;
                // The file name joins the process id, "_V" and the version. For example, Id "P1"
                // and Version 3 give "P1_V3.xml".
                processToExport1.FileName = processToExport.Id + "_V" + processToExport.Version.ToString() + ".xml";
                processToExport1.Xml = xmlData.Xml;
                processToExport1.ProcessType = exportOptions.ProcessType;
                processToExport1.Assets = exportOptions.Assets;
                // Adding the main map before any child maps or skins puts it at the front of the
                // returned collection.
                hashEncryptedResult.Add(processToExport1);

                // Map export with child maps is supported only for Web Export , not SPA
                if (exportOptions.ExportType == ProcessExportType.Web && !exportOptions.IsSpaExport)
                {
                    // Child maps are added to the same result collection as the main map, using
                    // the session, resource and XML built for the parent.
                    ProcessChildMaps(sessionId, resourceId, hashEncryptedResult, exportOptions, xmlData);
                }
                if (exportOptions.ExportTemplateSkins)
                {
                    //Export skin package.
                    var associatedSkins = new ExportedProcessCollection();
                    // Fills the local skins collection, which is merged below. The associatedSkins
                    // collection is passed by reference.
                    ExportAssociatedSkins(sessionId, resourceId, hashEncryptedResult, exportOptions, xmlData, skins, ref associatedSkins);

                    //make sure all data is unique
                    if (!exportOptions.IsSpaExport)
                    {
                        // For non-SPA exports the skins are merged into the returned collection
                        // through AddUniqueData, so a skin already in it is not added again.
                        hashEncryptedResult.AddUniqueData(skins);
                    }
                    else
                    {
                        // For SPA exports the skins go to the SPA package helper on the options
                        // rather than the returned collection, so the caller reads them from
                        // there.
                        exportOptions.SpaPackageExportHelper.Skins.AddUniqueData(skins);
                    }

                }

            }
            catch (Exception ex)
            {
                // Every operation in this class ends in this same conversion, and the flag is
                // always true.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            // On success the caller gets the main map entry, plus any child maps and any non-SPA
            // skins.
            return hashEncryptedResult;

        }

        /// <summary>
        /// Imports the processes.
        /// </summary>
        /// <param name="sessionId">Session Id of the session attempting to import.</param>
        /// <param name="exportedProcessData">The data to be imported.</param>
        /// <returns></returns>
        public Model.Processes.ProcessImportErrorCollection ImportProcesses(string sessionId, ExportedProcessData exportedProcessData, ProcessImportOptions importOptions)
        {
            try
            {
                // This wrapper does no argument or session validation before delegating. Its only
                // job is to turn exceptions from InternalImportProcesses into faults.
                return InternalImportProcesses(sessionId, exportedProcessData, importOptions, true);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Imports one exported item. The XML is inspected to decide whether it is a map or a skin,
        /// and each kind takes its own import path.
        /// </summary>
        public ProcessImportError ImportProcess(string sessionId, ExportedProcess processToImport, ProcessImportOptions importOptions)
        {
            // Starts as an empty error object. It stays empty when the XML is a skin, because the
            // skin path returns nothing.
            ProcessImportError retVal = new ProcessImportError();
            try
            {
                ArgumentValidator.ValidateForNotNull("processToImport", processToImport);
                // Import here needs only Read permission on the Module ACL, while ExportProcess
                // needs Add.
                var resourceId = SessionValidator.Validate(ref sessionId, false, AclType.Module, PermissionType.Read);
                // The importer is created for the validated resource, so the map import below
                // works with that resource identity.
                ProcessesImporterExporter process = new ProcessesImporterExporter(resourceId);
                // Skin XML is detected from the content, not from the ProcessType on the
                // ExportedProcess.
                if (!process.IsSkinFile(processToImport.Xml))
                {
                    // Map import passes null and false for its last two arguments, and its result
                    // becomes the returned error object.
                    retVal = process.InternalImportMap(processToImport, importOptions, null, false);
                }
                else
                {
                    // The skin import gets the possibly updated sessionId and the raw XML. Its
                    // outcome is not reflected in retVal.
                    this.ImportProcessSkin(sessionId, processToImport.Xml);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Imports a process definition from an XPDL string and returns the errors collected by
        /// XpdlProcessor.
        /// </summary>
        public XpdlImportErrorCollection ImportXpdl(string sessionId, string xpdlToImport)
        {
            XpdlImportErrorCollection retVal = new XpdlImportErrorCollection();
            try
            {
                // An empty or null XPDL string is rejected before any session work is done.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("xpdl To Import", xpdlToImport);
                var resourceId = SessionValidator.Validate(ref sessionId, false, AclType.Module, PermissionType.Read);
                // The same package-level element is given to the processor's constructor and to
                // ImportXpdl, so both steps work on one shared object.
                XpdlPackageLevelElement packageLevelElement = new XpdlPackageLevelElement();
                XpdlProcessor xpdlProcessor = new XpdlProcessor(xpdlToImport, packageLevelElement);
                // The XPDL text goes to the constructor and again to ImportXpdl, together with the
                // validated resource.
                retVal = xpdlProcessor.ImportXpdl(resourceId, xpdlToImport, packageLevelElement);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Gets the initialization data for the specified process summary. The initialization data includes the test-data/step form-data, document-comments.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <returns></returns>
        public ProcessInitialization GetProcessInitialization(string sessionId, ProcessIdentity processIdentity, DataFormat dataFormat)
        {
            ProcessInitialization processInitialization = new ProcessInitialization();
            try
            {
                //The session is valid
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // Both XML evaluation flags are fixed to true and display properties are not
                // requested. GetProcessInitialization2 lets the caller choose these.
                ProcessInitializationOptions initializationOptions = new ProcessInitializationOptions();
                initializationOptions.EvaluateXmlVariables = true;
                initializationOptions.EvaluateXmlExpressions = true;
                // The validated sessionId is forwarded, so the internal method sees any value the
                // validator left in it.
                processInitialization = InternalGetProcessInitialization(sessionId, processIdentity, initializationOptions, dataFormat, false);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return processInitialization;
        }

        /// <summary>
        /// Gets the initialization data for the specified process summary. The initialization data includes the test-data/step form-data, document-comments.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processIdentity">The process identity.</param>
        /// <param name="dataFormat">The data format.</param>
        /// <param name="initializationOptions">Evaluate XML Variable and Evaluate XML Expressions </param>
        /// <returns></returns>
        public ProcessInitialization GetProcessInitialization2(string sessionId, ProcessIdentity processIdentity, ProcessInitializationOptions initializationOptions, DataFormat dataFormat, bool getVariableDisplayProperties)
        {
            ProcessInitialization processInitialization = new ProcessInitialization();
            try
            {
                //The session is valid
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
                // Caller-supplied options and the display-properties flag are passed on unchanged;
                // nothing here checks them for null.
                processInitialization = InternalGetProcessInitialization(sessionId, processIdentity, initializationOptions, dataFormat, getVariableDisplayProperties);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return processInitialization;
        }

        /// <summary>
        /// Gets the process output variables.
        /// </summary>
        /// <param name="sessionId">Session id of current session.</param>
        /// <param name="processIdentity">Process identity.</param>
        /// <returns>The variable collection.</returns>
        public VariableIdentityCollection GetProcessOutputVariables(string sessionId, Model.Processes.ProcessIdentity processIdentity)
        {
            VariableIdentityCollection processOutputVariables = new VariableIdentityCollection();

            // This check sits outside the try block, so a null identity is not converted into a
            // fault by ExceptionHandler.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

            try
            {
                // The session is valid
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                // If version is set to negative or zero, then get the latest published version.
                if (processIdentity.Version <= 0)
                {
                    // Looks up the latest published version through this service's own
                    // GetLatestProcessVersion, passing the possibly updated sessionId.
                    ProcessVersion latestVersion = this.GetLatestProcessVersion(sessionId, processIdentity, ProcessStatusType.Published, false);
                    // The version is written back into the caller's identity object, so after the
                    // call that object holds the resolved version. For example, version 0 becomes
                    // the latest published number.
                    processIdentity.Version = latestVersion.LatestVersion;
                }

                // Gets the variables and pass back.
                ProcessReader processReader = new ProcessReader();
                // Output variables are read for the resolved version.
                processOutputVariables = processReader.GetProcessOutputVariables(processIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processOutputVariables;
        }

        /// <summary>
        /// Gets the processes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="processFilter">The process filter.</param>
        public ProcessSummaryCollection GetProcesses(string sessionId, RecentProcessFilter processFilter)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("filter", processFilter);
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return null;
        }

        /// <summary>
        /// For the given process in the process summary , Server finds out the list of stateIdentities.
        /// </summary>
        /// <param name="sessionId">SessionId data</param>
        /// <param name="processIdentity">Process identity</param>
        /// <returns>List of states in that process summary</returns>
        public StateIdentityCollection GetProcessStatesSummary(string sessionId, ProcessIdentity processIdentity)
        {
            StateIdentityCollection retVal = new StateIdentityCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // The session is valid
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.Module, PermissionType.Add);
                // Gets the StatesCollection for the process States.
                ProcessReader process = new ProcessReader();
                // Reads the state identities of the given process before any localization is
                // applied.
                retVal = process.GetProcessStatesSummary(processIdentity);

                // Localizing state identities
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Device && sessionData.LogOnProtocol != LogOnProtocol.Guest)
                {
                    // Localizes the returned state identities in place, using the process identity
                    // to look up the localized names.
                    LocalizationHelper.LocalizeStatesForProcess(retVal, processIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return retVal;
        }

        /// <summary>
        /// For the given process summary and state name, Server finds out the list of event mappings.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processSummary"></param>
        /// <param name="stateName"></param>
        /// <returns></returns>
        public EventDefinitionDataMappingCollection GetProcessStateEventMappings(string sessionId, ProcessSummary processSummary, string stateName)
        {
            // Returned as an empty collection only if the reader produces nothing else; any
            // failure ends in a fault instead.
            EventDefinitionDataMappingCollection eventDefinitionDataMappingCollection = new EventDefinitionDataMappingCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("processSummary", processSummary);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("stateName", stateName);
                // The session is valid
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                // Gets the event mappings for a state
                ProcessReader process = new ProcessReader();
                // The reader looks up mappings by process summary and state name. Both have been
                // checked for null or empty above.
                eventDefinitionDataMappingCollection = process.GetProcessStateEventMappings(processSummary, stateName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return eventDefinitionDataMappingCollection;
        }

        /// <summary>
        /// Returns the State information that has the action data.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity">Identity of the map</param>
        /// <param name="stateName">name of the state in the map</param>
        /// <returns></returns>
        public State GetProcessStateActionInfo(string sessionId, ProcessIdentity processIdentity, string stateName)
        {
            State state = new State();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("stateName", stateName);
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                ProcessReader process = new ProcessReader();
                // The reader returns the state that holds the action data. The new State created
                // above is replaced, so it is never returned on success.
                state = process.GetProcessStateActionInfo(processIdentity, stateName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return state;
        }

        /// <summary>
        /// Return the list of variables defined in the state action
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="stateName"></param>
        /// <returns></returns>
        public VariableMappingCollection GetStateActionCreateNewJobInitInfo(string sessionId, ProcessIdentity processIdentity, string stateName)
        {
            VariableMappingCollection variableMappingCollection = new VariableMappingCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("stateName", stateName);
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                ProcessReader process = new ProcessReader();
                // Reads the variable mappings for the create-new-job action of the named state.
                variableMappingCollection = process.GetStateActionCreateNewJobInitInfo(processIdentity, stateName);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return variableMappingCollection;
        }

        /// <summary>
        /// Returns the process info.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <returns></returns>
        public ProcessInfo GetProcessInfo(string sessionId, ProcessIdentity processIdentity, ProcessInfoFilters processInfoFilter)
        {
            // Starts as null, unlike the other readers here, so a null from the reader reaches
            // localization and the caller as is.
            ProcessInfo processInfo = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                // Requires Add permission on the Module ACL, the same as GetProcessStatesSummary.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.Module, PermissionType.Add);


                ProcessReader process = new ProcessReader();
                // The filter is passed through unchanged to choose which parts of the process info
                // are read.
                processInfo = process.GetProcessInfo(processIdentity, processInfoFilter);

                // Localizing process info
                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Device && sessionData.LogOnProtocol != LogOnProtocol.Guest)
                {
                    // Localizes the process info object in place.
                    LocalizationHelper.LocalizeProcessInfo(processInfo);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return processInfo;
        }

        /// <summary>
        /// Retrieve MapControlXml for the process. It chooses latest version and can be configured to return it as Json Data.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="processIdentity"></param>
        /// <param name="dataFormat"></param>
        /// <returns></returns>
        public string GetEmbeddedXMLMapControlData(string sessionId, ProcessIdentity processIdentity, DataFormat dataFormat, TestDebugMode testDebugMode)
        {
            string mapControlXml = string.Empty;

            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processIdentity.Id);
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                // Opening wrapper element. The cached XML is joined in as a string between this
                // tag and the closing tag; it is not parsed here.
                mapControlXml = "<mapcontrolinfo xmlns=\"x-schema:#mapcontrolschema\">";
                // Only a version of exactly 0 is replaced with the latest published one. Other
                // values, including negatives, are used as given, unlike GetProcessOutputVariables
                // which also resolves negatives.
                double version = processIdentity.Version;
                ProcessReader processReader = new ProcessReader();
                if (processIdentity.Version == 0)
                {
                    // Uses the reader's own latest-version lookup, not this service's
                    // GetLatestProcessVersion, and does not change the caller's identity object.
                    ProcessVersion latestVersion = processReader.GetLatestProcessVersion(processIdentity, ProcessStatusType.Published, false);
                    version = latestVersion.LatestVersion;
                }

                // The test/debug flag picks which cached map-control XML variant is read.
                bool isTestDebug = Enums.IsTestDebugJob(testDebugMode);
                // The second argument is an empty string, and the resolved version is used rather
                // than the identity's version.
                string xml = processReader.RetrieveCachedMapControlXml(processIdentity.Id, string.Empty, version, isTestDebug);

                // For example, cached XML "<map/>" gives "<mapcontrolinfo
                // xmlns=...><map/></mapcontrolinfo>" once the closing tag is added.
                mapControlXml += xml;
                mapControlXml += "</mapcontrolinfo>";

                if (dataFormat == DataFormat.Json)
                {
                    // Json conversion runs on the whole wrapped document, root element included.
                    mapControlXml = CommonXml.JsonConverter.ConvertToJson(mapControlXml);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return mapControlXml;
        }

        /// <summary>
        /// Gets the recent processes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The recent process filter.</param>
        public ProcessSummaryCollection GetRecentProcesses(string sessionId, RecentProcessFilter filter)
        {
            ProcessSummaryCollection processes = new ProcessSummaryCollection();

            try
            {
                ArgumentValidator.ValidateForNotNull("Filter", filter);
                // Validate3 is used because the session's resource identity is needed as the owner
                // for the recent-process lookup.
                SessionData thisSessionData = SessionValidator.Validate3(ref sessionId, AclType.All, PermissionType.None);

                // A count of 0 or less, such as 0 or -5, raises the user error
                // Serv_RecentProcessCount_LessThan1. The catch below then turns it into a fault
                // like any other failure.
                if (filter.ProcessCount <= 0)
                    throw ExceptionHandler.CreateUserException(ErrorCode.Serv_RecentProcessCount_LessThan1, null);

                ProcessReader bt = new ProcessReader();
                // Recent processes are read for the session's own resource, not for any resource
                // named in the filter.
                processes = bt.GetRecentProcesses(thisSessionData.ResourceIdentity, filter);

                // Localizing the process name for the restricted process restrictions
                if (thisSessionData != null && thisSessionData.LogOnProtocol != LogOnProtocol.Device && thisSessionData.LogOnProtocol != LogOnProtocol.Guest)
                {
                    // Localizes the process names in the collection in place.
                    LocalizationHelper.LocalizeProcessSummaryCollection(processes);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return processes;
        }

        /// <summary>
        /// Gets the processes.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="filter">The process filter.</param>
        public ProcessSummaryCollection GetProcesses(string sessionId, ProcessFilter filter)
        {
            ProcessSummaryCollection processes = new ProcessSummaryCollection();
            try
            {
                ArgumentValidator.ValidateForNotNull("Filter", filter);

                // Placeholder only; both branches below replace it with the validated session
                // data.
                SessionData thisSessionData = new SessionData();

                // When CheckACL is set, the session needs Add permission on the Module ACL.
                // Otherwise any valid session is enough.
                if (filter.CheckACL)
                {
                    // Check ACL's
                    thisSessionData = SessionValidator.Validate3(ref sessionId, AclType.Module, PermissionType.Add);
                }
                else
                {
                    // Not checking ACL.
                    thisSessionData = SessionValidator.Validate3(ref sessionId, AclType.All, PermissionType.None);
                }

                ResourceIdentity resourceId = new ResourceIdentity();
                // With UseResourceId the access check and query use the filter's resource, which
                // must have a non-empty Id. Otherwise the session's own resource is used.
                if (filter.UseResourceId)
                {
                    ArgumentValidator.ValidateForNotNull("Filter", filter.ResourceForAccessCheck);
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", filter.ResourceForAccessCheck.Id);
                    resourceId = filter.ResourceForAccessCheck;
                }
                else
                {
                    resourceId = thisSessionData.ResourceIdentity;
                }

                // The category check is skipped only when both the chosen resource and the session
                // resource have this fixed id. If either one differs, for example a matching
                // session that supplies another resource, the check runs.
                if (resourceId.Id != "7DF43CCDF24611D2804B00104B71BD10" || thisSessionData.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10")
                {
                    // Check if the provided resource has access to category provided as filter.
                    if (filter.Category != null && !string.IsNullOrEmpty(filter.Category.Id) && string.Compare(filter.Category.Id, "DF6F07856D1D47BBB68F35901162EAD1", StringComparison.Ordinal) != 0)
                    {
                        ResourceReader resourceReader = new ResourceReader();
                        // Asks ResourceReader whether the chosen resource, not necessarily the
                        // session's, may access the category.
                        bool accessAvailable = resourceReader.DoesResourceHasAccessToCategory(filter.Category.Id, resourceId.Id);
                        if (!accessAvailable)
                        {
                            ErrorCode errorCodeToReturn = ErrorCode.Serv_UnableToAccessCategory;
                            // Denied access stops the whole call with the user error
                            // Serv_UnableToAccessCategory, which the catch converts into a fault.
                            throw ExceptionHandler.CreateUserException(errorCodeToReturn, null);
                        }
                    }
                }
                else
                {
                    //Admin have all access to category maps,So manual permission access to category maps is not required.
                    filter.UseAccessToken = false;
                }

                ProcessReader bt = new ProcessReader();
                // The filter passed here may have had UseAccessToken cleared in the branch above.
                processes = bt.GetProcesses(resourceId, filter);

                // Localizing the process name for the restricted process restrictions
                if (thisSessionData != null && thisSessionData.LogOnProtocol != LogOnProtocol.Device && thisSessionData.LogOnProtocol != LogOnProtocol.Guest)
                {
                    LocalizationHelper.LocalizeProcessSummaryCollection(processes);
                }
                // Skins are left out when the filter restricts to the Skin type or to a
                // synchronous process type. If UseProcessType is false this is false, so
                // IncludeSkins alone decides.
                bool isSynchronousProcess = (filter.UseProcessType && (filter.ProcessType == ProcessType.Skin || Enums.IsProcessTypeSynchronous(filter.ProcessType)));

                if (filter.IncludeSkins && !isSynchronousProcess)
                {
                    SkinFilter skinFilter = new SkinFilter();
                    skinFilter.CategoryIdentity = filter.Category;
                    skinFilter.ResourceIdentity = filter.ProcessOwner;
                    skinFilter.SearchText = filter.SearchText;
                    // Skin ACL checking mirrors the process filter: IgnoreACLCheck is the inverse
                    // of CheckACL.
                    skinFilter.IgnoreACLCheck = !filter.CheckACL;
                    skinFilter.UseTemplateProcessType = filter.UseProcessType;
                    skinFilter.TemplateProcessType = filter.ProcessType;
                    // Only skin identities are requested, since only the id, name and version are
                    // copied into the result.
                    skinFilter.FetchSkinIdentityOnly = true;

                    // Uses this service's GetSkins with the sessionId left by the validation
                    // above.
                    SkinSummary2Collection skinSummaryCollection = GetSkins(sessionId, skinFilter);

                    if (skinSummaryCollection != null)
                    {
                        foreach (SkinSummary2 skin in skinSummaryCollection)
                        {
                            // Each skin becomes a ProcessSummary that holds only an identity with
                            // id, name and version, so its other summary fields keep their
                            // defaults.
                            ProcessSummary currentProcess = new ProcessSummary();
                            currentProcess.Identity = new ProcessIdentity();
                            currentProcess.Identity.Id = skin.SkinIdentity.Id;
                            currentProcess.Identity.Name = skin.SkinIdentity.Name;
                            currentProcess.Identity.Version = skin.SkinIdentity.Version;

                            // Skins are added to the same collection as the processes, so the sort
                            // below mixes them by name.
                            processes.Add(currentProcess);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            // Sorts processes by process name alphabetically.
            processes.Sort(delegate (ProcessSummary x, ProcessSummary y)
            {
                // The ordering ignores case and is ordinal. For example, "beta" and "Alpha" end up
                // as "Alpha", "beta". This sort runs after the try block.
                return string.Compare(x.Identity.Name, y.Identity.Name, StringComparison.OrdinalIgnoreCase);
            });

            return processes;
        }

        /// <summary>
        ///  Gets all the process states.
        /// </summary>
        /// <param name="sessionId">data</param>
        /// <returns>list of all process states</returns>
        public StateIdentityCollection GetAllProcessStates(string sessionId)
        {
            StateIdentityCollection retVal = new StateIdentityCollection();

            try
            {
                // Session is valid.
                SessionData sessionData = SessionValidator.Validate3(ref sessionId, AclType.All, PermissionType.None);
                ProcessReader processReader = new ProcessReader();
                // Reads every process state, with no process filter.
                retVal = processReader.GetAllProcessStates();

                if (sessionData != null && sessionData.LogOnProtocol != LogOnProtocol.Device && sessionData.LogOnProtocol != LogOnProtocol.Guest)
                {
                    // Localizes the state identities in place.
                    LocalizationHelper.LocalizeStateIdentityCollection(retVal);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Gets all map names along with status and version
        /// </summary>
        /// <param name="sessionId">data</param>
        /// <param name="processIdentity">processId, optional version for archived version</param>
        /// <param name="mapStatus">Active/Production or Archived processes</param>
        /// <param name="accessType">Read/Write/Either Type for the Processes</param>
        /// <param name="excludeLatestVersion">Whether need to include the latest version of the map</param>
        /// <returns></returns>
        public ProcessDetailCollection GetMapVersions(string sessionId, ProcessIdentity processIdentity,
            ProcessStatusType mapStatus, AccessType accessType, bool excludeLatestVersion)
        {
            ProcessDetailCollection retVal = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processIdentity.Id);

                // The session is valid.
                ResourceIdentity resourceId = SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                ProcessReader processReader = new ProcessReader();
                // Only the process id is passed on, not the identity's version. Status, access
                // type and excludeLatestVersion decide which versions are listed.
                retVal = processReader.GetMapVersions(resourceId.Id, processIdentity.Id, mapStatus, accessType, excludeLatestVersion);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return retVal;
        }

        /// <summary>
        /// Gets the Process Versions
        /// </summary>
        /// <param name="sessionId">SessionId</param>
        /// <param name="resourceId">resourceId</param>
        /// <param name="processIdentity">processIdentity</param>
        /// <param name="accessType">accessType</param>
        /// <returns></returns>
        public ProcessSummaryCollection GetProcessVersions(string sessionId, string resourceId, ProcessIdentity processIdentity, AccessType accessType)
        {
            ProcessSummaryCollection resultCollection = new ProcessSummaryCollection();

            try
            {
                // The resource id is taken from the caller, not the session, and must be
                // non-empty.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("resourceId", resourceId);
                ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

                //session Validation
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                ProcessReader processReader = new ProcessReader();
                // Versions are read for the caller-given resource and access type.
                resultCollection = processReader.GetProcessVersions(resourceId, processIdentity, accessType);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return resultCollection;
        }

        /// <summary>
        /// Checks if the skin can be imported into target server or not.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="skin"></param>
        /// <returns></returns>
        public bool CanSkinBeImported(string sessionId, Skin skin)
        {
            bool retVal = false;

            try
            {
                ArgumentValidator.ValidateForNotNull("skin", skin);

                //Session is valid
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                ProcessReader reader = new ProcessReader();
                // The answer comes entirely from ProcessReader.CanSkinBeImported. Any failure
                // becomes a fault rather than a false result.
                retVal = reader.CanSkinBeImported(skin);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return retVal;
        }

        /// <summary>
        /// Deletes the skins associated with the template.
        /// </summary>
        public void DeleteAssociatedSkinsForTemplate(string sessionId, ProcessTemplate processTemplate)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("processTemplate", processTemplate);

                //Session is valid
                SessionValidator.Validate(ref sessionId, false, AclType.All, PermissionType.None);

                ProcessWriter writer = new ProcessWriter();
                // The writer deletes skins for the given template. Any valid session is enough,
                // with no Module permission check.
                writer.DeleteAssociatedSkinsForTemplate(processTemplate);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
    }
    #endregion

}
