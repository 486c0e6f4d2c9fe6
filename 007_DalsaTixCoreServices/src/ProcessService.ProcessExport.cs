/*
 * Exports a process map, and optionally the child maps of its case and its associated skins, as a
 * collection of named XML files. It also holds private helpers that move business data into and
 * out of a process's variable list, fill in alert template XML, check source-control check-out
 * state, validate skins against a process and build initialization variables. ExportProcess checks
 * the session and serializes the requested map through InternalExportAsXML. It then hands the
 * growing ExportedProcessCollection to ProcessChildMaps and ExportAssociatedSkins, which append
 * entries to it or to the Spa package helper. One ProcessExportOptions object and one XmlData
 * buffer are shared by all these calls, and each serialization overwrites xmlData.Xml, so each
 * result is copied out before the next export runs.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Activities;
using DalsaTix.Core.Assets;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Capture;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Targets;
using DalsaTix.Core.Model.Triggers;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Nodes;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Reporting;
using DalsaTix.Core.Server;
using DalsaTix.Core.SourceControl;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Principal;
using System.ServiceModel.Activation;
using System.Text;
using System.Transactions;
using System.Web;
using System.Web.Instrumentation;
using System.Xml;
using System.Xml.Serialization;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    public partial class ProcessService : DefaultServiceBehavior, IProcessService
    {
        #region IProcessService Members
        /// <summary>
        /// Returns the requested map first. For a MapCaseDefinition export that is not a Spa
        /// export, the case's child maps follow. When ExportTemplateSkins is set, the skins and the
        /// maps they pull in come after those, or they go to the Spa package helper instead. Only
        /// this first serialization receives zippedStream.
        /// </summary>
        internal ExportedProcessCollection ExportProcess(string sessionId, ProcessIdentity processToExport, ProcessExportOptions exportOptions, Stream zippedStream)
        {
            // These null and empty checks run outside the try block, so their failures are not
            // turned into faults by the catch below.
            ArgumentValidator.ValidateForNotNull("ProcessExportOptions ", exportOptions);
            ArgumentValidator.ValidateForNotNull("ProcessIdentity", processToExport);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("ProcessId", processToExport.Id);
            var exportedProcessMaps = new ExportedProcessCollection();
            try
            {
                // The session id is passed by ref, so Validate can replace it, and the possibly
                // updated value is what the child-map and skin exports receive.
                var resourceIdentity = SessionValidator.Validate(ref sessionId);
                // The options carry the identity into the exporter. ProcessChildMaps later reads
                // it as the case identity and then overwrites it with each child map.
                exportOptions.ProcessIdentity = processToExport;
                var xmlData = new XmlData();
                // Fills xmlData.Xml. ProcessType and Assets are read from the options only after
                // this call, so this entry gets whatever the options hold once serialization
                // returns.
                InternalExportAsXML(resourceIdentity, exportOptions, xmlData, zippedStream);
                var process = new ExportedProcess();
                process.Process = processToExport;
                // The file name joins the id, "_V" and the version's ToString output, so an id ABC
                // at version 3 gives ABC_V3.xml.
                process.FileName = processToExport.Id + "_V" + processToExport.Version.ToString() + ".xml";
                // The string is captured here because every later export writes into the same
                // xmlData.
                process.Xml = xmlData.Xml;
                process.ProcessType = exportOptions.ProcessType;
                process.Assets = exportOptions.Assets;
                exportedProcessMaps.Add(process);
                // Child maps are gathered only for case-definition exports, and a Spa export skips
                // them at this point.
                if (exportOptions.ExportType == ProcessExportType.MapCaseDefinition)
                {
                    if (!exportOptions.IsSpaExport)
                    {
                        ////for Case and Process export create the case and process xml for each map and send it as a list
                        ProcessChildMaps(sessionId, resourceIdentity, exportedProcessMaps, exportOptions, xmlData);
                    }
                }

                if (exportOptions.ExportTemplateSkins)
                {
                    // Skins are exported outside a Spa export, or inside one only when the package
                    // type is Application. Other Spa package types get no skins from this call.
                    if (!exportOptions.IsSpaExport || (exportOptions.IsSpaExport && exportOptions.SpaPackageExportHelper.SpaPackageType == SpaPackageType.Application))
                    {
                        // spaPackageExportSkins collects the skin files and the maps they
                        // reference. processSkins is the ref accumulator that
                        // ExportAssociatedSkins fills with child maps during a Spa export.
                        var spaPackageExportSkins = new ExportedProcessCollection();
                        var processSkins = new ExportedProcessCollection();
                        ExportAssociatedSkins(sessionId, resourceIdentity, exportedProcessMaps, exportOptions, xmlData, spaPackageExportSkins, ref processSkins);

                        if (!exportOptions.IsSpaExport)
                        {
                            // Outside a Spa export the skins join the returned list. Inside one
                            // they go to the package helper's Skins instead and are not part of
                            // the return value.
                            exportedProcessMaps.AddUniqueData(spaPackageExportSkins);
                        }
                        else
                        {
                            exportOptions.SpaPackageExportHelper.Skins.AddUniqueData(spaPackageExportSkins);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UserException userException = ex as UserException;

                // Three check-in error codes are rethrown unchanged with their original stack, so
                // callers receive the UserException itself. Every other exception, including a
                // UserException with any other code, is converted by ExceptionHandler and thrown
                // as a fault.
                if (userException != null)
                {
                    if (userException.ErrorCode == ErrorCode.CheckInFailedCheckedOutByAnotherUser ||
                           userException.ErrorCode == ErrorCode.ProcessCheckInFailedCaseExists ||
                           userException.ErrorCode == ErrorCode.ProcessCheckInAssociatedObjectsNotCheckedIn)
                    {
                        throw;
                    }
                }

                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return exportedProcessMaps;
        }

        /// <summary>
        /// Deserializes the activity's parameter mapping XML and writes the given process id into
        /// the Id sub-member of the CurrentProcessIdentity member of the
        /// updateComplexVariableAction parameter. The result is then serialized back onto the
        /// activity. When deserialization yields null, the activity keeps its original XML.
        /// </summary>
        private void UpdateComplexVariableNodeParamsXml(DotNetActivity dotNetActivity, ProcessIdentity processIdentity)
        {
            parameters updateComplexVariableNodeParms = XmlConverter.ConvertFromXml<parameters>(dotNetActivity.ParamsMappingXML);

            if (updateComplexVariableNodeParms != null)
            {
                foreach (Parameter param in updateComplexVariableNodeParms.param)
                {
                    if (param.Name == "updateComplexVariableAction")
                    {
                        foreach (Member member in param.Member)
                        {
                            if (member.Name == "CurrentProcessIdentity")
                            {
                                foreach (Member submember in member.SubMember)
                                {
                                    if (submember.Name != "Id")
                                    {
                                        break;
                                    }

                                    submember.Value = processIdentity.Id;
                                    break;
                                }

                                break;
                            }
                        }
                    }
                }

                // The mapping is written back even when no matching parameter was found, so the
                // XML then takes the converter's serialized form.
                dotNetActivity.ParamsMappingXML = XmlConverter.ConvertToXml(updateComplexVariableNodeParms);
            }
        }

        /// <summary>
        /// Does nothing while source control is disabled. Otherwise the source control reader
        /// validates the item's check-out state for unlock or delete, and any rejection comes from
        /// that call.
        /// </summary>
        private void checkIfProcessIsCheckedOut(ProcessIdentity processIdentity, ProcessType processType, bool isItemDelete)
        {
            if (GlobalSettings.isSourceControlEnabled)
            {
                SourceControlReader SCreader = new SourceControlReader();
                SourceControlItemIdentity itemIdentity = new SourceControlItemIdentity();
                itemIdentity.Id = processIdentity.Id; /// for process type (map or case) it is a map id, for business rules it is a business rule id
                // For a BusinessProcess that is not being deleted, the source-control item is the
                // business rule behind the process, so its id replaces the process id. Deletes
                // keep the process id.
                if (processType == ProcessType.BusinessProcess && !isItemDelete)
                {   ////in SCD delete docu does not work properly, hence the test for "isItemDelete" is necessary
                    ////for business rules, need to get the business rule id inside the process
                    ServerReader serverReader = new ServerReader();
                    BusinessRuleIdentity businessRuleId = serverReader.GetBusinessRuleIdentityForProcess(processIdentity);
                    itemIdentity.Id = businessRuleId.Id;
                }
                SourceControlItemType itemType = Enums.GetSourceControlItemTypeFromProcessType(processType);  ////used (!isItemDelete) for Source Control to get the check in status - in case of DeleteItem, this check is irrelevant, since we are not uploading to Source Control
                SCreader.ValidateIfItemCheckedoutForUnlockOrDelete(itemIdentity, itemType, isItemDelete);
            }
        }

        /// <summary>
        /// Moves matching variables out of process.Variables into process.Data.BusinessData. Each
        /// business data entry whose id matches a variable takes that variable's value, converted
        /// type and version, and the variable is then removed so the value lives in one place only.
        /// Entries with no match keep what they had.
        /// </summary>
        private void GetBusinessDataFromProcessVariables(Process process)
        {
            foreach (BusinessDataVariable variable in process.Data.BusinessData)
            {
                Variable foundVariable = process.Variables.FirstOrDefault((var) =>
                {
                    // Ids are compared ordinally ignoring case, so ab12 matches AB12, and the
                    // first match in Variables wins.
                    return var.Identity.Id.Equals(variable.Identity.Id, StringComparison.OrdinalIgnoreCase);
                });

                if (foundVariable != null)
                {
                    variable.Value = foundVariable.Value;
                    variable.VariableType = foundVariable.VariableType.GetBusinessDataTypeFromVariableType();

                    variable.Identity.Version = foundVariable.Identity.Version;

                    // The removal changes Variables while the loop walks BusinessData, so the
                    // enumeration in progress is over a different collection.
                    process.Variables.Remove(foundVariable);
                }
            }
        }
        /// <summary>
        /// Works the other way from GetBusinessDataFromProcessVariables. Each business data entry
        /// becomes a Variable with the converted type, its value, its date-expression flag and the
        /// process summary. It is placed in the grouping named "Default Data Grouping" and tied to
        /// a fixed entity reference.
        /// </summary>
        private void AddBusinessDataToProcessVariables(Process process)
        {
            foreach (BusinessDataVariable variable in process.Data.BusinessData)
            {
                Variable bdVariable = new Variable();
                bdVariable.Identity = variable.Identity;
                bdVariable.VariableType = variable.VariableType.GetVariableTypeFromBusinessDataType();
                bdVariable.Value = variable.Value;
                bdVariable.IsDateExpression = variable.IsDateExpression;
                bdVariable.ProcessSummary = process.ProcessSummary;
                bdVariable.Grouping = new Grouping() { Identity = new GroupingIdentity() { Name = "Default Data Grouping" } };
                bdVariable.Entity = new EntityRef() { ID = "4FEE4E069417475DAC5D2C2E5C95CA49" };

                // The variable is added through AddUniqueVariable rather than a plain Add. Run
                // after GetBusinessDataFromProcessVariables, this puts back the variables that
                // method removed.
                process.Variables.AddUniqueVariable(bdVariable);
            }
        }


        /// <summary>
        /// Some formatting needed to update the alert process, so it can be imported successfully.
        /// </summary>
        /// <param name="mapInfo"></param>
        private void GetAlertProcessReadyToImport(ProcessMapInfo mapInfo)
        {
            // Each Replace is ordinal and swaps every occurrence of the placeholder anywhere in
            // the template text, not only in id attributes. The names are XML-escaped before they
            // go in, so characters such as & or < do not break the parse below.
            mapInfo.NewProcessXml = mapInfo.NewProcessXml.Replace("E3738FBA82AC49EFA4B56B42D9885718", mapInfo.NewProcess.Id);
            mapInfo.NewProcessXml = mapInfo.NewProcessXml.Replace("AlertProcessingBaseMap", System.Security.SecurityElement.Escape(mapInfo.NewProcess.Name));
            mapInfo.NewProcessXml = mapInfo.NewProcessXml.Replace("201F370CA5164F76ADDD8EEEFF666AF7", mapInfo.Category.Id);
            mapInfo.NewProcessXml = mapInfo.NewProcessXml.Replace("NameOfCategory", System.Security.SecurityElement.Escape(mapInfo.Category.Name));
            mapInfo.NewProcessXml = mapInfo.NewProcessXml.Replace("4E29697611C7A4499C4CC6346A25CB03", mapInfo.ServerId);
            mapInfo.NewProcessXml = mapInfo.NewProcessXml.Replace("C9F4C397D984EC4EB08A16C84F65DBD9", mapInfo.UserId);

            XmlDocument xmlDocument = new XmlDocument();
            // Assigning InnerXml parses the substituted text, so a template that is not
            // well-formed after substitution throws an XmlException here rather than later at
            // import.
            xmlDocument.InnerXml = mapInfo.NewProcessXml;

            // format Xml to better fit SCD version control
            StringBuilder fmt = new StringBuilder();
            fmt.Append(xmlDocument.InnerXml);
            // What is stored back is the document's InnerXml, the parsed text serialized again,
            // not the raw substituted string.
            mapInfo.NewProcessXml = fmt.ToString();
        }

        /// <summary>
        /// Builds an exporter bound to the caller's resource and the optional zip stream, and lets
        /// XmlConverter serialize it into xmlData according to the options. The same xmlData
        /// instance is returned, so callers can also just read xmlData.Xml.
        /// </summary>
        private XmlData InternalExportAsXML(ResourceIdentity resourceIdentity, ProcessExportOptions exportOptions, XmlData xmlData, Stream zippedStream)
        {
            var processExporter = new ProcessesImporterExporter(resourceIdentity, zippedStream);
            XmlConverter.ConvertToXml(processExporter, xmlData, exportOptions);

            return xmlData;
        }

        /// <summary>
        /// Loop thru sub maps of a case
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="maps"></param>
        /// <param name="exportOptions"></param>
        /// <param name="xmlData"></param>
        private void ProcessChildMaps(string sessionId, ResourceIdentity resourceIdentity, ExportedProcessCollection maps, ProcessExportOptions exportOptions, XmlData xmlData)
        {
            // Finds the maps attached to the case, including case fragments when the options ask
            // for them, and picks a version for each. Each map is then exported into the shared
            // xmlData and appended to maps with an unversioned file name such as MAPID.xml.
            var mapsForCase = new ProcessIdentityCollection();
            double latestCaseDefVersion = 0.0;
            bool isCompatible = false;

            GetAssociatedMapsWithCaseProcess(sessionId, exportOptions.ProcessIdentity, exportOptions.ExportCaseFragments, mapsForCase);
            if ((mapsForCase != null) && (mapsForCase.Count > 0))
            {
                // The case's latest Official version is looked up only when the case has maps.
                // Otherwise it stays 0.0, and the comparison below is false for any requested
                // version of zero or more.
                latestCaseDefVersion = GetLatestProcessVersion(sessionId, exportOptions.ProcessIdentity, ProcessStatusType.Official, false).LatestVersion;
            }

            // When the case's latest Official version is newer than the requested one (say 5.0
            // against 3.0), each map's version comes from GetCompatibleVersionOfFragmentForCase.
            // Otherwise each map uses its own latest Official version.
            if (latestCaseDefVersion > exportOptions.Version)
            {
                isCompatible = true;
            }

            ProcessReader reader = new ProcessReader();

            // make the list for the data associated with this map
            foreach (ProcessIdentity map in mapsForCase)
            {
                double version = 0.0;
                if (isCompatible)
                {
                    try
                    {
                        version = reader.GetCompatibleVersionOfFragmentForCase(exportOptions.ProcessIdentity, map.Id);
                    }
                    catch(UserException ue)
                    {
                        ///need to add the fragment with the latest map def version, because error 310334 is thrown when the map from case has no version compatible in the case def to export.
                        if (ue.ErrorCode == ErrorCode.CompatibleVersionToExportError)
                        {
                            // Only CompatibleVersionToExportError falls back to the map's latest
                            // Official version. Any other UserException is caught too, leaves
                            // version at 0.0, and the export goes ahead with that value.
                            version = (GetLatestProcessVersion(sessionId, map, ProcessStatusType.Official, false)).LatestVersion;
                        }
                    }
                }
                else
                {
                    version = GetLatestProcessVersion(sessionId, map, ProcessStatusType.Official, false).LatestVersion;
                }
                // These assignments change the caller's options object itself. After the loop it
                // holds the last child map, that map's version, and ExportResourcesExtensions set
                // to false.
                exportOptions.ProcessIdentity = map;
                exportOptions.Version = version;
                exportOptions.ExportResourcesExtensions = false;
                // Child maps are serialized with no zip stream and with resource extensions turned
                // off.
                InternalExportAsXML(resourceIdentity, exportOptions, xmlData, null);
                var process = new ExportedProcess();

                process.Process = map;
                process.FileName = map.Id + ".xml";
                // The XML is copied at once because the next iteration's export overwrites
                // xmlData. Unlike the main entry, ProcessType is not set on child entries.
                process.Xml = xmlData.Xml;
                process.Assets = exportOptions.Assets;

                maps.Add(process);
            }
        }

        /// <summary>
        /// Returns true only when every rule input of the skin names one of the skin rule variables
        /// of the skin's process version. A skin with no rule inputs passes. As a side effect, the
        /// template's ProcessSummary is replaced with the summary of that process version before
        /// the lookup.
        /// </summary>
        private bool AreValidRuleVariables(Skin skin, ProcessTemplate processTemplate)
        {
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = skin.ProcessId;
            processIdentity.Version = skin.ProcessVersion;
            ProcessReader proc = new ProcessReader();
            processTemplate.ProcessSummary = proc.GetProcessSummary(processIdentity);
            VariableSummaryCollection summaries = new VariableReader().GetSkinRuleVariables(processTemplate);
            bool result = true;
            foreach (RuleInput skinRuleVariable in skin.RuleData.RuleInputs)
            {
                bool found = false;
                foreach (VariableSummary summary in summaries)
                {
                    string variableName = skinRuleVariable.Id;
                    if ((summary.SimpleVariableType == SimpleVariableType.Form) ||
                        (summary.SimpleVariableType == SimpleVariableType.Authentication) ||
                        (summary.SimpleVariableType == SimpleVariableType.HttpRequest))
                    {
                        // For Form, Authentication and HttpRequest summaries, only the part of the
                        // input id before its first underscore is compared, so an input
                        // FormA_Field1 matches a variable FormA. Other types need the whole id to
                        // match.
                        variableName = skinRuleVariable.Id.Split(new char[] { '_' })[0];
                    }

                    // Comparison is ordinal and ignores case, and the first matching summary ends
                    // the inner search.
                    if (String.Compare(variableName, summary.Identity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Checks that the skin's nodes line up with the process nodes, leaving out attachment and
        /// start nodes. The two counts must be equal, and each skin node id must appear among the
        /// process node ids.
        /// </summary>
        private bool AreValidSkinNodes(Skin skin, ProcessIdentity processIdentity)
        {
            /// should get all rules available on the process in addition to the subrules
            List<NodeSummary> nodes = new NodeReader().GetProcessNodes(processIdentity, true).Where(x => x.Identity.NodeType != NodeType.AttachmentNode && x.Identity.NodeType != NodeType.StartNode).ToList();

            bool result = true;
            // A count mismatch returns false at once: 4 skin nodes against 5 process nodes fails
            // without comparing any ids.
            if (skin.SkinNodes.Count != nodes.Count)
            {
                result = false;
                return result;
            }

            foreach (SkinNodeEntity skinNode in skin.SkinNodes)
            {
                bool found = false;
                foreach (NodeSummary node in nodes)
                {
                    // Ids are compared with ==, which is ordinal and case-sensitive, unlike the
                    // rule-variable check above.
                    if (node.Identity.Id == skinNode.NodeID)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves the version to use and reads the process's initial variable list, wrapping it
        /// as job variables. Display properties from the business process settings are applied when
        /// the settings are present. For Json output, unnamed complex values are converted to JSON.
        /// </summary>
        private ProcessInitialization InternalGetProcessInitialization(string sessionId, ProcessIdentity processIdentity, ProcessInitializationOptions initializationOptions, DataFormat dataFormat, bool getVariableDisplayProperties = false)
        {
            ProcessInitialization result = new ProcessInitialization();
            ProcessVersion map = new ProcessVersion();
            if (processIdentity != null)
            {
                // A version of zero or less means the latest one: the Working version when
                // IncludeSavedVersion is set, otherwise the Official one. The caller's identity
                // object is updated with the chosen version.
                if (processIdentity.Version <= 0)
                {
                    if (initializationOptions.IncludeSavedVersion)
                    {
                        map = GetLatestProcessVersion(sessionId, processIdentity, ProcessStatusType.Working, false);
                    }
                    else
                    {
                        map = GetLatestProcessVersion(sessionId, processIdentity, ProcessStatusType.Official, false);
                    }
                    processIdentity.Version = map.LatestVersion;
                }
                else
                {
                    // With an explicit version, a ProcessVersion is fetched only when display
                    // properties are wanted. Otherwise map stays an empty ProcessVersion, and the
                    // settings step below is skipped.
                    if (getVariableDisplayProperties)
                    {
                        map = GetLatestProcessVersion(sessionId, processIdentity, ProcessStatusType.Official, false);
                    }
                }
            }

            ProcessReader reader = new ProcessReader();
            string errMsg = string.Empty;
            string errXml = string.Empty;
            bool hasChanged = false;
            // Variables are read for the resolved identity, evaluating XML variables, XML
            // expressions and JSON expressions as the options request.
            VariableCollection variables = reader.GetInitVarList(processIdentity, initializationOptions.EvaluateXmlVariables, initializationOptions.EvaluateXmlExpressions, hasChanged, out errMsg, out errXml, false, initializationOptions.EvaluateJsonExpressions);

            // Display properties are applied only when the chosen ProcessVersion carries a
            // non-empty settings XML string.
            if (!string.IsNullOrEmpty(map.BusinessProcessSettingsXmlString))
            {
                BusinessProcessSettings businessProcessSettings = new BusinessProcessSettings();
                businessProcessSettings = (BusinessProcessSettings)XmlConverter.ConvertFromXml(map.BusinessProcessSettingsXmlString, typeof(BusinessProcessSettings));
                GetDisplayPropertiesForVariables(businessProcessSettings, variables);
            }

            result.InputVariables = new JobVariableCollection(variables);

            // Only UnnamedComplex values are converted for Json, and every other variable keeps
            // its value as read.
            if (dataFormat == DataFormat.Json)
            {
                foreach (JobVariable item in result.InputVariables)
                {
                   if (item.VariableType == VariableType.UnnamedComplex)
                    {
                        item.Value = JsonConverter.ConvertToJson(item.Value);
                    }                    
                }
            }

            return result;
        }


        /// <summary>
        /// For each exported map, gathers its skins and exports each one as XML into skinMaps,
        /// together with the maps that skin depends on. A map that is not a BusinessCase uses its
        /// own skins. A case also brings in the skins of every process associated with its case
        /// definition. Skin data supplied in the options takes the place of the stored skins when
        /// its TemplateId matches the process id.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "xmlData", Justification = "Testing is pending")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "resourceIdentity", Justification = "testing is pending")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "exportOptions", Justification = "testing is pending")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ported as it is")]
        private void ExportAssociatedSkins(string sessionId, ResourceIdentity resourceIdentity, ExportedProcessCollection maps, ProcessExportOptions exportOptions, XmlData xmlData, ExportedProcessCollection skinMaps, ref ExportedProcessCollection nestedMaps)
        {
            // skins grows across every map and is merged into skinMaps after each skin, so every
            // merge hands over all earlier skins again as well.
            ExportedProcessCollection skins = new ExportedProcessCollection();

            foreach (ExportedProcess mapInProcess in maps)
            {
                // check whether the process is a map or a case type.
                var processReader = new ProcessReader();

                int processType;

                // The map type is read by id from the store, so the stored type, not
                // exportOptions.ProcessType, decides which branch runs.
                processType = processReader.GetMapProcessType(mapInProcess.Process.Id);
                if (processType != (int)ProcessType.BusinessCase)
                {
                    SkinCollection skinCollection = null;
                    if ((exportOptions.SkinData != null) && exportOptions.SkinData.TemplateId.Equals(mapInProcess.Process.Id, StringComparison.OrdinalIgnoreCase))
                    {
                        skinCollection = exportOptions.SkinData.Skins;
                    }
                    else
                    {
                        skinCollection = GetSkinsByTemplate(sessionId, mapInProcess.Process.Id);
                    }

                    // create a file to export the Skin for a map
                    foreach (Skin skin in skinCollection)
                    {
                        ExportedProcess exportedSkin = new ExportedProcess();
                        // For example, skin S1 at version 2 is named S1_V2.xml here, while skins
                        // exported on the case path below are named plain S1.xml.
                        exportedSkin.FileName = skin.SkinId + "_V" + skin.Version.ToString() + ".xml";
                        // && binds tighter than ||, so this reads: in an SPA export, the skin is
                        // taken only when skinMaps has no entry with this skin id, the helper's
                        // Skins list exists, and that list has no file with this name or the
                        // unversioned "<SkinId>.xml" that case skins and selected skins carry.
                        // Outside an SPA export every skin is taken.
                        if ((exportOptions.IsSpaExport && !skinMaps.Any((i) => { return i.Process.Id == skin.SkinId; })) && exportOptions.SpaPackageExportHelper.Skins != null && !exportOptions.SpaPackageExportHelper.Skins.Any((i) => { return i.FileName == exportedSkin.FileName || i.FileName == skin.SkinId + ".xml"; }) || (!exportOptions.IsSpaExport))
                        {
                            // The lock holder is cleared on the skin object from the collection,
                            // which is the caller's SkinData when that was used.
                            skin.LockedByResource = null;
                            SkinIdentity skinIdentity = new SkinIdentity();
                            skinIdentity.Id = skin.SkinId;
                            skinIdentity.Name = skin.SkinName;
                            skinIdentity.Version = skin.Version;

                            // The skin XML is produced by ExportProcessSkin from the id, name and
                            // version, not from the Skin object in hand.
                            string xml = ExportProcessSkin(sessionId, skinIdentity);

                                ExportedProcess skinXmlExport = new ExportedProcess();
                                skinXmlExport.Process.Id = skin.SkinId;
                                skinXmlExport.Process.Name = skin.SkinName;
                                skinXmlExport.Process.Version = skin.Version;
                                skinXmlExport.FileName = skin.SkinId + "_V" + skin.Version.ToString() + ".xml";
                                skinXmlExport.Xml = xml;
                                skins.Add(skinXmlExport);

                            skinMaps.AddUniqueData(skins);
                            ProcessIdentityCollection associatedMaps = new ProcessIdentityCollection();
                            GetAssociatedMaps(sessionId, mapInProcess.Process, associatedMaps);
                            // The skin XML and the map's associated maps together decide which
                            // overridden maps and trigger-referenced maps are exported with this
                            // skin.
                            ExportedProcessCollection overridenMaps = GetOverridenMapsAndMapsUsedInTriggers(sessionId, resourceIdentity, exportOptions, xml, associatedMaps);

                            if (exportOptions.IsSpaExport)
                            {
                                // In a Spa export the dependent maps are exported through
                                // ExportChildMaps into nestedMaps, with skinMaps passed along.
                                // Outside one they are added to skinMaps as they are.
                                ExportChildMaps(sessionId, resourceIdentity, overridenMaps, exportOptions, ref nestedMaps, xmlData, skinMaps);
                            }
                            else
                            {
                                skinMaps.AddUniqueData(overridenMaps);
                            }
                        }

                    }
                }
                else
                {
                    ProcessIdentityCollection processWithCaseDefinitions = null;
                    // Any failure of this lookup is swallowed and leaves the list null. The line
                    // after the catch turns null into an empty list, so the case's own skins are
                    // still exported.
                    try
                    {
                        // Exclude the case check
                        processWithCaseDefinitions = GetProcessesAssociatedWithCaseDefinition(sessionId, mapInProcess.Process);
                    }
                    catch
                    {
                    }

                    processWithCaseDefinitions = processWithCaseDefinitions ?? new ProcessIdentityCollection();

                    // Add the current map as well.
                    processWithCaseDefinitions.Add(mapInProcess.Process);

                    // Add the Skins of the Maps which are associated with the other Case Definitions; bcz of new requirements.
                    if (processWithCaseDefinitions != null)
                    {
                        // The list now holds the case itself plus each associated process, so
                        // skins from all of them are exported.
                        foreach (ProcessIdentity processIdentity in processWithCaseDefinitions)
                        {
                            SkinCollection tempSkinCollection = null;
                            if ((exportOptions.SkinData != null) && exportOptions.SkinData.TemplateId.Equals(processIdentity.Id, StringComparison.OrdinalIgnoreCase))
                            {
                                tempSkinCollection = exportOptions.SkinData.Skins;
                            }
                            else
                            {
                                tempSkinCollection = GetSkinsByTemplate(sessionId, processIdentity.Id);
                            }

                            // create a file to export the Skin for a map
                            if (tempSkinCollection != null)
                            {
                                foreach (Skin skin in tempSkinCollection)
                                {
                                    // Unlike the map branch, the Spa check here looks only at
                                    // skinMaps and not at the package helper's Skins list.
                                    if ((exportOptions.IsSpaExport && !skinMaps.Any((i) => { return i.Process.Id == skin.SkinId; })) || (!exportOptions.IsSpaExport))
                                    {
                                        skin.LockedByResource = null;
                                        SkinIdentity skinIdentity = new SkinIdentity();
                                        skinIdentity.Id = skin.SkinId;
                                        skinIdentity.Name = skin.SkinName;
                                        skinIdentity.Version = skin.Version;

                                        string xml = ExportProcessSkin(sessionId, skinIdentity);
                                        ExportedProcess skinXmlExport = new ExportedProcess();
                                        skinXmlExport.Process.Id = skin.SkinId;
                                        skinXmlExport.Process.Name = skin.SkinName;
                                        skinXmlExport.Process.Version = skin.Version;
                                        skinXmlExport.FileName = skin.SkinId + ".xml";
                                        skinXmlExport.Xml = xml;
                                        skins.Add(skinXmlExport);

                                        skinMaps.AddUniqueData(skins);

                                        // Add maps which are overridden by MapCase and the maps which are used in trigger steps in overridden maps.
                                        ProcessIdentityCollection associatedMaps = new ProcessIdentityCollection();
                                        // Associated maps are looked up for the case map itself,
                                        // not for processIdentity, the process that owns this
                                        // skin.
                                        GetAssociatedMaps(sessionId, mapInProcess.Process, associatedMaps);
                                        ExportedProcessCollection overridenMaps = GetOverridenMapsAndMapsUsedInTriggers(sessionId, resourceIdentity, exportOptions, xml, associatedMaps);

                                        if (exportOptions.IsSpaExport)
                                        {
                                            ExportChildMaps(sessionId, resourceIdentity, overridenMaps, exportOptions, ref nestedMaps, xmlData, skinMaps);
                                        }
                                        else
                                        {
                                            skinMaps.AddUniqueData(overridenMaps);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (exportOptions.IsSpaExport)
            {
                // nestedMaps is merged into the helper's Processes once, after every map is
                // handled, including anything it already held when the method was called.
                exportOptions.SpaPackageExportHelper.Processes.AddUniqueData(nestedMaps);
            }
        }

        #endregion IProcessService Members
    }
}
