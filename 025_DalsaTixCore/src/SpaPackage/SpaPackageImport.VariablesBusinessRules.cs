/*
 * Imports server-level variables and business rules from an SPA package, recording per-item
 * outcomes in spaPackageImportResult. Both kinds of server variable are read from the XML of the
 * first exported item, filtered, tied to a process summary built from GlobalSettings.ServerId, and
 * saved in one batch each through importExportHelper. Business rules are deduplicated, reduced to
 * those not already saved, and each one is saved as a rule process. That process is filled from
 * the matching exported process map when one exists. Each rule's process is then queued in
 * importOptions.Processes, and the exported processes used for rules are removed from the caller's
 * exportedProcessCollection at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Server;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Factories;
using Galtarix.TaldeRo.Install.Common;

namespace DalsaTix.Core.SpaPackage
{
    /// <summary>
    /// SPA Package
    /// </summary>
    public partial class SpaPackageImport
    {
        /// <summary>
        /// Saves the server variables and server XML expression variables that the package carries,
        /// applying values and ownership from the per-variable import options.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "okay for now"),
        System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "okay for now")]
        /// <summary>
        /// ImportServerVariables
        /// </summary>
        /// <param name="exportedServerVariables"></param>
        /// <param name="exportedServerXmlExpressionVariables"></param>
        /// <param name="importOptions"></param>
        /// <param name="spaPackageImportResult"></param>
        /// <param name="spaPackageImportExportData"></param>
        /// <param name="childPackagesToImport"></param>
        public void InternalImportServerVariables(SpaExportedItemCollection exportedServerVariables,
                                                  SpaExportedItemCollection exportedServerXmlExpressionVariables,
                                                  SpaPackageImportOptions importOptions,
                                                  SpaPackageImportResult spaPackageImportResult,
                                                  SpaPackageImportExportData spaPackageImportExportData,
                                                  IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // Nothing is imported unless the options, their server variable list and the package
            // data are all present. A null or empty exported collection only skips its own half.
            if (importOptions != null && importOptions.ServerVariablesCollection != null && spaPackageImportExportData != null)
            {
                // Server variables have no real process, so both batches are tied to an identity
                // whose Id is the server id and whose Version is 0, shared by the two saves below.
                ProcessIdentity processIdentity = new ProcessIdentity
                {
                    Id = GlobalSettings.ServerId,
                    Version = 0
                };
                var processSummary = new ProcessSummary(processIdentity);

                if (exportedServerVariables != null && exportedServerVariables.Count > 0)
                {
                    // Only the first exported item's XML is deserialized. Any further items in the
                    // collection are not read.
                    var exportedServerVariablesCollection = (VariableCollection)XmlConverter.ConvertFromXml(exportedServerVariables[0].Xml, typeof(VariableCollection));
                    VariableCollection serverVariablesCollection = new VariableCollection();
                    foreach (Variable serverVariable in exportedServerVariablesCollection)
                    {
                        // The filter is applied per variable id, so a variable excluded for this
                        // package or its child packages never reaches the save batch.
                        if (CanImportItem(serverVariable.Identity.Id, SpaPackageArtifactType.ServerVariable, spaPackageImportExportData, childPackagesToImport, importOptions))
                        {
                            // The saved object is a new instance from the factory for the same
                            // VariableType and processSummary, with all exported data cloned into
                            // it. The deserialized object is not itself saved.
                            Variable variable = VariableFactory.CreateVariable(serverVariable.VariableType, processSummary);
                            variable.CloneFullData(serverVariable);
                            // Check if variable is already exists or not (may be overwrite)
                            SpaPackageItemImportOptions<Variable> spaPackageItemImportOptions = importOptions.ServerVariablesCollection.Find(delegate(SpaPackageItemImportOptions<Variable> x)
                            {
                                return x.Identity.Identity.Id == serverVariable.Identity.Id;
                            });
                            if (spaPackageItemImportOptions != null)
                            {
                                // The option's value replaces the exported value, except for
                                // PasswordRuleTable and DataRuleTable, which keep the cloned
                                // value. The check reads the option's VariableType, not the
                                // exported variable's.
                                if ((spaPackageItemImportOptions.Identity.VariableType != VariableType.PasswordRuleTable) && (spaPackageItemImportOptions.Identity.VariableType != VariableType.DataRuleTable))
                                {
                                    variable.Value = spaPackageItemImportOptions.Identity.Value;
                                }
                                // Ownership moves to the server only for variables that have an
                                // option entry. Others keep the owner cloned from the package.
                                variable.Identity.OwnerId = GlobalSettings.ServerId;
                            }
                            // The category is taken from the exported variable, not the clone. It
                            // is the same data after CloneFullData.
                            UpdateCategory(serverVariable.Category);
                            serverVariablesCollection.Add(variable);
                        }
                    }
                    // Saved once for the whole batch. OverwriteExistingServerVariables decides how
                    // variables that already exist are handled.
                    importExportHelper.SaveServerVariables(processIdentity, serverVariablesCollection, importOptions.OverwriteExistingServerVariables, spaPackageImportResult);
                }

                if (exportedServerXmlExpressionVariables != null && exportedServerXmlExpressionVariables.Count > 0)
                {
                    // This is a lazy filter, re-enumerated for each exported variable below. It
                    // holds the package's listed expression variables whose id has no entry in the
                    // server variable options.
                    IEnumerable<ImportExportPackageSummary<VariableIdentity>> serverVariablesCollection = spaPackageImportExportData.ServerXmlExpressionVariables.Where(x => !importOptions.ServerVariablesCollection.Exists(y => y.Identity.Identity.Id == x.Identity.Id));
                    var exportedServerVariablesCollection = (XmlExpressionVariableCollection)XmlConverter.ConvertFromXml(exportedServerXmlExpressionVariables[0].Xml, typeof(XmlExpressionVariableCollection));
                    VariableCollection serverVariablesCollection1 = new VariableCollection();
                    foreach (XmlExpressionVariable serverVariable in exportedServerVariablesCollection)
                    {
                        // Inverts the set above: an exported expression variable is skipped when
                        // the package lists it and no option exists for it. Example: the package
                        // lists A and B, and options hold only A; the set is {B}, so A is
                        // imported, B is skipped, and an unlisted C is imported.
                        if (!serverVariablesCollection.Any(x => x.Identity.Id == serverVariable.Identity.Id))
                        {
                            // Unlike regular server variables, the deserialized object itself is
                            // rebound to the server process summary and saved, with no factory
                            // copy.
                            serverVariable.ProcessSummary = processSummary;
                            UpdateCategory(serverVariable.Category);
                            serverVariablesCollection1.Add(serverVariable);
                        }
                    }
                    // Uses the same overwrite flag as the regular server variables.
                    importExportHelper.SaveExpressionVariables(processIdentity, serverVariablesCollection1, importOptions.OverwriteExistingServerVariables, spaPackageImportResult);
                }
            }
        }

        /// <summary>
        /// ImportBusinessRules
        /// </summary>
        /// <param name="exportedBusinessRules"></param>
        /// <param name="exportedProcessCollection"></param>
        /// <param name="importOptions"></param>
        /// <param name="spaPackageImportResult"></param>
        /// <param name="spaPackageImportExportData"></param>
        /// <param name="childPackagesToImport"></param>
        public void InternalImportBusinessRules(SpaExportedItemCollection exportedBusinessRules,
                                                ExportedProcessCollection exportedProcessCollection,
                                                SpaPackageImportOptions importOptions,
                                                SpaPackageImportResult spaPackageImportResult,
                                                SpaPackageImportExportData spaPackageImportExportData,
                                                IList<SpaPackageImportExportData> childPackagesToImport,
                                                ResourceIdentity resource)
        {
            // Collects the exported processes consumed by business rules; the loop at the end
            // removes them from exportedProcessCollection. It stays empty when the guard below
            // fails or no process map matches.
            ExportedProcessCollection businessRuleProcessData = new ExportedProcessCollection();
            // spaPackageImportResult must not be null past this point, because its RollbackLog is
            // read before the loop.
            if (importOptions != null && exportedBusinessRules != null && exportedBusinessRules.Count > 0 && spaPackageImportExportData != null)
            {
                CategoryReader categoryReader = new CategoryReader();
                // As with variables, only the first exported item's XML is read.
                var businessRules = (BusinessRuleCollection)XmlConverter.ConvertFromXml(exportedBusinessRules[0].Xml, typeof(BusinessRuleCollection));
                BusinessRuleCollection businessRuleCol = new BusinessRuleCollection();
                // businessRuleCol is passed to RemoveDuplicateBusinessRules with the deserialized
                // rules, then replaced by what RemoveSavedBusinessRules returns. The loop works
                // only on that final collection.
                RemoveDuplicateBusinessRules(businessRules, businessRuleCol);
                businessRuleCol = RemoveSavedBusinessRules(businessRuleCol);
                // The rollback settings are read once before the loop and reused for every rule.
                var serverSettings = GlobalSettings.ServerSettings;
                var serverEntity = serverSettings.ServerEntity;
                var allowSolutionRollback = serverEntity.AllowSolutionRollback;
                var rollbackLog = spaPackageImportResult.RollbackLog;
                foreach (BusinessRule businessRule in businessRuleCol)
                {
                    if (CanImportItem(businessRule.Identity.Id, SpaPackageArtifactType.BusinessRule, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        string strCategoryID = businessRule.CategoryIdentity.Id;
                        businessRule.Version = businessRule.Identity.Version;

                        // Back-fills the owning process id into every package summary entry for
                        // this rule (id compared case-insensitively) that has none yet. Entries
                        // that already have a ProcessId are left unchanged.
                        foreach (ImportExportPackageSummary<BusinessRuleIdentity> importExportPackageSummary in spaPackageImportExportData.BusinessRules)
                        {
                            if (String.IsNullOrEmpty(importExportPackageSummary.Identity.ProcessId) && String.Equals(businessRule.Identity.Id, importExportPackageSummary.Identity.Id, StringComparison.OrdinalIgnoreCase))
                            {
                                importExportPackageSummary.Identity.ProcessId = businessRule.ProcessIdentity.Id;
                            }
                        }

                        // Stays an empty Process when no exported process map matches the rule,
                        // and the save below still uses it.
                        Process process = new Process();
                        SaveProcessOptions saveProcessOptions = new SaveProcessOptions();
                        // Import saves ignore save warnings, and whether the process is released
                        // follows the process import options.
                        saveProcessOptions.IgnoreSaveWarnings = true;
                        saveProcessOptions.Release = importOptions.ProcessImportOptions.SaveAndRelease;
                        saveProcessOptions.IsImport = true;
                        //Updating the Display variable label text on Import
                        if (exportedProcessCollection != null && exportedProcessCollection.Count > 0)
                        {
                            // Scans the exported processes for the map whose
                            // processmaps/processmap/procdata/mapid equals the rule's process id,
                            // ignoring case.
                            foreach (ExportedProcess exportedprocess in exportedProcessCollection)
                            {
                                XmlData processXml = new XmlData(exportedprocess.Xml);
                                XPathNavigator processXmlNav = processXml.XmlDocument.CreateNavigator();
                                processXml.XmlNode = processXmlNav;
                                XPathNavigator processmaps = processXml.XmlNode.SelectSingleNode("processmaps");
                                if (processmaps != null && String.Equals(processmaps.SelectSingleNode("processmap").SelectSingleNode("procdata").SelectSingleNode("mapid").Value, businessRule.ProcessIdentity.Id, StringComparison.OrdinalIgnoreCase))
                                {
                                    // Fills the rule's process from the matching processmap node,
                                    // using the process import options.
                                    XmlConverter.ConvertFromXml(new XmlData(processmaps.SelectSingleNode("processmap"), processXml), process, importOptions.ProcessImportOptions);
                                    // The dbversion attribute is reduced to its major.minor form
                                    // before comparison.
                                    string DBVersion = processmaps.GetAttribute("dbversion", string.Empty);
                                    DBVersion = new ProcessReader().GetMajorMinorDBVersion(DBVersion);
                                    // System-field variable types in rule text and display labels
                                    // are rewritten only when the reduced version compares Equal
                                    // to 7.11.0.0. Maps from any other version are used as read.
                                    if (DBHelper.GetProductVersionInfo(DBVersion).Compare(new ProductVersionInfo(7, 11, 0, 0)) == ProductVersionComparisonResult.Equal)
                                    {
                                        ProcessesImporterExporter processesImporterExporter = new ProcessesImporterExporter(resource);
                                        processesImporterExporter.UpdateSystemFieldVarTypeInRuleTextOnImport(process);
                                        importExportHelper.UpdateLabelTextOnImport(process);
                                    }
                                    // The first matching exported process wins, and
                                    // AddUniqueDataItem keeps it once even when several rules
                                    // point at the same process.
                                    businessRuleProcessData.AddUniqueDataItem(exportedprocess);
                                    break;
                                }
                            }
                        }

                        // The save block runs only when the rule's category id is not among the
                        // categories in the import result. Otherwise the rule is not saved here,
                        // but its process is still queued below.
                        if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == strCategoryID) == -1)
                        {
                            // One result entry is built per rule, but it is added to
                            // spaPackageImportResult.BusinessRules only when a warning or error
                            // occurs.
                            SpaPackageItemImportError<BusinessRuleIdentity> bRImportError = new SpaPackageItemImportError<BusinessRuleIdentity>();

                            bRImportError.Identity = businessRule.Identity;

                            try
                            {
                                CategoryIdentity categoryIdentity = new CategoryIdentity { Id = strCategoryID };
                                // A category id unknown to the server is raised as
                                // CategoryIDMissing. The catch below turns it into a
                                // CategoryNotAvailableToImport error.
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.CategoryIDMissing);
                                }

                                var serverReader = new ServerReader();
                                // The same name and version already existing aborts the save and,
                                // via the catch, records a BrNameAndVersionExists warning. A
                                // matching name alone only adds a warning, and the save continues.
                                if (serverReader.BusinessRuleVersionExists(businessRule.Identity))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.BusinessRuleNameAndVersionAlreadyExists, null, businessRule.Identity);
                                }
                                else if (serverReader.BusinessRuleNameExists(businessRule.Identity))
                                {
                                    bRImportError.Warning = new ImportWarningsInfo();
                                    bRImportError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.BusinessRuleNameAlreadyExists), businessRule.Identity.Name));
                                    spaPackageImportResult.BusinessRules.Add(bRImportError);
                                }
                                process.Data.BusinessRule = businessRule.Identity;
                                process.Data.Category = categoryIdentity;
                                process.Data.LastModifiedOn = businessRule.LastModifiedDate;

                                // The rule's decision table replaces the process's only when it
                                // has at least one ShowOnTableVariables entry.
                                if (businessRule.ReleaseRuleData != null && businessRule.ReleaseRuleData.DecisionTableData.ShowOnTableVariables.Count > 0)
                                {
                                    process.DecisionTableData = businessRule.ReleaseRuleData.DecisionTableData;
                                }

                                // For each Large process variable whose id equals an output name,
                                // the output's error code mapping type is copied. This happens
                                // only when that type is NumericErrorCode or
                                // DispatchDomainMessageErrorCode.
                                process.Variables.ForEach(delegate (Variable variable)
                                {
                                    if (variable != null && businessRule != null && businessRule.ReleaseRuleData != null && businessRule.ReleaseRuleData.Outputs != null && businessRule.ReleaseRuleData.Outputs.Count > 0)
                                    {
                                        var output = businessRule.ReleaseRuleData.Outputs.FirstOrDefault(x => x.Name == variable.Identity.Id);
                                        if (variable.VariableType == VariableType.Large && output != null)
                                        {
                                            if (output.ErrorCodeMappingType == ErrorCodeMappingType.NumericErrorCode || output.ErrorCodeMappingType == ErrorCodeMappingType.DispatchDomainMessageErrorCode)
                                            {
                                                variable.ErrorCodeMappingType = output.ErrorCodeMappingType;
                                            }
                                        }
                                    }
                                });

                                process.Data.BusinessData = businessRule.ReleaseRuleData.BusinessData;
                                ServerWriter serverWriter = new ServerWriter();
                                // The process, now carrying rule identity, category, timestamp and
                                // business data, is saved for the given resource with the import
                                // options.
                                serverWriter.SaveBusinessRuleProcess(process, resource, saveProcessOptions);
                            }
                            catch (UserException appEx)
                            {
                                // Known user errors map to a fixed message or warning. Any other
                                // user error records its own message.
                                if (appEx.ErrorCode == ErrorCode.CategoryIDMissing)
                                {
                                    bRImportError.Error = new ImportErrorsInfo();
                                    bRImportError.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.CategoryNotAvailableToImport)));
                                    spaPackageImportResult.BusinessRules.Add(bRImportError);
                                }
                                else if (appEx.ErrorCode == ErrorCode.BusinessRuleNameAndVersionAlreadyExists)
                                {
                                    bRImportError.Warning = new ImportWarningsInfo();
                                    bRImportError.Warning.ImportWarningType = ImportWarningType.BrNameAndVersionExists;
                                    bRImportError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.BusinessRuleNameAndVersionAlreadyExists), businessRule.Identity.Name));
                                    spaPackageImportResult.BusinessRules.Add(bRImportError);
                                }
                                else
                                {
                                    bRImportError.Identity = businessRule.Identity;
                                    bRImportError.Error = new ImportErrorsInfo();
                                    bRImportError.Error.Errors.Add(appEx.Message);
                                    spaPackageImportResult.BusinessRules.Add(bRImportError);
                                }
                            }
                            catch (System.Exception ex)
                            {
                                // Any other exception is recorded as an error for this rule and
                                // does not stop the loop over the remaining rules.
                                bRImportError.Identity = businessRule.Identity;
                                bRImportError.Error = new ImportErrorsInfo();
                                bRImportError.Error.Errors.Add(ex.Message);
                                spaPackageImportResult.BusinessRules.Add(bRImportError);
                            }
                        }

                        //Adding dependent process on the business rule
                        if (spaPackageImportResult != null)
                        {
                            // Finds the first result entry recorded for this rule, whether from
                            // this run or an earlier one with the same id.
                            var bruisingRuleItem = spaPackageImportResult.BusinessRules.Find(x => x.Identity.Id == businessRule.Identity.Id);
                            // The rule's process is queued unless its result entry is a
                            // BrNameAndVersionExists warning. Rules with a name-only warning, an
                            // error, or no entry still queue it.
                            if (bruisingRuleItem == null || bruisingRuleItem.Warning == null || bruisingRuleItem.Warning.ImportWarningType != ImportWarningType.BrNameAndVersionExists)
                            {
                                if (businessRule.ProcessIdentity != null && !String.IsNullOrEmpty(businessRule.ProcessIdentity.Id))
                                {
                                    SpaPackageItemImportOptions<ProcessIdentity> proOptions = new SpaPackageItemImportOptions<ProcessIdentity>()
                                    {
                                        Identity = businessRule.ProcessIdentity
                                    };
                                    // Each qualifying rule adds its own entry, with no duplicate
                                    // check here.
                                    importOptions.Processes.Add(proOptions);
                                    // With solution rollback allowed, the rule's identity and
                                    // process id are recorded as a new item. InitializeNewItems is
                                    // called before each add.
                                    if (allowSolutionRollback && rollbackLog != null)
                                    {
                                        rollbackLog.InitializeNewItems();
                                        var ruleIdent = new BusinessRuleIdentity();
                                        ruleIdent.Id = businessRule.Identity.Id;
                                        ruleIdent.Version = businessRule.Identity.Version;
                                        ruleIdent.Name = businessRule.Identity.Name;
                                        ruleIdent.ProcessId = businessRule.ProcessIdentity.Id;
                                        rollbackLog.NewItems.AddUniqueBusinessRule(ruleIdent);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Removes every exported process with the same file name as one consumed by a rule, so
            // code that goes on to use exportedProcessCollection no longer finds them. When the
            // collection is null, nothing was collected and the loop does not run.
            foreach (ExportedProcess item in businessRuleProcessData)
            {
                exportedProcessCollection.RemoveAll(x => x.FileName == item.FileName);
            }
        }
    }
}
