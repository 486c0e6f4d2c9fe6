/*
 * Collects the business rules, formatters, field validators, lookups, personas, resource
 * extensions, document type variants and associated processes that a process export needs. Most
 * methods accumulate into collections the caller passes in, deduplicating by identity Id, so
 * repeated calls across processes merge their results. Serialized output goes either into the
 * shared existingXmlData, whose Xml each conversion replaces, or into a StringBuilder of
 * associated map XML that reads existingXmlData.Xml right after each ConvertToXml call. SPA
 * exports send personas to exportOptions.SpaPackageExportHelper and write no persona or static
 * data XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.DocumentContainer;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Personas;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.ImportExport
{
	public partial class ProcessesImporterExporter : IXmlConvertible
	{
		/// <summary>
		/// Does nothing for a null rule. Otherwise it adds the rule to businessRules and its
		/// process identity to formatterAssociatedProcessCollection, each only when not already
		/// present. It then loads the rule's process, builds a capture data export for it and
		/// passes that on so its document and folder type formatters are gathered. Only capture
		/// projects are merged with AddUniqueData; classification groups, document groups and
		/// folder types are appended with AddRange as they come.
		/// </summary>
		[SuppressMessage(
			"Microsoft.Performance",
			"CA1804:RemoveUnusedLocals",
			MessageId = "captureProfilesXml",
			Justification = "OK")]
		private void GetBusinessRulesAndFormatters(
			XmlData existingXmlData,
			ProcessIdentityCollection formatterAssociatedProcessCollection,
			BusinessRule businessRule,
			BusinessRuleCollection businessRules,
			ProcessExportOptions exportOptions,
			FieldFormatterCollection formatterCollection,
			CaptureDataExport formatterCaptureDataExport,
			System.IO.Stream zippedFileStream)
		{
			if (businessRule != null)
			{
				if (businessRules.FindBusinessRule(businessRule.Identity.Id) == null)
				{
					businessRules.Add(businessRule);
				}

				// The process is recorded before GetCaptureDataExport runs, so the collection
				// handed to that call and to the formatter step already lists it.
				if (formatterAssociatedProcessCollection.FindProcessIdentity(businessRule.ProcessIdentity) == null)
				{
					formatterAssociatedProcessCollection.Add(businessRule.ProcessIdentity);
				}

				Process tempProcess = new Process(businessRule.ProcessIdentity);
				tempProcess.LoadFromRepository();
				string captureProfilesXml = string.Empty;
				DocumentTypeIdentityCollection captureDocumentTypeCollection = new DocumentTypeIdentityCollection();
				CaptureDataExport tempCaptureDataExport = this.GetCaptureDataExport(
					existingXmlData,
					tempProcess,
					formatterAssociatedProcessCollection,
					tempProcess.Variables,
					exportOptions,
					ref captureProfilesXml,
					zippedFileStream,
					captureDocumentTypeCollection,
					false);
				if (tempCaptureDataExport != null)
				{
					// The caller's businessRules, formatterCollection and
					// formatterCaptureDataExport are passed on, so whatever this step adds
					// accumulates with the caller's results.
					this.GetDocumentAndFolderTypesFormatters(
						existingXmlData,
						formatterAssociatedProcessCollection,
						tempCaptureDataExport,
						exportOptions,
						businessRules,
						formatterCollection,
						null,
						formatterCaptureDataExport,
						zippedFileStream);

					formatterCaptureDataExport.CaptureProjects.AddUniqueData(tempCaptureDataExport.CaptureProjects);
					formatterCaptureDataExport.ClassificationGroups.AddRange(tempCaptureDataExport.ClassificationGroups);
					formatterCaptureDataExport.DocumentGroups.AddRange(tempCaptureDataExport.DocumentGroups);
					formatterCaptureDataExport.FolderTypes.AddRange(tempCaptureDataExport.FolderTypes);
				}
			}
		}

		/// <summary>
		/// Serializes only the ProjectInfo of each capture project. As a side effect it can widen
		/// exportOptions.Projects, which the same options object then carries to later steps.
		/// </summary>
		private string GetCaptureProjectsXml(
			XmlData existingXmlData,
			ProcessExportOptions exportOptions,
			CaptureDataExport captureDataExport)
		{
			ProjectInfoCollection projectInfoCollection = new ProjectInfoCollection();
			ProjectIdentityCollection projectIdentityCollection = new ProjectIdentityCollection();
			foreach (CaptureProjectData itemData in captureDataExport.CaptureProjects)
			{
				projectInfoCollection.Add(itemData.ProjectInfo);
				projectIdentityCollection.Add(itemData.ProjectInfo.Identity);
			}

			// After this call Projects is never null, whether or not extraction and classification
			// data is exported.
			if (exportOptions.Projects == null)
			{
				exportOptions.Projects = new CaptureProjectDataCollection();
			}

			// Full project data is added, without duplicates, only when extraction and
			// classification data is part of the export.
			if (exportOptions.ExportExtractionClassificationData)
			{
				exportOptions.Projects.AddUniqueData(captureDataExport.CaptureProjects);
			}

			return projectInfoCollection.ConvertToXml(existingXmlData, exportOptions).Xml;
		}

		/// <summary>
		/// fieldValidators is the output: validators found for the document groups and folder types
		/// are added to it without duplicates.
		/// </summary>
		[SuppressMessage(
			"Microsoft.Usage",
			"CA1801:ReviewUnusedParameters",
			MessageId = "fieldValidators",
			Justification = "OK")]
		private void GetDocumentAndFolderTypesFieldValidators(
			CaptureDataExport captureDataExport,
			GlobalFieldValidatorCollection fieldValidators)
		{
			ValidatorIdentityCollection validatorIdentities = new ValidatorIdentityCollection();
			validatorIdentities = this.importExportHelper.GetValidatorsInDocumentAndFolderTypes(
				captureDataExport.DocumentGroups,
				captureDataExport.FolderTypes);

			// With no validator identities in the document and folder types, the server is not
			// queried and fieldValidators stays unchanged.
			if (validatorIdentities.Count > 0)
			{
				StringCollection validatorIdentityCollection = new StringCollection();
				// Ids are reduced to unique strings first, so a validator used by several fields
				// is requested once.
				validatorIdentityCollection.AddUniqueRange(validatorIdentities.Select(x => x.Id));
				ServerReader serverReader = new ServerReader();
				GlobalFieldValidatorCollection tempFieldValidators = serverReader.GetFieldValidatorsByIdentities(
					validatorIdentityCollection, true);
				// A null or empty server result leaves fieldValidators as it was.
				if (tempFieldValidators != null && tempFieldValidators.Count > 0)
				{
					fieldValidators.AddUniqueRange(tempFieldValidators);
				}
			}
		}

		/// <summary>
		/// Builds a resourceextensionlist element with one resourceextension per extension the
		/// server returns for the resources. Each holds the instance id, the definition id and the
		/// entity as XML. The elements are created by the shared document but never attached to it;
		/// only their OuterXml string is kept.
		/// </summary>
		private void GetAndExportResourceExtensionsAsXML(
			XmlData existingXmlData,
			ResourceCollection resources,
			DataFormat dataFormat)
		{
			ServerReader serverReader = new ServerReader();
			SPPEntityInstanceCollection resourceExtensions = serverReader.GetResourceExtensions(resources, dataFormat);
			XmlElement resourceExtensionCollectionNode = existingXmlData.Document.CreateElement("resourceextensionlist");
			foreach (SPPEntityInstance resourceExtension in resourceExtensions)
			{
				XmlElement resourceExtensionNode = existingXmlData.Document.CreateElement("resourceextension");
				XmlElement resourceExtensionInstanceIdNode = existingXmlData.Document.CreateElement("entityinstanceid");
				// Invariant culture keeps the ids' text form independent of the server's locale.
				resourceExtensionInstanceIdNode.InnerText = Convert.ToString(
					resourceExtension.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
				resourceExtensionNode.AppendChild(resourceExtensionInstanceIdNode);
				XmlElement resourceExtensionDefinitionIdNode = existingXmlData.Document.CreateElement("entitydefinitionid");
				resourceExtensionDefinitionIdNode.InnerText = Convert.ToString(
					resourceExtension.EntityDefinitionIdentity.ID, System.Globalization.CultureInfo.InvariantCulture);
				resourceExtensionNode.AppendChild(resourceExtensionDefinitionIdNode);
				XmlElement resourceExtensionDataNode = existingXmlData.Document.CreateElement("entitydata");
				// Assigning through InnerText stores the entity XML as escaped text inside
				// entitydata, not as child elements, so it must be read back as a string and
				// parsed again.
				string resourceData = XmlConverter.ConvertToXml(resourceExtension.Entity);
				resourceExtensionDataNode.InnerText = resourceData;
				resourceExtensionNode.AppendChild(resourceExtensionDataNode);
				resourceExtensionCollectionNode.AppendChild(resourceExtensionNode);
			}

			// This overwrites any earlier Xml. With no extensions the result is an empty
			// resourceextensionlist element.
			existingXmlData.Xml = resourceExtensionCollectionNode.OuterXml;
		}

		/// <summary>
		/// Personas are fetched only when there are resources; otherwise the collection stays
		/// empty. A normal export writes a personacollection element into existingXmlData.Xml. An
		/// SPA export adds the personas, without duplicates, to the SPA package helper and leaves
		/// existingXmlData untouched.
		/// </summary>
		private void GetAndExportPersonaCollectionAsXML(
			XmlData existingXmlData,
			ResourceCollection resources,
			ProcessExportOptions exportOptions)
		{
			PersonaCollection personaCollection = new PersonaCollection();
			PersonaReader personaReader = new PersonaReader();
			if (resources.Count > 0)
			{
				personaCollection = personaReader.GetPersonaCollection(resources);
			}

			if (!exportOptions.IsSpaExport)
			{
				XmlElement personaCollectionNode = existingXmlData.Document.CreateElement("personacollection");
				foreach (Persona persona in personaCollection)
				{
					XmlElement personaNode = existingXmlData.Document.CreateElement("persona");
					XmlElement instanceIdNode = existingXmlData.Document.CreateElement("personainstanceid");
					instanceIdNode.InnerText = Convert.ToString(
						persona.Identity.Id, System.Globalization.CultureInfo.InvariantCulture);
					personaNode.AppendChild(instanceIdNode);
					XmlElement nameNode = existingXmlData.Document.CreateElement("personaname");
					nameNode.InnerText = Convert.ToString(
						persona.Identity.Name, System.Globalization.CultureInfo.InvariantCulture);
					personaNode.AppendChild(nameNode);
					XmlElement personaDescriptionNode = existingXmlData.Document.CreateElement("personadescription");
					personaDescriptionNode.InnerText = Convert.ToString(
						persona.Description, System.Globalization.CultureInfo.InvariantCulture);
					personaNode.AppendChild(personaDescriptionNode);
					XmlElement personaCategoryIdNode = existingXmlData.Document.CreateElement("personacategoryid");
					personaCategoryIdNode.InnerText = Convert.ToString(
						persona.Category.Id, System.Globalization.CultureInfo.InvariantCulture);
					personaNode.AppendChild(personaCategoryIdNode);
					XmlElement landingPageDataNode = existingXmlData.Document.CreateElement("landingpagedata");
					// Like entity data, the landing page XML is stored as escaped text through
					// InnerText.
					string landingPageData = XmlConverter.ConvertToXml(persona.LandingPage);
					landingPageDataNode.InnerText = landingPageData;
					personaNode.AppendChild(landingPageDataNode);
					personaCollectionNode.AppendChild(personaNode);
				}

				existingXmlData.Xml = personaCollectionNode.OuterXml;
			}
			else
			{
				exportOptions.SpaPackageExportHelper.Personas.AddUniqueRange(personaCollection);
			}
		}

		/// <summary>
		/// Starts from the static data lists tied to the entity definitions and then adds each
		/// lookup from lookups whose Id is not yet present. For example, map lists {A, B} and
		/// lookups {B, C} give {A, B, C}. XML is produced only for non-SPA exports.
		/// </summary>
		private void GetAndExportStaticDataAsXML(
			XmlData existingXmlData,
			ProcessExportOptions exportOptions,
			SPPEntityDefinitionCollection entityDefinitions,
			LookupCollection lookups)
		{
			LookupCollection lookupsAssociatedWithMap = new LookupCollection();
			ProcessReader processReader = new ProcessReader();
			lookupsAssociatedWithMap = processReader.GetStaticDataListsAssociatedWithMap(entityDefinitions);
			foreach (Lookup lookup in lookups)
			{
				// Each lookup is compared with every collected list, so the cost grows with the
				// product of the two sizes.
				Lookup lookupInMap = lookupsAssociatedWithMap.FirstOrDefault(
					lookupAssociatedWithEntity => lookupAssociatedWithEntity.Identity.Id == lookup.Identity.Id);
				if (lookupInMap == null)
				{
					lookupsAssociatedWithMap.Add(lookup);
				}
			}

			if (!exportOptions.IsSpaExport)
			{
				// The return value is not used; the serialized lists are left in existingXmlData
				// for the caller.
				lookupsAssociatedWithMap.ConvertToXml(existingXmlData, exportOptions);
			}
		}

		[SuppressMessage(
			"Microsoft.Maintainability",
			"CA1502:AvoidExcessiveComplexity",
			Justification = "Ok")]
		private LookupCollection GetLookupsUsedInDocumentTypeAndFolderTypes(CaptureDataExport captureDataExport)
		{
			ServerReader serverReader = new ServerReader();
			LookupCollection lookupUsedInDocTypeAndFolderTypes = new LookupCollection();
			foreach (LookupIdentity lookupId in
				this.GetLookupIdsUsedInDocumentTypeAndFolderTypes(
				captureDataExport.DocumentGroups, captureDataExport.FolderTypes))
			{
				// Null identities and empty Ids are skipped. For example, Ids [A, A, null] lead to
				// a single server call for A.
				if (lookupId != null && !string.IsNullOrEmpty(lookupId.Id))
				{
					// Checking the result collection first avoids a second server call for an Id
					// that has already been loaded; AddUniqueLookup still guards against
					// duplicates.
					Lookup tempLookup = lookupUsedInDocTypeAndFolderTypes.FirstOrDefault(x => x.Identity.Id == lookupId.Id);
					if (tempLookup == null)
					{
						Lookup lookup = serverReader.GetLookup(lookupId);
						lookupUsedInDocTypeAndFolderTypes.AddUniqueLookup(lookup);
					}
				}
			}

			return lookupUsedInDocTypeAndFolderTypes;
		}

		/// <summary>
		/// Appends only categories whose Id is not already in categories. Because each added
		/// category is found by later checks, duplicates within categoriesToBeAdded also collapse:
		/// [X, X] added to [] gives [X].
		/// </summary>
		private void AddUniqueCategories(CategoryCollection categories, CategoryCollection categoriesToBeAdded)
		{
			foreach (Category category in categoriesToBeAdded)
			{
				if (categories.Find(tempCategory => tempCategory.Identity.Id == category.Identity.Id) == null)
				{
					categories.Add(category);
				}
			}
		}

		/// <summary>
		/// GetBusinessRuleIdsFromAddDocumentNode fills two collections: the rule ids and their
		/// process identities. Each rule is fetched and added to businessRuleCollection when that
		/// collection is not null and lacks its Id. The rules' processes that are not in
		/// associatedProcessCollection are then exported and their XML appended to
		/// associatedMapsXml. associatedProcessCollection itself is only read here.
		/// </summary>
		private void PopulateBusinessrulesFromAddDocumentNode(
			XmlData existingXmlData,
			ProcessExportOptions exportOptions,
			Process processDetails,
			BusinessRuleCollection businessRuleCollection,
			ProcessIdentityCollection associatedProcessCollection,
			StringBuilder associatedMapsXml)
		{
			ProcessIdentityCollection businessRuleProcessCollection = new ProcessIdentityCollection();
			IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
			BusinessRuleIdentityCollection businessRuleIdCollection = new BusinessRuleIdentityCollection();
			this.GetBusinessRuleIdsFromAddDocumentNode(processDetails, businessRuleProcessCollection, businessRuleIdCollection);
			// Processes are exported only when at least one rule id was found.
			if (businessRuleIdCollection != null && businessRuleIdCollection.Count > 0)
			{
				foreach (BusinessRuleIdentity businessRuleId in businessRuleIdCollection)
				{
					BusinessRule businessRule = serverRepository.GetBusinessRule(businessRuleId, true);
					if (businessRuleCollection != null &&
						businessRuleCollection.FindBusinessRule(businessRule.Identity.Id) == null)
					{
						businessRuleCollection.Add(businessRule);
					}
				}

				// Items are removed from businessRuleProcessCollection while
				// associatedProcessCollection is the one being enumerated, so the loop does not
				// change its own source.
				foreach (ProcessIdentity existingProcessIdentity in associatedProcessCollection)
				{
					if (businessRuleProcessCollection.FindProcessIdentity(existingProcessIdentity) != null)
					{
						businessRuleProcessCollection.Remove(existingProcessIdentity);
					}
				}

				// Get the associated processes for the business rules
				foreach (ProcessIdentity businessruleProcessIdentity in businessRuleProcessCollection)
				{
					Process associatedProcess = new Process(businessruleProcessIdentity);
					associatedProcess.LoadFromRepository();
					// ConvertToXml reuses the shared existingXmlData, so its Xml must be appended
					// before the next iteration replaces it.
					associatedProcess.ConvertToXml(existingXmlData, exportOptions);
					associatedMapsXml.Append(existingXmlData.Xml);
				}
			}
		}

		/// <summary>
		/// Same pattern as the add-document variant, but for the process's document process rules.
		/// Rules are merged with AddUniqueRule, which needs a non-null brules, and nothing happens
		/// when the process has no such rules.
		/// </summary>
		private void GetBusinessRulesInDocumentContainer(
			XmlData existingXmlData,
			ProcessExportOptions exportOptions,
			Process processDetails,
			BusinessRuleCollection brules,
			ProcessIdentityCollection associatedProcessCollection,
			StringBuilder associatedMapsXml)
		{
			if (processDetails.Data.DocumentProcessRules != null &&
				processDetails.Data.DocumentProcessRules.Count > 0)
			{
				ProcessIdentityCollection documentContainerRuleProcessCollection = new ProcessIdentityCollection();
				IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
				BusinessRuleIdentityCollection businessRuleIdCollection =
					this.GetBusinessRuleIdsInDocumentContainer(processDetails, documentContainerRuleProcessCollection);
				foreach (BusinessRuleIdentity businessRuleId in businessRuleIdCollection)
				{
					BusinessRule businessRule = serverRepository.GetBusinessRule(businessRuleId, true);
					brules.AddUniqueRule(businessRule);
				}

				foreach (ProcessIdentity existingProcessIdentity in associatedProcessCollection)
				{
					if (documentContainerRuleProcessCollection.FindProcessIdentity(existingProcessIdentity) != null)
					{
						documentContainerRuleProcessCollection.Remove(existingProcessIdentity);
					}
				}

				// Get the associated processes for the business rules
				foreach (ProcessIdentity businessruleProcessIdentity in documentContainerRuleProcessCollection)
				{
					Process associatedProcess = new Process(businessruleProcessIdentity);
					associatedProcess.LoadFromRepository();
					associatedProcess.ConvertToXml(existingXmlData, exportOptions);
					associatedMapsXml.Append(existingXmlData.Xml);
				}
			}
		}

		/// <summary>
		/// Returns an empty collection when processDetails is null or has no document process
		/// rules. Rules without a business rule are skipped. All rules are skipped when
		/// documentProcessIdentityCollection is null.
		/// </summary>
		private BusinessRuleIdentityCollection GetBusinessRuleIdsInDocumentContainer(
			Process processDetails,
			ProcessIdentityCollection documentProcessIdentityCollection)
		{
			BusinessRuleIdentityCollection businessRuleIdCollection = new BusinessRuleIdentityCollection();
			if (processDetails != null &&
				processDetails.Data.DocumentProcessRules != null &&
				processDetails.Data.DocumentProcessRules.Count > 0)
			{
				IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
				foreach (DocumentProcessRule documentProcessRule in processDetails.Data.DocumentProcessRules)
				{
					if (documentProcessRule.RuleData.DocumentProcessBusinessRule != null &&
						documentProcessIdentityCollection != null)
					{
						// Version is set to 0 on the process's own rule data, before both the
						// process lookup and the collection of the identity, so the change stays
						// in processDetails after the call.
						documentProcessRule.RuleData.DocumentProcessBusinessRule.BusinessProcess.Version = 0;
						ProcessIdentity processInstance = serverRepository.GetProcessIdentityForBusinessRule(
							documentProcessRule.RuleData.DocumentProcessBusinessRule.BusinessProcess);
						businessRuleIdCollection.AddUnique(documentProcessRule.RuleData.DocumentProcessBusinessRule
							.BusinessProcess);
						// Process identities are added with AddUnique, so two rules in the same
						// process contribute one entry.
						documentProcessIdentityCollection.AddUnique(processInstance);
					}
				}
			}

			return businessRuleIdCollection;
		}

		/// <summary>
		/// For each rule in brules, resolves its process and asks the process repository for
		/// associated maps. That fills two accumulators: related processes and rule ids. The
		/// related rules are merged into brules, which is changed in place and never reassigned
		/// despite ref. This expands only one level: rules added here are not searched again.
		/// Related processes whose Id is absent from associatedProcessCollection are exported into
		/// associatedMapsXml.
		/// </summary>
		private void GetAssociatedProcessesInBusinessRules(
			ProcessIdentityCollection associatedProcessCollection,
			ref BusinessRuleCollection brules,
			ProcessExportOptions exportOptions,
			XmlData existingXmlData,
			StringBuilder associatedMapsXml)
		{
			BusinessRuleIdentityCollection associatedBrulesInBrules = new BusinessRuleIdentityCollection();
			ProcessIdentityCollection brulesAssociatedProcesses = new ProcessIdentityCollection();
			IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
			IProcessRepository processRepository = RepositoryFactory.CreateProcessRepository();
			foreach (BusinessRule brule in brules)
			{
				ProcessIdentity brulesAssociatedProcessId = serverRepository.GetProcessIdentityForBusinessRule(brule.Identity);
				processRepository.GetAssociatedMaps(brulesAssociatedProcessId, brulesAssociatedProcesses, associatedBrulesInBrules);
			}

			// New rules are added only after the loop over brules has finished, so that collection
			// is not changed while it is being enumerated.
			foreach (BusinessRuleIdentity brule in associatedBrulesInBrules)
			{
				BusinessRule businessRule = serverRepository.GetBusinessRule(brule, true);
				brules.AddUniqueRule(businessRule);
			}

			// The match is by Id alone, so a process already collected under another version is
			// not exported again.
			foreach (ProcessIdentity processIdentity in brulesAssociatedProcesses)
			{
				ProcessIdentity itemFound = associatedProcessCollection.FirstOrDefault(
					item => item.Id == processIdentity.Id);
				if (itemFound == null)
				{
					Process associatedMap = new Process(processIdentity);
					associatedMap.LoadFromRepository();
					associatedMap.ConvertToXml(existingXmlData, exportOptions);
					associatedMapsXml.Append(existingXmlData.Xml);
				}
			}
		}

		/// <summary>
		/// Appends every latest active-and-above variant of each document type without
		/// deduplication. Returns an empty string and skips XML conversion when no variants are
		/// found.
		/// </summary>
		private string GetDocumentTypeVariants(
			DocumentTypeIdentityCollection documentTypeIdentityCollection,
			XmlData existingXmlData,
			ProcessExportOptions exportOptions)
		{
			string documentTypeVariantXml = string.Empty;
			DocumentTypeVariantCollection variants = new DocumentTypeVariantCollection();
			foreach (DocumentTypeIdentity documentTypeIdentity in documentTypeIdentityCollection)
			{
				DocumentTypeVariantCollection tempVariant =
					DocumentTypeVariantReader.GetLatestActiveAndAboveDocTypeVariants(documentTypeIdentity.Id);
				variants.AddRange(tempVariant);
			}

			if (variants.Count > 0)
			{
				documentTypeVariantXml = variants.ConvertToXml(existingXmlData, exportOptions).Xml;
			}

			return documentTypeVariantXml;
		}

		/// <summary>
		/// Both collections are validated even when the folder type has no children. Only the
		/// direct children are passed to GetFolderTypeBusinessRules, each with false as the last
		/// argument; it fills the same identity and process collections.
		/// </summary>
		private void GetChildFolderTypeBusinessRules(
			FolderType folderType,
			BusinessRuleIdentityCollection businessRuleIdentityCollection,
			ProcessIdentityCollection businessRuleProcessCollection,
			SpaPackageData spaPackageData,
			IServerRepository serverRepository)
		{
			ArgumentValidator.ValidateForNotNull("businessRuleIdentityCollection", businessRuleIdentityCollection);
			ArgumentValidator.ValidateForNotNull("businessRuleProcessCollection", businessRuleProcessCollection);

			if (folderType != null && folderType.ChildFolderTypes != null && folderType.ChildFolderTypes.Count > 0)
			{
				foreach (FolderType childFolderType in folderType.ChildFolderTypes)
				{
					this.GetFolderTypeBusinessRules(
						childFolderType,
						businessRuleIdentityCollection,
						businessRuleProcessCollection,
						spaPackageData,
						serverRepository,
						false);
				}
			}
		}
	}
}
