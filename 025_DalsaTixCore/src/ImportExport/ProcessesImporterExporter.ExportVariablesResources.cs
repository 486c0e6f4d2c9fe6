/*
 * Gathers what a process map export depends on and writes it into the shared XmlData buffer or,
 * for SPA exports, into the SPA package helper. The helpers derive folder types, data models and
 * document types from variables and document rules. Server variables, XML expression variables,
 * data groupings, checklists and resources come from the associated maps first, then from the
 * parent map and, when requested, from the skins built on each map. Shared accumulator collections
 * are filled across those calls before anything is serialized. The serialization methods replace
 * existingXmlData.Xml, so each export step must read the buffer before the next one writes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Licensing;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Audit;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.DocumentContainer;
using DalsaTix.Core.Model.Groupings;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Scripting;
using System.Diagnostics.SymbolStore;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Scripting;
using StringCollection = DalsaTix.Core.Model.StringCollection;
using Category = DalsaTix.Core.Model.Categories.Category;
using Task = System.Threading.Tasks.Task;
using System.Data;
using ResourceType = DalsaTix.Core.Model.Enumerations.ResourceType;
using VariableType = DalsaTix.Core.Model.Enumerations.VariableType;
using Variable = DalsaTix.Core.Model.Variables.Variable;

namespace DalsaTix.Core.ImportExport
{
    using Resource = DalsaTix.Core.Model.Resources.Resource;

    public partial class ProcessesImporterExporter
        : IXmlConvertible
    {
        /// <summary>
        /// Returns the root folder types behind every folder variable, with each root added once; a
        /// null input gives an empty collection.
        /// </summary>
        public FolderTypeIdentityCollection GetFolderTypesFromFolderVariables(VariableCollection variableCollection)
        {
            FolderTypeIdentityCollection folderTypeIdentityCollection = new FolderTypeIdentityCollection();
            VariableCollection folderVariablesCollection = new VariableCollection();
            if (variableCollection != null)
            {
                // Only Folder variables are kept; every other variable type is ignored here.
                folderVariablesCollection.AddRange(variableCollection.FindAll(delegate(Variable folderVariable) { return folderVariable.VariableType == VariableType.Folder; }));
                foreach (Variable variableToExport in folderVariablesCollection)
                {
                    // Variables whose value renders as an empty string have no folder definition,
                    // so nothing is deserialized for them.
                    if (!String.IsNullOrEmpty((variableToExport.Value).ToString()))
                    {
                        // The stored value is XML, so it is converted back into a
                        // FolderVariableValue to read its folder type id and folder name.
                        FolderVariableValue folderVariableValue = (FolderVariableValue)XmlConverter.ConvertFromXml((variableToExport.Value).ToString(), typeof(FolderVariableValue));
                        FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity();
                        // A folder type equal to this fixed id is skipped, so it never reaches the
                        // capture configuration lookup or the result.
                        if (folderVariableValue.FolderType != "0BA56967F1FC42EC89758D4674149019")
                        {
                            folderTypeIdentity.Id = folderVariableValue.FolderType;
                            folderTypeIdentity.Name = folderVariableValue.FolderName;
                            CaptureConfigurationReader captureConfigurationReader = new CaptureConfigurationReader();
                            // The variable's own folder type is swapped for its parent root
                            // identity, so two variables using sibling folder types under one root
                            // yield a single entry.
                            FolderTypeIdentity folderTypeParentRootIdentity = captureConfigurationReader.GetFolderTypeParentRootIdentity(folderTypeIdentity);
                            folderTypeIdentityCollection.AddUnique(folderTypeParentRootIdentity);
                        }
                    }
                }
            }
            return folderTypeIdentityCollection;
        }

        /// <summary>
        /// Returns the latest global identities of the data models referenced by DataObject
        /// variables; with a null input or no usable references, the empty collection created here
        /// is returned.
        /// </summary>
        public DataModelIdentityCollection GetDataModelsFromDataObjectVariables(VariableCollection variableCollection)
        {
            DataModelIdentityCollection dataModelIdentityCollection = new DataModelIdentityCollection();

            var variableProcessor = new DataObjectProcessor();
            VariableCollection dataObjectVariablesCollection = new VariableCollection();
            if (variableCollection != null)
            {
                // Only DataObject variables are examined.
                dataObjectVariablesCollection.AddRange(variableCollection.FindAll(delegate(Variable dataObjectVariable) { return dataObjectVariable.VariableType == VariableType.DataObject; }));
                DataModelIdentityCollection uniqueDataModelIdentity = new DataModelIdentityCollection();
                foreach (Variable variableToExport in dataObjectVariablesCollection)
                {
                    if (!String.IsNullOrEmpty((variableToExport.Value).ToString()))
                    {
                        DataModelIdentity dataModelIdentity = new DataModelIdentity();
                        // The value is deserialized into a DataObject; a null result means the
                        // variable is skipped rather than failing the export.
                        DataObject dataObjectFromVariable = variableProcessor.DeserializeDataObject(variableToExport.Value.ToString());

                        if (dataObjectFromVariable != null)
                        {
                            dataModelIdentity = dataObjectFromVariable.ModelIdentity;
                            uniqueDataModelIdentity.AddUnique(dataModelIdentity);
                        }
                    }
                }

                DataModelReader dataModelReader = new DataModelReader();
                StringCollection dataModelIdCollection = new StringCollection();
                // Identities are reduced to their ids, and repeated ids collapse. For example,
                // variables pointing at model X in two versions give the single id X.
                dataModelIdCollection.AddUniqueRange(uniqueDataModelIdentity.Select(x => x.Id));
                if (dataModelIdCollection.Count > 0)
                {
                    // The reader is queried only when at least one id exists, and its answer
                    // replaces the result, so the versions returned are those the reader reports,
                    // not the versions stored in the variables.
                    dataModelIdentityCollection = dataModelReader.GetLatestGlobalDataModelIdentities(dataModelIdCollection);
                }
            }
            return dataModelIdentityCollection;
        }

        /// <summary>
        /// Adds the document type of each document process rule to the given collection, or to a
        /// new one when null, and returns that same collection so callers can chain several
        /// containers into it.
        /// </summary>
        public DocumentTypeIdentityCollection GetDocumentTypesFromDocumentContainer(DocumentTypeIdentityCollection documentTypeIdentityCollection, DocumentProcessRuleCollection documentProcessRuleCollection)
        {

            if(documentTypeIdentityCollection == null)
            {
                documentTypeIdentityCollection = new DocumentTypeIdentityCollection();
            }
            if (documentProcessRuleCollection != null)
            {
                foreach (DocumentProcessRule documentProcessRule in documentProcessRuleCollection)
                {
                    // Rules without a document type are skipped; for the rest only the id and name
                    // are copied, and AddUnique keeps repeats out.
                    if (documentProcessRule.DocumentType != null)
                    {
                        DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
                        documentTypeIdentity.Id = documentProcessRule.DocumentType.Id;
                        documentTypeIdentity.Name = documentProcessRule.DocumentType.Name;
                        documentTypeIdentityCollection.AddUnique(documentTypeIdentity);
                    }
                }
            }
            return documentTypeIdentityCollection;
        }

        /// <summary>
        /// Collects server variables, server XML expression variables and data groupings for the
        /// associated maps and the parent map, adds the source variables that JSON and XML
        /// expressions read from, then either hands the results to the SPA helper or writes
        /// variables XML followed by a serverxmlexpressionlist element into existingXmlData. The
        /// groupings come back through the out parameter for the entity list export.
        /// </summary>
        internal void GetAndExportServerVariablesAndServerXmlExpressionsAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, ProcessIdentityCollection associatedProcesses,
            StringCollection categoryIds, CategoryCollection categories, out GroupingCollection dataGroupingCollection)
        {
           
            ProcessReader processReader = new ProcessReader();
            VariableCollection serverVariableCollection = new VariableCollection();
            XmlExpressionVariableCollection serverXmlExpressionVariables = new XmlExpressionVariableCollection();
            dataGroupingCollection = new GroupingCollection();
            StringCollection dataGroupIds = new StringCollection();
            GroupingCollection dataGroupingCollectionTemp = new GroupingCollection();
            StringCollection serverVariableIds = new StringCollection();
            VariableCollection serverVariableCollectionTemp = new VariableCollection();
            StringCollection serverXmlExpressionVarIds = new StringCollection();
            XmlExpressionVariableCollection serverXmlExpressionVariablesTemp = new XmlExpressionVariableCollection();

            // The same id lists and temporary collections are passed to every call, so results
            // from all associated maps, their skins and the parent map accumulate in one place.
            foreach (ProcessIdentity associatedProcessIdentity in associatedProcesses)
            {
                //Get server variables, serverxmlexpressions and entities associated with nested maps in the import
                processReader.GetServerVariablesAssociatedWithMap(associatedProcessIdentity, exportOptions.ExportCategories, categoryIds, categories,
                                                                  dataGroupIds, dataGroupingCollectionTemp, serverVariableIds, serverVariableCollectionTemp,
                                                                  serverXmlExpressionVarIds, serverXmlExpressionVariablesTemp);
                // Skins built on a template are maps too, so their server variables join the same
                // accumulators when template skins are exported.
                if (exportOptions.ExportTemplateSkins)
                {
                    GetAndExportServerVariablesAndServerXmlExpressionsAsXMLForSkin(associatedProcessIdentity, exportOptions.ExportCategories, categoryIds, categories,
                         dataGroupIds, dataGroupingCollectionTemp, serverVariableIds, serverVariableCollectionTemp,
                          serverXmlExpressionVarIds, serverXmlExpressionVariablesTemp);                   
                }
            }

            //Get server variables, serverxmlexpressions and entities associated with the parent map in the import
            processReader.GetServerVariablesAssociatedWithMap(exportOptions.ProcessIdentity, exportOptions.ExportCategories, categoryIds, categories,
                                                              dataGroupIds, dataGroupingCollectionTemp, serverVariableIds, serverVariableCollectionTemp,
                                                              serverXmlExpressionVarIds, serverXmlExpressionVariablesTemp);
            // The parent map's skins are processed after the parent map itself, feeding the same
            // accumulators.
            if (exportOptions.ExportTemplateSkins)
            {
                GetAndExportServerVariablesAndServerXmlExpressionsAsXMLForSkin(exportOptions.ProcessIdentity, exportOptions.ExportCategories, categoryIds, categories,
                         dataGroupIds, dataGroupingCollectionTemp, serverVariableIds, serverVariableCollectionTemp,
                          serverXmlExpressionVarIds, serverXmlExpressionVariablesTemp);
            }        
            // The accumulated temporaries are copied into the working collections that the
            // remaining steps extend and serialize.
            serverVariableCollection.AddRange(serverVariableCollectionTemp);
            serverXmlExpressionVariables.AddRange(serverXmlExpressionVariablesTemp);
            dataGroupingCollection.AddRange(dataGroupingCollectionTemp);

            var serverVariablesXml = String.Empty;
            var evaluateExpressionVarReader = new ServerReader();
            VariableCollection jsonExpressionVariablesCollection = new VariableCollection();
            // JSON expression variables depend on a source server variable that must travel with
            // the export, so each one's source is looked up here.
            foreach (Variable variable in serverVariableCollection)
            {
                if (variable.VariableType == VariableType.JsonExpression)
                {
                    // The stored XML value is replaced on the variable object itself with the
                    // parsed JsonExpressionVariableValue, so this typed value is what later
                    // serialization and the SPA helper see.
                    variable.Value = XmlConverter.ConvertFromXml<JsonExpressionVariableValue>(variable.Value.ToString());
                    JsonExpressionVariableValue evaluateExpressionVariableValue = (variable.Value as JsonExpressionVariableValue);
                    // Expressions with an empty source id need no extra variable.
                    if (!String.IsNullOrEmpty(evaluateExpressionVariableValue.JsonExpression.SourceVariable.Id))
                    {
                        Variable evaluateExpressionOutputVariable = new Variable();
                        evaluateExpressionOutputVariable = evaluateExpressionVarReader.GetServerVariable(evaluateExpressionVariableValue.JsonExpression.SourceVariable.Id);
                        // The fetched variable is stamped with this server as owner and with the
                        // source id, so the exported copy is identified by the id the expression
                        // refers to.
                        evaluateExpressionOutputVariable.Identity.OwnerId = GlobalSettings.ServerId;
                        evaluateExpressionOutputVariable.Identity.Id = evaluateExpressionVariableValue.JsonExpression.SourceVariable.Id;
                        jsonExpressionVariablesCollection.AddUniqueVariable(evaluateExpressionOutputVariable);
                    }
                }
            }
            // AddUniqueRange keeps a source variable that is already in the export, or used by
            // several expressions, from appearing twice.
            serverVariableCollection.AddUniqueRange(jsonExpressionVariablesCollection);

            VariableCollection xmlExpressionVariablesCollection = new VariableCollection();
            foreach (XmlExpressionVariable xmlExpressionVariable in serverXmlExpressionVariables)
            {
                // XML expression variables follow the same rule, but each link in the chain to the
                // source id is checked for null first.
                if (xmlExpressionVariable.Expression != null && xmlExpressionVariable.Expression.SourceVariable != null && !String.IsNullOrEmpty(xmlExpressionVariable.Expression.SourceVariable.Id))
                {
                    Variable xEvaluateExpressionOutputVariable = new Variable();
                    xEvaluateExpressionOutputVariable = evaluateExpressionVarReader.GetServerVariable(xmlExpressionVariable.Expression.SourceVariable.Id);
                    xEvaluateExpressionOutputVariable.Identity.OwnerId = GlobalSettings.ServerId;
                    xEvaluateExpressionOutputVariable.Identity.Id = xmlExpressionVariable.Expression.SourceVariable.Id;
                    xmlExpressionVariablesCollection.AddUniqueVariable(xEvaluateExpressionOutputVariable);
                }
            }
            serverVariableCollection.AddUniqueRange(xmlExpressionVariablesCollection);

            // An SPA export keeps the objects in the package helper instead of producing XML.
            if (exportOptions.IsSpaExport)
            {
                exportOptions.SpaPackageExportHelper.ServerVariables.AddUniqueRange(serverVariableCollection);
            }
            else
            {           
                if (serverVariableCollection != null)
                {
                    serverVariablesXml = XmlConverter.ConvertToXml(serverVariableCollection, existingXmlData, true).Xml;
                }
            }

            // For SPA the expression variables are added with AddRange, not AddUniqueRange, so
            // they are appended as they are.
            if (exportOptions.IsSpaExport)
            {
                exportOptions.SpaPackageExportHelper.ServerXmlExpressionVariables.AddRange(serverXmlExpressionVariables);
            }
            else
            {
                // The list element is built in the buffer's document only so that its OuterXml can
                // be concatenated; it is never attached to a parent node.
                XmlElement xmlServerxmlexpressionlist = existingXmlData.Document.CreateElement("serverxmlexpressionlist");
                xmlServerxmlexpressionlist.InnerText = string.Empty;

                // existingXmlData.Xml is assigned only when at least one expression variable
                // exists, and then holds the server variables XML followed by the wrapped
                // expression list.
                if (serverXmlExpressionVariables != null && serverXmlExpressionVariables.Count > 0)
                {
                    xmlServerxmlexpressionlist.InnerXml += serverXmlExpressionVariables.ConvertToXml(existingXmlData, true).Xml;

                    //prepend server variables XML before appending server xml expression XML
                    existingXmlData.Xml = serverVariablesXml + xmlServerxmlexpressionlist.OuterXml;
                }
            }
        }

        /// <summary>
        /// Adds to the caller's accumulators the server variables used by every skin built on the
        /// given template, plus the server variables named as classification groups by the skins
        /// and their nodes.
        /// </summary>
        internal void GetAndExportServerVariablesAndServerXmlExpressionsAsXMLForSkin(ProcessIdentity processIdentity, bool getCategories, StringCollection categoryIds, CategoryCollection categories,
                    StringCollection dataGroupIds, GroupingCollection dataGroupingCollection, StringCollection serverVariableIds, VariableCollection serverVariableCollection,
                StringCollection serverXmlExpressionVarIds, XmlExpressionVariableCollection serverXmlExpressionVariables)
        {
            ProcessReader processReader = new ProcessReader();
            
            // Skins are looked up by the template process id; with none, nothing is added.
            SkinCollection skins = processReader.GetSkinsByTemplate(processIdentity.Id);
            VariableIdentityCollection varIdentityCollection = new VariableIdentityCollection();
            if (skins != null && skins.Count > 0)
            {
                foreach (Skin skin in skins)
                {
                    // Each skin is treated as a process map, identified by its own id, name and
                    // version.
                    ProcessIdentity skinProcessIdentity = new ProcessIdentity()
                    {
                        Id = skin.SkinId,
                        Name = skin.SkinName,
                        Version = skin.Version
                    };
                    processReader.GetServerVariablesAssociatedWithMap(skinProcessIdentity, getCategories, categoryIds, categories,
                                                              dataGroupIds, dataGroupingCollection, serverVariableIds, serverVariableCollection,
                                                              serverXmlExpressionVarIds, serverXmlExpressionVariables);            

                	// A classification group variable id may be set on the skin's property data
                	// and on any of its nodes; each non-empty id is collected for one lookup after
                	// the loop.
                	if (!string.IsNullOrEmpty(skin.PropertyData.ClassificationGroupVarId))
                	{
                        VariableIdentity varIdentity = new VariableIdentity();
                    	varIdentity.Id = skin.PropertyData.ClassificationGroupVarId;
                    	varIdentityCollection.Add(varIdentity);
                	}
                	foreach (SkinNodeEntity skinNode in skin.SkinNodes)
                	{
                    	if (!string.IsNullOrEmpty(skinNode.ClassificationGroupVarId))
                    	{
                        	VariableIdentity varIdentity = new VariableIdentity();
                        	varIdentity.Id = skinNode.ClassificationGroupVarId;
                        	varIdentityCollection.Add(varIdentity);
                    	}
                	}
                }

                // The server is queried only when at least one id was collected, filtered to this
                // server and to exactly those variable identities.
                if (varIdentityCollection.Count > 0)
                {
                    var serverReader = new ServerReader();
                    var serverIdentity = new ServerIdentity() { Id = GlobalSettings.ServerId };
                    ServerVariablesFilter serverVariablesFilter = new ServerVariablesFilter();
                    serverVariablesFilter.ServerIdentity = serverIdentity;
                    serverVariablesFilter.VariableIdentities = varIdentityCollection;

                    // AddUniqueRange keeps variables already gathered from the maps from being
                    // added again.
                    VariableCollection variablesCollection = serverReader.GetServerVariables(serverIdentity, serverVariablesFilter);
                    serverVariableCollection.AddUniqueRange(variablesCollection);
                }
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification="Need method to allow build to succeed")]
        internal String GetAndCheckListVariablesAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, StringCollection categoryIds, CategoryCollection categories, 
            ProcessIdentityCollection associatedMapList)
        {
            // Returns the checklist XML for the associated maps and the parent map, or an empty
            // string for SPA exports, where nothing is serialized.
            string checklistXml = string.Empty;
            ProcessReader processReader = new ProcessReader();
            StringCollection checklistIds = new StringCollection();
            StringCollection variableIds = new StringCollection();
            if (associatedMapList != null && associatedMapList.Count > 0)
            {
                foreach (ProcessIdentity associatedProcessIdentity in associatedMapList)
                {
                    // The checklist and variable id lists are filled in place and shared across
                    // every map.
                    processReader.GetChecklistVariablesAssociatedWithMap(associatedProcessIdentity, checklistIds, variableIds);
                }
            }

            // Only the parent's id is copied into a new identity before the parent map's
            // checklists are gathered.
            ProcessIdentity parentProcessIdentity = new ProcessIdentity();
            parentProcessIdentity.Id = exportOptions.ProcessIdentity.Id;
            processReader.GetChecklistVariablesAssociatedWithMap(parentProcessIdentity, checklistIds, variableIds);
            if (!exportOptions.IsSpaExport)
            {
                // Categories and category ids are passed on so that checklists can carry their
                // categories when category export is on.
                checklistXml = processReader.GetChecklistAsXml(existingXmlData, checklistIds, variableIds, exportOptions.ExportCategories, categoryIds, categories);
            }
            return checklistXml;
        }

        /// <summary>
        /// Serializes the data groupings gathered during the server variable export into
        /// existingXmlData; the ExportServerVariables option is passed through to the conversion.
        /// </summary>
        internal void GetAndExportServerEntityListAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, GroupingCollection dataGroupingCollection)
        {
            ProcessReader processReader = new ProcessReader();
            if (exportOptions.ExportCategories)
            {
                // When categories are exported, the groupings are replaced by the reader's result
                // so that the serialized groupings carry their category ids.
                dataGroupingCollection = processReader.GetCategoryIdAssociatedWithEntity(dataGroupingCollection);
            }
            dataGroupingCollection.ConvertToXml(existingXmlData, exportOptions.ExportServerVariables);
        }

        /// <summary>
        /// Merges resources from the entity resources, each associated map and the parent map,
        /// returns the distinct set through the out parameter, and for non-SPA exports writes
        /// worker and worker group details into a resourcedetailslist element. The categories and
        /// ids found are appended to the caller's collections, which must not be null.
        /// </summary>
        internal void GetAndExportResourcesAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, ProcessIdentityCollection associatedProcesses, StringCollection categoryIds, CategoryCollection categories, ResourceCollection entityResources,out ResourceCollection resources)
        {
            ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);
            ResourceReader resourceReader = new ResourceReader();
            ResourceCollection resourcesCollectionTemp = new ResourceCollection();
            CategoryCollection categoryCollectionTemp = new CategoryCollection();
            StringCollection categoryIdCollectionTemp = new StringCollection();
            MapResources mapResources = new MapResources();
            resources = new ResourceCollection();
            if (entityResources != null)
            {
                // Entity resources go in first, ahead of the map resources, in the combined list.
                resourcesCollectionTemp.AddRange(entityResources);
            }
            foreach (ProcessIdentity associatedProcessIdentity in associatedProcesses)
            {
                // Each call returns a bundle of resources, categories and category ids, and all
                // three parts are merged into the temporary collections.
                mapResources = resourceReader.GetResourcesAssociatedWithMap(associatedProcessIdentity, exportOptions.ExportCategories, exportOptions.ExportGroupResourceMembers, true);
                resourcesCollectionTemp.AddRange(mapResources.Resources);
                categoryCollectionTemp.AddRange(mapResources.Categories);
                categoryIdCollectionTemp.AddRange(mapResources.CategoryIds);
            }
            mapResources = resourceReader.GetResourcesAssociatedWithMap(exportOptions.ProcessIdentity, exportOptions.ExportCategories, exportOptions.ExportGroupResourceMembers, true);
            resourcesCollectionTemp.AddRange(mapResources.Resources);
            categoryCollectionTemp.AddRange(mapResources.Categories);
            categoryIdCollectionTemp.AddRange(mapResources.CategoryIds);

            // Duplicates collected across maps are removed by the comparers before the items reach
            // the caller's collections; items the caller already held are not compared against.
            categories.AddRange(categoryCollectionTemp.Distinct(new DistinctCategoryComparer()));
            categoryIds.AddRange(categoryIdCollectionTemp.Distinct(new DistinctStringComparer()));
            XmlElement xmlResources = existingXmlData.Document.CreateElement("resourcedetailslist");
            if (resourcesCollectionTemp != null)
            {
                // The out collection keeps every distinct resource, including types that are not
                // serialized below.
                resources.AddRange(resourcesCollectionTemp.Distinct(new DistinctResourceComparer()));
                
                foreach (Resource resource in resources)
                {
                    XmlElement resourceElement = existingXmlData.Document.CreateElement("resourcedetails");
                    // Only worker and worker group resources are written; for each, the full
                    // resource is reloaded by identity before conversion, and other resource types
                    // produce no element.
                    if (resource.ResourceType == (short)ResourceType.Worker)
                    {
                        WorkerResource worker = new WorkerResource(resource.Identity);
                        worker = resourceReader.GetWorkerResource(resource.Identity, true);
                        // SPA exports still reload the resource but build no XML for it.
                        if (!exportOptions.IsSpaExport)
                        {
                            resourceElement.InnerXml = ((Resource)worker).ConvertToXml(existingXmlData, resourceElement).Xml;
                            xmlResources.AppendChild(resourceElement);
                        }
                    }
                    else if (resource.ResourceType == (short)ResourceType.WorkerGroup)
                    {
                        WorkerGroupResource workerGroup = new WorkerGroupResource(resource.Identity);
                        workerGroup = resourceReader.GetWorkerGroupResource(resource.Identity);
                        if (!exportOptions.IsSpaExport)
                        {
                            resourceElement.InnerXml = ((Resource)workerGroup).ConvertToXml(existingXmlData, resourceElement).Xml;
                            xmlResources.AppendChild(resourceElement);
                        }
                    }
                }
                // The buffer is overwritten with the list even when no element was appended, so an
                // SPA export leaves an empty resourcedetailslist element there.
                existingXmlData.Xml = xmlResources.OuterXml;
            }
        }
    }     
}
