/*
 * Imports one exported process file and builds a ProcessImportError report of how the import went.
 * InternalImportMap reads the maps and header info from the exported XML. It stops early if that
 * read fails, or if business rules are being skipped and the parent is a business rule. Otherwise
 * it runs ConvertFromXml with an output object passed through the options, then copies that
 * output's error and warning collections into the report. The skin helpers pull id, name and
 * version from two skin XML layouts. ImportResourceExtensionEntityDefinition merges an imported
 * resource extension definition into the stored one and records rollback data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.XPath;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Processes;

using Newtonsoft.Json;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.BusinessRules;
using System.Threading.Tasks;
using SPJ = System.Threading.Tasks.Task;
using DalsaTix.Common.Logging;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// -- Retained by Capture -- Performs the conversion of process objects' persistence to xml and those xml into objects and the saving therof. Process objects can be wrapped or exported from Sites and therefore dependency on Sites has to be severed.
    /// </summary>
    public partial class ProcessesImporterExporter : IXmlConvertible
    {
        /// <summary>
        /// Imports the data in an .AKP process file into the database as part of a solution import operation. 
        /// The data has been exported from the file system and is passed in as an object for imports after the initial creation of a solution.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA2241:Provide correct arguments to formatting methods", Justification = "Needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Valid Data")]
        public ProcessImportError InternalImportMap(ExportedProcess exportedProcess, ProcessImportOptions importOptions, ConnectorDeploymentPropertyCollection connectorDeploymentPropertyCollection = null, bool isSpaPackageImport = false)
        {
            // Both arguments are checked up front because every later branch reads from them,
            // including the catch blocks that copy the file name into the report.
            ArgumentValidator.ValidateForNotNull("exportedProcessData", exportedProcess);
            ArgumentValidator.ValidateForNotNull("importOptions", importOptions);

            // This report is the single return value. If the read step aborts, it stays with only
            // what the first catch put in, or stays empty when the abort came from the business
            // rule check.
            ProcessImportError resultantProcessImportReport = new ProcessImportError();

            var reader = new ProcessReader();
            ImportProcessData exportedProcessData = null;
            bool importingOfAKPAborted = false;

            try
            {
                exportedProcessData = reader.GetMapsAndInfoInXml(exportedProcess.Xml, importOptions.ImportCategories);
                // When forms are imported without their business rules and this file's parent is
                // itself a business rule, the file is skipped silently. No error is added, so the
                // caller receives a report with IsProcessImported left unset.
                if (importOptions.IgnoreBusinessRulesForForms && Enums.IsBusinessRule((ProcessType)exportedProcessData.ParentProcessType))
                    importingOfAKPAborted = true;

                exportedProcess.Process = exportedProcessData.ParentProcess;
            }
            catch (UserException e)
            {
                // Marks the read as failed so the conversion phase is skipped. The error text
                // comes from the error code's string table rather than from the exception message.
                importingOfAKPAborted = true;

                ImportErrorsInfo errorinfo = new ImportErrorsInfo();
                errorinfo.FailedReason = ErrorStrings.GetErrorString(e.ErrorCode);

                resultantProcessImportReport.FileName = exportedProcess.FileName;
                resultantProcessImportReport.Errors.Add(errorinfo);

                // exportedProcessData is null if GetMapsAndInfoInXml itself threw. It is only set
                // if the failure came afterwards, from the business rule check, so the process
                // details are copied only in that case.
                if (exportedProcessData != null)
                {
                    resultantProcessImportReport.Process = exportedProcessData.ParentProcess;
                    resultantProcessImportReport.ProcessType = exportedProcessData.ParentProcessType;
                }
            }

            //don't continue if reading of AKP file failed
            if (!importingOfAKPAborted)
            {
                ProcessImportOutput importOutput = new ProcessImportOutput();
                bool importFailed = false;
                // The options object carries the conversion settings and an output sink into
                // ConvertFromXml. SaveAndRelease is forced off for every file imported through
                // this path.
                importOptions.SaveAndRelease = false;
                // If ConvertFromXml throws, the local importOutput is still this same instance, so
                // the catch below can read any clashing variable lists set on it through
                // importOptions.
                importOptions.ImportOutput = importOutput;

                try
                {
                    XmlData processData = new XmlData(exportedProcess.Xml);

                    // Import process from the xml.
                    this.ExportConnectorDeploymentPropertyCollection = connectorDeploymentPropertyCollection;
                    // Conversion result replaces the local output. From here on, the warning and
                    // error collections read below come from the returned object.
                    importOutput = (ProcessImportOutput)ConvertFromXml(processData, importOptions);
                }
                catch (UserException e)
                {
                    importFailed = true;

                    resultantProcessImportReport.FileName = exportedProcess.FileName;
                    resultantProcessImportReport.Process = exportedProcess.Process;
                    // exportedProcessData is non-null here because the read phase succeeded to
                    // reach this branch.
                    resultantProcessImportReport.ProcessType = exportedProcessData.ParentProcessType;

                    // Account for the known exceptions and add the exceptions to the import result.                                        
                    switch (e.ErrorCode)
                    {
                        // Clashing data fields are a hard failure. The report is rebuilt from
                        // scratch and gets one Variable error listing the clashing names, and no
                        // error at all if the clash list is empty.
                        case ErrorCode.UnknownDataFieldExpectedAsDataFieldOrValueStoredInDataField:
                            {
                                resultantProcessImportReport = new ProcessImportError(); // The failure is hard and but we still want to report the clashing variables.
                                if (importOutput.ClashingVariables != null && importOutput.ClashingVariables.Count > 0)
                                {
                                    ImportErrorsInfo error = new ImportErrorsInfo();
                                    error.ErrorCode = (int)e.ErrorCode;
                                    error.FailedReason = ErrorStrings.GetErrorString(e.ErrorCode);
                                    error.ImportErrorType = ImportErrorType.Variable;
                                    error.Errors = importOutput.ClashingVariables;

                                    resultantProcessImportReport.Errors.Add(error);
                                }
                            }
                            break;

                        // Both type-clash codes share one handler. It lists the clashing variables
                        // under a VariableType error, and adds nothing when that list is null or
                        // empty.
                        case ErrorCode.DataDefinitionAssignmentClashedForProcessFormVariableOrActiveX:
                        case ErrorCode.DataDefinitionAssignmentClashedForDataFieldAndFormVariable:
                            {
                                if (importOutput.ClashingTypesVariables != null && importOutput.ClashingTypesVariables.Count > 0)
                                {
                                    ImportErrorsInfo error = new ImportErrorsInfo();
                                    error.ErrorCode = (int)e.ErrorCode;
                                    error.FailedReason = ErrorStrings.GetErrorString(e.ErrorCode);
                                    error.ImportErrorType = ImportErrorType.VariableType;
                                    error.Errors = importOutput.ClashingTypesVariables;

                                    resultantProcessImportReport.Errors.Add(error);
                                }
                            }
                            break;

                        // These identity and document classification cases use the exception's own
                        // message as the reason, not the generic text for the code. Each adds one
                        // Process error.
                        case ErrorCode.IdentityAlreadyExists:
                            {
                                ImportErrorsInfo error = new ImportErrorsInfo();
                                error.ErrorCode = (int)e.ErrorCode;
                                error.FailedReason = e.Message;
                                error.ImportErrorType = ImportErrorType.Process;

                                resultantProcessImportReport.Errors.Add(error);
                            }
                            break;

                        case ErrorCode.DocumentClassificationVariableAlreadyAssignedByOtherInputMap:
                            {
                                ImportErrorsInfo error = new ImportErrorsInfo();
                                error.ErrorCode = (int)e.ErrorCode;
                                error.FailedReason = e.Message;
                                error.ImportErrorType = ImportErrorType.Process;

                                resultantProcessImportReport.Errors.Add(error);
                            }
                            break;

                        case ErrorCode.DocumentClassificationVariableAlreadyUsed:
                        case ErrorCode.DocumentClassificationVariableAlreadyUsedByOtherInputMap:
                            {
                                ImportErrorsInfo error = new ImportErrorsInfo();
                                error.ErrorCode = (int)e.ErrorCode;
                                error.FailedReason = e.Message;
                                error.ImportErrorType = ImportErrorType.Process;

                                resultantProcessImportReport.Errors.Add(error);
                            }
                            break;

                        // A warning code thrown as an exception is still reported as a failed
                        // import, because importFailed is already set. Its message only goes into
                        // a Process warning entry.
                        case ErrorCode.ProcessImportWarning:
                            {
                                ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                                warninginfo.ImportWarningType = ImportWarningType.Process;
                                // Ensures the warning list exists before the message is added to
                                // it.
                                warninginfo.Warnings = warninginfo.Warnings ?? new StringCollection();
                                warninginfo.Warnings.Add(e.Message);

                                resultantProcessImportReport.Warnings.Add(warninginfo);
                            }
                            break;

                        // Any other error code becomes a single Process error, with the text
                        // looked up from the code.
                        default:
                            {
                                ImportErrorsInfo error = new ImportErrorsInfo();
                                error.ErrorCode = (int)e.ErrorCode;
                                error.FailedReason = ErrorStrings.GetErrorString(e.ErrorCode);
                                error.ImportErrorType = ImportErrorType.Process;

                                resultantProcessImportReport.Errors.Add(error);
                            }
                            break;
                    }
                }

                // Only a conversion that completed without a UserException reaches this block.
                // Every collection on importOutput read below must therefore be non-null on the
                // returned object.
                if (!importFailed)
                {
                    resultantProcessImportReport.IsProcessImported = true;
                    resultantProcessImportReport.FileName = exportedProcess.FileName;
                    resultantProcessImportReport.Process = exportedProcess.Process;
                    resultantProcessImportReport.ProcessType = exportedProcessData.ParentProcessType;
                    // Copies the thread pool result straight from the conversion output.
                    resultantProcessImportReport.ThreadPoolsImported = importOutput.ThreadPoolsImported;

                    //Add web service security warnings - but only if this is NOT part of an SPA package import!
                    if (!isSpaPackageImport && importOutput.WebServicesWarningCollection.Count > 0)
                    {
                        ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                        warninginfo.ImportWarningType = ImportWarningType.WebServiceSecurityTokenMissing;
                        // The output's collection is attached by reference, not copied into a new
                        // list.
                        warninginfo.Warnings = importOutput.WebServicesWarningCollection;

                        resultantProcessImportReport.Warnings.Add(warninginfo);
                    }

                    //Add Custom Oauth servers security warnings - but only if this is NOT part of an SPA package import!
                    if (!isSpaPackageImport && importOutput.OAuthServersWarningCollection.Count > 0)
                    {
                        ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                        warninginfo.ImportWarningType = ImportWarningType.OAuthServersSecurityWarning;
                        warninginfo.Warnings = importOutput.OAuthServersWarningCollection;

                        resultantProcessImportReport.Warnings.Add(warninginfo);
                    }

                    //Add Local assemblies broken reference warnings - but only if this is NOT part of an SPA package import!
                    if (!isSpaPackageImport && importOutput.LocalDotNetAssemblies.Count > 0)
                    {
                        ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                        warninginfo.ImportWarningType = ImportWarningType.LocalDotNetAssemblies;
                        warninginfo.Warnings = importOutput.LocalDotNetAssemblies;

                        resultantProcessImportReport.Warnings.Add(warninginfo);
                    }

                    //Add Data Model warnings
                    if (importOutput.DataModelWarningCollection.Count > 0)
                    {
                        ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                        warninginfo.ImportWarningType = ImportWarningType.DataModel;
                        warninginfo.Warnings = importOutput.DataModelWarningCollection;

                        resultantProcessImportReport.Warnings.Add(warninginfo);
                    }

                    // Add Data groupings warnings
                    if (importOutput.DataGroupingsWarningCollection.Count > 0)
                    {
                        ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                        warninginfo.ImportWarningType = ImportWarningType.DataGroupings;
                        warninginfo.Warnings = importOutput.DataGroupingsWarningCollection;

                        resultantProcessImportReport.Warnings.Add(warninginfo);
                    }

                    // Capture rules errors.
                    if (importOutput.BusinessRulesErrorCollection.Count > 0)
                    {
                        string errorResult = GetRuleErrorText(importOutput.BusinessRulesErrorCollection);

                        ImportErrorsInfo error = new ImportErrorsInfo();
                        error.ImportErrorType = ImportErrorType.Process;
                        error.FailedReason = errorResult;
                        error.Errors.Add(errorResult);

                        resultantProcessImportReport.Errors.Add(error);
                    }

                    // Construct warning messages from capture rules and process warnings.
                    string warningResult = string.Empty;
                    if (importOutput.ProcessWarningCollection.Count > 0)
                    {
                        warningResult = GetDuplicateProcessWarningText(importOutput.ProcessWarningCollection);
                    }

                    if (importOutput.BusinessRulesWarningCollection.Count > 0)
                    {
                        string rulesResult = GetRuleWarningText(importOutput.BusinessRulesWarningCollection);

                        if (!string.IsNullOrEmpty(warningResult))
                        {
                            warningResult += "<BR>";
                        }

                        warningResult += rulesResult;
                    }

                    // Add a warning or a collection of warnings and/or an error to the import report.
                    if (!string.IsNullOrEmpty(warningResult))
                    {
                        ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                        warninginfo.ImportWarningType = ImportWarningType.Process;
                        warninginfo.Warnings.Add(warningResult);

                        resultantProcessImportReport.Warnings.Add(warninginfo);
                    }

                    //Add the warning of Entity Definitions
                    if (importOutput.EntityDefinitionsWarningCollection.Count > 0)
                    {
                        string warningString = GetImportFailureWarning(importOutput.EntityDefinitionsWarningCollection, "Entity Definition");
                        if (!string.IsNullOrEmpty(warningString))
                        {
                            ImportWarningsInfo info = new ImportWarningsInfo();
                            info.ImportWarningType = ImportWarningType.EntityDefinition;
                            info.Warnings.Add(warningString);

                            resultantProcessImportReport.Warnings.Add(info);
                        }
                    }

                    //Add the warning of Checklists and checklist items
                    if (importOutput.ChecklistsWarningCollection.Count > 0)
                    {
                        ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                        warninginfo.ImportWarningType = ImportWarningType.ChecklistItems;
                        string warningString = GetImportFailureWarning(importOutput.ChecklistsWarningCollection, "Checklist item");
                        warninginfo.Warnings.Add(warningString);

                        resultantProcessImportReport.Warnings.Add(warninginfo);
                    }

                    //Add the warning of DataModel: Static Data Lists
                    if (importOutput.StaticDataWarningCollection.Count > 0)
                    {
                        ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                        warninginfo.ImportWarningType = ImportWarningType.StaticDataList;
                        string warningString = GetImportFailureWarning(importOutput.StaticDataWarningCollection, "Lookup");
                        warninginfo.Warnings.Add(warningString);

                        resultantProcessImportReport.Warnings.Add(warninginfo);
                    }

                    //Add the warning of Document Type Variants
                    if (importOutput.DocumentTypeVariantWarningCollection.Count > 0)
                    {
                        ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                        warninginfo.ImportWarningType = ImportWarningType.DocumentTypeVariant;
                        string warningString = GetImportFailureWarning(importOutput.DocumentTypeVariantWarningCollection, "Document Type Variant");
                        warninginfo.Warnings.Add(warningString);

                        resultantProcessImportReport.Warnings.Add(warninginfo);
                    }

                    //Add the Resource Extensions Error
                    if (importOutput.ResourceExtensionWarningCollection.Count > 0)
                    {
                        string warningString = GetImportFailureWarning(importOutput.ResourceExtensionWarningCollection, "Resource Extension");
                        if (!string.IsNullOrEmpty(warningString))
                        {
                            ImportErrorsInfo info = new ImportErrorsInfo();
                            info.ImportErrorType = ImportErrorType.Process;
                            info.FailedReason = warningString;
                            info.Errors.Add(warningString);

                            resultantProcessImportReport.Errors.Add(info);
                        }
                    }

                    //Add the Resource Warning
                    if (importOutput.ResourceWarningCollection.Count > 0)
                    {
                        // Each key in the resource warning collection gets its own Resource
                        // warning entry, built from that key and its value list. Empty formatted
                        // texts are skipped.
                        foreach (var collection in importOutput.ResourceWarningCollection)
                        {
                            string warningString = GetImportFailureWarning2(collection.Key, collection.Value, "Resource");
                            if (!string.IsNullOrEmpty(warningString))
                            {
                                ImportWarningsInfo info = new ImportWarningsInfo();
                                info.ImportWarningType = ImportWarningType.Resource;
                                info.Warnings.Add(warningString);

                                resultantProcessImportReport.Warnings.Add(info);
                            }
                        }
                    }

                    //Add the Export Connector Mapping Warnings
                    if (importOutput.ExportConnectorMappingWarningCollection.Count > 0)
                    {
                        ImportWarningsInfo warninginfo = new ImportWarningsInfo();
                        warninginfo.ImportWarningType = ImportWarningType.ExportConnectorMapping;
                        warninginfo.Warnings = importOutput.ExportConnectorMappingWarningCollection;

                        resultantProcessImportReport.Warnings.Add(warninginfo);
                    }
                    //Add the Capture Import warnings and errors

                    if (importOutput.CaptureImportResults != null && importOutput.CaptureImportResults.Count > 0)
                    {
                        // The helper combines all capture results into one info object. The loop
                        // below only decides whether that object counts as a warning or an error.
                        ImportWarningsInfo warningAndErrorsInfo = importExportHelper.PopulateCaptureDataImportErrorsAndWarningsIntoProcessWarningsErrors(importOutput.CaptureImportResults);
                        if (warningAndErrorsInfo != null)
                        {
                            // Only the first result whose type is Warning or Failure decides, and
                            // then the loop breaks. Results of other types are passed over. For
                            // example, [Warning, Failure] adds one warning entry and no error.
                            foreach (CaptureImportResult result in importOutput.CaptureImportResults)
                            {
                                if (result.ResultType == ImportResultType.Warning)
                                {
                                    resultantProcessImportReport.Warnings.Add(warningAndErrorsInfo);
                                    break;
                                }
                                else if (result.ResultType == ImportResultType.Failure)
                                {
                                    // The "{0}" format just turns the builder into text, so the
                                    // error reason is the helper's messages with each followed by
                                    // a line break.
                                    string messageformat = "{0}";
                                    StringBuilder sb = new StringBuilder();
                                    foreach (string message in warningAndErrorsInfo.Warnings)
                                    {
                                        sb.AppendLine(message);
                                    }

                                    string warningmessage = string.Format(CultureInfo.CurrentCulture, messageformat, sb);

                                    ImportErrorsInfo error = new ImportErrorsInfo();
                                    error.FailedReason = warningmessage;
                                    error.Errors.Add(warningmessage);

                                    resultantProcessImportReport.Errors.Add(error);
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // On the successful path IsProcessImported is true even if error entries were added
            // from rule, resource extension or capture results.
            return resultantProcessImportReport;
        }

        /// <summary>
        /// This method helps to get the information about the skin file.
        /// </summary>
        public ImportProcessData GetSkinAndInfoInXml(string xml)
        {
            // A null or empty string is rejected before parsing.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("xml", xml);
            // Builds an ImportProcessData whose parent identity is also the only entry in
            // Processes, so callers can treat a skin like a process with one map.
            var exportHelper = new ImportProcessData();

            exportHelper.ParentProcess = new ProcessIdentity();

            exportHelper.Processes = new ProcessIdentityCollection();

            try
            {
                XmlData processData = new XmlData(xml);
                
                //GetSkin information
                XPathNavigator rootNode = processData.XmlDocument.CreateNavigator();
                processData.XmlNode = rootNode;

                // Expects the older layout, a root Skin element with SkinId, SkinName and Version
                // children.
                XPathNavigator navigator = processData.XmlNode.SelectSingleNode("Skin");
                XPathNavigator idNode = navigator.SelectSingleNode("SkinId");
                exportHelper.ParentProcess.Id = idNode.Value;
                
                XPathNavigator nameNode = navigator.SelectSingleNode("SkinName");
                exportHelper.ParentProcess.Name = nameNode.Value;
                
                XPathNavigator versionNode = navigator.SelectSingleNode("Version");
                // ValueAsDouble parses the text as an XML double and throws if the version text is
                // not numeric.
                exportHelper.ParentProcess.Version = versionNode.ValueAsDouble;

                exportHelper.Processes.Add(exportHelper.ParentProcess);
            }
            catch (System.Exception)
            {
                // The exception is rethrown unchanged, so any parse or lookup failure reaches the
                // caller as is.
                throw;
            }

            return exportHelper;
        }

        public Boolean IsSkinFile(String xml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("xml", xml);

            // This is a plain case-sensitive substring test anywhere in the text. A document
            // containing "<SkinEntity" also passes it, so it cannot tell the two skin layouts
            // apart on its own.
            return xml.Length > 0 && xml.Contains("<Skin");
        }


        /// <summary>
        /// This method helps to get the information about the skin file.
        /// </summary>
        public ImportProcessData Get55SkinAndInfoInXml(string xml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("xml", xml);
            var exportHelper = new ImportProcessData();

            exportHelper.ParentProcess = new ProcessIdentity();

            exportHelper.Processes = new ProcessIdentityCollection();

            try
            {
                XmlData processData = new XmlData(xml);
                
                //GetSkin information
                XPathNavigator rootNode = processData.XmlDocument.CreateNavigator();
                processData.XmlNode = rootNode;

                // The newer layout uses a SkinEntity root with a SkinID child, where the capital D
                // differs from the older SkinId. The name and version lookups are the same as in
                // GetSkinAndInfoInXml.
                XPathNavigator navigator = processData.XmlNode.SelectSingleNode("SkinEntity");
                XPathNavigator idNode = navigator.SelectSingleNode("SkinID");
                exportHelper.ParentProcess.Id = idNode.Value;
                
                XPathNavigator nameNode = navigator.SelectSingleNode("SkinName");
                exportHelper.ParentProcess.Name = nameNode.Value;
                
                XPathNavigator versionNode = navigator.SelectSingleNode("Version");
                exportHelper.ParentProcess.Version = versionNode.ValueAsDouble;

                exportHelper.Processes.Add(exportHelper.ParentProcess);
            }
            catch (System.Exception)
            {
                throw;
            }

            return exportHelper;
        }

        public Boolean Is55SkinFile(String xml)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("xml", xml);

            // Matches the newer skin root tag by substring, so a true result here implies
            // IsSkinFile is also true.
            return xml.Length > 0 && xml.Contains("<SkinEntity");
        }
            
        #region DataDefinitons

        /// <summary>
        /// This API will add a new resourceExtension entity definition and upgrade an existing one.
        /// </summary>
        /// <param name="importedResourceExtensionDefinition">The resource extension to be imported.</param>
        /// <param name="importResourceExtensions">Whether or not to commit the resource extension. False if a new resource extension is already defined.</param>
        /// <param name="rollbackLog">Rollback log, which is needed for solution import rollback.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "Required to pass rollbackLog as ref parameter.")]
        public void ImportResourceExtensionEntityDefinition(SPPEntityDefinition importedResourceExtensionDefinition, bool importResourceExtensions, bool redraw, ref RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull("importedResourceExtensionDefinition", importedResourceExtensionDefinition);

            // Rollback data is only kept when the server allows solution rollback. Otherwise
            // previousData stays empty and the log is left alone.
            bool allowSolutionRollback = DalsaTix.Core.Model.GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
            ProcessDataFieldEntityCollection previousData = new ProcessDataFieldEntityCollection();
            var reader = new ServerReader();
            SPPEntityDefinition exportedResourceExtensionDefinition = reader.GetResourceEntityDef();
            if (allowSolutionRollback && exportedResourceExtensionDefinition != null)
            {
                // Copies the stored fields into a separate collection before the merge below adds
                // to the stored collection. This keeps the pre-import field list available for the
                // rollback entry.
                previousData.AddRange(exportedResourceExtensionDefinition.Entity.DataFieldsEntity.Fields);
            }

            DalsaTix.Core.Model.Server.ServerSettings settings = reader.GetServerSettings();

            // Check if the resource extension has already been defined, then Add/Update the Resource Extension Entity Definition
            if (exportedResourceExtensionDefinition != null && importedResourceExtensionDefinition != null)
            {
                // Takes over the stored identity, so the write below updates the existing
                // definition instead of creating a second one.
                importedResourceExtensionDefinition.Identity = exportedResourceExtensionDefinition.Identity;

                // Add any new fields
                foreach (ProcessDataFieldEntity fieldEntity in importedResourceExtensionDefinition.Entity.DataFieldsEntity.Fields)
                {
                    // An imported field is new only if no stored field shares its ID or its name.
                    // For example, stored {A:1, B:2} and imported {A:1, C:3} append only C.
                    if (!exportedResourceExtensionDefinition.Entity.DataFieldsEntity.Fields.Any(x => x.Field.ID == fieldEntity.Field.ID || x.Field.Name == fieldEntity.Field.Name))
                    {
                        exportedResourceExtensionDefinition.Entity.DataFieldsEntity.Fields.Add(fieldEntity);

                        // if any new fields are to be added then the resource extension needs to be redrawn if it is not redrawn already
                        importResourceExtensions = true;
                    }
                }

                // The imported definition now carries the merged stored list, so stored fields
                // missing from the file are kept rather than dropped.
                importedResourceExtensionDefinition.Entity.DataFieldsEntity.Fields = exportedResourceExtensionDefinition.Entity.DataFieldsEntity.Fields;
            }

            ServerWriter writer = new ServerWriter();
            // Add the Resource Extension Entity Definition
            writer.AddEntityDefinition(importedResourceExtensionDefinition,
                                       resource,
                                       true,
                                       true,
                                       DataFormat.Xml,
                                       redraw);

            // Server settings and the rollback log are touched only when the caller asked to
            // commit, or when the merge added a field.
            if (importResourceExtensions && importedResourceExtensionDefinition != null)
            {
                // The server's resource extension id is filled in only if none is set yet, and an
                // existing id is never replaced.
                if (string.IsNullOrEmpty(settings.ServerEntity.ResourceExtensionId) && !string.IsNullOrEmpty(importedResourceExtensionDefinition.Identity.ID))
                {
                    settings.ServerEntity.ResourceExtensionId = importedResourceExtensionDefinition.Identity.ID;
                    
                    if (resource != null)
                        settings.LastModifiedBy = resource.Id;
                    
                    writer.UpdateServerSettings(settings, resource, true);
                }

                if (allowSolutionRollback && rollbackLog != null)
                {
                    // No stored definition before the import means the rollback log records the
                    // new identity. Otherwise it records the definition as modified.
                    if (exportedResourceExtensionDefinition == null)
                    {
                        rollbackLog.InitializeNewItems();
                        rollbackLog.NewItems.ResourceExtensions.Add(importedResourceExtensionDefinition.Identity);
                    }
                    else
                    {
                        rollbackLog.InitializeModifiedItems();
                        // This happens after the write, so it changes only the logged copy. The
                        // rollback entry holds the field list from before this import, not the
                        // merged one.
                        importedResourceExtensionDefinition.Entity.DataFieldsEntity.Fields = previousData;
                        rollbackLog.ModifiedItems.ResourceExtensions.Add(importedResourceExtensionDefinition);
                    }
                }
            }
        }
        #endregion
    }
}
