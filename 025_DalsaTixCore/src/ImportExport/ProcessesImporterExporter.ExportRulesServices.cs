/*
 * Gathers the artifacts that an exported process and its associated processes depend on: OAuth
 * servers, thread pools, export connector mappings, entity definitions, business rules, global
 * data models, custom services and custom service groups. Most exporters follow one path. They
 * query a reader for the process in the export options and for each associated process, merge the
 * results with the collections' AddUnique methods, convert the merged collection with
 * XmlConverter, and write the resulting Xml back into the caller's XmlData. For SPA exports, some
 * of them fill exportOptions.SpaPackageExportHelper instead of writing XML, and several also add
 * to caller-owned collections such as categories, tags and resources.
 */
#region USING_DIRECTIVES

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Xml;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Core.CustomActivityType;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.BusinessRules;
using DalsaTix.Core.Categories;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Activities.CaptureActivities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
using DalsaTix.Integration;
using DalsaTix.Integration.Common;
using Microsoft.Xrm.Sdk.WebServiceClient;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Sections;
using DalsaTix.Azure.Common;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Capture.Export;

#endregion //USING_DIRECTIVES

#pragma warning restore 1591

namespace DalsaTix.Core.ImportExport
{
	public partial class ProcessesImporterExporter : IXmlConvertible
	{
		#region Protected Methods

		/// <summary>
		/// Builds OAuth servers from the instance's webServiceCollection field, so that field must
		/// be filled before this call. The converted XML replaces existingXmlData.Xml. When
		/// webServiceCollection is null, the Xml written back comes from a fresh XmlData rather
		/// than from any conversion.
		/// </summary>
		internal void GetAndExportOAuthServersAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions)
		{
			ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

			var xmlData = new XmlData();
			var oauthServers = new OAuthServerCollection();

			if (webServiceCollection != null)
			{
				// The helper derives the OAuth servers from the web service references. They are
				// copied into a local collection for conversion and also merged, unique only, into
				// the SPA package helper when one is present.
				OAuthServerCollection webServicesOAuthServers = importExportHelper.GetOAuthServerCollectionFromWebServiceReferences(webServiceCollection);
				oauthServers.AddRange(webServicesOAuthServers);
				if (webServicesOAuthServers != null)
				{
					xmlData = XmlConverter.ConvertToXml(oauthServers, existingXmlData, exportOptions);
					if (exportOptions.SpaPackageExportHelper != null)
					{
						exportOptions.SpaPackageExportHelper.OAuthServers.AddUniqueData(webServicesOAuthServers);
					}
				}

			}
			// The caller gets its output through the object it passed in, not through a return
			// value.
			existingXmlData.Xml = xmlData.Xml;
		}

