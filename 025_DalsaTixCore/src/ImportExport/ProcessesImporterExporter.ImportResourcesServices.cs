/*
 * Reads the sections of an exported process-map XML package and saves each one to the database:
 * resources, .NET references, work queue definitions, business rules, custom service groups,
 * document type variants, static data lists, entity definitions, resource extensions, personas,
 * web services and OAuth servers. Each method looks for its own child element under the process
 * maps node and does nothing when that element is absent. It turns the element into model objects,
 * either through XmlConverter or by reading child elements one by one, adjusts some of those
 * objects, and passes them to a writer class, in most cases with this.resource as the acting user.
 * Results come back as warning lists or duplicate-item collections. The methods share the
 * importExportHelper and resource fields of the class and do not call one another.
 */
using Agility.Common;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Activities;
using DalsaTix.Core.CustomActivityType;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Resource;
using DalsaTix.Core.WorkQueueDefinitions;
using Galtarix.TaldeRo.Install.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Transactions;
using System.Xml.XPath;

namespace DalsaTix.Core.ImportExport
{
    /// <summary>
    /// Represents a processes importer exporter helper class.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ProcessesImporterExporter : IXmlConvertible
    {
        /// <summary>
        /// Imports all the resources from the Xml
        /// </summary>
        /// <param name="processMapsXmlNode">Represents XPathNavigator</param>
        /// <param name="xmlData">Represents xml data</param>
        /// <param name="importOptions">Import Options</param>
        /// <param name="databaseVersion">Represents database Version</param>
        /// <returns>An dictionary containg the resource import warnings</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
        private IDictionary<ErrorCode, StringCollection> ImportAndSaveResources(XPathNavigator processMapsXmlNode, XmlData xmlData, ProcessImportOptions importOptions, string databaseVersion)
        {
            // Keyed by error code. The only key this method ever adds is
            // ErrorCode.ResourceWithSameEmailExits, whose value lists the names of the workers and
            // groups that were rejected because of their email address. The dictionary stays empty
            // when there is no resourcedetailslist or no such conflict.
            IDictionary<ErrorCode, StringCollection> resourceImportWarnings = new Dictionary<ErrorCode, StringCollection>();
            XPathNavigator resourceDetailsListNode = processMapsXmlNode.SelectSingleNode("resourcedetailslist");
            if (resourceDetailsListNode != null)
            {
                // One writer instance is created here and used for every worker and group saved
                // below.
                var exportResourceWriter = new Core.Resource.ResourceWriter();


                // Retrieve a list of resources from exported data
                XPathNodeIterator resourceDetailsIterator = resourceDetailsListNode.Select("resourcedetails");
                // The first pass over the resourcedetails entries only collects identities: the
                // id, the type cast from an integer, and a name taken from the userid element.
                // This lets the existing ids be fetched from the database in one call, and lets
                // group members be matched later against workers in the same package.
                ResourceIdentityCollection resourceIdColl = new ResourceIdentityCollection();


                while (resourceDetailsIterator.MoveNext())
                {
                    var resId = new ResourceIdentity();
                    // Each resourcedetails entry must contain resourceid, resourcetype and userid
                    // children, because SelectSingleNode returns null for a missing child and its
                    // Value is read directly.
                    resId.Id = resourceDetailsIterator.Current.SelectSingleNode("resourceid").Value;
                    resId.ResourceType = (ResourceType)resourceDetailsIterator.Current.SelectSingleNode("resourcetype").ValueAsInt;
                    resId.Name = resourceDetailsIterator.Current.SelectSingleNode("userid").Value;

                    resourceIdColl.Add(resId);
                }

                ResourceReader exportResourceReader = new Core.Resource.ResourceReader();

                ResourceIdentityCollection existingResourceIdCollection = null;
                if (resourceIdColl != null)
                {
                    // Retrieve existing resource information from database
                    existingResourceIdCollection = exportResourceReader.GetExistingResourceIds(resourceIdColl);
                }

                // The iterator is selected again because an XPathNodeIterator only moves forward
                // and the first loop left it at the end.
                resourceDetailsIterator = resourceDetailsListNode.Select("resourcedetails");
                // A single collection is shared by workers and groups. The dictionary stores this
                // same instance, so names added after the first conflict appear in the stored
                // warning without any extra step. For example, if workers A and B are both
                // rejected, the dictionary holds one entry containing A and B.
                var duplicatedResourceNameCollection = new StringCollection();

                while (resourceDetailsIterator.MoveNext())
                {
                    // Check for worker resource
                    ResourceType resType = (ResourceType)resourceDetailsIterator.Current.SelectSingleNode("resourcetype").ValueAsInt;
                    if (resType == ResourceType.Worker)
                    {
                        WorkerResource workerRes = new WorkerResource();

                        // The XmlData wraps the current resourcedetails node together with the
                        // outer xmlData, so the worker is converted from its own entry only.
                        var workerResXmlData = new XmlData(resourceDetailsIterator.Current, xmlData);
                        // Workers are converted with null import options, while groups below
                        // receive importOptions.
                        workerRes.ConvertFromXml(workerResXmlData, null);
                        if (string.IsNullOrEmpty(workerRes.SecurityKey))
                        {
                            // A worker that arrives without a security key is given a freshly
                            // generated GUID before any check or save.
                            workerRes.SecurityKey = BinaryConverter.GenerateGuid();
                        }

                        // Check if the resourceId to be inserted is same as that of existing record
                        // and also both worker resource does not have same email id.
                        bool isExistingDiff = importExportHelper.IsExistingResourceIdDifferent(existingResourceIdCollection, workerRes.Identity.Id, workerRes.NTName);
                        bool canResourceBeAdded = true;

                        // The email check runs only for a worker that has a non-blank email
                        // address and that passed the existence check. A worker with no email goes
                        // straight to the save.
                        if (!string.IsNullOrWhiteSpace(workerRes.EmailAddress)
                            && isExistingDiff)
                        {
                            // The worker's own id is passed along with the email. A false result
                            // records the worker's name as a warning and prevents the save below.
                            canResourceBeAdded = exportResourceReader.CanResourceBeAddedOrUpdatedWithSameEmail(workerRes.EmailAddress, workerRes.Identity.Id);
                            if (!canResourceBeAdded)
                            {
                                duplicatedResourceNameCollection.Add(workerRes.Identity.Name);
                                // The first conflict adds the key and later ones assign the same
                                // shared collection again, so the entry always points at one list
                                // that holds every rejected name.
                                if (!resourceImportWarnings.ContainsKey(ErrorCode.ResourceWithSameEmailExits))
                                    resourceImportWarnings.Add(ErrorCode.ResourceWithSameEmailExits, duplicatedResourceNameCollection);
                                else
                                    resourceImportWarnings[ErrorCode.ResourceWithSameEmailExits] = duplicatedResourceNameCollection;
                            }
                        }

                        if (isExistingDiff && canResourceBeAdded)
                        {
                            // This runs only for workers that are about to be written. It comes
                            // before AddWorkerResource, so the writer receives the worker as the
                            // helper left it for the exported database version.
                            importExportHelper.EncryptPassword(workerRes, databaseVersion);
                            // The worker is written with this.resource as the acting user.
                            exportResourceWriter.AddWorkerResource(workerRes, this.resource, true, true, null);
                        }
                    }

                    // Check for Worker Group resource
                    else if (resType == ResourceType.WorkerGroup)
                    {
                        WorkerGroupResource workerGroup = new WorkerGroupResource();
                        var workGroupXmlData = new XmlData(resourceDetailsIterator.Current, xmlData);
                        workerGroup.ConvertFromXml(workGroupXmlData, importOptions);
                        // The group's security key is cleared to an empty string after conversion,
                        // whatever value the XML carried.
                        workerGroup.SecurityKey = string.Empty;

                        // If any associated resources/members which had Ids that are not unique, we need to remove them from the import.
                        if (workerGroup.AssociatedResources != null)
                        {
                            var compatibleAssociatedResources = new ResourceIdentityCollection();
                            // Filters the group's members. A member that matches a worker in this
                            // package is kept only when the same existence check used for workers
                            // passes for it, this time using the name read from userid. A member
                            // that matches nothing in the package, or matches a non-worker entry,
                            // is kept as it is. For example, if the group lists worker W1 (check
                            // false) and nested group G2, only G2 remains.
                            foreach (var associatedresource in workerGroup.AssociatedResources)
                            {
                                var matchedResource = resourceIdColl.Find(res => res.Id == associatedresource.Id);

                                if (matchedResource != null && matchedResource.ResourceType == ResourceType.Worker)
                                {
                                    if (importExportHelper.IsExistingResourceIdDifferent(existingResourceIdCollection, associatedresource.Id, matchedResource.Name))
                                    {
                                        compatibleAssociatedResources.Add(associatedresource);
                                    }
                                }
                                else
                                {
                                    compatibleAssociatedResources.Add(associatedresource);
                                }
                            }
                            // The filtered list replaces the original, so members that failed the
                            // check are not written with the group.
                            workerGroup.AssociatedResources = compatibleAssociatedResources;
                        }

                        bool canResourceBeAdded = true;
                        // Unlike workers, groups are not gated by the existence check. Any group
                        // with a non-blank email is checked against existing email addresses, and
                        // any group without one is saved.
                        if (!string.IsNullOrWhiteSpace(workerGroup.EmailAddress))
                        {
                            canResourceBeAdded = exportResourceReader.CanResourceBeAddedOrUpdatedWithSameEmail(workerGroup.EmailAddress, workerGroup.Identity.Id);
                            if (!canResourceBeAdded)
                            {
                                duplicatedResourceNameCollection.Add(workerGroup.Identity.Name);

                                if (!resourceImportWarnings.ContainsKey(ErrorCode.ResourceWithSameEmailExits))
                                    resourceImportWarnings.Add(ErrorCode.ResourceWithSameEmailExits, duplicatedResourceNameCollection);
                                else
                                    resourceImportWarnings[ErrorCode.ResourceWithSameEmailExits] = duplicatedResourceNameCollection;
                            }
                        }

                        if (canResourceBeAdded)
                        {
                            // The group is saved only when the email check passed or did not run,
                            // with this.resource as the acting user.
                            exportResourceWriter.AddGroupResource(workerGroup, this.resource, true, true, false);
                        }
                    }
                }
            }

            // The caller receives the warnings whether or not anything was written.
            return resourceImportWarnings;
        }

        /// <summary>
        /// Imports all the references from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <param name="xmlData">Represents Xml data</param>
        /// <param name="importOptions">Import options</param>
        /// <param name="raisePrimaryKeyError">Represents if primary key error need to be raised</param>
        /// <returns>The list of warnings</returns>
        private StringCollection ImportAndSaveReferences(XPathNavigator processMapsXmlNode, XmlData xmlData, ProcessImportOptions importOptions, bool raisePrimaryKeyError)
        {
            // Starts empty. It gains entries only in multitenant deployments.
            StringCollection warnings = new StringCollection();
            XPathNavigator referencesNode = processMapsXmlNode.SelectSingleNode("references");
            if (referencesNode != null)
            {
                DotNetReferenceCollection references = new DotNetReferenceCollection();
                // The references element is converted as a whole into a DotNetReferenceCollection,
                // using the import options.
                XmlConverter.ConvertFromXml(new XmlData(referencesNode, xmlData), references, importOptions);
                RollbackLog rollbackLog = null;
                // The references are saved through the helper. The raisePrimaryKeyError flag is
                // passed through unchanged, and a new null rollback log is passed by reference.
                importExportHelper.SaveReferences(references, raisePrimaryKeyError, ref rollbackLog);
                // In a multitenant deployment, every converted reference produces a
                // ReferencesNotImported warning containing its reference path. These warnings are
                // added after the save call.
                if (ApplicationSettings.IsMultitenantDeployment)
                    references.ForEach(x => warnings.Add(Strings.GetString(StringName.ReferencesNotImported, x.ReferenceInfo.ReferencePath)));
            }

            return warnings;
        }

        /// <summary>
        /// Imports all the work queue definitions from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <param name="xmlData">Represents Xml data</param>
        /// <param name="overwrite">Overwrite if true</param>
        /// <param name="databaseVersion">Represents database Version</param>
        private void ImportAndSaveWorkQueueDefinitions(XPathNavigator processMapsXmlNode, XmlData xmlData, bool overwrite, string databaseVersion)
        {
            // The leading // makes the XPath search from the root of the whole document rather
            // than only under processMapsXmlNode. It therefore collects the workqueuedefinitions
            // elements of every process map in the document.
            XPathNodeIterator workQueueDefinitionsNode = processMapsXmlNode.Select("//processmap//procdata//workqueuedefinitions");
            if (workQueueDefinitionsNode != null)
            {
                var workQueueDefCollection = new WorkQueueDefinitionCollection();
                // A separate document is built with a workqueuedefinitionlist root, and every
                // matched element is copied beneath it. This lets the converter read all the
                // definitions as one list.
                XPathNavigator workQueueDefinitionsXml = new XmlData().XmlDocument.CreateNavigator();
                workQueueDefinitionsXml.AppendChild("<workqueuedefinitionlist></workqueuedefinitionlist>");
                var hasValue = false;
                while (workQueueDefinitionsNode.MoveNext())
                {
                    workQueueDefinitionsXml.SelectSingleNode("workqueuedefinitionlist").AppendChild(workQueueDefinitionsNode.Current);
                    // Each matched element must contain a wqdeffldlist child, because
                    // IsEmptyElement is read directly on the selected node.
                    hasValue = !workQueueDefinitionsNode.Current.SelectSingleNode("wqdeffldlist").IsEmptyElement;
                }

                // Conversion and saving happen only when hasValue is true. Otherwise the method
                // writes nothing.
                if (hasValue)
                {
                    XmlConverter.ConvertFromXml(new XmlData(workQueueDefinitionsXml, xmlData), workQueueDefCollection);

                    // upgrade the old worktype to 7.12 format worktype
                    var version = DBHelper.GetProductVersionInfo(databaseVersion);
                    // The work-type upgrade is applied to each definition only when the exported
                    // database version compares as equal to 7.12. Definitions from any other
                    // version are saved unchanged.
                    if (version.Compare(new ProductVersionInfo(7, 12)) == ProductVersionComparisonResult.Equal)
                    {
                        foreach (var item in workQueueDefCollection)
                        {
                            importExportHelper.UpgradeWorkTypeTo712(item);
                        }
                    }
                    var exportWorkQueueDefReader = new WorkQueueDefinitionWriter();
                    // The overwrite flag is passed straight to the writer, which saves the whole
                    // collection in one call.
                    exportWorkQueueDefReader.AddWorkQueueDefinitions(workQueueDefCollection, overwrite);
                }
            }
        }

        /// <summary>
        /// Imports all the business rules from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <param name="xmlData">Represents Xml data</param>
        /// <param name="isOverwriteRule">Represents if overwrite rule</param>
        /// <param name="isFromImportSolution">True if the call is from import solution.</param>
        /// <param name="formBusinessRules">Represents the business rules from forms</param>
        /// <returns>The duplicated business rules, if any</returns>
        private ProcessImportDuplicateItemCollection ImportAndSaveBusinessRules(XPathNavigator processMapsXmlNode, XmlData xmlData, bool isOverwriteRule, bool isFromImportSolution, BusinessRuleCollection formBusinessRules)
        {
            XPathNavigator businessRulesNode = processMapsXmlNode.SelectSingleNode("businessrules");
            // The method returns an empty collection when the package has no businessrules
            // element.
            var duplicateData = new ProcessImportDuplicateItemCollection();
            if (businessRulesNode != null)
            {
                var businessRules = new BusinessRuleCollection();
                // The businessrules element is converted into a rule collection.
                XmlConverter.ConvertFromXml(new XmlData(businessRulesNode, xmlData), businessRules);

                // Add the business rules exported with form (legacy forms) to the business rules exported separately.
                if (formBusinessRules.Count > 0)
                {
                    businessRules.AddUniqueRange(formBusinessRules);
                }
                var serverWriter = new Server.ServerWriter();
                // All rules are saved in one call that carries the overwrite and import-solution
                // flags and this.resource. Only the DuplicateData part of the result is kept.
                duplicateData = serverWriter.AddBusinessRules(businessRules, isOverwriteRule, isFromImportSolution, resource).DuplicateData;
            }

            return duplicateData;
        }

        /// <summary>
        /// Imports all the custom activity service group from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <param name="xmlData">Represents Xml data</param>
        /// <param name="cServiceGroups">Represents the custom service group collection</param>
        /// <returns>The duplicated custom service groups, if any</returns>
        private ProcessImportDuplicateItemCollection ImportAndSaveCustomServiceGroups(XPathNavigator processMapsXmlNode, XmlData xmlData, ref Dictionary<CustomServiceGroup, CustomServiceGroup> cServiceGroups)
        {
            XPathNavigator serviceGroupsNode = processMapsXmlNode.SelectSingleNode("customservicegroups");
            var duplicateData = new ProcessImportDuplicateItemCollection();
            if (serviceGroupsNode != null)
            {
                var serviceGroups = new CustomServiceGroupCollection();
                // The customservicegroups element is converted into a collection, and each group
                // is then imported on its own.
                XmlConverter.ConvertFromXml(new XmlData(serviceGroupsNode, xmlData), serviceGroups);

                var exportServiceGroups = new CustomActivityTypeWriter();
                foreach (CustomServiceGroup serviceGroup in serviceGroups)
                {
                    // cServiceGroups is passed by reference, so after each call it holds whatever
                    // mapping the writer left in it.
                    ProcessImportItemValidationData validationResults = exportServiceGroups.ImportCustomServiceGroup(serviceGroup, resource, ref cServiceGroups, false);
                    // UpdateDesignTimeTypeOfCustomServiceNode runs after every group, not once at
                    // the end. The process maps XML is therefore passed the mapping as it stands
                    // after each import, and only when that mapping is not null.
                    if (cServiceGroups != null)
                    {
                        UpdateDesignTimeTypeOfCustomServiceNode(processMapsXmlNode, cServiceGroups);
                    }

                    duplicateData = validationResults.DuplicateData;
                }
            }

            return duplicateData;
        }

        /// <summary>
        /// Imports all the document type variants from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <param name="xmlData">Represents Xml data</param>
        /// <returns>The duplicated document type variants, if any</returns>
        private ProcessImportDuplicateItemCollection ImportAndSaveDocumentTypeVariants(XPathNavigator processMapsXmlNode, XmlData xmlData)
        {
            // The method returns an empty collection when there is no documenttypevariantlist
            // element.
            var duplicateData = new ProcessImportDuplicateItemCollection();
            XPathNavigator variantsNode = processMapsXmlNode.SelectSingleNode("documenttypevariantlist");

            if (variantsNode != null)
            {
                var documentTypeVariants = new DocumentTypeVariantCollection();
                XmlConverter.ConvertFromXml(new XmlData(variantsNode, xmlData), documentTypeVariants);

                var exportDocTypeVariantsWriter = new DocumentTypeVariantWriter();
                // All variants are saved in one call with this.resource, and the writer's
                // duplicate data is returned.
                duplicateData = exportDocTypeVariantsWriter.AddDocumentTypeVariants(documentTypeVariants, resource).DuplicateData;
            }

            return duplicateData;
        }

        /// <summary>
        /// Imports all the static datalists from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <param name="xmlData">Represents Xml data</param>
        /// <param name="overwrite">If true, should overwrite.</param>
        /// <returns>The duplicated static datalists, if any</returns>
        private ProcessImportDuplicateItemCollection ImportAndSaveStaticDataLists(XPathNavigator processMapsXmlNode, XmlData xmlData, bool overwrite)
        {
            var duplicateData = new ProcessImportDuplicateItemCollection();
            // The method returns an empty collection when there is no staticdatalist element.
            XPathNavigator staticDataListsNode = processMapsXmlNode.SelectSingleNode("staticdatalist");
            if (staticDataListsNode != null)
            {
                var staticDataLists = new LookupCollection();
                XmlConverter.ConvertFromXml(new XmlData(staticDataListsNode, xmlData), staticDataLists);
                var serverWriter = new Server.ServerWriter();
                // The overwrite flag and this.resource are passed to the writer, which reports
                // duplicates through DuplicateData.
                duplicateData = serverWriter.AddStaticDataLists(staticDataLists, this.resource, overwrite).DuplicateData;
            }

            return duplicateData;
        }

        /// <summary>
        /// Imports all the entity definitions from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <param name="xmlData">Represents Xml data</param>
        /// <param name="importOptions">Import options</param>
        /// <param name="importResourceExtensions">Indicates if resource extensions need to be imported</param>
        /// <returns>The duplicated entity definitions, if any</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        private ProcessImportDuplicateItemCollection ImportAndSaveEntityDefinitions(XPathNavigator processMapsXmlNode, XmlData xmlData, ProcessImportOptions importOptions, ref bool importResourceExtensions)
        {
            var duplicateData = new ProcessImportDuplicateItemCollection();
            XPathNavigator entityDefinition = processMapsXmlNode.SelectSingleNode("entitydefinitionlist");
            if (entityDefinition != null)
            {
                var entityDefinitions = new SPPEntityDefinitionCollection();
                // The entitydefinitionlist element is converted with the import options.
                XmlConverter.ConvertFromXml(new XmlData(entityDefinition, xmlData), entityDefinitions, importOptions);

                // Get the Resource extension entity definition (if any)
                SPPEntityDefinition resourceExtensionEntityDefinition = entityDefinitions.Find(x => x.EntityType);
                if (resourceExtensionEntityDefinition != null)
                {
                    // In both branches the resource-extension definition is removed from the list
                    // and its ID is recorded in ResourceExtensionWarningCollection, so it is never
                    // saved by AddEntityDefinitions. It is imported separately only when
                    // ImportResources is set, using the importResourceExtensions and Redraw
                    // values.
                    if (importOptions.ImportResources)
                    {
                        RollbackLog rollbackLog = null;
                        ImportResourceExtensionEntityDefinition(resourceExtensionEntityDefinition, importResourceExtensions, importOptions.Redraw, ref rollbackLog);
                        entityDefinitions.Remove(resourceExtensionEntityDefinition);
                        importOptions.ImportOutput.ResourceExtensionWarningCollection.Add(resourceExtensionEntityDefinition.Identity.ID);
                    }
                    else
                    {
                        entityDefinitions.Remove(resourceExtensionEntityDefinition);
                        importOptions.ImportOutput.ResourceExtensionWarningCollection.Add(resourceExtensionEntityDefinition.Identity.ID);
                    }
                }

                if (entityDefinitions != null)
                {
                    // If Design time Ids imported along with entity definitions, verify their existence in server or processmaps.
                    // If not exist, clear the values(Name and ID).
                    foreach (SPPEntityDefinition entityDef in entityDefinitions)
                    {
                        // Only definitions with an event process that has a non-empty Id are
                        // checked. The database is queried first, and only if that query finds
                        // nothing are the process maps in this package searched.
                        if (entityDef.EventProcess != null && !string.IsNullOrEmpty(entityDef.EventProcess.Id))
                        {
                            var processReader = new Processes.ProcessReader();
                            bool isProcessMapIdExist = processReader.DoesProcessMapVersionExists(entityDef.EventProcess);

                            if (!isProcessMapIdExist)
                            {
                                XPathNodeIterator processMapIterator = processMapsXmlNode.Select("processmap");
                                while (processMapIterator.MoveNext())
                                {
                                    // A match needs the mapid of one of the package's processmap
                                    // elements to equal the event process Id exactly, using an
                                    // ordinal comparison. For example, an Id absent from the
                                    // database but equal to a procdata/mapid in this package still
                                    // counts as existing.
                                    if (string.Equals(entityDef.EventProcess.Id, processMapIterator.Current.SelectSingleNode("procdata/mapid").Value, StringComparison.Ordinal))
                                    {
                                        isProcessMapIdExist = true;
                                        break;
                                    }
                                }
                            }

                            if (!isProcessMapIdExist)
                            {
                                // When neither the database nor the package contains the map, both
                                // the Name and Id are cleared. The definition is still saved, just
                                // without that event process reference.
                                entityDef.EventProcess.Name = null;
                                entityDef.EventProcess.Id = null;
                            }
                        }
                    }
                }

                var serverWriter = new Server.ServerWriter();
                // The remaining definitions are saved in one call. The overwrite and redraw
                // behaviour is taken from the import options.
                duplicateData = serverWriter.AddEntityDefinitions(entityDefinitions, this.resource, importOptions.OverwriteExistingEntityDefinitions, importOptions.Redraw).DuplicateData;
            }

            return duplicateData;
        }

        /// <summary>
        /// Imports all the resource extensions from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <returns>The duplicated resource extensions, if any</returns>
        private StringCollection ImportAndSaveResourceExtensions(XPathNavigator processMapsXmlNode)
        {
            StringCollection duplicatedResourceExtensions = new StringCollection();
            XPathNavigator resourceExtensionNode = processMapsXmlNode.SelectSingleNode("resourceextensionlist");
            if (resourceExtensionNode != null)
            {
                XPathNodeIterator resourceExtensionNodeIterator = resourceExtensionNode.Select("resourceextension");

                var serverWriter = new Server.ServerWriter();
                string entityDefId = string.Empty;

                // Each resourceextension element becomes one entity instance, read field by field
                // instead of through a collection converter. Each one is saved separately so that
                // a failure affects only that instance.
                while (resourceExtensionNodeIterator.MoveNext())
                {
                    var entityInstance = new SPPEntityInstance();

                    XPathNavigator resourceExtensionXPathNavigator = resourceExtensionNodeIterator.Current;

                    XPathNavigator resourceExtensionIdNode = resourceExtensionXPathNavigator.SelectSingleNode("entityinstanceid");
                    // The entityinstanceid and entitydefinitionid children must be present,
                    // because their Value is read directly.
                    entityInstance.Identity.Id = resourceExtensionIdNode.Value;

                    XPathNavigator entityDefinitionIdNode = resourceExtensionXPathNavigator.SelectSingleNode("entitydefinitionid");
                    entityInstance.EntityDefinitionIdentity.ID = entityDefinitionIdNode.Value;

                    if (entityDefId.Length == 0)
                    {
                        // Captures the definition id of the first instance processed. Later
                        // instances leave it unchanged.
                        entityDefId = entityInstance.EntityDefinitionIdentity.ID;
                    }

                    XPathNavigator entityInstanceDataNode = resourceExtensionXPathNavigator.SelectSingleNode("entitydata");
                    // The text of the entitydata element is itself an XML string, which is
                    // deserialized into an SPPEntity.
                    entityInstance.Entity = (SPPEntity)XmlConverter.ConvertFromXml(entityInstanceDataNode.Value, typeof(SPPEntity));
                    // The importing resource is recorded as the last modifier of every instance.
                    entityInstance.LastModifiedUser = resource;

                    // Any UserException ends the handling of that instance and the loop moves on
                    // to the next one. The two error codes checked below also just continue.
                    // Exceptions of any other type propagate out of the method.
                    try
                    {
                        // Each instance is saved with DataFormat.Local.
                        serverWriter.AddEntityInstance(entityInstance, DataFormat.Local);
                    }
                    catch (UserException ex)
                    {
                        if (ex.ErrorCode == ErrorCode.ResourceExtensionNameAlreadyExists)
                        {
                            continue;
                        }

                        if (ex.ErrorCode == ErrorCode.InvalidArgument)
                        {
                            continue;
                        }
                    }
                }
            }

            return duplicatedResourceExtensions;
        }

        /// <summary>
        /// Imports all the persona collection from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <returns>The duplicated personas, if any</returns>
        private StringCollection ImportAndSavePersonaCollection(XPathNavigator processMapsXmlNode)
        {
            StringCollection duplicatedPersonas = new StringCollection();
            PersonaCollection personas = new PersonaCollection();
            // Gets one entry per persona that is kept, and this list is handed to the writer along
            // with the personas.
            StringCollection orphanPersonas = new StringCollection();
            XPathNavigator personaNode = processMapsXmlNode.SelectSingleNode("personacollection");
            if (personaNode != null)
            {
                XPathNodeIterator personaIterator = personaNode.Select("persona");
                while (personaIterator.MoveNext())
                {
                    var persona = new Persona();
                    XPathNavigator personaXmlNode = personaIterator.Current;
                    // Each persona element must contain the personainstanceid, personaname,
                    // personadescription, personacategoryid and landingpagedata children, because
                    // every Value is read directly.
                    XPathNavigator personaIdNode = personaXmlNode.SelectSingleNode("personainstanceid");
                    persona.Identity.Id = personaIdNode.Value;

                    XPathNavigator personaNameNode = personaXmlNode.SelectSingleNode("personaname");
                    persona.Identity.Name = personaNameNode.Value;

                    XPathNavigator personaDescriptionNode = personaXmlNode.SelectSingleNode("personadescription");
                    persona.Description = personaDescriptionNode.Value;

                    XPathNavigator personaCategoryNode = personaXmlNode.SelectSingleNode("personacategoryid");
                    persona.Category.Id = personaCategoryNode.Value;

                    XPathNavigator personaLandingPageDataNode = personaXmlNode.SelectSingleNode("landingpagedata");
                    persona.LandingPage = new LandingPageData();
                    // The text of the landingpagedata element is an XML string, deserialized into
                    // a LandingPageData object. It replaces the instance assigned on the previous
                    // line.
                    persona.LandingPage = (LandingPageData)XmlConverter.ConvertFromXml(personaLandingPageDataNode.Value, typeof(LandingPageData));

                    // Personas are de-duplicated by Id within the package: the first occurrence is
                    // kept and later ones are dropped. Because the list never holds duplicates,
                    // SingleOrDefault finds at most one match.
                    if (personas.SingleOrDefault(per => per.Identity.Id == persona.Identity.Id) == null)
                    {
                        personas.Add(persona);
                        // Each kept persona's Id is stored with a 0x prefix, so an Id of 1F
                        // becomes 0x1F.
                        orphanPersonas.Add(string.Format(CultureInfo.InvariantCulture, "0x{0}", persona.Identity.Id));
                    }
                }

                try
                {
                    Personas.PersonaWriter personaWriter = new Personas.PersonaWriter();
                    // All collected personas are written in one call, together with the prefixed
                    // Id list and this.resource.
                    personaWriter.AddPersonas(personas, this.resource, orphanPersonas, true);
                }
                catch (UserException ex)
                {
                    // Only landing-page errors, either invalid or empty data, are swallowed. Any
                    // other UserException is rethrown with throw, which keeps its original stack
                    // trace.
                    if (ex.ErrorCode != ErrorCode.InvalidLandingPageData && ex.ErrorCode != ErrorCode.EmptyLandingPageData)
                    {
                        throw;
                    }
                }
            }

            return duplicatedPersonas;
        }

        /// <summary>
        /// Imports all the webservice collection from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <param name="xmlData">Represents the xml data</param>
        /// <param name="exportedProcessDatabaseVersion">TAS version on which the processes are exported</param>
        /// <returns>The duplicated web services, if any</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        private StringCollection ImportAndSaveWebServices(XPathNavigator processMapsXmlNode, XmlData xmlData, string exportedProcessDatabaseVersion)
        {
            StringCollection webServicesDuplicated = new StringCollection();
            XPathNavigator webServiceNode = processMapsXmlNode.SelectSingleNode("webservices");
            if (webServiceNode != null)
            {
                var webServices = new WebServiceCollection();
                // The webservices element is converted into a collection before any
                // version-specific changes are made.
                XmlConverter.ConvertFromXml(new XmlData(webServiceNode, xmlData), webServices);

                var serverWriter = new Server.ServerWriter();
                // The version comes from the database that the package was exported from, not from
                // the current database.
                var productVersion = DBHelper.GetProductVersionInfo(exportedProcessDatabaseVersion);

                // The two password updates depend on exact version equality, 7.0.2 for one and 7.6
                // for the other. Because a version cannot equal both, at most one of them runs,
                // and both happen before saving.
                if (productVersion.Compare(new ProductVersionInfo(7, 0, 2)) == ProductVersionComparisonResult.Equal)
                {
                    UpdateEncryptedPasswords(webServices);
                }

                if (productVersion.Compare(new ProductVersionInfo(7, 6)) == ProductVersionComparisonResult.Equal)
                {
                    UpdateEncryptedPasswordsForAes(webServices);
                }

                foreach (var webService in webServices)
                {
                    // For a non-REST web service that has an identity but no LatestProxyDllName,
                    // that name is filled in from ProxyDllName. WebServiceSettingsEntity must not
                    // be null because it is read first.
                    if (!webService.WebServiceSettingsEntity.RestfulWebService && webService.WebServiceIdentity != null && string.IsNullOrEmpty(webService.WebServiceIdentity.LatestProxyDllName))
                    {
                        webService.WebServiceIdentity.LatestProxyDllName = webService.ProxyDllName;
                    }
                }

                // The writer saves all the services with this.resource and returns the names it
                // reports as duplicates.
                webServicesDuplicated = serverWriter.AddWebServices(webServices, this.resource);
            }

            return webServicesDuplicated;
        }

        /// <summary>
        /// Imports all the OAuth servers collection from the Xml and saves them to the database
        /// </summary>
        /// <param name="processMapsXmlNode">Represents the process maps xml node</param>
        /// <param name="xmlData">Represents the xml data</param>
        /// <returns>The warnings, if any rise related to the OAuth servers import.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
        private StringCollection ImportAndSaveOauthServers(XPathNavigator processMapsXmlNode, XmlData xmlData)
        {
            StringCollection oauthServersWarnings = new StringCollection();
            XPathNavigator oauthServersNode = processMapsXmlNode.SelectSingleNode("oauthservers");
            if (oauthServersNode != null)
            {
                var oauthServers = new OAuthServerCollection();
                // The oauthservers element is converted into a collection, and each server is then
                // added separately.
                XmlConverter.ConvertFromXml(new XmlData(oauthServersNode, xmlData), oauthServers);

                var oauthServerWriter = new OAuthServer.OAuthServerWriter();
                foreach (var oauthServer in oauthServers)
                {
                    // A UserException from one server adds its message as a warning and the loop
                    // continues, so the remaining servers are still added. Exceptions of other
                    // types propagate.
                    try
                    {
                        // Each server is added using the importing resource's Id.
                        oauthServerWriter.AddOAuthServer(oauthServer, this.resource.Id, false, true);
                    }
                    catch (UserException userException)
                    {
                        oauthServersWarnings.Add(userException.Message);
                    }
                }
            }

            return oauthServersWarnings;
        }
    }
}
