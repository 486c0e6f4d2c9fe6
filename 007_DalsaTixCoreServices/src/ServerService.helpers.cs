using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// Private helpers that the other ServerService parts call.
    /// </summary>
    public partial class ServerService
    {
        /// <summary>
        /// Completes the worker task (deletes it from the queue, keeping a history row when asked)
        /// and queues the follow-up task, if any, in the same step.
        /// </summary>
        private void InternalCompleteWorkerTask(string sessionId, WorkerTask workerTaskToComplete, WorkerTask newWorkerTask, bool recordHistory)
        {
            SessionValidator.Validate(ref sessionId);
            new ServerWriter().CompleteWorkerTask(workerTaskToComplete, newWorkerTask, recordHistory);
        }

        /// <summary>
        /// Counts the rows of an entity list that stay after the rows matching all the given
        /// attributes are deleted.
        /// </summary>
        private int NumberOfRequiredItems(DataFieldEntity[] columns, EntityListItemAttribute[] attributes, object[][] list)
        {
            return list == null ? 0 : list.Count(row => !this.DeleteListItem(row, columns, attributes));
        }

        /// <summary>
        /// Tells whether the row matches every attribute: the cell of the column whose id (or
        /// name) is the attribute's id holds the attribute's value. No attributes match no row.
        /// </summary>
        private bool DeleteListItem(object[] listItem, DataFieldEntity[] columns, EntityListItemAttribute[] attributes)
        {
            if (listItem == null || attributes == null || attributes.Length == 0)
            {
                return false;
            }

            foreach (EntityListItemAttribute attribute in attributes)
            {
                int index = Array.FindIndex(columns, c => string.Equals(c.ID, attribute.Id, StringComparison.OrdinalIgnoreCase)
                                                       || string.Equals(c.Name, attribute.Id, StringComparison.OrdinalIgnoreCase));
                if (index < 0 || index >= listItem.Length)
                {
                    return false;
                }

                string cell = Convert.ToString(listItem[index], System.Globalization.CultureInfo.InvariantCulture);
                if (!string.Equals(cell, attribute.Value, StringComparison.Ordinal))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Legacy packages hold a business rule's data as the XML of its BusinessRuleData.
        /// </summary>
        private DalsaTix.Core.Model.BusinessRules.BusinessRuleData ConvertBusinessRuleData(string ruleDataXml)
        {
            return (DalsaTix.Core.Model.BusinessRules.BusinessRuleData)XmlConverter.ConvertFromXml(ruleDataXml, typeof(DalsaTix.Core.Model.BusinessRules.BusinessRuleData));
        }
        /// <summary>
        /// Saves the page renditions of an imported package; an existing rendition is replaced.
        /// </summary>
        private ImportWarningsInfo ImportPageRenditions(string sessionId, PageRenditionCollection pageRenditions, ProcessImportOptions processImportOptions)
        {
            ResourceIdentity resource = SessionValidator.Validate(ref sessionId);
            new ServerWriter().SavePageRenditions(resource, pageRenditions, true);
            return new ImportWarningsInfo();
        }

        // The readers below turn the folders of an export package (see the ServerReader
        // Get...Package writers) back into the collections of a PackageInformation.

        private ExportedProcessCollection GetProcessInformationFromPackage(Stream packageData)
        {
            ExportedProcessCollection processes = ToExportedProcesses(new ServerReader().GetProcessMapsFromPackage(packageData));
            // A file whose map another file of the package carries (a sub-process exported beside the map naming it) is a
            // reference map, which the import takes after the parent maps, so only when no parent's file has brought it.
            foreach (ExportedProcess process in processes)
            {
                string mapId = MapValues(process, "processmaps/@parentprocessmapid").FirstOrDefault();
                if (processes.Any(other => other != process && MapValues(other, "processmaps/processmap/procdata/mapid").Contains(mapId)))
                {
                    process.ProcessType = DalsaTix.Core.Model.Enumerations.ProcessType.Reference;
                }
            }

            // The import saves every map of a parent's file, so a map that an earlier parent's file carries (a sub-process
            // that two maps name) is left out of the later ones.
            var carried = new HashSet<string>();
            foreach (ExportedProcess process in processes.Where(p => p.ProcessType != DalsaTix.Core.Model.Enumerations.ProcessType.Reference))
            {
                var xml = new System.Xml.XmlDocument { PreserveWhitespace = true };
                xml.LoadXml(process.Xml);
                List<System.Xml.XmlNode> again = xml.SelectNodes("processmaps/processmap").Cast<System.Xml.XmlNode>().Where(m => !carried.Add(m.SelectSingleNode("procdata/mapid")?.InnerText)).ToList();
                again.ForEach(m => m.ParentNode.RemoveChild(m));
                process.Xml = again.Count > 0 ? xml.OuterXml : process.Xml;
            }

            return processes;
        }

        private static IEnumerable<string> MapValues(ExportedProcess process, string xpath) =>
            new System.Xml.XPath.XPathDocument(new StringReader(process.Xml)).CreateNavigator().Select(xpath).Cast<System.Xml.XPath.XPathNavigator>().Select(n => n.Value);

        private ExportedProcessCollection GetSkinInformationFromPackage(Stream packageData)
        {
            return ToExportedProcesses(new ServerReader().GetSkinsFromPackage(packageData));
        }

        private static ExportedProcessCollection ToExportedProcesses(Dictionary<string, string> files)
        {
            var processes = new ExportedProcessCollection();
            foreach (KeyValuePair<string, string> file in files)
            {
                processes.Add(new ExportedProcess { FileName = file.Key, Xml = file.Value });
            }

            return processes;
        }

        private CaptureProjectDataCollection GetCaptureProjectsFromPackage(Stream packageData)
        {
            var projects = new CaptureProjectDataCollection();
            string projectsInfoXml = new ServerReader().GetProjectsInfoFromPackage(packageData);
            if (string.IsNullOrEmpty(projectsInfoXml))
            {
                return projects;
            }

            var identities = (DalsaTix.Core.Model.Capture.Projects.ProjectIdentityCollection)XmlConverter.ConvertFromXml(projectsInfoXml, typeof(DalsaTix.Core.Model.Capture.Projects.ProjectIdentityCollection));
            var packageHelper = new DalsaTix.Core.PackageHelper();
            foreach (DalsaTix.Core.Model.Capture.Projects.ProjectIdentity identity in identities)
            {
                // Each project's files stand in its own folder, named after its id and version.
                string folderName = "TransformationProjects/" + identity.Id + "_" + identity.Version.ToString(System.Globalization.CultureInfo.InvariantCulture);
                byte[] projectFile = packageHelper.ExtractPackageToStringByteCollection(packageData, folderName).Values.FirstOrDefault();
                projects.Add(new CaptureProjectData
                {
                    ProjectInfo = new DalsaTix.Core.Model.Capture.Projects.ProjectInfo { Identity = identity },
                    ProjectZipStream = projectFile == null ? null : new MemoryStream(projectFile),
                });
            }

            return projects;
        }

        private DalsaTix.Core.Model.StringCollection GetDashboardInformationFromPackage(Stream packageData)
        {
            var dashboards = new DalsaTix.Core.Model.StringCollection();
            dashboards.AddRange(new ServerReader().GetDashboardsFromPackage(packageData).Values);
            return dashboards;
        }

        private ExportedAlertCollection GetAlertInformationFromPackage(Stream packageData)
        {
            var alerts = new ExportedAlertCollection();
            foreach (KeyValuePair<string, string> file in new ServerReader().GetAlertsFromPackage(packageData))
            {
                alerts.Add(new ExportedAlert { FileName = file.Key, Xml = file.Value });
            }

            return alerts;
        }

        private ExportedEventCollection GetEventInformationFromPackage(Stream packageData)
        {
            var events = new ExportedEventCollection();
            foreach (KeyValuePair<string, string> file in new ServerReader().GetEventsFromPackage(packageData))
            {
                events.Add(new ExportedEvent { FileName = file.Key, Xml = file.Value });
            }

            return events;
        }

        private ExportedTargetCollection GetTargetInformationFromPackage(Stream packageData)
        {
            var targets = new ExportedTargetCollection();
            foreach (KeyValuePair<string, string> file in new ServerReader().GetTargetsFromPackage(packageData))
            {
                targets.Add(new ExportedTarget { FileName = file.Key, Xml = file.Value });
            }

            return targets;
        }

        /// <summary>
        /// Reads the forms of the package (of the child package with that id, when given), and the
        /// form templates too when asked: each form's XML (file "id_Vversion.xml") and the
        /// FormsInfo.xml of the folder.
        /// </summary>
        internal ExportedFormInfo GetFormInformationFromPackage(Stream packageData, string childPackageId, bool importFormsWithTemplates)
        {
            var exportedFormInfo = new ExportedFormInfo();
            exportedFormInfo.ExportedForms = new ExportedFormCollection();
            string prefix = string.IsNullOrEmpty(childPackageId) ? string.Empty : childPackageId + "/";
            var packageHelper = new DalsaTix.Core.PackageHelper();
            var folders = new List<string> { prefix + "Form" };
            if (importFormsWithTemplates)
            {
                folders.Add(prefix + "FormTemplate");
            }

            foreach (string folder in folders)
            {
                foreach (KeyValuePair<string, string> file in packageHelper.ExtractPackageToStringCollection(packageData, folder))
                {
                    if (string.Equals(file.Key, "FormsInfo.xml", StringComparison.OrdinalIgnoreCase))
                    {
                        exportedFormInfo.FormInfoXml = exportedFormInfo.FormInfoXml ?? file.Value;
                        continue;
                    }

                    string name = Path.GetFileNameWithoutExtension(file.Key);
                    int versionIndex = name.LastIndexOf("_V", StringComparison.Ordinal);
                    var formIdentity = new FormIdentity(versionIndex > 0 ? name.Substring(0, versionIndex) : name);
                    double version;
                    if (versionIndex > 0 && double.TryParse(name.Substring(versionIndex + 2), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out version))
                    {
                        formIdentity.Version = version;
                    }

                    exportedFormInfo.ExportedForms.Add(new ExportedForm { FormIdentity = formIdentity, Xml = file.Value });
                }
            }

            return exportedFormInfo;
        }

        private ExportedWorkAllocationRuleCollection GeWorkAllocationRulesFromPackage(Stream packageData)
        {
            var rules = new ExportedWorkAllocationRuleCollection();
            foreach (KeyValuePair<string, string> file in new ServerReader().GetWorkAllocationRulesFromPackage(packageData))
            {
                rules.Add(new ExportedWorkAllocationRule { FileName = file.Key, Xml = file.Value });
            }

            return rules;
        }

        private ExportedLocalisationStringsCollection GetLocalisationStringsInformationFromPackage(Stream packageData)
        {
            var strings = new ExportedLocalisationStringsCollection();
            foreach (KeyValuePair<string, string> file in new ServerReader().GetLocalisationStringsFromPackage(packageData))
            {
                strings.Add(new ExportedLocalisationStrings { FileName = file.Key, Xml = file.Value });
            }

            return strings;
        }

        private PageRenditionCollection GetPageRenditionsFromPackage(Stream packageData)
        {
            string xml = new ServerReader().GetPageRenditionsFromPackage(packageData);
            return string.IsNullOrEmpty(xml) ? new PageRenditionCollection() : (PageRenditionCollection)XmlConverter.ConvertFromXml(xml, typeof(PageRenditionCollection));
        }

        private TestSuiteCollection GetTestSuitesFromPackage(Stream packageData)
        {
            var testSuites = new TestSuiteCollection();
            foreach (string xml in new ServerReader().GetTestSuitesFromPackage(packageData).Values)
            {
                testSuites.Add((TestSuite)XmlConverter.ConvertFromXml(xml, typeof(TestSuite)));
            }

            return testSuites;
        }

        private TextCodeCollection GetTextCodesFromPackage(Stream packageData)
        {
            string xml = new ServerReader().GetTextCodesFromPackage(packageData);
            return string.IsNullOrEmpty(xml) ? new TextCodeCollection() : (TextCodeCollection)XmlConverter.ConvertFromXml(xml, typeof(TextCodeCollection));
        }

        private ReportingTagCollection GetReportingTagsFromPackage(Stream packageData)
        {
            string xml = new ServerReader().GetReportingTagsFromPackage(packageData);
            return string.IsNullOrEmpty(xml) ? new ReportingTagCollection() : (ReportingTagCollection)XmlConverter.ConvertFromXml(xml, typeof(ReportingTagCollection));
        }

        /// <summary>
        /// A legacy package keeps its process maps and forms in the same folders as a current one;
        /// both are read into the package information.
        /// </summary>
        private void GetLegacyFormAndProcessInformationFromPackage(Stream packageData, PackageInformation packageInformation)
        {
            packageInformation.ExportedProcessCollection = GetProcessInformationFromPackage(packageData);
            packageInformation.ExportedFormInfo = GetFormInformationFromPackage(packageData, string.Empty, false);
        }

        private ExportedLocalisationStringsCollection GetLegacyLocalisationStringsInformationFromPackage(Stream packageData)
        {
            return GetLocalisationStringsInformationFromPackage(packageData);
        }
        /// <summary>
        /// Reads the row at startIndex of a table value (columns first, as VariableConverter's
        /// ConvertJaggedArrayTo2DArray lays it out) into the mapped variables and moves the
        /// index on by one; past the last row no row is found and the variables keep their values.
        /// </summary>
        private LoopOutput ProcessTwoDimentionArray(object[,] inputArray, int startIndex, ComplexVarColumnMappingCollection varMembers)
        {
            var outputs = new LoopOutput();
            if (startIndex < 0 || startIndex >= inputArray.GetLength(1))
            {
                outputs.UpdatedIndex = startIndex;
                UpdateColumnMappingsWithDoNotUpdateValue(startIndex, varMembers, outputs, false);
                return outputs;
            }

            foreach (ComplexVarColumnMapping member in varMembers)
            {
                object value = member.ColumnIndex >= 0 && member.ColumnIndex < inputArray.GetLength(0) ? inputArray[member.ColumnIndex, startIndex] : null;
                outputs.VariableMappings.Add(new ComplexVarColumnMapping { ColumnIndex = member.ColumnIndex, VariableId = member.VariableId, FieldId = member.FieldId, Value = value });
            }

            outputs.RowFound = true;
            outputs.UpdatedIndex = startIndex + 1;
            return outputs;
        }

        /// <summary>
        /// A one-dimensional value is a table of one column: the element at startIndex goes to
        /// every mapped variable.
        /// </summary>
        private LoopOutput ProcessOneDimentionArray(object[] inputArray, int startIndex, ComplexVarColumnMappingCollection varMembers)
        {
            var outputs = new LoopOutput();
            if (startIndex < 0 || startIndex >= inputArray.Length)
            {
                outputs.UpdatedIndex = startIndex;
                UpdateColumnMappingsWithDoNotUpdateValue(startIndex, varMembers, outputs, false);
                return outputs;
            }

            foreach (ComplexVarColumnMapping member in varMembers)
            {
                outputs.VariableMappings.Add(new ComplexVarColumnMapping { ColumnIndex = member.ColumnIndex, VariableId = member.VariableId, FieldId = member.FieldId, Value = inputArray[startIndex] });
            }

            outputs.RowFound = true;
            outputs.UpdatedIndex = startIndex + 1;
            return outputs;
        }

        /// <summary>
        /// Gives every mapped variable the value that tells the caller to leave it unchanged.
        /// </summary>
        private void UpdateColumnMappingsWithDoNotUpdateValue(int startIndex, ComplexVarColumnMappingCollection varMembers, LoopOutput outputs, bool rowFound)
        {
            outputs.RowFound = rowFound;
            foreach (ComplexVarColumnMapping member in varMembers)
            {
                outputs.VariableMappings.Add(new ComplexVarColumnMapping { ColumnIndex = member.ColumnIndex, VariableId = member.VariableId, FieldId = member.FieldId, Value = DalsaTix.Core.Model.Constants.VariableConstants.DoNotUpdateVariableValue });
            }
        }

        /// <summary>
        /// The value the instance holds now for the field of the definition.
        /// </summary>
        private object GetCurrentEntityFieldValue(ProcessDataFieldEntity instanceField, SPPEntityInstance entityInstance)
        {
            if (entityInstance.Entity == null || entityInstance.Entity.DataFieldsEntity == null || entityInstance.Entity.DataFieldsEntity.Fields == null)
            {
                return null;
            }

            foreach (ProcessDataFieldEntity field in entityInstance.Entity.DataFieldsEntity.Fields)
            {
                if (field.Field != null && field.Field.ID == instanceField.Field.ID)
                {
                    return field.Field.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// Sets the field's value; a key field also fills the instance's next key slot
        /// (KeyField1..3). Returns the next key slot number.
        /// </summary>
        private int SetFieldValue(SPPEntityInstance entityInstance, int keyIndex, ProcessDataFieldEntity instanceField, object value)
        {
            instanceField.Field.Value = value;
            if (instanceField.Field.Constraints != null && instanceField.Field.Constraints.IsKeyField)
            {
                string keyValue = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                switch (keyIndex)
                {
                    case 1:
                        entityInstance.KeyField1 = keyValue;
                        break;
                    case 2:
                        entityInstance.KeyField2 = keyValue;
                        break;
                    case 3:
                        entityInstance.KeyField3 = keyValue;
                        break;
                }

                keyIndex++;
            }

            return keyIndex;
        }

        /// <summary>
        /// Runs the event process of the instance's entity definition, when it has one: a job of
        /// that process is created for the change.
        /// </summary>
        private void ProcessEntityEvent(string sessionId, SPPEntityInstance entityInstance, DalsaTix.Core.Model.Enumerations.AuditLogChangeType changeType, DalsaTix.Core.Model.Enumerations.DataFormat dataFormat)
        {
            if (entityInstance == null || entityInstance.EntityDefinitionIdentity == null)
            {
                return;
            }

            SPPEntityDefinition definition = new ServerReader().GetEntityDefinition(entityInstance.EntityDefinitionIdentity, dataFormat);
            if (definition == null || definition.EventProcess == null || string.IsNullOrEmpty(definition.EventProcess.Id))
            {
                return;
            }

            Logger.LogMessage("Entity " + changeType + ": starting event process " + definition.EventProcess.Id, LogCategory.Information);
            using (var channelFactory = DalsaTix.Core.Model.CoreServicesCommunicator.CreateCoreJobServiceChannelFactory())
            {
                channelFactory.CreateChannel().CreateJob(sessionId, definition.EventProcess, new ProcessInitialization { Evaluate = true }, dataFormat);
            }
        }

        /// <summary>
        /// Checks the event process of a definition before it is saved: a named event process must
        /// exist.
        /// </summary>
        private void DoEntityEventProcessing(string sessionId, SPPEntityDefinition entityDefinition)
        {
            if (entityDefinition.EventProcess != null && !string.IsNullOrEmpty(entityDefinition.EventProcess.Id)
                && !new DalsaTix.Core.Processes.ProcessReader().DoesProcessMapVersionExists(entityDefinition.EventProcess))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.ProcessDoesNotExist, null);
            }
        }
    }
}
