/*
 * Collects the dependencies of capture-configuration items (skins, classification groups,
 * extraction groups, folder types, forms and categories) into one SpaPackageData. Each
 * Get*Associations method walks its item ids and skips any id already in associationsRead. That
 * set is shared by every call in the walk, so an item reached through several paths is read only
 * once and cycles end. Each newly read item is recorded, and for Preconfigured packages its
 * category and further dependencies are followed through sibling methods. Classification groups,
 * extraction groups and folder types all end in GetDataUsedInFolderAndDocumentTypes, which takes
 * rules, validators, formatters, lookups, forms and assets from a CaptureDataExport. A
 * UserException from an export is turned into a MissingAssociations warning through
 * AddPackageAssociationWarnings instead of ending the walk.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Services
{
	using System;
	using System.Linq;
	using Agility.Sdk.Model;
	using DalsaTix.Common;
	using DalsaTix.Common.CustomAttributes;
	using DalsaTix.Common.ErrorHandling;
	using DalsaTix.Core.Capture;
	using DalsaTix.Core.ImportExport;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.BusinessRules;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.Capture.Formatting;
	using DalsaTix.Core.Model.Categories;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.Services;
	using DalsaTix.Core.Model.Processes;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Skins;
	using DalsaTix.Core.Model.SpaPackages;
	using DalsaTix.Core.Model.Variables;
	using DalsaTix.Core.Processes;
	using DalsaTix.Core.SpaPackage;
	using System.Globalization;
	using System.ServiceModel;
	using System.ServiceModel.Activation;
	using System.ComponentModel;
    using System.Resources;
    using System.ServiceModel.Web;

	/// <summary>
	/// This PackageService class implements the WCF service contract, basically the interface of the service.
	/// </summary>
	public partial class PackageService : DefaultServiceBehavior, IPackageService
	{
		#region Method

		/// <summary>
		/// Add package association warnings.
		/// </summary>
		/// <param name="spaPackageData">The spa package data.</param>
		/// <param name="documentTypeIds">The document type identities.</param>
		/// <param name="classificationGroupIds">The classification groups identities.</param>
		/// <param name="ex">The ex.</param>
		private void AddPackageAssociationWarnings(SpaPackageData spaPackageData, DocumentTypeIdentityCollection documentTypeIds, ClassificationGroupIdentityCollection classificationGroupIds, UserException ex)
		{
			// One item collects the message for whichever error code matches below; it is stored
			// only if some branch added a message.
			SpaPackageItem spaPackageItem = new SpaPackageItem();
			spaPackageItem.ItemIds = new StringCollection();
			if (ex.ErrorCode == (ErrorCode)MessageCode.ClassificationGroupUnavailable)
			{
				// Names are joined with a trailing comma, skipping empty names; for groups named
				// "A", "" and "B" this builds "A,B," before trimming.
				var cgNames = string.Empty;
				foreach (var cgIdentity in classificationGroupIds)
				{
					if (!string.IsNullOrEmpty(cgIdentity.Name))
					{
						cgNames = cgNames + cgIdentity.Name + ",";
					}
				}
				// Removes the final comma, so "A,B," becomes "A,B"; with no named groups the
				// message is formatted with an empty string.
				if (cgNames.Length > 0)
				{
					cgNames = cgNames.Substring(0, cgNames.Length - 1);
				}

				// ItemIds here holds formatted message text, not identities, so
				// MissingAssociations carries a readable warning.
				spaPackageItem.ItemType = SpaPackageItemType.ClassificationGroup;
				spaPackageItem.ItemIds.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)MessageCode.ClassificationGroupsUnavailable), cgNames));
			}

			if (ex.ErrorCode == (ErrorCode)MessageCode.StandardFoldersNotSupportedDetailed)
			{
				var folderNames = string.Empty;
				// Folder names come from the package's own Folders collection rather than from a
				// parameter, so this branch works even when callers pass null for both id
				// collections.
				foreach (var folderIdentity in spaPackageData.Folders)
				{
					if (!string.IsNullOrEmpty(folderIdentity.Name))
					{
						folderNames = folderNames + folderIdentity.Name + ",";
					}
				}
				if (folderNames.Length > 0)
				{
					folderNames = folderNames.Substring(0, folderNames.Length - 1);
				}

				spaPackageItem.ItemType = SpaPackageItemType.FolderType;
				spaPackageItem.ItemIds.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)MessageCode.StandardFoldersNotSupported), folderNames));
			}

			// Document type identities are read only in this branch; the other branches never
			// touch documentTypeIds.
			if (ex.ErrorCode == (ErrorCode)MessageCode.DocumentTypeUnavailable)
			{
				var dtNames = string.Empty;
				foreach (var dtIdentity in documentTypeIds)
				{
					if (!string.IsNullOrEmpty(dtIdentity.Name))
					{
						dtNames = dtNames + dtIdentity.Name + ",";
					}
				}
				if (dtNames.Length > 0)
				{
					dtNames = dtNames.Substring(0, dtNames.Length - 1);
				}

				spaPackageItem.ItemType = SpaPackageItemType.ClassificationGroup;
				spaPackageItem.ItemIds.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)MessageCode.DocumentTypesAreUnavailable), dtNames));
			}

			// For an error code that matches none of the three branches nothing is recorded, and
			// the exception the caller caught is simply dropped.
			if (spaPackageItem.ItemIds.Count > 0)
			{
				spaPackageData.MissingAssociations.AddUniqueSpaPackageItemId(spaPackageItem);
			}
		}

		/// <summary>
		/// Get associated categories.
		/// </summary>
		/// <param name="spaPackageData">The spa package data.</param>
		/// <param name="associatedCategoryIdentities">The associated category identities.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="associationsRead">The associations read.</param>
		/// <param name="itemAssociations">The item associations.</param>
		private void GetAssociatedCategories(SpaPackageData spaPackageData, StringCollection associatedCategoryIdentities, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
		{
			// The caller's collection becomes ItemIds by reference rather than as a copy, so
			// GetCategoryAssociations works directly on it.
			var spaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.Category, ItemIds = associatedCategoryIdentities };
			this.GetCategoryAssociations(spaPackageData, spaPackageItem, resourceIdentity, associationsRead, itemAssociations);
		}

		/// <summary>
		/// Get associated forms data.
		/// </summary>
		/// <param name="spaPackageData">The spa package data.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="associationsRead">The associations read.</param>
		/// <param name="associatedFormIds">The associated form ids.</param>
		/// <param name="itemAssociations">The item associations.</param>
		private void GetAssociatedFormsData(SpaPackageData spaPackageData, ResourceIdentity resourceIdentity, StringCollection associationsRead, FormIdentityCollection associatedFormIds, ItemAssociationsOptions itemAssociations)
		{
			// Wraps form reading so that some UserException codes can be rethrown with a
			// friendlier message, while other codes are swallowed.
			try
			{
				var associatedFormIdentities = new StringCollection();
				// AddUniqueRange removes duplicate form ids before the walk.
				associatedFormIdentities.AddUniqueRange(associatedFormIds.Select(a => a.Id));
				var spaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.FormType, ItemIds = associatedFormIdentities };
				this.GetFormAssociations(spaPackageData, spaPackageItem, resourceIdentity, associationsRead, itemAssociations, associatedFormIds);
			}
			catch (UserException exception)
			{
				// The FormUnavailable message contains the missing form id. For example, a message
				// naming id "f1", whose identity has the name "Invoice", is rethrown with
				// "Invoice" in the message text.
				if (exception.ErrorCode == (ErrorCode)MessageCode.FormUnavailable)
				{
					var unavailableForm = associatedFormIds.Where(formIdentity => exception.Message.Contains(formIdentity.Id)).FirstOrDefault();
					// If no identity's id appears in the message, or the matching form has a blank
					// name, the original exception is rethrown unchanged.
					if (unavailableForm != null && !string.IsNullOrWhiteSpace(unavailableForm.Name))
					{
						throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)MessageCode.FormUnavailable), unavailableForm.Name));
					}
					else
					{
						throw exception;
					}
				}
				else if (exception.ErrorCode == (ErrorCode)MessageCode.TenantPackageMessage)
				{
					throw exception;
				}
			}
		}

		/// <summary>
		/// Gets the skin associations.
		/// </summary>
		/// <param name="spaPackageData">The spa package data.</param>
		/// <param name="packageItem">The package item.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="associationsRead">The associations read.</param>
		/// <param name="itemAssociations">The item associations.</param>
		private void GetSkinAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
		{
			// Empty buckets that GetAssociationsOfSkins fills with what the newly read skins
			// depend on.
			var processReader = new ProcessReader();
			var skinsCollection = new SkinCollection();
			var associatedProcesses = new ProcessIdentityCollection();
			var associatedForms = new FormIdentityCollection();
			var associatedResources = new ResourceIdentityCollection();
			var skinAssociations = new SpaPackageItemAssociations();
			var associatedClassificationGroups = new ClassificationGroupIdentityCollection();
			VariableIdentityCollection associatedVariables = new VariableIdentityCollection();

			foreach (var itemId in packageItem.ItemIds)
			{
				// The id is marked as read before any recursion. Nested calls that lead back to
				// this skin therefore skip it instead of looping.
				if (!associationsRead.Contains(itemId))
				{
					associationsRead.AddUniqueString(itemId);
					var skinIdentity = new SkinIdentity { Id = itemId };
					var skinAssociation = processReader.GetSkin(skinIdentity);
					skinIdentity.Name = skinAssociation.SkinName;
					skinsCollection.Add(skinAssociation);
					// The skin itself is always read and kept, but its category is only added to
					// Preconfigured packages.
					if (itemAssociations.SpaPackageType == SpaPackageType.Preconfigured)
					{
						this.AddAssociatedCategories(spaPackageData, new CategoryIdentity { Id = skinAssociation.CategoryId, Name = skinAssociation.CategoryName });
					}
				}
			}

			// Only skins read in this call are scanned. A skin visited earlier adds no
			// dependencies here, because its dependencies were gathered on the first visit.
			// associatedVariables is passed by ref, so it may come back as a different collection.
			skinAssociations.GetAssociationsOfSkins(skinsCollection, associatedProcesses, associatedResources, associatedForms, associatedClassificationGroups, ref associatedVariables);

			// Other package types stop after the skins are read and marked, and none of their
			// dependencies are followed.
			if (itemAssociations.SpaPackageType == SpaPackageType.Preconfigured)
			{
				if (associatedResources.Count > 0)
				{
					// Resources join the package before their own associations are walked.
					spaPackageData.Resources.AddUniqueData(associatedResources);
					var associatedResourceIdentities = new StringCollection();
					associatedResourceIdentities.AddUniqueRange(associatedResources.Select(a => a.Id));
					var spaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.Resource, ItemIds = associatedResourceIdentities };

					// GetResourceAssociations takes associationsRead before resourceIdentity, the
					// reverse of its sibling methods.
					this.GetResourceAssociations(spaPackageData, spaPackageItem, associationsRead, resourceIdentity, itemAssociations);
				}

				if (associatedForms.Count > 0)
				{
					var associatedFormIdentities = new StringCollection();
					associatedFormIdentities.AddUniqueRange(associatedForms.Select(a => a.Id));
					var spaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.FormType, ItemIds = associatedFormIdentities };
					// This calls GetFormAssociations directly rather than GetAssociatedFormsData,
					// so a FormUnavailable error here is not rewritten with the form name.
					this.GetFormAssociations(spaPackageData, spaPackageItem, resourceIdentity, associationsRead, itemAssociations, associatedForms);
				}

				if (associatedProcesses.Count > 0)
				{
					var associatedProcessIdentities = new StringCollection();
					associatedProcessIdentities.AddUniqueRange(associatedProcesses.Select(a => a.Id));
					var spaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.Process, ItemIds = associatedProcessIdentities };
					this.GetProcessAssociations(spaPackageData, spaPackageItem, resourceIdentity, associationsRead, itemAssociations, false);
				}

				if (associatedClassificationGroups.Count > 0)
				{
					// Groups must be in the package before the recursive call, because that method
					// exports the package's whole ClassificationGroups collection.
					spaPackageData.ClassificationGroups.AddUniqueData(associatedClassificationGroups);
					var associatedClassificationGroupIdentities = new StringCollection();
					associatedClassificationGroupIdentities.AddUniqueRange(associatedClassificationGroups.Select(a => a.Id));
					var spaPackageItem = new SpaPackageItem { ItemType = SpaPackageItemType.ClassificationGroup, ItemIds = associatedClassificationGroupIdentities };
					this.GetClassificationGroupAssociations(spaPackageData, spaPackageItem, resourceIdentity, associationsRead, itemAssociations);
				}

				if (associatedVariables.Count > 0)
				{
					spaPackageData.ServerVariables.AddUniqueRange(associatedVariables);
				}
			}
		}

		/// <summary>
		/// Gets the classification group associations.
		/// </summary>
		/// <param name="spaPackageData">The spa package data.</param>
		/// <param name="packageItem">The package item.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="associationsRead">The associations read.</param>
		/// <param name="itemAssociations">The item associations.</param>
		private void GetClassificationGroupAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
		{
			// Stays null if the export throws, which makes GetDataUsedInFolderAndDocumentTypes
			// skip all harvesting.
			CaptureDataExport captureDataExport = null;
			var captureConfigurationReader = new CaptureConfigurationReader();

			foreach (var itemId in packageItem.ItemIds)
			{
				if (!associationsRead.Contains(itemId))
				{
					associationsRead.AddUniqueString(itemId);
					var classificationGroupIdentity = new ClassificationGroupIdentity { Id = itemId };
					// An id with no group (null result) is still marked as read and is skipped
					// without a warning.
					var classificationGroup = captureConfigurationReader.GetClassificationGroup(classificationGroupIdentity);
					if (classificationGroup != null)
					{
						// Unlike folder types, classification groups are recorded for every
						// package type; only the category depends on Preconfigured.
						spaPackageData.ClassificationGroups.AddUnique(classificationGroup.Identity);
						if (itemAssociations.SpaPackageType == SpaPackageType.Preconfigured)
						{
							this.AddAssociatedCategories(spaPackageData, classificationGroup.Category);
						}
					}
				}
			}

			try
			{
				// Exports every classification group gathered in the package so far, not just this
				// call's ids, so groups from earlier calls are exported again.
				captureDataExport = captureConfigurationReader.Export(spaPackageData.ClassificationGroups, null, null, null, false, false, false);
			}
			catch (UserException exception)
			{
				// The package's groups are passed as the name source, so a
				// ClassificationGroupUnavailable warning lists all of them.
				this.AddPackageAssociationWarnings(spaPackageData, null, spaPackageData.ClassificationGroups, exception);
			}

			if (itemAssociations.SpaPackageType == SpaPackageType.Preconfigured)
			{
				this.GetDataUsedInFolderAndDocumentTypes(spaPackageData, resourceIdentity, associationsRead, itemAssociations, captureDataExport);
			}
		}

		/// <summary>
		/// Gets the extraction group associations.
		/// </summary>
		/// <param name="spaPackageData">The spa package data.</param>
		/// <param name="packageItem">The package item.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="associationsRead">The associations read.</param>
		/// <param name="itemAssociations">The item associations.</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needed")]
		private void GetExtractionGroupAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
		{
			// The export is built by hand from the document groups read below instead of through
			// Export, so it is never null when passed on.
			var captureConfigurationReader = new CaptureConfigurationReader();
			var captureDataExport = new CaptureDataExport();

			foreach (var itemId in packageItem.ItemIds)
			{
				if (!associationsRead.Contains(itemId))
				{
					associationsRead.AddUniqueString(itemId);
					var dgIdentity = new DocumentGroupIdentity { Id = itemId };
					var documentGroup = captureConfigurationReader.GetDocumentGroup(dgIdentity);
					if (documentGroup != null)
					{
						// The full group goes into the local export so its document types can be
						// scanned later, while only the identity goes into the package.
						captureDataExport.DocumentGroups.AddUniqueDocumentGroup(documentGroup);
						spaPackageData.ExtractionGroups.AddUnique(documentGroup.Identity);

						if (itemAssociations.SpaPackageType == SpaPackageType.Preconfigured)
						{
							this.AddAssociatedCategories(spaPackageData, documentGroup.Category);
						}
					}

					// For Preconfigured packages, a shared document group also brings in its
					// classification groups. They are only added to the package; their own
					// associations are not walked here.
					if (documentGroup != null && documentGroup.IsShared && itemAssociations.SpaPackageType == SpaPackageType.Preconfigured)
					{
						var associatedClassificationGroups = captureConfigurationReader.GetAssociatedClassificationGroups(dgIdentity);
						foreach (var classificationGroup in associatedClassificationGroups)
						{
							spaPackageData.ClassificationGroups.AddUnique(classificationGroup);
						}
					}
				}
			}

			if (itemAssociations.SpaPackageType == SpaPackageType.Preconfigured)
			{
				// Only the groups read in this call are in the export, so a repeated id adds
				// nothing further.
				this.GetDataUsedInFolderAndDocumentTypes(spaPackageData, resourceIdentity, associationsRead, itemAssociations, captureDataExport);
			}
		}

		/// <summary>
		/// Gets the folder type associations.
		/// </summary>
		/// <param name="spaPackageData">The spa package data.</param>
		/// <param name="packageItem">The package item.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="associationsRead">The associations read.</param>
		/// <param name="itemAssociations">The item associations.</param>
		private void GetFolderTypeAssociations(SpaPackageData spaPackageData, SpaPackageItem packageItem, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations)
		{
			CaptureDataExport captureDataExport = null;
			var captureConfigurationReader = new CaptureConfigurationReader();

			foreach (var itemId in packageItem.ItemIds)
			{
				if (!associationsRead.Contains(itemId))
				{
					associationsRead.AddUniqueString(itemId);
					var folderIdentity = new FolderTypeIdentity { Id = itemId };
					var folder = captureConfigurationReader.GetFolderType(folderIdentity);
					if (folder != null)
					{
						// Folders are recorded only for Preconfigured packages. For other types
						// Folders does not grow, and the export below covers only folders already
						// in the package.
						if (itemAssociations.SpaPackageType == SpaPackageType.Preconfigured)
						{
							spaPackageData.Folders.AddUnique(folder.Identity);
							this.AddAssociatedCategories(spaPackageData, folder.Category);
						}
					}
				}
			}

			try
			{
				// Exports the package's whole Folders collection; the other selectors are null and
				// the flags are false.
				captureDataExport = captureConfigurationReader.Export(null, null, spaPackageData.Folders, null, false, false, false);
			}
			catch (UserException exception)
			{
				// Both id collections are null, so only a StandardFoldersNotSupportedDetailed
				// warning, which takes its names from spaPackageData.Folders, can be recorded
				// here.
				this.AddPackageAssociationWarnings(spaPackageData, null, null, exception);
			}

			if (itemAssociations.SpaPackageType == SpaPackageType.Preconfigured)
			{
				this.GetDataUsedInFolderAndDocumentTypes(spaPackageData, resourceIdentity, associationsRead, itemAssociations, captureDataExport);
			}
		}

		/// <summary>
		/// Gets the data used in folder and document types.
		/// </summary>
		/// <param name="spaPackageData">The spa package data.</param>
		/// <param name="resourceIdentity">The resource identity.</param>
		/// <param name="associationsRead">The associations read.</param>
		/// <param name="itemAssociations">The item associations.</param>
		/// <param name="captureDataExport">The capture data export.</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "documentTypeIds", Justification = "Needed")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Needed")]
		private void GetDataUsedInFolderAndDocumentTypes(SpaPackageData spaPackageData, ResourceIdentity resourceIdentity, StringCollection associationsRead, ItemAssociationsOptions itemAssociations, CaptureDataExport captureDataExport)
		{
			var processesImporterExporter = new ProcessesImporterExporter(resourceIdentity);
			var spaPackageItemAssociations = new SpaPackageItemAssociations();
			var spaPackageExport = new SpaPackageExport();
			var businessRuleProcessesToRead = new ProcessIdentityCollection();
			var postValidationProcesses = new ProcessIdentityCollection();
			var businessRules = new StringCollection();
			var businessRuleIdsFromFieldFormatters = new FieldFormatterCollection();

			// A null export means the export step failed. In that case nothing is harvested and no
			// business rules are followed.
			if (captureDataExport != null)
			{
				// Returns business rule ids and also fills postValidationProcesses and
				// businessRuleProcessesToRead as side outputs.
				spaPackageData.BusinessRules.AddUniqueRange(processesImporterExporter.GetDocumentAndFolderTypesBusinessRuleIdsAndPostValidatorIds(captureDataExport.FolderTypes, captureDataExport.DocumentGroups, postValidationProcesses, businessRuleProcessesToRead, spaPackageData));
				if (postValidationProcesses.Count > 0)
				{
					spaPackageData.Processes.AddUniqueRange(postValidationProcesses);
				}

				// Regular expressions, validators and date formatters are all gathered from the
				// same folder and document types.
				spaPackageData.RegularExpressions.AddUniqueRange(spaPackageItemAssociations.GetDocumentAndFolderTypesRegularExpressions(captureDataExport.FolderTypes, captureDataExport.DocumentGroups));
				spaPackageData.FieldValidators.AddUniqueData(spaPackageItemAssociations.GetDocumentAndFolderTypesValidators(captureDataExport.FolderTypes, captureDataExport.DocumentGroups));
				spaPackageData.Formatters.AddUniqueData(spaPackageItemAssociations.GetDocumentAndFolderTypesDateFormatters(captureDataExport.FolderTypes, captureDataExport.DocumentGroups));

				// Adds formatters from the export straight into the package's Formatters
				// collection.
				processesImporterExporter.GetFormatterIdentityCollection(captureDataExport, spaPackageData.Formatters);
				// Validators gathered above can themselves use formatters, so this must run after
				// the validator step.
				spaPackageData.Formatters.AddUniqueData(spaPackageItemAssociations.GetFormattersInGlobalValidators(spaPackageData.FieldValidators));
				spaPackageData.Formatters.AddUniqueData(spaPackageData.Formatters);
				// Lookups and forms are taken from the groups currently in the export, before any
				// groups found inside folder types are added below.
				spaPackageData.Lookups.AddUniqueRange(processesImporterExporter.GetLookupIdsUsedInDocumentTypeAndFolderTypes(captureDataExport.DocumentGroups, captureDataExport.FolderTypes));
				spaPackageData.Forms.AddUniqueRange(spaPackageExport.GetFormsUsedInDocumentGroups(captureDataExport.DocumentGroups));
				spaPackageData.Forms.AddUniqueRange(spaPackageExport.GetFormsUsedInFolderTypes(captureDataExport.FolderTypes));

				// Folder types can contain document groups that were not read directly. They are
				// merged into the export so the next loop records them as extraction groups.
				if (spaPackageData.Folders != null && spaPackageData.Folders.Count > 0)
				{
					var documentGroups = spaPackageExport.GetDocumentGroupInFolderTypes(captureDataExport.FolderTypes, spaPackageData);
					if (documentGroups != null && documentGroups.Count > 0)
					{
						captureDataExport.DocumentGroups.AddUniqueRange(documentGroups);
					}
				}

				foreach (var documentGroup in captureDataExport.DocumentGroups)
				{
					spaPackageData.ExtractionGroups.AddUnique(documentGroup.Identity);
				}

				// Pairs each document type with its group and keeps template images with a
				// non-empty id. For example, groups holding three and two types, with one image
				// set, give one asset.
				var templateImages = captureDataExport.DocumentGroups.SelectMany(docGroup => docGroup.DocumentTypes, (docGroup, docType) => new { docGroup, docType }).Where(a => a.docType.TemplateImage != null && !string.IsNullOrEmpty(a.docType.TemplateImage.Id)).Select(a => a.docType.TemplateImage);
				spaPackageData.Assets.AddUniqueRange(templateImages);
				// Benchmark sets come from the export's classification groups; for folder-type and
				// extraction-group exports this depends on what that collection holds.
				spaPackageData.Assets.AddUniqueRange(processesImporterExporter.GetBenchmarkSets(captureDataExport.ClassificationGroups));

				// Runs after all formatter steps, so rules referenced by any formatter collected
				// above are included.
				foreach (var businessRule in processesImporterExporter.GetBusinessRulesInFieldFormatters(spaPackageData.Formatters, businessRuleIdsFromFieldFormatters, spaPackageData))
				{
					spaPackageData.BusinessRules.AddUnique(businessRule.Identity);
				}

				// Every business rule id in the package is passed on, not only new ones.
				// associationsRead goes with them to the business-rule walk.
				foreach (var businessRule in spaPackageData.BusinessRules)
				{
					businessRules.AddUniqueString(businessRule.Id);
				}

				var spaPackageItemBusinessRuleAssociations = new SpaPackageItem { ItemType = SpaPackageItemType.BusinessRule, ItemIds = businessRules };
				this.GetBusinessRuleAssociations(spaPackageData, spaPackageItemBusinessRuleAssociations, resourceIdentity, associationsRead, itemAssociations);
			}
		}

		#endregion
	}
}
