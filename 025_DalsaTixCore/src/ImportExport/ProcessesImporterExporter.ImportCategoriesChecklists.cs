/*
 * Imports the shared data sections of an exported process package into the target server and
 * adjusts references so they match that server. Thread pools, tags, reporting tags, categories,
 * checklists, server groupings and server variables are each parsed from a child or descendant of
 * the process-maps XML with XmlConverter and saved through a writer or the class's
 * importExportHelper, mostly under the class's resource member. The thread pool, category and
 * checklist imports also rewrite id values inside the same XPathNavigator in place, so any later
 * reading of that XML sees the ids assigned on this server. Other methods work on an already built
 * Process: they rename capture profiles the server lacks to "Unknown", repoint or drop
 * complex-variable cell mappings, and add a default start node.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Checklists;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.BusinessCalendars;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Logging;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using DalsaTix.Core.Variables;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Common.Xml;
using DalsaTix.Integration.Model;
using NodeType = DalsaTix.Core.Model.Enumerations.NodeType;
using SortOrder = DalsaTix.Core.Model.Enumerations.SortOrder;
using AuthenticationType = DalsaTix.Core.Model.Enumerations.AuthenticationType;
using DalsaTix.Core.Model.Authentication;

#endregion

namespace DalsaTix.Core.ImportExport
{
    public partial class ProcessesImporterExporter : IXmlConvertible
    {
        #region Private Members

        /// <summary>
        /// Walks every cell of every complex-variable value in the process. A cell is touched only
        /// when its mapped variable has a non-empty owner that is neither this server nor this
        /// process and has version 0. If serverVariables holds a variable with that id, the owner
        /// becomes the server id; otherwise the cell's mapping is removed. Cells with no mapping,
        /// an empty owner, a server or own-process owner, or a non-zero version are left as they
        /// are.
        /// </summary>
        private void UpdateOwnerIdForComplexVarWithServVarContent(VariableCollection serverVariables, Process process)
        {
            foreach (Variable processVariable in process.Variables)
            {
                if (processVariable.VariableType == VariableType.ComplexVariable)
                {
                    // The as-cast yields null when the value is not a ComplexVariableValue, and
                    // such variables are skipped.
                    ComplexVariableValue variableValue = processVariable.Value as ComplexVariableValue;
                    if (variableValue != null)
                    {
                        foreach (ComplexVariableRow rowValue in variableValue.Rows)
                        {
                            foreach (ComplexVariableCell cellValue in rowValue.Cells)
                            {
                                if (cellValue.MappedVariable != null
                                    && !string.IsNullOrEmpty(cellValue.MappedVariable.OwnerId)
                                    && cellValue.MappedVariable.OwnerId != GlobalSettings.ServerId
                                    && cellValue.MappedVariable.OwnerId != process.ProcessIdentity.Id
                                    && cellValue.MappedVariable.Version == 0)
                                {
                                    // The lookup is by variable id only; the owner stored in the
                                    // cell plays no part in the match.
                                    Variable serverVar = serverVariables.FindVariable(cellValue.MappedVariable.Id);
                                    if (serverVar != null)
                                    {
                                        cellValue.MappedVariable.OwnerId = GlobalSettings.ServerId;
                                    }
                                    else
                                    {
                                        // Setting the mapping to null leaves the cell in place but
                                        // no longer linked to any variable.
                                        cellValue.MappedVariable = null;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a start node from the process summary with fixed design-time layout: 30 by 30 at
        /// position (100, 100), label below, green colour. It appends the node to process.Nodes and
        /// returns the same Process instance it was given. Each call appends another StartNode.
        /// </summary>
        private Process SetDesignTimeSettingsOfStartNodeForCreateProcess(Process process)
        {
            StartNode startNode = new StartNode(process.Data.ProcessSummary);
            // The identity carries both the name "Start" and the Start node type; the node's own
            // NodeType is set separately on the next line.
            startNode.Identity = new NodeIdentity { Name = "Start", NodeType = NodeType.Start };
            startNode.NodeType = NodeType.Start;
            startNode.StartNodeEventType = StartNodeEventType.None;
            startNode.Width = 30;
            startNode.Height = 30;
            startNode.XPosition = 100;
            startNode.YPosition = 100;
            startNode.TextPosition = TextPosition.Bottom;
            startNode.Colour = "#62A716";
            startNode.InheritNodeGroupColorFromSystem = true;
            process.Nodes.Add(startNode);
            return process;
        }

        /// <summary>
        /// Check if the profiles exist on the target system
        /// </summary>
        /// <param name="process"></param>
        private void CheckProfilesExistence(Process process)
        {
            ProcessCaptureSettings processCaptureSettings = process.Data.Settings.CaptureProcessSettings;
            ServerReader serverReader = new ServerReader();
            if (processCaptureSettings != null)
            {
                // The capture profiles are read from the target server's settings once and used
                // for every comparison in this method.
                CaptureProfiles captureProfiles = serverReader.GetServerSettings().ServerEntity.CaptureProfiles;
                // A scan VRS profile whose id is not among the server's profiles keeps its id and
                // only has its name replaced by "Unknown".
                foreach (ScanVrsProfileIdentity scanVrsProfileIdentity in processCaptureSettings.ScanVrsProfiles)
                {
                    if (!captureProfiles.ScanVrsProfiles.Exists(profile => profile.Identity.Id == scanVrsProfileIdentity.Id))
                    {
                        scanVrsProfileIdentity.Name = "Unknown";
                    }
                }
                // The separation profile is renamed only when its id and name are both non-null
                // and no server separation profile has that id.
                if (!captureProfiles.SeparationProfiles.Exists(profile => profile.Identity.Id == processCaptureSettings.SeparationProfile.Id) && processCaptureSettings.SeparationProfile.Id != null && processCaptureSettings.SeparationProfile.Name != null)
                {
                    processCaptureSettings.SeparationProfile.Name = "Unknown";
                }
                // The device profiles, unlike the separation profile above, are first checked for
                // null. They are compared against the same server lists as the non-device
                // profiles.
                if (processCaptureSettings.DeviceScanVrsProfile != null && !captureProfiles.ScanVrsProfiles.Exists(profile => profile.Identity.Id == processCaptureSettings.DeviceScanVrsProfile.Id) && processCaptureSettings.DeviceScanVrsProfile.Id != null && processCaptureSettings.DeviceScanVrsProfile.Name != null)
                {
                    processCaptureSettings.DeviceScanVrsProfile.Name = "Unknown";
                }
                if (processCaptureSettings.DeviceSeparationProfile != null && !captureProfiles.SeparationProfiles.Exists(profile => profile.Identity.Id == processCaptureSettings.DeviceSeparationProfile.Id) && processCaptureSettings.DeviceSeparationProfile.Id != null && processCaptureSettings.DeviceSeparationProfile.Name != null)
                {
                    processCaptureSettings.DeviceSeparationProfile.Name = "Unknown";
                }
            }
            // Activity nodes are checked even when the process-level capture settings are absent.
            CheckProfilesExistenceForActivities(process);
        }

        /// <summary>
        /// Check if the profiles exist on the target system
        /// </summary>
        /// <param name="process"></param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        private void CheckProfilesExistenceForActivities(Process process)
        {
            // Server settings are fetched again here, separately from the fetch in
            // CheckProfilesExistence.
            ServerReader serverReader = new ServerReader();
            CaptureProfiles captureProfiles = serverReader.GetServerSettings().ServerEntity.CaptureProfiles;

            // Five activity node types are checked, each against the server profile list of its
            // own kind. Image capture checks separation and scan VRS profiles, image processing
            // one scan VRS profile, separation classification a separation profile, document
            // conversion a conversion profile, and barcode patchcode detection a barcode profile.
            // All other node types pass through unchanged.
            foreach (Node node in process.Nodes)
            {
                switch (node.NodeType)
                {
                    case NodeType.ImageCaptureActivity:
                        ScanCaptureActivity scanCaptureActivity = node as ScanCaptureActivity;
                        // As at the process level, this check also requires a non-null profile id
                        // and name. The later cases require only a non-null profile reference.
                        if (scanCaptureActivity.SeparationProfile != null && !captureProfiles.SeparationProfiles.Exists(profile => profile.Identity.Id == scanCaptureActivity.SeparationProfile.Id) && scanCaptureActivity.SeparationProfile.Id != null && scanCaptureActivity.SeparationProfile.Name != null)
                        {
                            scanCaptureActivity.SeparationProfile.Name = "Unknown";
                        }
                        if (scanCaptureActivity.ScanVrsProfiles.Count > 0)
                        {
                            foreach (ScanVrsProfileIdentity scanVrsProfileIdentity in scanCaptureActivity.ScanVrsProfiles)
                            {
                                // Null entries in the activity's profile list are skipped.
                                if (scanVrsProfileIdentity != null && !captureProfiles.ScanVrsProfiles.Exists(profile => profile.Identity.Id == scanVrsProfileIdentity.Id))
                                {
                                    scanVrsProfileIdentity.Name = "Unknown";
                                }
                            }
                        }
                        break;

                    case NodeType.ImageProcessingActivity:
                        ImageProcessingActivity imageProcessingActivity = node as ImageProcessingActivity;
                        if (imageProcessingActivity.ScanVrsProfile != null && !captureProfiles.ScanVrsProfiles.Exists(profile => profile.Identity.Id == imageProcessingActivity.ScanVrsProfile.Id))
                        {
                            imageProcessingActivity.ScanVrsProfile.Name = "Unknown";
                        }
                        break;

                    case NodeType.SeparationClassificationCaptureActivity:
                        SeparationClassificationCaptureActivity separationClassificationCaptureActivity = node as SeparationClassificationCaptureActivity;
                        if (separationClassificationCaptureActivity.SeparationProfile != null && !captureProfiles.SeparationProfiles.Exists(profile => profile.Identity.Id == separationClassificationCaptureActivity.SeparationProfile.Id))
                        {
                            separationClassificationCaptureActivity.SeparationProfile.Name = "Unknown";
                        }
                        break;

                    case NodeType.DocumentConversionActivity:
                        DocumentConversionActivity documentConversionActivity = node as DocumentConversionActivity;
                        if (documentConversionActivity.DocumentConversionProfile != null && !captureProfiles.DocConversionProfiles.Exists(profile => profile.Identity.Id == documentConversionActivity.DocumentConversionProfile.Id))
                        {
                            documentConversionActivity.DocumentConversionProfile.Name = "Unknown";
                        }
                        break;

                    case NodeType.BarcodePatchcodeDetectionActivity:
                        BarcodePatchcodeDetectionActivity barcodePatchcodeDetectionActivity = node as BarcodePatchcodeDetectionActivity;
                        if (barcodePatchcodeDetectionActivity.BarcodePatchcodeProfile != null && !captureProfiles.BarcodePatchcodeProfiles.Exists(profile => profile.Identity.Id == barcodePatchcodeDetectionActivity.BarcodePatchcodeProfile.Id))
                        {
                            barcodePatchcodeDetectionActivity.BarcodePatchcodeProfile.Name = "Unknown";
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns false when the process-maps node has no "threadpools" child and true once the
        /// pools have been passed to ProcessWriter. After saving, every poolid value in the
        /// document is remapped from its exported id to the id this server uses.
        /// </summary>
        private bool ImportAndSaveThreadPools(XPathNavigator processMapsXmlNode, XmlData xmlData)
        {
            bool imported = false;
            XPathNavigator tpNode = processMapsXmlNode.SelectSingleNode("threadpools");
            if (tpNode != null)
            {
                ThreadPoolCollection threadPools = new ThreadPoolCollection();

                // A null filter is passed to the converter for thread pools.
                XmlConverter.ConvertFromXml(new XmlData(tpNode, xmlData), threadPools, null);

                //Rename Thread Pool 0 if it still carries the old default name
                if (threadPools != null && threadPools.Count != 0)
                {
                    // Only the pool with id 0 and the exact name "Default Threadpool" is renamed
                    // to "Default Thread Pool"; pools with other ids or names are left as they
                    // are.
                    ThreadPool tp = threadPools.FirstOrDefault(t => t.Identity != null && t.Identity.Id == 0 && t.Identity.Name == "Default Threadpool");
                    if (tp != null)
                    {
                        tp.Identity.Name = "Default Thread Pool";
                    }
                }

                ProcessWriter processWriter = new ProcessWriter();
                processWriter.AddThreadPools(threadPools);
                imported = true;

                //If Thread Pool 0 was inconsistent with the values on the exporting system,
                //the processreader writes the correct values to the database instead of
                //writing the values from the Process.Xml, so that we need to update the process.xml.
                XPathExpression inlineXpath = XPathExpression.Compile("//poolid");

                ProcessReader processReader = new ProcessReader();
                // Keys are pool ids from the export; values are the ids used for those pools on
                // this server. The map is built after AddThreadPools has stored the pools.
                Dictionary<short, short> oldNewIdsDictionary = processReader.GetExistingThreadPoolIds(threadPools);

                // Records the positions of poolid nodes already rewritten, so one node is changed
                // at most once across all map entries. Example: with mappings 1→2 and 2→3, a node
                // holding 1 becomes 2, and the 2→3 pass then skips it by position instead of
                // turning it into 3.
                List<int> processed = new List<int>();
                foreach (KeyValuePair<short, short> de in oldNewIdsDictionary)
                {
                    // The iterator is re-evaluated for each map entry. Because the expression
                    // starts with //, it finds poolid elements anywhere in the document, not only
                    // below processMapsXmlNode.
                    XPathNodeIterator ite1 = (XPathNodeIterator)processMapsXmlNode.Evaluate(inlineXpath);
                    while (ite1.MoveNext())
                    {
                        // The node's text is parsed as a 16-bit integer with invariant culture.
                        // Convert.ToInt16 throws on text that is not numeric or lies outside the
                        // short range.
                        if (Convert.ToInt16(ite1.Current.Value, CultureInfo.InvariantCulture) == de.Key && !processed.Any(p => p == ite1.CurrentPosition))
                        {
                            //marking to not go update twice...
                            processed.Add(ite1.CurrentPosition);
                            //updating to new thread pool
                            ite1.Current.SetValue(de.Value.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            return imported;
        }

        /// <summary>
        /// Imports And Saves Tags from Export Xml to Server
        /// </summary>
        /// <param name="taggedItemsXmlNode"></param>
        ///<param name="xmlData"></param>
        ///<returns></returns>
        private TaggedItemCollection ImportAndSaveTags(XPathNavigator taggedItemsXmlNode, XmlData xmlData)
        {
            // Looks for a direct "taggeditems" child. When it is absent, an empty collection is
            // returned and nothing is saved.
            XPathNavigator tagedItemsNode = taggedItemsXmlNode.SelectSingleNode("taggeditems");
            TaggedItemCollection taggedItems = new TaggedItemCollection();
            if (tagedItemsNode != null)
            {
                XmlConverter.ConvertFromXml(new XmlData(tagedItemsNode, xmlData), taggedItems, null);

                foreach (TaggedItem taggedItem in taggedItems)
                {
                    // A new null rollback log is passed by reference for each tagged item. Each
                    // item's tags are saved under the class's resource.
                    RollbackLog rollbackLog = null;
                    importExportHelper.SaveTag(taggedItem.Tags, resource, ref rollbackLog);
                }
            }
            // Returns the parsed tagged items to the caller, in addition to saving them.
            return taggedItems;
        }

        /// <summary>
        /// Imports And Saves Reporting Tags from Export Xml to Server
        /// </summary>
        /// <param name="processMapsXmlNode"></param>
        ///<param name="overWriteReportingTags"> </param>
        private void ImportAndSaveReportingTags(XPathNavigator processMapsXmlNode, bool overWriteReportingTags)
        {
            ReportingTagCollection reportingTags = new ReportingTagCollection();
            // The leading // searches the whole document and takes the first reportingtags element
            // found, not just a child of processMapsXmlNode.
            XPathNavigator reportingTagsNode = processMapsXmlNode.SelectSingleNode("//reportingtags");
            if (reportingTagsNode != null)
            {

                // The section is copied through its OuterXml into a separate XmlDocument, so
                // reading it does not move or change the navigator.
                XmlDocument reportingTagsXml = new XmlData(reportingTagsNode.OuterXml).Document;
                XmlNodeList reportingTagsNodeList = reportingTagsXml.SelectNodes("//reportingtag");
                foreach (XmlNode reportingTagNode in reportingTagsNodeList)
                {
                    ReportingTag reportingTag = new ReportingTag();
                    // Each reportingtag element is expected to contain id and name children.
                    // SelectSingleNode returns null for a missing child, and reading its InnerText
                    // then throws.
                    XmlNode reportingTagId = reportingTagNode.SelectSingleNode("id");
                    reportingTag.Id = reportingTagId.InnerText;
                    XmlNode reportingTagName = reportingTagNode.SelectSingleNode("name");
                    reportingTag.Name = reportingTagName.InnerText;
                    reportingTags.Add(reportingTag);
                }
                // The overwrite flag from the caller is passed on unchanged to the helper, which
                // receives every tag parsed from the section.
                importExportHelper.SaveReportingTags(reportingTags, overWriteReportingTags);
            }
        }

        /// <summary>
        /// Imports And Saves Category data from Export xml to Server
        /// </summary>
        /// <param name="processMapsXmlNode"></param>
        /// <param name="xmlData"></param>
        private void ImportAndSaveCategoryData(XPathNavigator processMapsXmlNode, XmlData xmlData)
        {
            // Does nothing when there is no direct "categorydetailslist" child.
            XPathNavigator categoryNode = processMapsXmlNode.SelectSingleNode("categorydetailslist");
            if (categoryNode != null)
            {
                CategorySummaryCollection categories = new CategorySummaryCollection();
                XmlData categoriesXmlData = new XmlData(categoryNode, xmlData);

                // For categories, the converter receives true as its filter argument.
                const bool overwriteExistingCategories = true;
                XmlConverter.ConvertFromXml(categoriesXmlData, categories, overwriteExistingCategories);

                CategoryReader categoryReader = new CategoryReader();
                // Keys are category ids from the export; values are the ids used for those
                // categories on this server.
                Dictionary<string, string> oldNewIdsDictionary = categoryReader.GetExistingCategoryIds(categories);

                foreach (KeyValuePair<string, string> kvp in oldNewIdsDictionary)
                {
                    // "categoryid" is a relative path, so only direct categoryid children of
                    // processMapsXmlNode are rewritten, not deeper ones. Example: with map
                    // "A"→"B", a child categoryid holding "A" is set to "B".
                    XPathNodeIterator categoryNodeIterator = processMapsXmlNode.Select("categoryid");
                    while (categoryNodeIterator.MoveNext())
                    {
                        if (categoryNodeIterator.Current.Value == kvp.Key)
                        {
                            categoryNodeIterator.Current.SetValue(kvp.Value);
                        }
                    }

                    // The same replacement is applied to direct workingcategoryid children.
                    categoryNodeIterator = processMapsXmlNode.Select("workingcategoryid");
                    while (categoryNodeIterator.MoveNext())
                    {
                        if (categoryNodeIterator.Current.Value == kvp.Key)
                        {
                            categoryNodeIterator.Current.SetValue(kvp.Value);
                        }
                    }
                }

                // Rebuilds the collection with each category's id replaced by its mapped id,
                // taking the first matching key. Categories without an entry in the map keep their
                // exported id.
                CategorySummaryCollection categorySummaryCollection = new CategorySummaryCollection();
                foreach (CategorySummary cs in categories)
                {
                    foreach (KeyValuePair<string, string> kvp in oldNewIdsDictionary)
                    {
                        if (cs.Identity.Id == kvp.Key)
                        {
                            cs.Identity.Id = kvp.Value;
                            break;
                        }
                    }
                    categorySummaryCollection.Add(cs);
                }

                CategoryWriter categoryWriter = new CategoryWriter();
                // All parsed categories are added under the class's resource, with their ids
                // already remapped.
                categoryWriter.AddCategories(resource, categorySummaryCollection);
            }



        }

        /// <summary>
        /// Imports And Saves checklist data from Export xml to Server
        /// </summary>
        /// <param name="processMapsXmlNode"></param>
        /// <param name="xmlData"></param>
        /// <param name="importOptions"></param>
        /// <returns></returns>
        private StringCollection ImportAndSaveChecklistData(XPathNavigator processMapsXmlNode, XmlData xmlData, ProcessImportOptions importOptions)
        {
            // Returns the names of checklist templates the writer reported as duplicates. The
            // result is empty when there is no "checklistdata" child.
            XPathNavigator checklistNode = processMapsXmlNode.SelectSingleNode("checklistdata");
            ProcessImportItemValidationData duplicateChecklistItemCollection = new ProcessImportItemValidationData();
            ProcessImportItemValidationData duplicateChecklistTemplateCollection = new ProcessImportItemValidationData();
            StringCollection importedProcessIds = new StringCollection();

            if (checklistNode != null)
            {
                ChecklistsData checklists = new ChecklistsData();
                XmlConverter.ConvertFromXml(new XmlData(checklistNode, xmlData), checklists, importOptions);

                ChecklistWriter checklistWriter = new ChecklistWriter();
                // Items are saved before templates so their new ids are known before the templates
                // that reference them are stored.
                duplicateChecklistItemCollection = checklistWriter.AddChecklistItems(checklists.ChecklistItems, resource, importOptions.OverwriteExistingChecklistData, true);

                // Imported checklist items and templates with same id.
                //Update the template with new checklist item ids.
                if (duplicateChecklistItemCollection.ModifiedData.Count > 0)
                {
                    // Each template's item references are remapped to the saved item ids before
                    // the templates are written. The old id is converted to an invariant string
                    // for comparison; for example, an old id of 12 matches an item whose id is
                    // "12".
                    foreach (ChecklistTemplate checkListTemplate in checklists.ChecklistTemplates)
                    {
                        foreach (ChecklistItem checkListItem in checkListTemplate.ChecklistItems)
                        {
                            foreach (ProcessImportOldAndNewId data in duplicateChecklistItemCollection.ModifiedData)
                            {
                                if (checkListItem.Identity.Id == Convert.ToString(data.OldId, CultureInfo.InvariantCulture))
                                {
                                    checkListItem.Identity.Id = data.NewGuid;
                                    break;
                                }
                            }
                        }
                    }
                }

                // Saved after the item remapping above, so stored templates refer to the item ids
                // assigned on this server.
                duplicateChecklistTemplateCollection = checklistWriter.AddChecklistTemplates(checklists.ChecklistTemplates, resource, importOptions.OverwriteExistingChecklistData, true);

                //After save, server generates new template id.
                //Old Template id will be updated to require checklist activities and
                //checklist variables.
                UpdateChecklistVariables(processMapsXmlNode, duplicateChecklistItemCollection, duplicateChecklistTemplateCollection);

            }


            // Collects the Name of each duplicate template, not its id, despite the result
            // variable's name.
            if (duplicateChecklistTemplateCollection != null && duplicateChecklistTemplateCollection.DuplicateData != null && duplicateChecklistTemplateCollection.DuplicateData.Count > 0)
            {
                foreach (ProcessImportDuplicateItem dataItem in duplicateChecklistTemplateCollection.DuplicateData)
                {
                    importedProcessIds.Add(dataItem.Name);
                }
            }

            return importedProcessIds;
        }

        /// <summary>
        /// Finds every ChecklistData variable under any processmap variableslist in the document
        /// and parses its varvalue as XML. The template id and the item ids in it are replaced with
        /// new ids from the two modified-data lists, and the result is serialized back into
        /// varvalue.
        /// </summary>
        private void UpdateChecklistVariables(XPathNavigator processMapsXmlNode, ProcessImportItemValidationData duplicateChecklistItemCollection, ProcessImportItemValidationData duplicateChecklistTemplateCollection)
        {
            // The // steps search the whole document, so variables of every process map are
            // covered, not only those below processMapsXmlNode.
            XPathNodeIterator globalVariableNodeIterator = processMapsXmlNode.Select("//processmap//variableslist//variable");
            while (globalVariableNodeIterator.MoveNext())
            {
                XPathNavigator varTypeNode = globalVariableNodeIterator.Current.SelectSingleNode("vartype");

                // Each matched variable is expected to have a numeric vartype child.
                int varType = varTypeNode.ValueAsInt;
                if (varType == (int)VariableType.ChecklistData)
                {
                    // The variable's value is parsed and edited as a separate XmlDocument. When
                    // templates or items got new ids, the changes are written back into the
                    // varvalue node afterwards.
                    XmlDocument checklistXmlDocument = XmlHelper.GetXmlDocument(XmlConverter.ConvertInvalidFormattedXmlIfRequired(globalVariableNodeIterator.Current.SelectSingleNode("varvalue").Value), null);
                    // Only the first TemplateID under Checklist is remapped.
                    XmlNode templateId = checklistXmlDocument.SelectSingleNode("Checklist//TemplateID");
                    if (templateId != null && duplicateChecklistTemplateCollection.ModifiedData != null && duplicateChecklistTemplateCollection.ModifiedData.Count > 0)
                    {
                        // The new id of the template whose old id matches is applied.
                        foreach (ProcessImportOldAndNewId data in duplicateChecklistTemplateCollection.ModifiedData)
                        {
                            if (templateId.InnerText == Convert.ToString(data.OldId, CultureInfo.InvariantCulture))
                            {
                                templateId.InnerText = data.NewGuid;
                                break;
                            }
                        }
                    }

                    // Every CheckListItem under Checklist's CheckListItems is visited, and each
                    // one's ID child is remapped independently.
                    XmlNodeList checklistItemsNode = checklistXmlDocument.SelectNodes("Checklist//CheckListItems//CheckListItem");
                    if (checklistItemsNode != null && checklistItemsNode.Count > 0)
                    {
                        foreach (XmlNode checklistItemNode in checklistItemsNode)
                        {
                            XmlNode checklistItemId = checklistItemNode.SelectSingleNode("ID");
                            if (checklistItemId != null && duplicateChecklistItemCollection.ModifiedData != null && duplicateChecklistItemCollection.ModifiedData.Count > 0)
                            {
                                // Each item id takes the new id of the item whose old id matches.
                                foreach (ProcessImportOldAndNewId data in duplicateChecklistItemCollection.ModifiedData)
                                {
                                    if (checklistItemId.InnerText == Convert.ToString(data.OldId, CultureInfo.InvariantCulture))
                                    {
                                        checklistItemId.InnerText = data.NewGuid;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // The XML is written back whenever either list of changed ids is non-empty,
                    // even if nothing in this particular variable matched.
                    if ((duplicateChecklistTemplateCollection.ModifiedData != null && duplicateChecklistTemplateCollection.ModifiedData.Count > 0) || (duplicateChecklistItemCollection.ModifiedData != null && duplicateChecklistItemCollection.ModifiedData.Count > 0))
                    {
                        // Writing OuterXml replaces the whole varvalue text with the re-serialized
                        // document.
                        globalVariableNodeIterator.Current.SelectSingleNode("varvalue").SetValue(checklistXmlDocument.OuterXml);
                    }
                }
            }
        }

        /// <summary>
        /// Imports And Saves ServerGroupings from Export Xml to Server
        /// </summary>
        /// <param name="processMapsXmlNode"></param>
        ///<param name="xmlData"></param>
        ///<returns></returns>
        private ProcessImportDuplicateItemCollection ImportAndSaveServerGroupings(XPathNavigator processMapsXmlNode, XmlData xmlData)
        {
            // Returns the duplicates reported by the writer, or an empty collection when there is
            // no "serverentitylist" child.
            ProcessImportDuplicateItemCollection duplicateDataCollection = new ProcessImportDuplicateItemCollection();
            XPathNavigator serverGroupingListNode = processMapsXmlNode.SelectSingleNode("serverentitylist");
            if (serverGroupingListNode != null)
            {
                GroupingCollection groupings = new GroupingCollection();
                XmlConverter.ConvertFromXml(new XmlData(serverGroupingListNode, xmlData), groupings, null);
                // Groupings are saved against an identity built from the server id with version 0,
                // so they are stored as server-level rather than process-level data.
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = GlobalSettings.ServerId;
                processIdentity.Version = 0;

                VariableWriter variableWriter = new VariableWriter();
                duplicateDataCollection = variableWriter.AddServerDataGroupings(processIdentity, groupings);
            }
            return duplicateDataCollection;
        }

        /// <summary>
        /// Imports And Saves ServerVariables from Export Xml to Server
        /// </summary>
        /// <param name="processMapsXmlNode"></param>
        ///<param name="xmlData"></param>
        ///<param name="converterFilter"></param>
        ///<param name="servVariables"></param>
        ///<returns></returns>
        private StringCollection ImportAndSaveServerVariables(XPathNavigator processMapsXmlNode, XmlData xmlData, object converterFilter, ref VariableCollection servVariables)
        {
            // Returns the ids of server and expression variables reported as duplicates. Parsed
            // server variables are also added to the caller's servVariables, which must be
            // non-null whenever the section exists.
            StringCollection duplicateVar = new StringCollection();
            VariableSummaryCollection duplicateSummaryDataCollection = new VariableSummaryCollection();
            XPathNavigator serverVariablesListNode = processMapsXmlNode.SelectSingleNode("servervariableslist");
            if (serverVariablesListNode != null)
            {
                // The server id with version 0 makes the parsed collection belong to the server
                // rather than to a process.
                ProcessIdentity processIdentity = new ProcessIdentity();
                processIdentity.Id = GlobalSettings.ServerId;
                processIdentity.Version = 0;
                ProcessSummary processSummary = new ProcessSummary(processIdentity);
                VariableCollection serverVariables = new VariableCollection(processSummary);
                XmlConverter.ConvertFromXml(new XmlData(serverVariablesListNode, xmlData), serverVariables, converterFilter);

                // Plain server variables are saved before the expression variables.
                duplicateSummaryDataCollection = importExportHelper.SaveServerVariables(processIdentity, serverVariables, false, null);

                //Import server XMLExpression variables
                XPathNavigator serverxVariablesListNode = processMapsXmlNode.SelectSingleNode("//serverxmlexpressionlist//xmlexpressionlist");
                if (serverxVariablesListNode != null)
                {
                    VariableCollection xmlExpVariables = new VariableCollection(processSummary);
                    XmlConverter.ConvertFromXml(new XmlData(serverxVariablesListNode, xmlData), xmlExpVariables, converterFilter);
                    // When expression variables exist, their duplicates are added to the duplicates
                    // reported for the plain server variables.
                    VariableSummaryCollection duplicateExpressionCollection = importExportHelper.SaveExpressionVariables(processIdentity, xmlExpVariables, false, null);
                    // Merges the two duplicate results. If the plain-variable result is null, the
                    // expression result is used as is; otherwise expression duplicates are
                    // appended. For example, duplicates {V1} and {X1} give {V1, X1}.
                    if (duplicateSummaryDataCollection == null)
                    {
                        duplicateSummaryDataCollection = duplicateExpressionCollection;
                    }
                    else if (duplicateExpressionCollection != null)
                    {
                        foreach (VariableSummary expressionSummary in duplicateExpressionCollection)
                        {
                            duplicateSummaryDataCollection.Add(expressionSummary);
                        }
                    }
                }

                // Only the plain server variables are added to the caller's collection; the
                // expression variables are not.
                servVariables.AddUniqueVariables(serverVariables);
            }

            if (duplicateSummaryDataCollection != null && duplicateSummaryDataCollection.Count > 0)
            {
                foreach (VariableSummary serverVariableSummary in duplicateSummaryDataCollection)
                {
                    // Each duplicate contributes its identity id to the returned list.
                    duplicateVar.Add(serverVariableSummary.Identity.Id);
                }
            }
            return duplicateVar;
        }
        #endregion
    }
}