		/// <summary>
		/// Collects the thread pools used by every associated process and by the exported process
		/// itself. For SPA exports the merged list goes to the package helper. Otherwise it is
		/// written into existingXmlData. When associatedMapList is null, only the main process is
		/// read.
		/// </summary>
		internal void GetAndExportThreadpoolsAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, ProcessIdentityCollection associatedMapList)
		{
			// Scratch buffer that the reader fills for one process at a time. Its contents are
			// merged into allAssignedProcessThreadPoolList with AddUniqueData, so a pool shared by
			// several processes is kept once.
			ThreadPoolCollection webServicesThreadPoolCollection = new ThreadPoolCollection();
			ThreadPoolCollection allAssignedProcessThreadPoolList = new ThreadPoolCollection();
			ProcessReader processReader = new ProcessReader();

			if (associatedMapList != null)
			{
				foreach (ProcessIdentity associateProcess in associatedMapList)
				{
					processReader.GetThreadPoolsAssociatedWithMap(associateProcess, webServicesThreadPoolCollection);
					allAssignedProcessThreadPoolList.AddUniqueData(webServicesThreadPoolCollection);
					// Clearing the buffer after each merge keeps the next
					// GetThreadPoolsAssociatedWithMap call from adding to the previous process's
					// pools.
					webServicesThreadPoolCollection.Clear();
				}
			}
			// The main process is read last, after the loop has left the buffer empty.
			processReader.GetThreadPoolsAssociatedWithMap(exportOptions.ProcessIdentity, webServicesThreadPoolCollection);
			allAssignedProcessThreadPoolList.AddUniqueData(webServicesThreadPoolCollection);

			if (exportOptions.IsSpaExport)
			{
				// SPA exports only record the pools in the package helper, and no thread pool XML
				// is produced here in that case.
				exportOptions.SpaPackageExportHelper.ThreadPools.AddUniqueData(allAssignedProcessThreadPoolList);
			}
			else
			{
				allAssignedProcessThreadPoolList.ConvertToXml(existingXmlData, exportOptions);
			}
		}

		/// <summary>
		/// Method to get export connector mappings of process and associated objects belonging to the process.
		/// </summary>
		/// <param name="existingXmlData"></param>
		/// <param name="exportOptions">The exort options.</param>
		/// <param name="associatedProcesses">process identity collection used in process </param>
		/// <param name="exportProcessMappingCollection">export connector mapping collection</param>
		internal void GetAndExportConnectorMappingsAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, ProcessIdentityCollection associatedProcesses, ExportConnectorProcessMappingCollection exportProcessMappingCollection)
		{
			// Builds one ExportConnectorProcessMapping per process, starting with the main process
			// and then each associated one. All entries are appended to the caller's
			// exportProcessMappingCollection, and that whole collection is converted, so entries
			// the caller added beforehand are converted too.
			ProcessReader processReader = new ProcessReader();
			DocumentTypeCollection docTypeCollection = new DocumentTypeCollection();

			// Add doc types assigned to current process to doctype collection
			docTypeCollection.AddRange(processReader.GetDocumentTypesForProcess(exportOptions.ProcessIdentity));

			// Add process and mapping details
			GetExportConnectorProcessMapping(exportOptions.ProcessIdentity, docTypeCollection, exportProcessMappingCollection);

			// Check if associated processes are null, no need to check current process as already done above
			if (associatedProcesses != null)
			{
				// For each associated process, docTypeCollection is replaced by that process's own
				// document types, so types from the main process are not carried over.
				foreach (ProcessIdentity processIdentity in associatedProcesses)
				{
					// get all doc types assigned to associated process
					docTypeCollection = processReader.GetDocumentTypesForProcess(processIdentity);

					// Add process and mapping details
					GetExportConnectorProcessMapping(processIdentity, docTypeCollection, exportProcessMappingCollection);
				}
			}
			// The conversion passes null instead of exportOptions, so no export option affects how
			// the connector mappings are serialized.
			XmlData xmlData = XmlConverter.ConvertToXml(exportProcessMappingCollection, existingXmlData, null);
			existingXmlData.Xml = xmlData.Xml;
		}
		
		/// <summary>
		/// Create ExportConnectorProcessMapping object from Process and Doctypes
		/// </summary>
		/// <param name="processIdentity">Process identity</param>
		/// <param name="documentTypeCollection">Document types collection related to process</param>
		/// <param name="exportConnectorProcessMappingCollection">Process Connector mappings are stored in this collection</param>
		internal void GetExportConnectorProcessMapping(ProcessIdentity processIdentity, DocumentTypeCollection documentTypeCollection, ExportConnectorProcessMappingCollection exportConnectorProcessMappingCollection)
		{
			// For every document type of the process, this reads the connector mappings for that
			// type and process pair and blanks any stored credentials in their settings XML. Types
			// that have at least one mapping are grouped under one process entry. The process
			// entry is appended even when no document type has mappings, and then it holds an
			// empty DocumentMappings collection.
			ExportConnectorDocTypeMapping documentMapping = null;
			ExportConnectorDocTypeMappingCollection exportConnectorDocTypeMappingCollection = new ExportConnectorDocTypeMappingCollection();
			ExportConnectorProcessMapping exportConnectorProcessMapping = new ExportConnectorProcessMapping();
			ExportConnectorMappingCollection exportConnectorMappingCollection = new ExportConnectorMappingCollection();
			ExportConnectorReader exportConnectorReader = new ExportConnectorReader();

			foreach (DocumentType documentType in documentTypeCollection)
			{
				// A new mapping collection comes from the reader for each document type. Those
				// same mapping objects are edited below and stored in the result.
				exportConnectorMappingCollection = exportConnectorReader.GetExportConnectorMappings(documentType.Identity, processIdentity);

				// Check if mapping collection count is not zero
				if (exportConnectorMappingCollection.Count > 0)
				{
					foreach (ExportConnectorMapping exportConnectorMapping in exportConnectorMappingCollection)
					{
						string settings = exportConnectorMapping.Settings;

						if (!string.IsNullOrEmpty(settings))
						{
							XmlDocument settingsXmlDocument = new XmlDocument();
							// LoadXml requires the settings to be well-formed XML. A malformed
							// settings string throws an XmlException and stops the whole export.
							settingsXmlDocument.LoadXml(settings);

							// Handling for username and password field
							if (settingsXmlDocument.SelectSingleNode(UserNamePath) != null)
							{
								// The password node is cleared only when a username node exists. A
								// settings document that has a password at PasswordPath but no
								// username keeps that password.
								settingsXmlDocument.SelectSingleNode(UserNamePath).InnerText = string.Empty;

								if (settingsXmlDocument.SelectSingleNode(PasswordPath) != null)
								{
									settingsXmlDocument.SelectSingleNode(PasswordPath).InnerText = string.Empty;
								}
								// The edited XML is written back to the mapping, so the exported
								// settings keep their structure but carry empty credential values.
								settings = settingsXmlDocument.InnerXml;
								exportConnectorMapping.Settings = settings;
							}

							// The runtime credentials are checked separately from the user name
							// and password above. If both pairs exist, the second write-back also
							// carries the earlier blanking, because both edits are made on the
							// same settingsXmlDocument.
							XmlNode runtimeCredsNode = settingsXmlDocument.SelectSingleNode(RuntimeUsernamePath);
							if (runtimeCredsNode != null)
							{
								runtimeCredsNode.InnerText = string.Empty;
								XmlNode runtimePassNode = settingsXmlDocument.SelectSingleNode(RuntimePasswordPath);
								if (runtimePassNode != null)
								{
									runtimePassNode.InnerText = string.Empty;
								}
								exportConnectorMapping.Settings = settingsXmlDocument.InnerXml;
							}
						}
					}
					// A document type gets an entry only when its mapping count is above zero, so
					// types with no connector mappings leave no trace in the export.
					documentMapping = new ExportConnectorDocTypeMapping();
					documentMapping.DocumentTypeIdentity = documentType.Identity;
					documentMapping.ConnectorMappings = exportConnectorMappingCollection;
					exportConnectorDocTypeMappingCollection.Add(documentMapping);
				}
			}
			exportConnectorProcessMapping.ProcessIdentity = processIdentity;
			exportConnectorProcessMapping.DocumentMappings = exportConnectorDocTypeMappingCollection;
			exportConnectorProcessMappingCollection.Add(exportConnectorProcessMapping);
		}

		/// <summary>
		/// Get Entity definition and Export it as xml.
		/// </summary>
		/// <param name="existingXmlData"></param>
		/// <param name="exportOptions"></param>
		/// <param name="associatedMapList"></param>
		/// <param name="resources"></param>
		/// <returns></returns>
		internal SPPEntityDefinitionCollection GetAndExportEntityDefinitionAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, ProcessIdentityCollection associatedMapList, out ResourceCollection resources)
		{
			// Returns the merged entity definitions for the process and its associated processes,
			// and outputs the Field Manager resources that their sections reference. The XML is
			// written only for non-SPA exports, but the collection is returned in both cases so
			// the caller can still use it.
			SPPEntityDefinitionCollection allAssignedEntityDefinitionList = new SPPEntityDefinitionCollection();
			ProcessReader processReader = new ProcessReader();
			StringCollection entityNameCollection = new StringCollection();
			SPPEntityDefinitionCollection entityDefinitionCollection = new SPPEntityDefinitionCollection();
			resources = new ResourceCollection();

			if (associatedMapList != null)
			{
				foreach (ProcessIdentity associateProcess in associatedMapList)
				{
					// The same entityNameCollection and entityDefinitionCollection are passed to
					// every call and are never cleared, so their contents build up across
					// processes. AddUniqueRange keeps repeats out of the combined list.
					processReader.GetEntityDefinitionAssociatedWithMap(associateProcess, exportOptions.ExportResourcesExtensions, entityNameCollection, entityDefinitionCollection);
					allAssignedEntityDefinitionList.AddUniqueRange(entityDefinitionCollection);
				}
			}
			processReader.GetEntityDefinitionAssociatedWithMap(exportOptions.ProcessIdentity, exportOptions.ExportResourcesExtensions, entityNameCollection, entityDefinitionCollection);
			allAssignedEntityDefinitionList.AddUniqueRange(entityDefinitionCollection);

			// Get Field Manager resources
			foreach (SPPEntityDefinition entity in allAssignedEntityDefinitionList)
			{
				// Walks every section of every collected entity and turns each section resource
				// into a Resource identity. IsGroupId decides whether the identity is typed as a
				// Group or as a Resource.
				if (entity.Entity.Sections != null && entity.Entity.Sections.Sections.Count > 0)
				{
					foreach (SectionEntity section in entity.Entity.Sections.Sections)
					{
						if (section.SectionResources != null && section.SectionResources.ResourceList != null)
						{
							foreach (SectionResources sectionResource in section.SectionResources.ResourceList)
							{
								// A section resource whose id equals this fixed identifier is left
								// out of the resources output.
								if (sectionResource.ResourceId != "7DF43CCDF24611D2804B00104B71BD15")
								{
									Model.Resources.Resource curResource = new Model.Resources.Resource();
									curResource.Identity = new ResourceIdentity { Id = sectionResource.ResourceId };
									curResource.Identity.ResourceType = sectionResource.IsGroupId ? ResourceType.Group : ResourceType.Resource;
									// Add is used here, not a unique add, so a resource referenced
									// by several sections or entities appears once per reference.
									resources.Add(curResource);
								}
							}
						}
					}
				}
			}

			if (!exportOptions.IsSpaExport)
			{
				allAssignedEntityDefinitionList.ConvertToXml(existingXmlData, exportOptions);
			}

			return allAssignedEntityDefinitionList;
		}

		/// <summary>
		/// Gets and export business rules as XML. Business rules are associated with process by process id and
		/// can be obtained by querying for that.
		/// </summary>
		/// <param name="existingXmlData">The xml data.</param>
		/// <param name="exportOptions"></param>
		/// <param name="associatedProcesses"></param>
		/// <param name="brules"></param>
		/// <returns></returns>
		internal void GetAndExportBusinessRulesAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, ProcessIdentityCollection associatedProcesses, BusinessRuleCollection brules)
		{
			// Merges the business rules of the associated processes, of the exported process and
			// of the caller-supplied brules into one collection, using unique adds. For non-SPA
			// exports the collection is always written. For SPA exports it is written only when
			// process associations are not included in the package. With IsSpaExport and
			// IncludeProcessAssociationsInPackage both true, existingXmlData is left unchanged.
			ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

			ProcessReader processReader = new ProcessReader();
			BusinessRuleCollection businessRuleCollection = new BusinessRuleCollection();

			if (associatedProcesses != null)
			{
				foreach (ProcessIdentity processIdentity in associatedProcesses)
				{
					businessRuleCollection.AddUniqueRange(processReader.GetBusinessRulesAssociatedWithMap(processIdentity));
				}
			}
			if ((exportOptions != null) && (exportOptions.ProcessIdentity != null))
			{
				businessRuleCollection.AddUniqueRange(processReader.GetBusinessRulesAssociatedWithMap(exportOptions.ProcessIdentity));
			}

			// The rules the caller passes in are merged last, after the rules read from the
			// processes.
			businessRuleCollection.AddUniqueRange(brules);
			if (!exportOptions.IsSpaExport)
			{
				XmlData xmlData = new XmlData();
				xmlData = XmlConverter.ConvertToXml(businessRuleCollection, existingXmlData, exportOptions);
				existingXmlData.Xml = xmlData.Xml;
			}
			else if (!exportOptions.IncludeProcessAssociationsInPackage)
			{
				XmlData xmlData = new XmlData();
				xmlData = XmlConverter.ConvertToXml(businessRuleCollection, existingXmlData, exportOptions);
				existingXmlData.Xml = xmlData.Xml;
			}
		}

		/// <summary>
		/// Gets and export data models as XML
		/// </summary>
		/// <param name="existingXmlData">The xml data.</param>
		/// <param name="exportOptions">The export options.</param>
		/// <param name="processVariableCollection"></param>
		/// <returns></returns>
		internal void GetAndExportDataModelsAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, VariableCollection processVariableCollection, ref TaggedItemCollection taggedItems)
		{
			// Finds the global data models referenced by the process's data object variables,
			// loads them, and writes them into existingXmlData. It also collects their tags into
			// taggedItems. If any referenced model cannot be found, a user exception is raised
			// before any XML is written.
			ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

			XmlData xmlData = new XmlData();
			// collectect distinct set of Global Data Models from Data Object variables.
			DataModelIdentityCollection processGlobalDataModelCollection = GetDataModelsFromDataObjectVariables(processVariableCollection);
			if ((processGlobalDataModelCollection != null) && (processGlobalDataModelCollection.Count > 0))
			{
				StringCollection dataModelIdCollection = new StringCollection();
				// The ids are deduplicated, so each model is requested and checked once even when
				// several variables point to it.
				dataModelIdCollection.AddUniqueRange(processGlobalDataModelCollection.Select(x => x.Id));

				DataModelReader dataModelReader = new DataModelReader();
				DataModelCollection datamodelCollection = dataModelReader.GetGlobalDataModels(dataModelIdCollection, true);
				// Setting this flag changes the caller's export options object, and the change
				// stays in effect after this method returns.
				exportOptions.ExportGlobalDataModels = true; // Set the export options to ensure the Global Data Models are exported as part of this operation.

				foreach (string dataModelId in dataModelIdCollection)
				{
					// Each requested id must match a loaded model. For example, if ids A and B are
					// requested but only A is returned, the export fails with
					// GlobalDataModelDoesNotExist for B.
					if (datamodelCollection.Find(x => x.Identity.Id == dataModelId) == null)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.GlobalDataModelDoesNotExist, null, dataModelId);
					}
				}

				if ((datamodelCollection != null) && (datamodelCollection.Count > 0))
				{
					xmlData = XmlConverter.ConvertToXml(datamodelCollection, existingXmlData, exportOptions);
				}
				// Tags are gathered for the loaded data models only. The other artifact arguments
				// are passed as null.
				importExportHelper.GetTagsForArtifacts(taggedItems, null, null, null, null, null, datamodelCollection);
			}
			// When no data object variable references a global model, the Xml written back comes
			// from a fresh XmlData and not from a conversion.
			existingXmlData.Xml = xmlData.Xml;
		}

		/// <summary>
		/// Gets and export custom services as XML
		/// </summary>
		/// <param name="existingXmlData">The xml data.</param>
		/// <param name="exportOptions">The export options.</param>
		/// <param name="associatedProcesses">The associated processes.</param>
		/// <returns></returns>
		internal void GetAndExportCustomServicesAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, ProcessIdentityCollection associatedProcesses)
		{
			// Collects the custom services used by each associated process and by the exported
			// process, merges them with unique adds, and writes them into existingXmlData. Unlike
			// some sibling methods, associatedProcesses is enumerated without a null check.
			ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

			CustomActivityTypeReader customActivityTypeReader = new CustomActivityTypeReader();
			CustomServiceCollection customServiceCollection = new CustomServiceCollection();

			foreach (ProcessIdentity processIdentity in associatedProcesses)
			{
				customServiceCollection.AddUniqueRange(customActivityTypeReader.GetCustomServicesUsedInProcess(processIdentity));
			}

			if ((exportOptions != null) && (exportOptions.ProcessIdentity != null))
			{
				customServiceCollection.AddUniqueRange(customActivityTypeReader.GetCustomServicesUsedInProcess(exportOptions.ProcessIdentity));
			}

			XmlData xmlData = new XmlData();
			xmlData = XmlConverter.ConvertToXml(customServiceCollection, existingXmlData, exportOptions);
			existingXmlData.Xml = xmlData.Xml;
		}

		/// <summary>
		/// Gets and export custom service groups as XML
		/// </summary>
		/// <param name="existingXmlData">The xml data.</param>
		/// <param name="exportOptions">The export options.</param>
		/// <param name="associatedProcesses">The associated processes.</param>
		/// <param name="categories">The categories.</param>
		internal void GetAndExportCustomServiceGroupsAsXML(XmlData existingXmlData, ProcessExportOptions exportOptions, ProcessIdentityCollection associatedProcesses, CategoryCollection categories)
		{
			// Writes the custom service groups that the collected custom services belong to. It
			// also adds the category of each such group to the caller's categories collection, so
			// those categories can be exported with the groups.
			ArgumentValidator.ValidateForNotNull("xmlData", existingXmlData);

			CustomActivityTypeReader customActivityTypeReader = new CustomActivityTypeReader();
			CategoryReader categoryReader = new CategoryReader();
			CustomServiceCollection customServices = new CustomServiceCollection();
			CustomServiceGroupCollection customServiceGroups = new CustomServiceGroupCollection();
			CustomServiceGroupCollection customServiceGroupsFull = new CustomServiceGroupCollection();

			// All groups are loaded once with an empty search text. Each service is then matched
			// against this list in memory instead of being looked up one by one.
			customServiceGroupsFull = customActivityTypeReader.GetCustomServiceGroups(new CustomServiceGroupFilter { SearchText = string.Empty }, null);

			foreach (ProcessIdentity processIdentity in associatedProcesses)
			{
				customServices.AddUniqueRange(customActivityTypeReader.GetCustomServicesUsedInProcess(processIdentity));
			}

			if (exportOptions != null && exportOptions.ProcessIdentity != null)
			{
				customServices.AddUniqueRange(customActivityTypeReader.GetCustomServicesUsedInProcess(exportOptions.ProcessIdentity));
			}

			foreach (CustomService customService in customServices)
			{
				// A service is matched to a group by its Identity.Group.Id. Services whose group
				// is not in the full list add nothing, and AddUnique keeps a group used by several
				// services once.
				CustomServiceGroup group = customServiceGroupsFull.FirstOrDefault(a => a.Identity.Id == customService.Identity.Group.Id);
				if (group != null)
				{
					customServiceGroups.AddUnique(group);
				}
			}

			foreach (CustomServiceGroup group in customServiceGroups)
			{
				// AddUniqueCategory keeps a category shared by several groups from being added
				// more than once.
				categories.AddUniqueCategory(categoryReader.GetCategory(group.Category));
			}

			XmlData xmlData = new XmlData();
			xmlData = XmlConverter.ConvertToXml(customServiceGroups, existingXmlData, exportOptions);
			existingXmlData.Xml = xmlData.Xml;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Collects the web services used by each associated process and then by the exported
		/// process. The name and service scratch collections are cleared after every process so
		/// each reader call starts empty. AddRange is used, so a web service used by two processes
		/// appears twice in the result.
		/// </summary>
		private WebServiceCollection GetWebservicesUsedinProcesses(ProcessIdentityCollection associatedProcesses, ProcessExportOptions exportOptions)
		{
			ProcessReader processReader = new ProcessReader();
			WebServiceCollection allAssignedWebServiceCollection = new WebServiceCollection();
			StringCollection webServiceNameCollection = new StringCollection();
			WebServiceCollection webServiceCollection = new WebServiceCollection();

			foreach (ProcessIdentity processIdentity in associatedProcesses)
			{
				// Get Web service associated with these process.
				processReader.GetWebServicesAssociatedWithMap(processIdentity, webServiceNameCollection, webServiceCollection);
				allAssignedWebServiceCollection.AddRange(webServiceCollection);
				webServiceCollection.Clear();
				webServiceNameCollection.Clear();
			}

			processReader.GetWebServicesAssociatedWithMap(exportOptions.ProcessIdentity, webServiceNameCollection, webServiceCollection);
			allAssignedWebServiceCollection.AddRange(webServiceCollection);
			return allAssignedWebServiceCollection;
		}

		/// <summary>
		/// Gets the Lookups that are used in the any processes
		/// </summary>
		/// <param name="lookupIdentities">A collection of all lookups</param>
		/// <returns>The lookups used in the processes</returns>
		private LookupCollection GetLookupsUsedInProcess(LookupIdentityCollection lookupIdentities)
		{
			// Resolves each lookup identity to a full lookup. Identities with a null or empty id
			// are skipped, and AddUniqueLookup keeps a lookup referenced more than once from being
			// added twice.
			var lookupsUsedInProcessesCollection = new LookupCollection();
			foreach (LookupIdentity lookupIdentity in lookupIdentities)
			{
				if (string.IsNullOrEmpty(lookupIdentity.Id)) { continue; }
				// A new ServerReader is created for each identity that passes the id check.
				var serverReader = new ServerReader();
				Lookup lookup = serverReader.GetLookup(lookupIdentity);
				lookupsUsedInProcessesCollection.AddUniqueLookup(lookup);
			}
			return lookupsUsedInProcessesCollection;
		}

		private static void GetCompositeActivityCaptureProfiles(ScanVrsProfileIdentityCollection scanProfiles, SeparationProfileIdentityCollection separationProfiles, ClassificationGroupIdentityCollection classificationGroupIdentityCollection, CompositeActivity compositeActivity)
		{
			// Only composite activities whose settings are CompositeCaptureActivitySettings add
			// anything. For those, classification actions add their classification group and
			// separation profile, and scanning actions add their scan profile. Other action types
			// are ignored. Results go into the three caller-owned identity collections.
			if (compositeActivity.ActivitySettings is CompositeCaptureActivitySettings)
			{
				foreach (var action in ((CompositeCaptureActivitySettings)compositeActivity.ActivitySettings).Actions)
				{
					if (action.ActionType == CpuServerActionType.Classification)
					{
						// A classification group is recorded only when it is set and has a
						// non-empty id. A separation profile is recorded whenever it is not null.
						if (action.SeparationClassificationCaptureActivitySettings.ClassificationGroup != null && !String.IsNullOrEmpty(action.SeparationClassificationCaptureActivitySettings.ClassificationGroup.Id))
							classificationGroupIdentityCollection.AddUnique(action.SeparationClassificationCaptureActivitySettings.ClassificationGroup);
						if (action.SeparationClassificationCaptureActivitySettings.SeparationProfile != null)
							separationProfiles.AddUnique(action.SeparationClassificationCaptureActivitySettings.SeparationProfile);
					}
					else if (action.ActionType == CpuServerActionType.Scanning)
					{
						// A fixed scan profile is added with AddUnique, so each is kept once;
						// when the profile comes from a variable, an identity holding only
						// the variable's display name is recorded instead.
						if (action.ImageProcessingActivitySettings.ScanVrsProfile != null)
							scanProfiles.AddUnique(action.ImageProcessingActivitySettings.ScanVrsProfile);
						else if (action.ImageProcessingActivitySettings.ScanVrsProfileVariable != null)
						{
							var profile = new ScanVrsProfileIdentity();
							profile.Name = action.ImageProcessingActivitySettings.ScanVrsProfileVariable.DisplayName;
							scanProfiles.AddUnique(profile);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the dot net references for specified process and its associated processes
		/// </summary>
		private DotNetReferenceCollection GetLocalDotNetReferencesOfProcessAndAssociated(ProcessIdentity processIdentity, ProcessIdentityCollection associatedProcesses)
		{
			// Collects the local .NET references of the main process first, then those of each
			// associated process. References are deduplicated by ReferenceInfo.ReferenceId, and
			// the first occurrence wins. For example, if the main process and an associated
			// process both reference the same ReferenceId, the main process's object is the one
			// returned.
			ProcessReader processReader = new ProcessReader();
			DotNetReferenceCollection dotNetReferenceCollection = new DotNetReferenceCollection();

			foreach (DotNetReference processReference in processReader.GetProcessLocalDotNetReferences(processIdentity, false))
			{
				// Any scans the whole result for every candidate, so the cost grows with the
				// square of the reference count.
				if (!dotNetReferenceCollection.Any(x => x.ReferenceInfo.ReferenceId == processReference.ReferenceInfo.ReferenceId))
				{
					dotNetReferenceCollection.Add(processReference);
				}
			}

			if (associatedProcesses != null)
			{
				foreach (ProcessIdentity associatedProcessIdentity in associatedProcesses)
				{
					foreach (DotNetReference associatedProcessReference in processReader.GetProcessLocalDotNetReferences(associatedProcessIdentity, false))
					{
						if (!dotNetReferenceCollection.Any(x => x.ReferenceInfo.ReferenceId == associatedProcessReference.ReferenceInfo.ReferenceId))
						{
							dotNetReferenceCollection.Add(associatedProcessReference);
						}
					}
				}
			}

			return dotNetReferenceCollection;
		}

		private void AddToPackageAssociationsWarning(SpaPackageData spaPackageData, BusinessRuleIdentity businessRuleIdentity)
		{
			// Records a missing-association warning for a business rule in the package data, typed
			// as a Rule item. The message uses the rule's name, or its id when the name is null or
			// empty, and is formatted with the invariant culture. When spaPackageData is null
			// nothing is recorded.
			if (spaPackageData != null)
			{
				SpaPackageItem missingSpaPackageItem = new SpaPackageItem { ItemIds = new StringCollection(), ItemType = SpaPackageItemType.Rule };
				missingSpaPackageItem.ItemIds.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ProcessAssociationMissingFromPackage), String.IsNullOrEmpty(businessRuleIdentity.Name) ? businessRuleIdentity.Id : businessRuleIdentity.Name));
				// AddUniqueSpaPackageItemId keeps the same warning from being listed more than
				// once.
				spaPackageData.MissingAssociations.AddUniqueSpaPackageItemId(missingSpaPackageItem);
			}
		}
		#endregion

	}
}
