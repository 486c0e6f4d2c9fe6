using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Caching;
using DalsaTix.Common.Database;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.CloudExtract;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Server;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Capture
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Text;
	using System.Transactions;
	using DalsaTix.Common.Configuration;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.Capture.Formatting;
	using DalsaTix.Core.Model.Capture.Validation;
	using DalsaTix.Core.Model.Capture.Variant;
	using DalsaTix.Core.Model.Categories;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Factories;
	using DalsaTix.Core.Model.Forms.Events;
	using DalsaTix.Core.Model.Interfaces.Repository;
	using DalsaTix.Core.Model.Resources;
	using DalsaTix.Core.Model.Search;
	using DalsaTix.Core.Model.Security;
	using DalsaTix.Core.Server;
	using DalsaTix.Integration.Common.ErrorHandling;
	using Galtarix.TaldeRo.DocumentServices.Api;
	using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

	/// <summary>
	/// Provides the implementation of Capture configuration operations.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Class need to have more methods")]
	public class CaptureConfigurationReader
	{
		/// <summary>
		/// Separator between the description and the settings.
		/// </summary>
		private static readonly char[] SplitOnSemiColon = new char[] { ';' };

		/// <summary>
		/// Separator between a setting name and its value.
		/// </summary>
		private static readonly char[] SplitOnColon = new char[] { ':' };

		/// <summary>
		/// Get Collection of Document Types as XML.
		/// </summary>
		/// <param name="classificationGroupIdentity">Classification Group Identity.</param>
		/// <returns>Collection of document types same as XML.</returns>
		public DocumentTypeXmlCollection GetDocumentTypesAsXml(ClassificationGroupIdentity classificationGroupIdentity)
		{
			DocumentTypeXmlCollection documentTypeXmlCollection = new DocumentTypeXmlCollection();
			using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// Get the Document Types Collection using the Classification Group
				ClassificationGroup cGroup = this.GetClassificationGroup(classificationGroupIdentity);
				if (cGroup != null)
				{
					foreach (DocumentGroupIdentity documentGroupIdentity in cGroup.DocumentGroups)
					{
						// Get the Document Group
						var documentGroup = this.GetDocumentGroup(documentGroupIdentity);

						// Pupulate the Document types
						if ((documentGroup != null) && (documentGroup.DocumentTypes != null))
						{
							this.PopulateDocumemtTypeXmlCollection(ref documentTypeXmlCollection, documentGroup.DocumentTypes);
						}
					}
				}

				// complete transaction
				transactionScope.Complete();
			}

			return documentTypeXmlCollection;
		}

		/// <summary>
		/// Get Collection of Document Types.
		/// </summary>
		/// <param name="classificationGroupIdentity">Classification Group Identity.</param>
		/// <returns>Collection of document types.</returns>
		public DocumentTypeCollection GetDocumentTypes(ClassificationGroupIdentity classificationGroupIdentity)
		{
			DocumentTypeCollection documentTypeCollection = new DocumentTypeCollection();

			using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// Get the Document Types Collection using the Classification Group
				ClassificationGroup classificationgroup = this.GetClassificationGroup(classificationGroupIdentity);
				if (classificationgroup != null)
				{
					foreach (DocumentGroupIdentity documentGroupIdentity in classificationgroup.DocumentGroups)
					{
						// Get the Document Group
						var documentGroup = this.GetDocumentGroup(documentGroupIdentity);

						// Pupulate the Document types
						if ((documentGroup != null) && (documentGroup.DocumentTypes != null))
						{
							this.PopulateDocumemtTypeCollection(ref documentTypeCollection, documentGroup.DocumentTypes);
						}
					}
				}

				// complete transaction
				transactionScope.Complete();
			}

			return documentTypeCollection;
		}

		/// <summary>
		/// Gets the classification group and document groups.
		/// </summary>
		/// <param name="classificationGroupIdentity">The classification group identity.</param>
		/// <returns>The classification group and document groups.</returns>
		public Tuple<ClassificationGroup, DocumentGroupCollection> GetClassificationGroupAndDocumentGroups(ClassificationGroupIdentity classificationGroupIdentity)
		{
			var documentGroups = new DocumentGroupCollection();
			ClassificationGroup classificationGroup;

			using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// Get the Document Types Collection using the Classification Group
				classificationGroup = this.GetClassificationGroup(classificationGroupIdentity);

				// Get document groups
				if (classificationGroup is not null)
				{
					documentGroups = GetDocumentGroupsInternal(classificationGroup.DocumentGroups);
				}

				// complete transaction
				transactionScope.Complete();
			}

			return Tuple.Create(classificationGroup, documentGroups);
		}

		/// <summary>
		/// Gets the document types and fields included in a classification group.
		/// </summary>
		/// <param name="categoryIdentity">The category identity.</param>
		/// <param name="advancedPremium">Whether requesting for advanced premium.</param>
		/// <returns>The document types and fields.</returns>
		public DocumentTypeInfoCollection GetDocumentTypeAndFieldInfo(CategoryIdentity categoryIdentity, bool advancedPremium)
		{
			var documentTypeCollection = new DocumentTypeInfoCollection();

			ClassificationGroupFilter classificationGroupFilter = new ClassificationGroupFilter();
			classificationGroupFilter.Category = categoryIdentity;

			foreach (var classificationGroup in this.GetClassificationGroups(classificationGroupFilter))
			{
				documentTypeCollection.AddRange(this.GetDocumentTypeAndFieldInfo(classificationGroup.Identity, advancedPremium));
			}

			return documentTypeCollection;
		}

		/// <summary>
		/// Gets the document types and fields included in a classification group.
		/// </summary>
		/// <param name="classificationGroupIdentity">The classification group identity.</param>
		/// <param name="advancedPremium">Whether requesting for advanced premium.</param>
		/// <returns>The document types and fields.</returns>
		public DocumentTypeInfoCollection GetDocumentTypeAndFieldInfo(ClassificationGroupIdentity classificationGroupIdentity, bool advancedPremium)
		{
			var documentTypeCollection = new DocumentTypeInfoCollection();

			// Without advanced premium an empty collection is returned and nothing is read from
			// the repository.
			if (!advancedPremium)
			{
				return documentTypeCollection;
			}

			var (_, documentGroups) = this.GetClassificationGroupAndDocumentGroups(classificationGroupIdentity);

			foreach (var documentGroup in documentGroups)
			{
				// Only types that have a parent, have a name and are offered for manual
				// classification are listed.
				var documentTypes = documentGroup.DocumentTypes
					.Where(dg => dg.ParentDocumentType != null &&
						!string.IsNullOrEmpty(dg.Name) &&
						dg.AvailableForManualClassification);

				foreach (var documentType in documentTypes)
				{
					var documentTypeInfo = new DocumentTypeInfo
					{
						Name = documentType.Name,
						Description = documentType.Description,
						Fields = new FieldCollection(),
						IsPremiumType = true,
						IsFree = true,
						LicenseIdentity = new LicenseIdentity
						{
							// This is the first free license we are providing under this license structure.
							// When more licenses are added, how they are assigned needs to be updated.
							Id = 115,
							Name = "TaldeRo Document Library Page Count",
						},
					};

					// This has to run after the default LicenseIdentity is set, because
					// UpdateFromDescription writes into that object and would fail on a null
					// license.
					UpdateFromDescription(documentTypeInfo);

					foreach (var fieldGroup in documentType.FieldGroups)
					{
						foreach (var fieldDef in fieldGroup.Fields)
						{
							var field = new Field();
							field.Name = fieldDef.Name;
							// A field marked Table that is not really a TableField is dropped from
							// the result rather than being added as a scalar field.
							if (fieldDef.FieldType == CaptureFieldType.Table)
							{
								if (fieldDef is not TableField tableField)
								{
									continue;
								}

								field.IsTable = true;
								field.Columns = new StringCollection();

								foreach (var columnDef in tableField.FieldColumns)
								{
									field.Columns.Add(columnDef.Name);
								}
							}

							documentTypeInfo.Fields.Add(field);
						}
					}

					documentTypeCollection.Add(documentTypeInfo);
				}
			}

			return documentTypeCollection;
		}

		/// <summary>
		/// This method gets the document type definition from the repository based on the specified document type identity.
		/// </summary>
		/// <param name="documentTypeIdentity">Document type identity.</param>
		/// <returns>Document type retrieved from the repository.</returns>
		public DocumentType GetDocumentType(DocumentTypeIdentity documentTypeIdentity)
		{
			ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);
			DocumentType documentType = null;

			// This Id is the built-in default document type, which is built in memory and never
			// read from the repository. An empty Id combined with the default name is matched to
			// the same type. A null Id is treated like an empty one.
			if (string.Equals(documentTypeIdentity.Id, "298D0A0CFE2342A4BB66E240E9E2967D", StringComparison.OrdinalIgnoreCase)
				|| (string.IsNullOrEmpty(documentTypeIdentity.Id) && documentTypeIdentity.Name.Equals("Default Document Type", StringComparison.OrdinalIgnoreCase)))
			{
				documentType = this.GetDefaultDocumentType(documentTypeIdentity);
			}
			else
			{
				documentType = this.GetDocumentTypeFromRepository(documentTypeIdentity);
			}

			return documentType;
		}

		/// <summary>
		/// This method gets the associated document group identity.
		/// </summary>
		/// <param name="documentTypeIdentity">Document Group Identity.</param>
		/// <returns>Document Type Identity.</returns>
		public DocumentGroupIdentity GetDocumentGroupIdentity(DocumentTypeIdentity documentTypeIdentity)
		{
			DocumentGroupIdentity documentgroupIdentity = null;

			using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				ITransConfigRepository captureRepository = RepositoryFactory.CreateCaptureConfigurationRepository();

				// Get the Document Type associated with the document group
				documentgroupIdentity = captureRepository.GetDocumentGroupIdentity(documentTypeIdentity);

				// complete transaction
				transactionScope.Complete();
			}

			return documentgroupIdentity;
		}

		/// <summary>
		/// This method is used to export project information.
		/// </summary>
		/// <param name="classificationGroupIdentityCollection">Classification group identity collection.</param>
		/// <param name="documentTypeIdentityCollection">Document type identity collection.</param>
		/// <param name="folderTypeIdentityCollection">Folder type identity collection.</param>
		/// <param name="zippedStream">Zipped stream.</param>
		/// <param name="detectVersionMismatch">Whether we should check version mismatch or not.</param>
		/// <param name="allowSavedVersions">Whether allow exporting/saved versions documents.</param>
		/// <param name="excludeTrainingSets">Whether exclude training sets.</param>
		/// <returns>Collection of export data need to be returned.</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "classificationGroupIdentityCollection", Justification = "Temporary change")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "documentTypeIdentityCollection", Justification = "Temporary change")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "folderTypeIdentityCollection", Justification = "Temporary change")]
		public CaptureDataExport Export(
			ClassificationGroupIdentityCollection classificationGroupIdentityCollection,
			DocumentTypeIdentityCollection documentTypeIdentityCollection,
			FolderTypeIdentityCollection folderTypeIdentityCollection,
			Stream zippedStream,
			bool detectVersionMismatch,
			bool allowSavedVersions = false,
			bool excludeTrainingSets = false)
		{
			CaptureDataExport captureDataExport = null;

			using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(
				TransactionScopeOption.Suppress,
				ApplicationSettings.CustomDatabaseTimeoutInSeconds))
			{
				ITransConfigRepository captureRepository = RepositoryFactory.CreateCaptureConfigurationRepository();

				// Action the repository calls to push each project stream into the zipped stream
				Action<ProjectIdentity, BlobType, Stream> pushStream =
					(ProjectIdentity projectIdentity, BlobType blobType, Stream stream)
					=> PushDataStream(projectIdentity, blobType, stream, zippedStream);

				// export the project
				captureDataExport = captureRepository.Export(
					classificationGroupIdentityCollection,
					documentTypeIdentityCollection,
					folderTypeIdentityCollection,
					pushStream,
					detectVersionMismatch,
					allowSavedVersions,
					excludeTrainingSets);

				PackageHelper packageHelper = new PackageHelper();
				string transFormationPath = "/TransformationProjects/";

				// If zippedStream is not set then no point of opening the zippedarchive
				if (zippedStream != null)
				{
					foreach (CaptureProjectData captureProjectData in captureDataExport.CaptureProjects)
					{
						// The path is "/TransformationProjects/{Id}_{Version}/{Id}_{Version}" with
						// an invariant-culture version. For Id A and version 2 it is
						// ".../A_2/A_2.zip". This has to match the layout PushDataStream writes.
						string captureProjectPath = transFormationPath
							+ captureProjectData.ProjectInfo.Identity.Id
							+ "_"
							+ captureProjectData.ProjectInfo.Identity.Version.ToString(CultureInfo.InvariantCulture)
							+ "/"
							+ captureProjectData.ProjectInfo.Identity.Id
							+ "_"
							+ captureProjectData.ProjectInfo.Identity.Version.ToString(CultureInfo.InvariantCulture);

						captureProjectData.ProjectZipStream = packageHelper.ExtractPackageStream(zippedStream, captureProjectPath + ".zip");
						captureProjectData.TrainingSetZipStream = packageHelper.ExtractPackageStream(zippedStream, captureProjectPath + "_TrainingSet.zip");
					}
				}

				// complete transaction
				transactionScope.Complete();
			}

			return captureDataExport;
		}

		/// <summary>
		/// This method gets the document type definition from the repository as xml based on the specified document type identity.
		/// </summary>
		/// <param name="documentTypeIdentity">Document type identity.</param>
		/// <returns>Document type retrieved from the repository as xml.</returns>
		public string GetDocumentTypeAsXml(DocumentTypeIdentity documentTypeIdentity)
		{
			string xmlString = null;
			// The built-in default document type is serialized from an in-memory object instead of
			// being read from the repository.
			if ((documentTypeIdentity != null) && documentTypeIdentity.Id.Equals("298D0A0CFE2342A4BB66E240E9E2967D", StringComparison.OrdinalIgnoreCase))
			{
				var documentType = new DocumentType() { Identity = documentTypeIdentity };
				var defaultDocumentTypeName = Strings.GetString(StringName.CaptureDefaultDocumentTypeName);
				documentType.Identity.Name = defaultDocumentTypeName;
				documentType.Name = defaultDocumentTypeName;

				xmlString = XmlConverter.ConvertToXml(documentType);
			}
			else
			{
				using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
				{
					xmlString = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentTypeAsXml(documentTypeIdentity);

					// complete transaction
					transactionScope.Complete();
				}
			}

			return xmlString;
		}

		/// <summary>
		/// Gets the collection of all the FolderType objects for the specified resource.
		/// </summary>
		/// <param name="categoryIdentity">Category to search.</param>
		/// <returns>Collection of FolderType objects.</returns>
		public FolderTypeSummaryCollection GetFolderTypes(CategoryIdentity categoryIdentity)
		{
			FolderTypeSummaryCollection folderTypes = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				folderTypes = RepositoryFactory.CreateCaptureConfigurationRepository().GetFolderTypes(categoryIdentity);

				// complete transaction
				scope.Complete();
			}

			return folderTypes;
		}

		/// <summary>
		/// This method gets the collection of FolderType objects data from the database that match the filter criteria.
		/// </summary>
		/// <param name="filter">Filter criteria to select FolderType objects.</param>
		/// <returns>Collection of FolderType objects.</returns>
		public FolderTypeSummaryCollection GetFolderTypes(FolderTypeFilter filter)
		{
			FolderTypeSummaryCollection folderTypes = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				folderTypes = RepositoryFactory.CreateCaptureConfigurationRepository().GetFolderTypes(filter);

				// complete transaction
				scope.Complete();
			}

			return folderTypes;
		}

		/// <summary>
		/// This method gets the collection of versions of a FolderType matching a folderTypeIdentity.
		/// </summary>
		/// <param name="folderTypeIdentity">FolderTypeIdentity of the FolderType to search versions.</param>
		/// <returns>Collection of double objects.</returns>
		public VersionCollection GetFolderTypeVersions(FolderTypeIdentity folderTypeIdentity)
		{
			VersionCollection versions = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				versions = RepositoryFactory.CreateCaptureConfigurationRepository().GetFolderTypeVersions(folderTypeIdentity);

				// complete transaction
				scope.Complete();
			}

			return versions;
		}

		/// <summary>
		/// This method gets the folder type definition from the repository based on the specified folder type identity.
		/// </summary>
		/// <param name="folderTypeIdentity">Folder type identity.</param>
		/// <returns>Folder type retrieved from the repository.</returns>
		public FolderType GetFolderType(FolderTypeIdentity folderTypeIdentity)
		{
			return this.GetFolderTypeInternal(folderTypeIdentity, false);
		}

		/// <summary>
		/// This method gets the folder type definition from the repository based on the specified folder type identity.
		/// This method also populates the document group access resource names and the latest type names for the CaptureForms and FieldValidators.
		/// </summary>
		/// <param name="folderTypeIdentity">Folder type identity.</param>
		/// <returns>Folder type retrieved from the repository.</returns>
		public FolderType GetFolderTypeConfiguration(FolderTypeIdentity folderTypeIdentity)
		{
			return this.GetFolderTypeInternal(folderTypeIdentity, true);
		}

		/// <summary>
		/// This method gets the folder type definition from the repository as xml based on the specified folder type identity.
		/// </summary>
		/// <param name="folderTypeIdentity">Folder type identity.</param>
		/// <returns>Folder type retrieved from the repository as xml.</returns>
		public string GetFolderTypeAsXml(FolderTypeIdentity folderTypeIdentity)
		{
			string xmlString = null;
			// The built-in default folder type comes from CaptureRuntimeProcessor and is never
			// stored in the repository.
			if ((folderTypeIdentity != null) && folderTypeIdentity.Id.Equals("0BA56967F1FC42EC89758D4674149019", StringComparison.OrdinalIgnoreCase))
			{
				xmlString = CaptureRuntimeProcessor.DefaultFolderTypeXml;
			}
			else
			{
				using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
				{
					xmlString = RepositoryFactory.CreateCaptureConfigurationRepository().GetFolderTypeAsXml(folderTypeIdentity);

					// complete transaction
					transactionScope.Complete();
				}
			}

			return xmlString;
		}

		/// <summary>
		/// This method gets the collection of DocumentGroup objects data from the database that match the filter criteria.
		/// </summary>
		/// <param name="categoryIdentity">CategoryIdentity of the DocumentGroup.</param>
		/// <returns>Collection of DocumentGroup objects.</returns>
		public DocumentGroupSummaryCollection GetDocumentGroups(CategoryIdentity categoryIdentity)
		{
			DocumentGroupSummaryCollection documentGroups = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentGroups = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentGroups(categoryIdentity);

				// complete transaction
				scope.Complete();
			}

			return documentGroups;
		}

		/// <summary>
		/// This method gets the collection of DocumentGroup objects data from the database that match the filter criteria.
		/// </summary>
		/// <param name="filter">Filter criteria to select DocumentGroup objects.</param>
		/// <returns>Collection of DocumentGroup objects.</returns>
		public DocumentGroupSummaryCollection GetDocumentGroups(DocumentGroupFilter filter)
		{
			DocumentGroupSummaryCollection documentGroups = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentGroups = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentGroups(filter);

				// complete transaction
				scope.Complete();
			}

			return documentGroups;
		}

		/// <summary>
		/// Serach For Document Types With Custom Zoom.
		/// </summary>
		/// <param name="documentGroupSummaries">Document group summaries.</param>
		/// <param name="documentGroupFilter">Document group filter.</param>
		/// <returns>Returns Searched Zoom Named Document Types.</returns>
		public SearchArtifactsResultCollection SearchDocumentTypesWithCustomZoom(DocumentGroupSummaryCollection documentGroupSummaries, DocumentGroupFilter documentGroupFilter)
		{
			ArgumentValidator.ValidateForNotNull("documentGroupSummaries", documentGroupSummaries);
			SearchArtifactsResultCollection searchArtifactsResultCollection = new SearchArtifactsResultCollection();
			foreach (DocumentGroupSummary dg in documentGroupSummaries)
			{
				SearchArtifactsResult searchArtifactResult = new SearchArtifactsResult();
				searchArtifactResult.Id = dg.Identity.Id;
				searchArtifactResult.Name = dg.Name;
				searchArtifactResult.Version = dg.Version;
				searchArtifactResult.SearchItemType = SearchItemType.Extraction;
				searchArtifactResult.IsItemLocked = dg.LockedBy != null && !string.IsNullOrEmpty(dg.LockedBy.Id);
				searchArtifactResult.Description = dg.Name;
				searchArtifactsResultCollection.Add(searchArtifactResult);
			}

			ServerReader serverReader = new ServerReader();
			searchArtifactsResultCollection.AddRange(serverReader.SearchDocumentTypesWithCustomZoom(documentGroupFilter));
			return searchArtifactsResultCollection;
		}

		/// <summary>
		/// Seraches the document and activity variants.
		/// </summary>
		/// <param name="documentGroupSummaries">Document group summaries.</param>
		/// <param name="documentGroupFilter">Document group filters.</param>
		/// <returns>List of document and activity variants.</returns>
		public SearchArtifactsResultCollection SearchDocumentAndActivityVariants(DocumentGroupSummaryCollection documentGroupSummaries, DocumentGroupFilter documentGroupFilter)
		{
			ArgumentValidator.ValidateForNotNull("documentGroupSummaries", documentGroupSummaries);
			var searchResults = new SearchArtifactsResultCollection();
			foreach (var result in documentGroupSummaries)
			{
				var searchArtifactsResult = new SearchArtifactsResult
				{
					Id = result.Identity.Id,
					Name = result.Name,
					Version = result.Version,
					SearchItemType = SearchItemType.Extraction,
					IsItemLocked = result.LockedBy is not null && !string.IsNullOrEmpty(result.LockedBy.Id),
					Description = result.Name
				};
				searchResults.Add(searchArtifactsResult);
			}

			searchResults.AddRange(DocumentTypeVariants.DocumentTypeVariantReader.SearchDocumentTypes(documentGroupFilter));
			searchResults.AddRange(DocumentTypeVariants.DocumentTypeVariantReader.SearchDocumentVariants(documentGroupFilter));
			searchResults.AddRange(DocumentTypeVariants.DocumentTypeVariantReader.SearchActivityVariants(documentGroupFilter));
			return searchResults;
		}

		/// <summary>
		/// Gets the specific document types based on the given collection of DocumentTypeIdentity objects.
		/// </summary>
		/// <param name="documentTypeIdentityCollection">DocumentTypeIdentity collection for which document types needs to be fetched.</param>
		/// <returns>Collection of DocumentGroup objects.</returns>
		public DocumentTypeCollection GetSpecificDocumentTypes(DocumentTypeIdentityCollection documentTypeIdentityCollection)
		{
			DocumentTypeCollection documentTypes = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentTypes = RepositoryFactory.CreateCaptureConfigurationRepository().GetSpecificDocumentTypes(documentTypeIdentityCollection);

				// complete transaction
				scope.Complete();
			}

			return documentTypes;
		}

		/// <summary>
		/// Gets the document group for each collection of document types.
		/// </summary>
		/// <param name="documentTypeIdentityCollection">Document type identity collection.</param>
		/// <returns>Collection of document group, in the same order as the document types passed in.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1801: ReviewUnusedParameters", Justification = "Don't need")]
		public DocumentTypeGroupCollection GetDocumentGroupsForDocumentTypes(DocumentTypeIdentityCollection documentTypeIdentityCollection)
		{
			ArgumentValidator.ValidateForNotNull("documentTypeIdentityCollection", documentTypeIdentityCollection);
			DocumentTypeGroupCollection documentTypeGroupCollection = new DocumentTypeGroupCollection();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				ITransConfigRepository captureRepository = RepositoryFactory.CreateCaptureConfigurationRepository();

				documentTypeIdentityCollection.ForEach(
					dtIdentity =>
					{
						// Identities that carry only a name get their Id filled in place, because
						// the group lookup below works by Id. This changes the caller's
						// collection.
						if (string.IsNullOrEmpty(dtIdentity.Id) && !string.IsNullOrEmpty(dtIdentity.Name))
						{
							DocumentType documentType = captureRepository.GetDocumentType(dtIdentity);
							dtIdentity.Id = documentType.Identity.Id;
						}
					});

				documentTypeGroupCollection = captureRepository.GetDocumentTypeGroups(documentTypeIdentityCollection);

				// complete transaction
				scope.Complete();
			}

			return documentTypeGroupCollection;
		}

		/// <summary>
		/// This method gets the collection of versions of a DocumentGroup matching a documentGroupIdentity.
		/// </summary>
		/// <param name="documentGroupIdentity">DocumentGroupIdentity of the DocumentGroup to search versions.</param>
		/// <returns>Collection of double objects.</returns>
		public VersionCollection GetDocumentGroupVersions(DocumentGroupIdentity documentGroupIdentity)
		{
			VersionCollection versions = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				versions = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentGroupVersions(documentGroupIdentity);

				// complete transaction
				scope.Complete();
			}

			return versions;
		}

		/// <summary>
		/// This method gets the document group definition from the repository based on the specified document group identity.
		/// </summary>
		/// <param name="documentGroupIdentity">Document group identity.</param>
		/// <returns>Document group retrieved from the repository.</returns>
		public DocumentGroup GetDocumentGroup(DocumentGroupIdentity documentGroupIdentity)
		{
			return this.GetDocumentGroupInternal(documentGroupIdentity, false);
		}

		/// <summary>
		/// This method gets the document group definition from the repository based on the specified document group identity.
		/// This method also populates the document group access resource names and the latest type names for the CaptureForms and FieldValidators.
		/// </summary>
		/// <param name="documentGroupIdentity">Document group identity.</param>
		/// <returns>Document group retrieved from the repository.</returns>
		public DocumentGroup GetDocumentGroupConfiguration(DocumentGroupIdentity documentGroupIdentity)
		{
			return this.GetDocumentGroupInternal(documentGroupIdentity, true);
		}

		/// <summary>
		/// This method gets the collection of ClassificationGroup objects data from the database that match the filter criteria.
		/// </summary>
		/// <param name="filter">Filter criteria to select ClassificationGroup objects.</param>
		/// <returns>Collection of ClassificationGroup objects.</returns>
		public ClassificationGroupSummaryCollection GetClassificationGroups(ClassificationGroupFilter filter)
		{
			ClassificationGroupSummaryCollection classificationGroups = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				classificationGroups = RepositoryFactory.CreateCaptureConfigurationRepository().GetClassificationGroups(filter);

				// complete transaction
				scope.Complete();
			}

			return classificationGroups;
		}

		/// <summary>
		/// This method gets the collection of versions of a ClassificationGroup matching a classificationGroupIdentity.
		/// </summary>
		/// <param name="classificationGroupIdentity">ClassificationGroupIdentity of the ClassificationGroup to search versions.</param>
		/// <returns>Collection of double objects.</returns>
		public VersionCollection GetClassificationGroupVersions(ClassificationGroupIdentity classificationGroupIdentity)
		{
			VersionCollection versions = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				versions = RepositoryFactory.CreateCaptureConfigurationRepository().GetClassificationGroupVersions(classificationGroupIdentity);

				// complete transaction
				scope.Complete();
			}

			return versions;
		}

		/// <summary>
		/// This method gets the collection of versions of a DocumentGroup matching a documentGroupIdentity.
		/// </summary>
		/// <param name="classificationGroupIdentity">ClassificationGroupIdentity of the DocumentGroup to search versions.</param>
		/// <returns>Collection of double objects.</returns>
		public VersionSummaryCollection GetClassificationGroupVersions2(ClassificationGroupIdentity classificationGroupIdentity)
		{
			VersionSummaryCollection versions = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				versions = RepositoryFactory.CreateCaptureConfigurationRepository().GetClassificationGroupVersions2(classificationGroupIdentity);

				// complete transaction
				scope.Complete();
			}

			return versions;
		}

		/// <summary>
		/// This method gets the collection of versions of a DocumentGroup matching a documentGroupIdentity.
		/// </summary>
		/// <param name="documentGroupIdentity">DocumentGroupIdentity of the DocumentGroup to search versions.</param>
		/// <returns>Collection of double objects.</returns>
		public VersionSummaryCollection GetDocumentGroupVersions2(DocumentGroupIdentity documentGroupIdentity)
		{
			VersionSummaryCollection versions = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				versions = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentGroupVersions2(documentGroupIdentity);

				// complete transaction
				scope.Complete();
			}

			return versions;
		}

		/// <summary>
		/// This method gets the collection of versions of a FolderType matching a folderType identity.
		/// </summary>
		/// <param name="folderTypeIdentity">FolderTypeIdentity of the FolderType to search versions.</param>
		/// <returns>Collection of double objects.</returns>
		public VersionSummaryCollection GetFolderTypeVersions2(FolderTypeIdentity folderTypeIdentity)
		{
			VersionSummaryCollection versions = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				versions = RepositoryFactory.CreateCaptureConfigurationRepository().GetFolderTypeVersions2(folderTypeIdentity);

				// complete transaction
				scope.Complete();
			}

			return versions;
		}

		/// <summary>
		/// This method gets the complete document class definition from the repository based on the specified document class identity.
		/// </summary>
		/// <param name="classificationGroupIdentity">Classification group identity.</param>
		/// <returns>Document Class retrieved from the repository.</returns>
		public ClassificationGroup GetClassificationGroup(ClassificationGroupIdentity classificationGroupIdentity)
		{
			ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroupIdentity);
			ClassificationGroup retVal = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				retVal = RepositoryFactory.CreateCaptureConfigurationRepository().GetClassificationGroup(classificationGroupIdentity);

				// complete transaction
				scope.Complete();
			}

			return retVal;
		}

		/// <summary>
		/// This method gets the complete DocumentClass identity from the repository based on its Id and name.
		/// </summary>
		/// <param name="classificationGroupIdentity">Classification group identity.</param>
		/// <returns>DocumentClass retrieved from the repository.</returns>
		public ClassificationGroupIdentity GetClassificationGroupIdentity(ClassificationGroupIdentity classificationGroupIdentity)
		{
			ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroupIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				classificationGroupIdentity = RepositoryFactory.CreateCaptureConfigurationRepository().GetClassificationGroupIdentity(classificationGroupIdentity);

				// complete transaction
				scope.Complete();
			}

			return classificationGroupIdentity;
		}

		/// <summary>
		/// This method gets the complete DocumentGroup identity from the repository based on its name and id.
		/// </summary>
		/// <param name="documentGroupIdentity">Document group identity.</param>
		/// <returns>DocumentGroup identity retrieved from the repository.</returns>
		public DocumentGroupIdentity GetDocumentGroupIdentity(DocumentGroupIdentity documentGroupIdentity)
		{
			ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentGroupIdentity = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentGroupIdentity(documentGroupIdentity);

				// complete transaction
				scope.Complete();
			}

			return documentGroupIdentity;
		}

		/// <summary>
		/// This method gets the FolderType identity from the repository based on its name and id.
		/// </summary>
		/// <param name="folderTypeIdentity">Folder type identity.</param>
		/// <returns>Folder type identity retrieved from the repository.</returns>
		public FolderTypeIdentity GetFolderTypeIdentity(FolderTypeIdentity folderTypeIdentity)
		{
			ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				folderTypeIdentity = RepositoryFactory.CreateCaptureConfigurationRepository().GetFolderTypeIdentity(folderTypeIdentity);

				// complete transaction
				scope.Complete();
			}

			return folderTypeIdentity;
		}

		/// <summary>
		/// Get the available field attributes for Documents.
		/// </summary>
		/// <returns>Collection of field attributes.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok for now.")]
		public FieldAttributeCollection GetDocumentTypeFieldAttributes()
		{
			FieldAttributeCollection fieldAttributeCollection = new FieldAttributeCollection();

			FieldAttribute fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "5B83535412F142669762C8C08CFE690F";
			fieldAttribute.Name = "Valid";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "D0D4F7EB416C4E91BD8A10FC805D5390";
			fieldAttribute.Name = "ErrorDescription";
			fieldAttribute.AttributeType = CaptureFieldType.String;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "037EE38EF08F48B485DD62F0214E5C34";
			fieldAttribute.Name = "Verified";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "079B5DD225E94E1FA058999481DE8023";
			fieldAttribute.Name = "Confidence";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "384FA246ECF1459AADB808396B01E9A7";
			fieldAttribute.Name = "ExtractionConfident";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "AAF0519036A8409E8C7A7FD120C5A56E";
			fieldAttribute.Name = "Field Alternatives";
			fieldAttribute.AttributeType = CaptureFieldType.Table;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "7B49061284174B879EA932DB4C281B37";
			fieldAttribute.Name = "DateValue";
			fieldAttribute.AttributeType = CaptureFieldType.Date;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "83F76FDE24BB497FAD36D8F5A55758D0";
			fieldAttribute.Name = "DoubleValue";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "524C9361F40F47B299F0C2D02AE388DC";
			fieldAttribute.Name = "ForcedValid";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "41BDC0FFE6B84814813567D39A06D883";
			fieldAttribute.Name = "PageIndex";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "0B8889DC16EA4F32AFFED1A48E49A720";
			fieldAttribute.Name = "Value";
			fieldAttribute.AttributeType = CaptureFieldType.String;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "0D5434EA13E643D19E84881202A74271";
			fieldAttribute.Name = "Height";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "57491C9612194E639DBF85ECD794ECB2";
			fieldAttribute.Name = "Width";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "BC0BFE7CE83D448D86EF1EBB1308415E";
			fieldAttribute.Name = "Top";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "9B3664814F774B37A0E8BA94288EFF4C";
			fieldAttribute.Name = "Left";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "4184C3017CA2469284753D99A9167569";
			fieldAttribute.Name = "ValidValue";
			fieldAttribute.AttributeType = CaptureFieldType.String;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "7A9D3AD5936041D7B5B7B1DA02EB6BF4";
			fieldAttribute.Name = "StringTag";
			fieldAttribute.AttributeType = CaptureFieldType.String;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "053D85224C0941EBB6E70EBEA8B8C3C0";
			fieldAttribute.Name = "Tag";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "B7F67D012FD9404889E597AD065D64AD";
			fieldAttribute.Name = "SuppressTraining";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "17A3BEC40D1C41F8A3B316CE01A164A6";
			fieldAttribute.Name = "TrainingNeeded";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "95B02AA69076465391AA0E2B8846B64F";
			fieldAttribute.Name = "UseForStatistics";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "A2D42655804F4A6EA19681438145D7D9";
			fieldAttribute.Name = "Preserve";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			return fieldAttributeCollection;
		}

		/// <summary>
		/// Get the available field attributes for Folders.
		/// </summary>
		/// <returns>Collection of field attributes.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok for now.")]
		public FieldAttributeCollection GetFolderTypeFieldAttributes()
		{
			FieldAttributeCollection fieldAttributeCollection = new FieldAttributeCollection();

			FieldAttribute fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "5B83535412F142669762C8C08CFE690F";
			fieldAttribute.Name = "Valid";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "D0D4F7EB416C4E91BD8A10FC805D5390";
			fieldAttribute.Name = "ErrorDescription";
			fieldAttribute.AttributeType = CaptureFieldType.String;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "037EE38EF08F48B485DD62F0214E5C34";
			fieldAttribute.Name = "Verified";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "079B5DD225E94E1FA058999481DE8023";
			fieldAttribute.Name = "Confidence";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "384FA246ECF1459AADB808396B01E9A7";
			fieldAttribute.Name = "ExtractionConfident";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "7B49061284174B879EA932DB4C281B37";
			fieldAttribute.Name = "DateValue";
			fieldAttribute.AttributeType = CaptureFieldType.Date;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "83F76FDE24BB497FAD36D8F5A55758D0";
			fieldAttribute.Name = "DoubleValue";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "524C9361F40F47B299F0C2D02AE388DC";
			fieldAttribute.Name = "ForcedValid";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "41BDC0FFE6B84814813567D39A06D883";
			fieldAttribute.Name = "PageIndex";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "0B8889DC16EA4F32AFFED1A48E49A720";
			fieldAttribute.Name = "Value";
			fieldAttribute.AttributeType = CaptureFieldType.String;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "0D5434EA13E643D19E84881202A74271";
			fieldAttribute.Name = "Height";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "57491C9612194E639DBF85ECD794ECB2";
			fieldAttribute.Name = "Width";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "BC0BFE7CE83D448D86EF1EBB1308415E";
			fieldAttribute.Name = "Top";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "9B3664814F774B37A0E8BA94288EFF4C";
			fieldAttribute.Name = "Left";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "4184C3017CA2469284753D99A9167569";
			fieldAttribute.Name = "ValidValue";
			fieldAttribute.AttributeType = CaptureFieldType.String;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "7A9D3AD5936041D7B5B7B1DA02EB6BF4";
			fieldAttribute.Name = "StringTag";
			fieldAttribute.AttributeType = CaptureFieldType.String;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "053D85224C0941EBB6E70EBEA8B8C3C0";
			fieldAttribute.Name = "Tag";
			fieldAttribute.AttributeType = CaptureFieldType.Double;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "B7F67D012FD9404889E597AD065D64AD";
			fieldAttribute.Name = "SuppressTraining";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "17A3BEC40D1C41F8A3B316CE01A164A6";
			fieldAttribute.Name = "TrainingNeeded";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "95B02AA69076465391AA0E2B8846B64F";
			fieldAttribute.Name = "UseForStatistics";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			fieldAttribute = new FieldAttribute();
			fieldAttribute.Id = "A2D42655804F4A6EA19681438145D7D9";
			fieldAttribute.Name = "Preserve";
			fieldAttribute.AttributeType = CaptureFieldType.Bool;
			fieldAttributeCollection.Add(fieldAttribute);

			return fieldAttributeCollection;
		}

		/// <summary>
		/// This method gets the document group identities for document groups which have online learning enabled.
		/// </summary>
		/// <returns>Document Group Identities for document groups having online learning enabled.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is Ok")]
		public DocumentGroupIdentityCollection GetDocumentGroupsWithOnlineLearningEnabled()
		{
			DocumentGroupIdentityCollection documentGroupIdentities = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentGroupIdentities = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentGroupsWithOnlineLearningEnabled();

				// complete transaction
				scope.Complete();
			}

			return documentGroupIdentities;
		}

		/// <summary>
		/// This method gets the stream containing new samples from the specified Online Learning Folder.
		/// </summary>
		/// <param name="sessionId">Session Id of the user. This will be used to instantiate the SDK.</param>
		/// <param name="onlineLearningFolderId">Online learning folder id.</param>
		/// <returns>Stream containing the new samples from specified online learning folder.</returns>
		public Stream GetNewSamples(string sessionId, string onlineLearningFolderId)
		{
			// Create the info objects.
			var contextInfo = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), null, validateLogonState: true);

			// create new document services object
			using (ISdkService documentServices = CaptureDocumentProcessor.GetSdkDocumentServices(contextInfo))
			{
				// call action method for getting the zip stream for new samples found in the specified onlineLearningFolderId
				Stream zipStream = documentServices.GetNewSamples(onlineLearningFolderId);

				// The stream is returned from inside the using block, so the service is disposed
				// before the caller reads the stream.
				return zipStream;
			}
		}

		/// <summary>
		/// This method gets a chunk of bytes from new samples from the specified Online Learning Folder.
		/// </summary>
		/// <param name="sessionId">Session Id of the user. This will be used to instantiate the SDK.</param>
		/// <param name="onlineLearningFolderId">Online learning folder id.</param>
		/// <param name="restart">Flag indicating whether to start from the beginning of the available new samples.</param>
		/// <param name="maxSize">Maximum size in the chunk of bytes send back.</param>
		/// <param name="maxDocs">Maximum number of document that will be returned in a chunk.</param>
		/// <returns>Stream Of byte containing the new samples from specified online learning folder.</returns>
		public byte[] GetNewSampleChunk(string sessionId, string onlineLearningFolderId, bool restart, int maxSize, int maxDocs)
		{
			// Create the info objects.
			var contextInfo = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), null, validateLogonState: true);

			// create new document services object
			using (ISdkService documentServices = CaptureDocumentProcessor.GetSdkDocumentServices(contextInfo))
			{
				// call action method for getting  Chunk od byte  for new samples found in the specified onlineLearningFolderId
				return documentServices.GetNewSampleChunk(onlineLearningFolderId, restart, maxSize, maxDocs);
			}
		}

		/// <summary>
		/// This method gets the count of new samples from the specified Online Learning Folder.
		/// </summary>
		/// <param name="sessionId">Session Id of the user. This will be used to instantiate the SDK.</param>
		/// <param name="onlineLearningFolderId">Online learning folder id.</param>
		/// <returns>Count of new samples from the specified Online Learning Folder.</returns>
		public int AvailableNewSamples(string sessionId, string onlineLearningFolderId)
		{
			// Create the info objects.
			var contextInfo = CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), null, validateLogonState: true);

			// create new document services object
			using (ISdkService documentServices = CaptureDocumentProcessor.GetSdkDocumentServices(contextInfo))
			{
				// call action method for getting the count of new samples from the specified Online Learning Folder.
				int count = documentServices.AvailableNewSamples(onlineLearningFolderId);

				return count;
			}
		}

		/// <summary>
		/// This method gets the fuzzy databases for the given document type.
		/// </summary>
		/// <param name="documentType">The document type.</param>
		/// <returns>The fuzzy databases.</returns>
		public FuzzyDatabaseCollection GetFuzzyDatabasesForDocumentType(DocumentTypeIdentity documentType)
		{
			FuzzyDatabaseCollection documentGroupIdentities = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentGroupIdentities = RepositoryFactory.CreateCaptureConfigurationRepository().GetFuzzyDatabasesForDocumentType(documentType);

				// complete transaction
				scope.Complete();
			}

			return documentGroupIdentities;
		}

		/// <summary>
		/// This method gets the fuzzy database associated with the given document type.
		/// </summary>
		/// <param name="documentType">The document type.</param>
		/// <param name="fuzzyDatabase">The fuzzy database identity.</param>
		/// <returns>The fuzzy database.</returns>
		public FuzzyDatabase GetFuzzyDatabaseForDocumentType(DocumentTypeIdentity documentType, FuzzyDatabaseIdentity fuzzyDatabase)
		{
			FuzzyDatabase documentGroupIdentities = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentGroupIdentities = RepositoryFactory.CreateCaptureConfigurationRepository().GetFuzzyDatabaseForDocumentType(documentType, fuzzyDatabase);

				// complete transaction
				scope.Complete();
			}

			return documentGroupIdentities;
		}

		/// <summary>
		/// Gets the root folder type.
		/// </summary>
		/// <param name="folderTypeIdentity">The folder type identity.</param>
		/// <returns>Folder type instance representing root folder.</returns>
		public FolderType GetRootFolderType(FolderTypeIdentity folderTypeIdentity)
		{
			FolderType folderType;

			using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// Get the folder type using the Folder Type identity
				folderType = RepositoryFactory.CreateCaptureConfigurationRepository().GetRootFolderType(folderTypeIdentity);

				// complete transaction
				transactionScope.Complete();
			}

			return folderType;
		}

		/// <summary>
		/// This method gets the folder type definition from the repository based on the specified folder type identity.
		/// </summary>
		/// <param name="folderTypeIdentity">Folder type identity.</param>
		/// <returns>Folder type retrieved from the repository.</returns>
		public FolderType GetFolderTypeFromCache(FolderTypeIdentity folderTypeIdentity)
		{
			FolderType folderType = null;

			// If folderTypeIdentity is null we can not retrieve FolderType from anywhere and will return null folderType itself.
			if (folderTypeIdentity == null)
			{
				return folderType;
			}

			// The default folder type is returned straight away and is never added to the cache.
			if (folderTypeIdentity.Id.Equals("0BA56967F1FC42EC89758D4674149019", StringComparison.OrdinalIgnoreCase))
			{
				folderType = CaptureRuntimeProcessor.DefaultFolderType;
				return folderType;
			}

			// if it is not default folderType get it from the cache if the instance is available in the cache.
			FolderType folderTypeFromCache = FolderTypeCache.GetItem<FolderType>(String.Format(CultureInfo.InvariantCulture, @"FolderType_{0}_{1}", folderTypeIdentity.Id, folderTypeIdentity.Version.ToString(CultureInfo.InvariantCulture)));

			if (folderTypeFromCache != null)
			{
				folderType = folderTypeFromCache;
			}
			else
			{
				folderType = this.GetFolderTypeFromRepository(folderTypeIdentity);
				// The key is rebuilt from the loaded object's identity, so the entry is stored
				// under the version the repository actually returned, which can differ from the
				// one that was asked for.
				FolderTypeCache.AddItem(String.Format(CultureInfo.InvariantCulture, @"FolderType_{0}_{1}", folderType.Identity.Id, folderType.Identity.Version.ToString(CultureInfo.InvariantCulture)), folderType);
			}

			return folderType;
		}

		/// <summary>
		/// This method gets the document type definition from the repository based on the specified document type identity.
		/// </summary>
		/// <param name="documentTypeIdentity">Document type identity.</param>
		/// <param name="useCache">Whether to check for cache.</param>
		/// <returns>Document type retrieved from the repository.</returns>
		public DocumentType GetDocumentTypeFromCache(DocumentTypeIdentity documentTypeIdentity, bool useCache)
		{
			DocumentType documentType = null;
			DocumentType documentTypeFromCache = null;

			// If documentTypeIdentity is null we can not retrieve DocumentType from anywhere and will return null documentType itself.
			if (documentTypeIdentity == null)
			{
				return documentType;
			}

			if (documentTypeIdentity.Id.Equals("298D0A0CFE2342A4BB66E240E9E2967D", StringComparison.OrdinalIgnoreCase))
			{
				documentType = this.GetDefaultDocumentType(documentTypeIdentity);
				return documentType;
			}

			// With useCache false the cache is skipped, but the loaded type is still written back,
			// which refreshes the entry.
			string key = String.Format(CultureInfo.InvariantCulture, @"DocumentType_{0}_{1}", documentTypeIdentity.Id, documentTypeIdentity.Version.ToString(CultureInfo.InvariantCulture));

			// Get from cache only if the useCache value is set to true
			if (useCache)
			{
				documentTypeFromCache = DocumentTypeCache.GetItem<DocumentType>(key);
			}

			if (documentTypeFromCache != null)
			{
				documentType = documentTypeFromCache;
			}
			else
			{
				documentType = this.GetDocumentTypeFromRepository(documentTypeIdentity);

				// The entry is keyed by the returned identity, so a later lookup for that exact
				// version finds it.
				key = String.Format(CultureInfo.InvariantCulture, @"DocumentType_{0}_{1}", documentType.Identity.Id, documentType.Identity.Version.ToString(CultureInfo.InvariantCulture));

				DocumentTypeCache.AddItem(key, documentType);
			}

			return documentType;
		}

		/// <summary>
		/// This method gets the collection of ClassificationGroup objects data to be deleted from the database based maximumNumberOfVersionsToRetain.
		/// </summary>
		/// <param name="maxNumberOfVersionsToRetain">Maximum number of versions of object to be retained in the system.</param>
		/// <returns>Collection of ClassificationGroup objects.</returns>
		public ClassificationGroupIdentityCollection GetClassificationGroupsToDelete(short maxNumberOfVersionsToRetain)
		{
			ClassificationGroupIdentityCollection classificationGroups = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				classificationGroups = RepositoryFactory.CreateCaptureConfigurationRepository().GetClassificationGroupsToDelete(maxNumberOfVersionsToRetain);

				// complete transaction
				scope.Complete();
			}

			return classificationGroups;
		}

		/// <summary>
		/// This method gets the specified ClassificationGroup object data to be deleted from the database, based on maximumNumberOfVersionsToRetain.
		/// </summary>
		/// <param name="classificationGroup">Classification group identity.</param>
		/// <param name="maxNumberOfVersionsToRetain">Maximum number of versions of object to be retained in the system.</param>
		/// <returns>Classification Group identity to be deleted.</returns>
		public ClassificationGroupIdentity GetClassificationGroupToDelete(ClassificationGroupIdentity classificationGroup, short maxNumberOfVersionsToRetain)
		{
			ArgumentValidator.ValidateForNotNull("ClassificationGroupIdentity", classificationGroup);

			ClassificationGroupIdentity classificationGroupToDelete = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				classificationGroupToDelete = RepositoryFactory.CreateCaptureConfigurationRepository().GetClassificationGroupToDelete(classificationGroup, maxNumberOfVersionsToRetain);
				scope.Complete();
			}

			return classificationGroupToDelete;
		}

		/// <summary>
		/// This method gets the collection of DocumentGroup objects data to be deleted from the database based on maximumNumberOfVersionsToRetain.
		/// </summary>
		/// <param name="maxNumberOfVersionsToRetain">Maximum number of versions of object to be retained in the system.</param>
		/// <returns>Collection of DocumentGroup objects.</returns>
		public DocumentGroupIdentityCollection GetDocumentGroupsToDelete(short maxNumberOfVersionsToRetain)
		{
			DocumentGroupIdentityCollection documentGroups = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentGroups = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentGroupsToDelete(maxNumberOfVersionsToRetain);

				// complete transaction
				scope.Complete();
			}

			return documentGroups;
		}

		/// <summary>
		/// This method gets the specified DocumentGroup object data to be deleted from the database based on maximumNumberOfVersionsToRetain.
		/// </summary>
		/// <param name="documentGroup">Document group identity.</param>
		/// <param name="maxNumberOfVersionsToRetain">Maximum number of versions of object to be retained in the system.</param>
		/// <returns>Document Group identity to be deleted.</returns>
		public DocumentGroupIdentity GetDocumentGroupToDelete(DocumentGroupIdentity documentGroup, short maxNumberOfVersionsToRetain)
		{
			ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroup);

			DocumentGroupIdentity documentGroupToDelete = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentGroupToDelete = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentGroupToDelete(documentGroup, maxNumberOfVersionsToRetain);
				scope.Complete();
			}

			return documentGroupToDelete;
		}

		/// <summary>
		/// This method gets the collection of folder type objects data to be deleted from the database based on maximumNumberOfVersionsToRetain.
		/// </summary>
		/// <param name="maxNumberOfVersionsToRetain">Maximum number of versions of object to be retained in the system.</param>
		/// <returns>Collection of Folder type identities.</returns>
		public FolderTypeIdentityCollection GetFolderTypesToDelete(short maxNumberOfVersionsToRetain)
		{
			FolderTypeIdentityCollection folderTypes = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				folderTypes = RepositoryFactory.CreateCaptureConfigurationRepository().GetFolderTypesToDelete(maxNumberOfVersionsToRetain);

				// complete transaction
				scope.Complete();
			}

			return folderTypes;
		}

		/// <summary>
		/// This method gets the specified Folder type object data to be deleted from the database, based on maximumNumberOfVersionsToRetain.
		/// </summary>
		/// <param name="folderType">Folder type identity.</param>
		/// <param name="maxNumberOfVersionsToRetain">Maximum number of versions of object to be retained in the system.</param>
		/// <returns>Folder type identity to be deleted.</returns>
		public FolderTypeIdentity GetFolderTypeToDelete(FolderTypeIdentity folderType, short maxNumberOfVersionsToRetain)
		{
			ArgumentValidator.ValidateForNotNull("FolderTypeIdentity", folderType);

			FolderTypeIdentity folderTypeToDelete = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				folderTypeToDelete = RepositoryFactory.CreateCaptureConfigurationRepository().GetFolderTypeToDelete(folderType, maxNumberOfVersionsToRetain);
				scope.Complete();
			}

			return folderTypeToDelete;
		}

		/// <summary>
		/// This method gets the collection of all the DocumentType objects for the specified resource.
		/// </summary>
		/// <param name="documentGroupIdentity">DocumentGroup to search.</param>
		/// <returns>Collection of DocumentType objects.</returns>
		[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
		public DocumentTypeIdentityCollection GetDocumentTypeIdentities(DocumentGroupIdentity documentGroupIdentity)
		{
			ArgumentValidator.ValidateForNotNull("DocumentGroupIdentity", documentGroupIdentity);

			DocumentTypeIdentityCollection documentTypes = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentTypes = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentTypeIdentities(documentGroupIdentity);

				// complete transaction
				scope.Complete();
			}

			return documentTypes;
		}

		/// <summary>
		/// Gets all document types for the given document group identity.
		/// </summary>
		/// <param name="documentGroupIdentityCollection">Document group identity collection used to get the corresponding document types.</param>
		/// <returns>Document types matching the given document group identity.</returns>
		public DocumentTypeIdentityCollection GetDocumentTypeIdentities(DocumentGroupIdentityCollection documentGroupIdentityCollection)
		{
			ArgumentValidator.ValidateForNotNull("documentGroupIdentityCollection", documentGroupIdentityCollection);

			var documentTypes = new DocumentTypeIdentityCollection();

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				ITransConfigRepository captureConfigurationRepository = RepositoryFactory.CreateCaptureConfigurationRepository();

				foreach (var documentGroupIdentity in documentGroupIdentityCollection)
				{
					var documentGroup = captureConfigurationRepository.GetDocumentGroup(documentGroupIdentity);
					documentTypes.AddRange(documentGroup.DocumentTypes.Where(dt => !string.IsNullOrEmpty(dt.Name)).Select(dt => dt.Identity));
				}

				// complete transaction
				scope.Complete();
			}

			return documentTypes;
		}

		/// <summary>
		/// Push Data Stream.
		/// </summary>
		/// <param name="projectIdentity">Project Identity.</param>
		/// <param name="blobType">Blob Type.</param>
		/// <param name="stream">Stream value.</param>
		/// <param name="zippedStream">Zipped stream.</param>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "blobType", Justification = "need to checklater")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "projectIdentity", Justification = "need to checklater")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "zippedStream", Justification = "need to checklater")]
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "stream", Justification = "need to checklater")]
		public void PushDataStream(ProjectIdentity projectIdentity, BlobType blobType, Stream stream, Stream zippedStream)
		{
			ArgumentValidator.ValidateForNotNull("projectIdentity", projectIdentity);
			PackageHelper packageHelper = new PackageHelper();
			const string TransFormationPathPrefix = "TransformationProjects";
			// Version is formatted here with the invariant culture, like the format used
			// when reading in Export. The two must produce the same text for the extraction to
			// find the entry.
			var projectFilePrefix = projectIdentity.Id + "_" + projectIdentity.Version.ToString(CultureInfo.InvariantCulture);
			var blobPath = TransFormationPathPrefix + "/" + projectFilePrefix;

			if (zippedStream != null)
			{
				// Blob types other than TrainingSet and Project are not written to the archive.
				if (blobType == BlobType.TrainingSet)
				{
					packageHelper.CopyStream(packageHelper.CreatePackageStreamFromStream(projectFilePrefix + "_TrainingSet.zip", stream, zippedStream, blobPath), zippedStream);
				}
				else if (blobType == BlobType.Project)
				{
					packageHelper.CopyStream(packageHelper.CreatePackageStreamFromStream(projectFilePrefix + ".zip", stream, zippedStream, blobPath), zippedStream);
				}
			}
		}

		/// <summary>
		/// Gets a document Type Variant from cache.
		/// </summary>
		/// <param name="documentTypeVariantIdentity">Document Type Variant Identity.</param>
		/// <returns>Document Type Variant.</returns>
		public DocumentTypeVariant GetDocumentTypeVariantFromCache(VariantIdentity documentTypeVariantIdentity)
		{
			DocumentTypeVariant documentTypeVariant = null;
			if (documentTypeVariantIdentity == null)
			{
				return documentTypeVariant;
			}

			// check if the version identity is valid.
			if (documentTypeVariantIdentity.Version <= 0)
			{
				throw new ArgumentOutOfRangeException("documentTypeVariantIdentity");
			}

			documentTypeVariant = DalsaTix.Common.Caching.DocumentTypeVariantCache.GetItem<DocumentTypeVariant>(documentTypeVariantIdentity.Id, documentTypeVariantIdentity.Version);
			if (documentTypeVariant is not null)
			{
				return documentTypeVariant;
			}

			documentTypeVariant = DocumentTypeVariants.DocumentTypeVariantReader.GetDocumentTypeVariant(documentTypeVariantIdentity);
			// The variant is stored under the identity it reports for itself, not the identity
			// that was requested.
			DocumentTypeVariantCache.AddItem(documentTypeVariant.VariantIdentity.Id, documentTypeVariant.VariantIdentity.Version, documentTypeVariant);
			return documentTypeVariant;
		}

		/// <summary>
		/// This method get all the child document type identities for the given parent document type.
		/// </summary>
		/// <param name="parentDocumentType">Parent document type identity.</param>
		/// <returns>Document type identities of the child documents of given parent document type.</returns>
		public DocumentTypeIdentityCollection GetChildDocumentTypeIdentities(DocumentTypeIdentity parentDocumentType)
		{
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				DocumentTypeIdentityCollection childDocumentTypes = new DocumentTypeIdentityCollection();

				// Get the document group from the parent document type
				var parentDocGroupIdentity = this.GetDocumentGroupIdentity(parentDocumentType);
				var parentDocGroup = this.GetDocumentGroup(parentDocGroupIdentity);

				// Get all the child document types
				foreach (var documentType in parentDocGroup.DocumentTypes)
				{
					if (this.IsChildDocument(parentDocGroup, parentDocumentType, documentType) &&
						childDocumentTypes.FirstOrDefault(x => x.Id == documentType.Identity.Id) == null)
					{
						childDocumentTypes.Add(documentType.Identity);
					}
				}

				scope.Complete();
				return childDocumentTypes;
			}
		}

		/// <summary>
		/// This method finds whether given document type is a child of the given parent document type.
		/// </summary>
		/// <param name="documentGroup">Document group.</param>
		/// <param name="parentDocTypeIdentity">Parent document type identity.</param>
		/// <param name="childDocumentType">Child Document type.</param>
		/// <returns>Returns true if the given child document is a child of the parent; else returns false.</returns>
		public bool IsChildDocument(DocumentGroup documentGroup, DocumentTypeIdentity parentDocTypeIdentity, DocumentType childDocumentType)
		{
			ArgumentValidator.ValidateForNotNull("documentGroup", documentGroup);
			ArgumentValidator.ValidateForNotNull("parentDocTypeIdentity", parentDocTypeIdentity);
			ArgumentValidator.ValidateForNotNull("childDocumentType", childDocumentType);

			if (childDocumentType.ParentDocumentType != null)
			{
				// If the child document type is a direct child of the parent document type, we return true.
				if (childDocumentType.ParentDocumentType.Id == parentDocTypeIdentity.Id)
				{
					return true;
				}

				foreach (DocumentType docType in documentGroup.DocumentTypes)
				{
					if (docType.Identity.Id == childDocumentType.ParentDocumentType.Id)
					{
						// This follows the parent chain within the same group until it reaches the
						// requested parent. A parent that is not in the group ends the walk as not
						// a child, and a loop in the parent chain would never end.
						return this.IsChildDocument(documentGroup, parentDocTypeIdentity, docType);
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets a document group for a document type given a collection of already known document groups.
		/// </summary>
		/// <param name="documentType">Document type to find group for.</param>
		/// <param name="documentGroups">List of known document groups.</param>
		/// <returns>Document group.</returns>
		public DocumentGroup GetDocumentGroupForDocumentType(DocumentTypeIdentity documentType, DocumentGroupCollection documentGroups)
		{
			ArgumentValidator.ValidateForNotNull("documentGroups", documentGroups);
			DocumentGroup documentGroup = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				// Get the associated document group for this document type.
				DocumentGroupIdentity docGroupIdentity = this.GetDocumentGroupIdentity(documentType);

				// See if the doc group is already cached.
				documentGroup = documentGroups.FirstOrDefault(x => x.Identity.Id == docGroupIdentity.Id);

				if (documentGroup is null)
				{
					documentGroup = this.GetDocumentGroup(docGroupIdentity);
					documentGroups.Add(documentGroup);
				}

				scope.Complete();
				return documentGroup;
			}
		}

		/// <summary>
		/// Check if the validator is in use.
		/// </summary>
		/// <param name="validatorIdentity">Validator Identity.</param>
		/// <param name="resourceIdentity">Resource Identity.</param>
		/// <param name="errorString">Where in site validator is used. To be passed as String Builder object.</param>
		/// <returns>True if the validator is in use, false otherwise.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "ok")]
		public bool IsValidatorInUse(ValidatorIdentity validatorIdentity, ResourceIdentity resourceIdentity, StringBuilder errorString)
		{
			bool retVal = false;
			int mappedValidatorCount = 0;

			// first check if validator is used in document group
			bool isUsedInDocGrp = this.CheckIfValidatorIsInUseInDocumentGroups(validatorIdentity, resourceIdentity, errorString, ref mappedValidatorCount);
			bool isUsedInFolderType = false;

			// if the validator is not used in first 5 places, then we should check folder type, else we can simply return true
			if (mappedValidatorCount < 5)
			{
				// search for folder type now
				isUsedInFolderType = this.CheckIfValidatorIsInUseInFolderTypes(validatorIdentity, resourceIdentity, errorString, ref mappedValidatorCount);
			}

			if (isUsedInDocGrp || isUsedInFolderType)
			{
				retVal = true;
			}

			return retVal;
		}

		/// <summary>
		/// This method gets the online learning folder ids from all the document groups and folder types.
		/// </summary>
		/// <returns>A List of Distinct Online Learning Folder Ids.</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok")]
		public List<string> GetOnlineLearningFolderIds()
		{
			List<string> folderIds = null;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				folderIds = RepositoryFactory.CreateCaptureConfigurationRepository().GetOnlineLearningFolderIds();

				// complete transaction
				scope.Complete();
			}

			return folderIds;
		}

		/// <summary>
		/// Check if the formatter is in use.
		/// </summary>
		/// <param name="formatterIdentity">Formatter Identity.</param>
		/// <param name="resourceIdentity">Resource Identity.</param>
		/// <param name="errorString">Where in site formatter is used. To be passed as String Builder object. This is will be a max of 5 mappings of formatter to display in error string.</param>
		/// <returns>True if the formatter is in use, false otherwise.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "ok")]
		public bool IsFormatterInUse(FormatterIdentity formatterIdentity, ResourceIdentity resourceIdentity, StringBuilder errorString)
		{
			bool retVal = false;
			int mappedValidatorCount = 0;

			// first check if formatter is used in document group
			bool isUsedInDocGrp = this.CheckIfFormatterIsInUseInDocumentGroups(formatterIdentity, resourceIdentity, errorString, ref mappedValidatorCount);
			bool isUsedInFolderType = false;

			// if the validator is not used in first 5 places, then we should check folder type, else we can simply return true
			if (mappedValidatorCount < 5)
			{
				// search for folder type now
				isUsedInFolderType = this.CheckIfFormatterIsInUseInFolderTypes(formatterIdentity, resourceIdentity, errorString, ref mappedValidatorCount);
			}

			if (isUsedInDocGrp || isUsedInFolderType)
			{
				retVal = true;
			}

			return retVal;
		}

		/// <summary>
		/// This method gets the classification group identity from the repository based on its id.
		/// </summary>
		/// <param name="documentGroupIdentity">Document group identity.</param>
		/// <returns>Classification group identity retrieved from the repository.</returns>
		public ClassificationGroupIdentityCollection GetAssociatedClassificationGroups(DocumentGroupIdentity documentGroupIdentity)
		{
			ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				ClassificationGroupIdentityCollection classificationGroupIdentities = RepositoryFactory.CreateCaptureConfigurationRepository().GetAssociatedClassificationGroups(documentGroupIdentity);

				// complete transaction
				scope.Complete();

				return classificationGroupIdentities;
			}
		}

		/// <summary>
		/// Checks if formatter is in use in folder type.
		/// </summary>
		/// <param name="formatterIdentity">Formatter Identity.</param>
		/// <param name="resourceIdentity">Resource Identity.</param>
		/// <param name="errorString">Where in site formatter is used. To be passed as String Builder object.</param>
		/// <param name="mappedValidatorCount">Number of mapped validators.</param>
		/// <returns>True if the formatter is in use; otherwise false.</returns>
		private bool CheckIfFormatterIsInUseInFolderTypes(
			FormatterIdentity formatterIdentity,
			ResourceIdentity resourceIdentity,
			StringBuilder errorString,
			ref int mappedValidatorCount)
		{
			bool isFormatterInUse = false;

			FolderTypeFilter folderFilter = new FolderTypeFilter();
			folderFilter.Resource = resourceIdentity;

			CaptureConfigurationReader captureConfigReader = new CaptureConfigurationReader();

			FolderTypeSummaryCollection folderTypes = captureConfigReader.GetFolderTypes(folderFilter);

			if (folderTypes is not null && folderTypes.Count > 0)
			{
				foreach (FolderTypeSummary folderTypeSummary in folderTypes)
				{
					FolderType folderType = captureConfigReader.GetFolderType(folderTypeSummary.Identity);

					if (this.CheckIfFormatterIsInUse(
						formatterIdentity: formatterIdentity,
						fieldGroups: folderType.FieldGroups,
						errorString: errorString,
						documentTypeIdentity: null,
						documentGroupIdentity: null,
						folderIdentity: folderType.Identity,
						mappedValidatorCount: ref mappedValidatorCount))
					{
						isFormatterInUse = true;

						if (mappedValidatorCount == 5)
						{
							break;
						}
					}

					// Only the immediate child folder types are searched here, not deeper levels.
					foreach (FolderType childFolderType in folderType.ChildFolderTypes)
					{
						if (this.CheckIfFormatterIsInUse(
							formatterIdentity: formatterIdentity,
							fieldGroups: childFolderType.FieldGroups,
							errorString: errorString,
							documentTypeIdentity: null,
							documentGroupIdentity: null,
							folderIdentity: folderType.Identity,
							mappedValidatorCount: ref mappedValidatorCount))
						{
							isFormatterInUse = true;

							if (mappedValidatorCount == 5)
							{
								break;
							}
						}
					}

					if (mappedValidatorCount == 5)
					{
						break;
					}
				}
			}

			return isFormatterInUse;
		}

		/// <summary>
		/// Checks if fomatter is in use in document group.
		/// </summary>
		/// <param name="formatterIdentity">Formatter Identity.</param>
		/// <param name="resourceIdentity">Resource Identity.</param>
		/// <param name="errorString">Where in site formatter is used. To be passed as String Builder object.</param>
		/// <param name="mappedValidatorCount">Number of mapped validators.</param>
		/// <returns>True if the formatter is in use; otherwise false.</returns>
		private bool CheckIfFormatterIsInUseInDocumentGroups(
			FormatterIdentity formatterIdentity,
			ResourceIdentity resourceIdentity,
			StringBuilder errorString,
			ref int mappedValidatorCount)
		{
			bool isFormatterInUse = false;

			// Get all the doc group related to the resource
			DocumentGroupFilter dgFilter = new DocumentGroupFilter();
			dgFilter.Resource = resourceIdentity;

			CaptureConfigurationReader captureConfigReader = new CaptureConfigurationReader();

			// Get the document group summaries
			var documentGroupSummaries = captureConfigReader.GetDocumentGroups(dgFilter);

			// Check if for each document type in each doc group.
			if (documentGroupSummaries is not null && documentGroupSummaries.Count > 0)
			{
				foreach (DocumentGroupSummary documentGroupSummary in documentGroupSummaries)
				{
					DocumentGroup docGroup = captureConfigReader.GetDocumentGroupConfiguration(documentGroupSummary.Identity);
					foreach (DocumentType docType in docGroup.DocumentTypes)
					{
						// In the method we send docType.Identity and documentGroup.Identity separately because sending docType object will make it more expensive
						if (this.CheckIfFormatterIsInUse(
							formatterIdentity: formatterIdentity,
							fieldGroups: docType.FieldGroups,
							errorString: errorString,
							documentTypeIdentity: docType.Identity,
							documentGroupIdentity: docGroup.Identity,
							folderIdentity: null,
							mappedValidatorCount: ref mappedValidatorCount))
						{
							isFormatterInUse = true;

							if (mappedValidatorCount == 5)
							{
								break;
							}
						}
					}

					if (mappedValidatorCount == 5)
					{
						break;
					}
				}
			}

			return isFormatterInUse;
		}

		/// <summary>
		/// Function to check if formatter is used in this fieldGroups.
		/// </summary>
		/// <param name="formatterIdentity">Formatter Identity.</param>
		/// <param name="fieldGroups">Field Groups to search in.</param>
		/// <param name="errorString">Where in site formatter is used. To be passed as String Builder object.</param>
		/// <param name="documentTypeIdentity">DocumentType Identity.</param>
		/// <param name="documentGroupIdentity">DocumentGroup Identity.</param>
		/// <param name="folderIdentity">Folder Identity.</param>
		/// <param name="mappedValidatorCount">Number of mapped validators.</param>
		/// <returns>True if the formatter is used; otherwise false.</returns>
		private bool CheckIfFormatterIsInUse(
			FormatterIdentity formatterIdentity,
			FieldGroupCollection fieldGroups,
			StringBuilder errorString,
			DocumentTypeIdentity documentTypeIdentity,
			DocumentGroupIdentity documentGroupIdentity,
			FolderTypeIdentity folderIdentity,
			ref int mappedValidatorCount)
		{
			bool isFormatterInUse = false;

			foreach (var fieldGroup in fieldGroups)
			{
				foreach (CaptureField captureField in fieldGroup.Fields)
				{
					// Check if the formatter is for this field.
					if (captureField.Formatter is not null && captureField.Formatter.Id == formatterIdentity.Id)
					{
						isFormatterInUse = true;

						errorString.Append(ErrorStringResources.Field + "'" + captureField.Name + "',");

						if (folderIdentity is not null)
						{
							errorString.AppendLine(ErrorStringResources.FolderType + " '" + folderIdentity.Name + "'");
						}
						else
						{
							errorString.AppendLine(ErrorStringResources.DocumentType + " '" + documentTypeIdentity.Name
								+ "'," + ErrorStringResources.ExtractionGroup + " '" + documentGroupIdentity.Name + "'");
						}

						mappedValidatorCount++;
					}

					// Because the count is checked after every field, the outer loops stop at
					// exactly five.
					if (mappedValidatorCount == 5)
					{
						break;
					}
				}

				if (mappedValidatorCount == 5)
				{
					break;
				}
			}

			return isFormatterInUse;
		}

		/// <summary>
		/// This method gets the root folder type identity.
		/// </summary>
		/// <param name="folderTypeIdentity">Folder Type Identity.</param>
		/// <returns>Folder type identity.</returns>
		public FolderTypeIdentity GetFolderTypeParentRootIdentity(FolderTypeIdentity folderTypeIdentity)
		{
			FolderTypeIdentity folderTypeIdentityRoot = new FolderTypeIdentity();

			// Get the folderType associated with the given folderIdentity
			FolderType folderType = this.GetFolderTypeInternal(folderTypeIdentity, false);

			// Check if the folderType has any parents
			if (folderType.ParentFolderType is not null)
			{
				// if the parent folderTypeA has another parent, folderTypeB, we need to get the id of the folderTypeB and get the parent folderType
				// so that we get the root folderType.
				folderTypeIdentityRoot = this.GetRootFolderType(folderType.ParentFolderType).Identity;
			}
			else
			{
				// if the folder type doesn't have a parent, the given folderType will itself be the root folderType.
				folderTypeIdentityRoot = folderTypeIdentity;
			}

			return folderTypeIdentityRoot;
		}

		/// <summary>
		/// This method gets the latest version of a Classification Group.
		/// </summary>
		/// <param name="classificationGroupIdentity">Classification Group Identity.</param>
		/// <returns>The latest version of a Classification Group.</returns>
		public double GetClassificationGroupLatestVersion(ClassificationGroupIdentity classificationGroupIdentity)
		{
			double retVal = 0;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				retVal = RepositoryFactory.CreateCaptureConfigurationRepository().GetClassificationGroupLatestVersion(classificationGroupIdentity);

				// complete transaction
				scope.Complete();
			}

			return retVal;
		}

		/// <summary>
		/// This method gets the latest version of a Document Group.
		/// </summary>
		/// <param name="documentGroupIdentity">Document Group Identity.</param>
		/// <returns>The latest version of a Document Group.</returns>
		public double GetDocumentGroupLatestVersion(DocumentGroupIdentity documentGroupIdentity)
		{
			double retVal = 0;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				retVal = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentGroupLatestVersion(documentGroupIdentity);

				// complete transaction
				scope.Complete();
			}

			return retVal;
		}

		/// <summary>
		/// This method gets the latest version of a Folder Type.
		/// </summary>
		/// <param name="folderTypeIdentity">Folder Type Identity.</param>
		/// <returns>The latest version of a Folder Type.</returns>
		public double GetFolderTypeLatestVersion(FolderTypeIdentity folderTypeIdentity)
		{
			double retVal = 0;
			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				retVal = RepositoryFactory.CreateCaptureConfigurationRepository().GetFolderTypeLatestVersion(folderTypeIdentity);

				// complete transaction
				scope.Complete();
			}

			return retVal;
		}

		/// <summary>
		/// Check if the validator is in use in any of the document groups.
		/// </summary>
		/// <param name="validatorIdentity">Validator Identity.</param>
		/// <param name="resourceIdentity">Resource Identity.</param>
		/// <param name="errorString">Where in site validator is used.</param>
		/// <param name="mappedValidatorCount">Number of mapped validators.</param>
		/// <returns>True if the validator is in use, false otherwise.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string", Justification = "ok")]
		private bool CheckIfValidatorIsInUseInDocumentGroups(
			ValidatorIdentity validatorIdentity,
			ResourceIdentity resourceIdentity,
			StringBuilder errorString,
			ref int mappedValidatorCount)
		{
			bool retVal = false;

			// Get all the doc group related to the resource
			DocumentGroupFilter dgFilter = new DocumentGroupFilter();
			dgFilter.Resource = resourceIdentity;
			CaptureConfigurationReader captureConfigReader = new CaptureConfigurationReader();

			// Get the document group summaries
			var dgSummaries = captureConfigReader.GetDocumentGroups(dgFilter);

			if (dgSummaries is not null && dgSummaries.Count > 0)
			{
				// Check if for each document group
				foreach (DocumentGroupSummary dgSummary in dgSummaries)
				{
					DocumentGroup docGroup = captureConfigReader.GetDocumentGroupConfiguration(dgSummary.Identity);
					foreach (var docType in docGroup.DocumentTypes)
					{
						// In the method we send docType.Identity and documentGroup.Identity separately because sending docType object will make it more expensive
						if (this.CheckIfValidatorIsInUse(
								validatorIdentity: validatorIdentity,
								fieldGroups: docType.FieldGroups,
								documentTypeIdentity: docType.Identity,
								documentGroupIdentity: docGroup.Identity,
								folderIdentity: null,
								errorString: errorString,
								mappedValidatorCount: ref mappedValidatorCount))
						{
							retVal = true;

							if (mappedValidatorCount == 5)
							{
								break;
							}
						}
					}

					if (mappedValidatorCount == 5)
					{
						break;
					}
				} // end foreach doc group
			} // if docGrp is not null

			return retVal;
		}

		/// <summary>
		/// Check if the validator is in use in any of the folder types.
		/// </summary>
		/// <param name="validatorIdentity">Validator Identity.</param>
		/// <param name="resourceIdentity">Resource Identity.</param>
		/// <param name="errorString">Where in site validator is used.</param>
		/// <param name="mappedValidatorCount">Number of mapped validators.</param>
		/// <returns>True if the validator is in use, false otherwise.</returns>
		private bool CheckIfValidatorIsInUseInFolderTypes(
			ValidatorIdentity validatorIdentity,
			ResourceIdentity resourceIdentity,
			StringBuilder errorString,
			ref int mappedValidatorCount)
		{
			bool retVal = false;

			FolderTypeFilter folderFilter = new FolderTypeFilter();
			folderFilter.Resource = resourceIdentity;
			CaptureConfigurationReader captureConfigReader = new CaptureConfigurationReader();

			FolderTypeSummaryCollection folderTypes = captureConfigReader.GetFolderTypes(folderFilter);

			if (folderTypes is not null && folderTypes.Count > 0)
			{
				foreach (FolderTypeSummary folderTypeSummary in folderTypes)
				{
					FolderType folderType = captureConfigReader.GetFolderType(folderTypeSummary.Identity);

					if (this.CheckIfValidatorIsInUse(
							validatorIdentity: validatorIdentity,
							fieldGroups: folderType.FieldGroups,
							documentTypeIdentity: null,
							documentGroupIdentity: null,
							folderIdentity: folderType.Identity,
							errorString: errorString,
							mappedValidatorCount: ref mappedValidatorCount))
					{
						retVal = true;

						if (mappedValidatorCount == 5)
						{
							break;
						}
					}

					var childFolderTypes = folderType.ChildFolderTypes;
					foreach (FolderType childFolderType in childFolderTypes)
					{
						if (this.CheckIfValidatorIsInUse(
							validatorIdentity: validatorIdentity,
							fieldGroups: childFolderType.FieldGroups,
							documentTypeIdentity: null,
							documentGroupIdentity: null,
							folderIdentity: folderType.Identity,
							errorString: errorString,
							mappedValidatorCount: ref mappedValidatorCount))
						{
							retVal = true;

							if (mappedValidatorCount == 5)
							{
								break;
							}
						}
					}

					if (mappedValidatorCount == 5)
					{
						break;
					}
				}
			}

			return retVal;
		}

		/// <summary>
		/// Function to check if validator is used in this fieldGroups.
		/// </summary>
		/// <param name="validatorIdentity">Validator Identity.</param>
		/// <param name="fieldGroups">Field Groups to search in.</param>
		/// <param name="documentTypeIdentity">DocumentType Identity.</param>
		/// <param name="documentGroupIdentity">DocumentGroup Identity.</param>
		/// <param name="folderIdentity">Folder Identity.</param>
		/// <param name="errorString">Where in site validator is used.</param>
		/// <param name="mappedValidatorCount">Number of mapped validators.</param>
		/// <returns>True if the validator is used, false otherwise.</returns>
		private bool CheckIfValidatorIsInUse(
			ValidatorIdentity validatorIdentity,
			FieldGroupCollection fieldGroups,
			DocumentTypeIdentity documentTypeIdentity,
			DocumentGroupIdentity documentGroupIdentity,
			FolderTypeIdentity folderIdentity,
			StringBuilder errorString,
			ref int mappedValidatorCount)
		{
			bool retVal = false;

			foreach (FieldGroup fieldGroup in fieldGroups)
			{
				foreach (CaptureField captureField in fieldGroup.Fields)
				{
					// check if it is custom validator
					ValidatorIdentity checkIdentity = null;
					// Field validators are matched with an ordinal Id comparison.
					checkIdentity = captureField.Validators.FirstOrDefault(x => string.Compare(x.Id, validatorIdentity.Id, StringComparison.Ordinal) == 0);
					if (checkIdentity is null && captureField.FieldType == CaptureFieldType.Table && captureField is TableField tableField)
					{
						// Validators are also looked for on table columns. A Table-typed field that
						// is not a TableField has no columns to search.
						checkIdentity = tableField.FieldColumns
							.Cast<CaptureField>()
							.SelectMany(column => column.Validators.Cast<ValidatorIdentity>(), (column, identity) => new { column, identity })
							.Where(a => a.identity.Id == validatorIdentity.Id)
							.Select(a => a.identity)
							.FirstOrDefault();
					}

					if (checkIdentity is not null)
					{
						retVal = true;

						errorString.Append(ErrorStringResources.Field + "'" + captureField.Name + "',");

						if (folderIdentity is not null)
						{
							errorString.AppendLine(ErrorStringResources.FolderType + " '" + folderIdentity.Name + "'");
						}
						else
						{
							errorString.AppendLine(ErrorStringResources.DocumentType + " '" + documentTypeIdentity.Name + "'," + ErrorStringResources.ExtractionGroup + " '" + documentGroupIdentity.Name + "'");
						}

						mappedValidatorCount++;
						// The count is shared across every call through ref, so the limit of five
						// holds for the whole search. The break only exits the field loop, and the
						// outer loops check the count themselves.
						if (mappedValidatorCount == 5)
						{
							break;
						}
					}
				}

				if (mappedValidatorCount == 5)
				{
					break;
				}
			}

			return retVal;
		}

		/// <summary>
		/// Populates a document type collection.
		/// </summary>
		/// <param name="documentTypeCollection">Document Type Collection to be populated.</param>
		/// <param name="documentTypes">Documnet Types to populate document type collection.</param>
		private void PopulateDocumemtTypeCollection(
			ref DocumentTypeCollection documentTypeCollection,
			DocumentTypeCollection documentTypes)
		{
			foreach (DocumentType documentType in documentTypes)
			{
				documentTypeCollection.Add(documentType);
			}
		}

		/// <summary>
		/// Populates a document type xml collection.
		/// </summary>
		/// <param name="documentTypeXmlCollection">DocumentType Xml Collection to be populated.</param>
		/// <param name="documentTypes">Documnet Types to populate document type xml collection.</param>
		private void PopulateDocumemtTypeXmlCollection(
			ref DocumentTypeXmlCollection documentTypeXmlCollection,
			DocumentTypeCollection documentTypes)
		{
			foreach (DocumentType documentType in documentTypes)
			{
				DocumentTypeXml documentTypeXml = new DocumentTypeXml();
				documentTypeXml.Identity = documentType.Identity;
				documentTypeXml.TypeXml = this.GetDocumentTypeAsXml(documentType.Identity);

				documentTypeXmlCollection.Add(documentTypeXml);
			}
		}

		/// <summary>
		/// Recursive Function to get the list of resources assigned to FieldGroup access from the given document group and its hierarchy.
		/// </summary>
		/// <param name="folderType">The folder type.</param>
		/// <param name="resourcesAssigendToBePopulated">The resources assigend to be populated.</param>
		private void GetResourcesAssignedToFieldGroupAccess(
			FolderType folderType,
			ResourceIdentityCollection resourcesAssigendToBePopulated)
		{
			// This walks the whole child folder tree recursively and collects every field group
			// ACL entry.
			resourcesAssigendToBePopulated.AddRange(folderType.FieldGroups.SelectMany(fieldGroup => fieldGroup.ResourceACL, (fieldGroup, resource) => resource));

			// Go through all the child document types
			foreach (var childDocFolderType in folderType.ChildFolderTypes)
			{
				this.GetResourcesAssignedToFieldGroupAccess(childDocFolderType, resourcesAssigendToBePopulated);
			}
		}

		/// <summary>
		/// Get all the resources assigned to a field group access.
		/// </summary>
		/// <param name="docGroup">The doc Group.</param>
		/// <returns>Resource identities of the resources assigned to a field group access.</returns>
		private ResourceIdentityCollection GetResourcesAssignedToFieldGroupAccess(
			DocumentGroup docGroup)
		{
			ResourceIdentityCollection resourcesAssigendToBePopulated = new ResourceIdentityCollection();

			foreach (DocumentType docType in docGroup.DocumentTypes)
			{
				resourcesAssigendToBePopulated.AddRange(
					docType.FieldGroups.SelectMany(
						fieldGroup => fieldGroup.ResourceACL,
						(fieldGroup, resource) => resource));
			}

			return resourcesAssigendToBePopulated;
		}

		/// <summary>
		/// This method gets the list of resources that has field group access.
		/// </summary>
		/// <param name="isFolderType">Flag to indicate whether its FolderType or DocumentGroup.</param>
		/// <param name="folderType">FolderType.</param>
		/// <param name="documentGroup">DocumentGroup.</param>
		private void PopulateFieldGroupAccessResourceNames(bool isFolderType, FolderType folderType, DocumentGroup documentGroup)
		{
			// Get the identities of the resources assigned to the field group access from each document type
			ResourceIdentityCollection resourceIdentities = new ResourceIdentityCollection();

			if (isFolderType)
			{
				this.GetResourcesAssignedToFieldGroupAccess(folderType, resourceIdentities);
			}
			else
			{
				resourceIdentities = this.GetResourcesAssignedToFieldGroupAccess(documentGroup);
			}

			if ((resourceIdentities is not null) && (resourceIdentities.Count > 0))
			{
				// Existence is checked once per distinct resource, but the name is set on every
				// occurrence. Resources that no longer exist are renamed to the invalid-resource
				// marker.
				ResourceIdentityCollection resourceExists = new ResourceReader().CheckIfResourcesExists(resourceIdentities.DistinctElements());

				foreach (ResourceIdentity resourceAssignedToFieldGroupAccess in resourceIdentities)
				{
					ResourceIdentity resource = resourceExists.FirstOrDefault(x => x.Id == resourceAssignedToFieldGroupAccess.Id);
					if (resource is not null)
					{
						resourceAssignedToFieldGroupAccess.Name = resource.Name;
					}
					else
					{
						// Mark the resource as invalid
						resourceAssignedToFieldGroupAccess.Name = Strings.GetString(StringName.CaptureInvalidResource);
					}
				}
			}
		}

		/// <summary>
		/// This method gets the document group definition from the repository based on the specified document group identity.
		/// </summary>
		/// <param name="documentGroupIdentity">Document group identity.</param>
		/// <param name="getFullUpdatedConfiguration">Setting this flag will return doc group definition plus field group access resource names field plus field validator names and capture form names latest.</param>
		/// <returns>Document group retrieved from the repository.</returns>
		[SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "getFullUpdatedConfiguration", Justification = "Temporary for debugging")]
		[SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.String.Format(System.String,System.Object)", Justification = "Temporary for debugging")]
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "Temporary for debugging")]
		private DocumentGroup GetDocumentGroupInternal(DocumentGroupIdentity documentGroupIdentity, bool getFullUpdatedConfiguration)
		{
			// Check if the doc group is available in cache
			DocumentGroup documentGroup = DocumentGroupCache.GetItem<DocumentGroup>(documentGroupIdentity.Id, documentGroupIdentity.Version);
			var version = documentGroupIdentity.Version;

			if (documentGroup is null)
			{
				// Get the document group from the repository
				documentGroup = this.GetDocumentGroupFromRepository(documentGroupIdentity);

				// Don't need to add to the cache if the version is -1.
				// That's the way to get a "fresh" version of the doc group which is to be used for auditing purposes.
				if ((documentGroup.Status == CaptureItemStatus.Process) && (version != -1))
				{
					// Add the document group to the cache.
					DocumentGroupCache.AddItem(documentGroup.Identity.Id, documentGroup.Identity.Version, documentGroup);
				}
			}

			// The resource names, form names and validator names are written into the returned
			// object. When that object came from the cache, the shared cached instance is updated.
			if (getFullUpdatedConfiguration)
			{
				// Now populate the group of resources that has Field Group access for our doc types
				this.PopulateFieldGroupAccessResourceNames(false, null, documentGroup);

				this.UpdateCaptureFormsLatestNames(documentGroup);

				this.UpdateFieldValidatorsLatestNames(documentGroup);
			}

			return documentGroup;
		}

		/// <summary>
		/// This method gets the document group definition from the repository based on the specified document group identity.
		/// </summary>
		/// <param name="documentGroupIdentityCollection">Document group identities.</param>
		/// <returns>Document group retrieved from the repository.</returns>
		private DocumentGroupCollection GetDocumentGroupsInternal(DocumentGroupIdentityCollection documentGroupIdentityCollection)
		{
			// A single repository instance is reused for every group, and the caller supplies the
			// suppressed transaction scope.
			ITransConfigRepository captureConfigurationRepository = RepositoryFactory.CreateCaptureConfigurationRepository();

			// Get the document groups
			var documentGroups = new DocumentGroupCollection();
			foreach (var documentGroupIdentity in documentGroupIdentityCollection)
			{
				// Check if the doc group is available in cache
				DocumentGroup documentGroup = DocumentGroupCache.GetItem<DocumentGroup>(documentGroupIdentity.Id, documentGroupIdentity.Version);

				if (documentGroup is null)
				{
					// Get the document group from the repository
					documentGroup = this.GetDocumentGroupFromRepositoryWithoutScopeCreation(captureConfigurationRepository, documentGroupIdentity);

					// Don't need to add to the cache if the version is -1.
					// That's the way to get a "fresh" version of the doc group which is to be used for auditing purposes.
					if ((documentGroup.Status == CaptureItemStatus.Process) && (documentGroupIdentity.Version != -1))
					{
						// Add the document group to the cache.
						DocumentGroupCache.AddItem(documentGroup.Identity.Id, documentGroup.Identity.Version, documentGroup);
					}
				}

				documentGroups.Add(documentGroup);
			}

			return documentGroups;
		}

		/// <summary>
		/// This method gets the document group definition from the repository based on the specified document group identity.
		/// </summary>
		/// <param name="documentGroupIdentity">Document group identity.</param>
		/// <returns>Document group retrieved from the repository.</returns>
		private DocumentGroup GetDocumentGroupFromRepository(DocumentGroupIdentity documentGroupIdentity)
		{
			DocumentGroup documentGroup = null;

			using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				ITransConfigRepository captureConfigurationRepository = RepositoryFactory.CreateCaptureConfigurationRepository();

				// Get the Document group from the repository
				documentGroup = this.GetDocumentGroupFromRepositoryWithoutScopeCreation(captureConfigurationRepository, documentGroupIdentity);

				// complete transaction
				transactionScope.Complete();
			}

			return documentGroup;
		}

		/// <summary>
		/// This method gets the document group definition from the repository based on the specified document group identity.
		/// </summary>
		/// <param name="captureRepository">Capture configuration repository.</param>
		/// <param name="documentGroupIdentity">Document group identity.</param>
		/// <returns>Document group retrieved from the repository.</returns>
		private DocumentGroup GetDocumentGroupFromRepositoryWithoutScopeCreation(ITransConfigRepository captureRepository, DocumentGroupIdentity documentGroupIdentity)
		{
			DocumentGroup documentGroup = captureRepository.GetDocumentGroup(documentGroupIdentity);

			return documentGroup;
		}

		/// <summary>
		/// Updates field validator names.
		/// </summary>
		/// <param name="documentGroup">The document group.</param>
		private void UpdateFieldValidatorsLatestNames(DocumentGroup documentGroup)
		{
			// Get all the field validator identities assigned in this doc group
			var fieldValidatorsLocal = documentGroup.DocumentTypes.SelectMany(documentType => documentType.FieldValidators, (documentType, fieldValidator) => fieldValidator);
			var fieldValidatorsAssigned = documentGroup.DocumentTypes.SelectMany(documentType => documentType.FieldGroups, (documentType, fieldGroup) => new { documentType, fieldGroup })
				.SelectMany(a => a.fieldGroup.Fields, (a, field) => new { a, field })
				.SelectMany(a => a.field.Validators, (a, assignedFieldValidator) => assignedFieldValidator);
			this.UpdateFieldValidatorsLatestNamesInternal(fieldValidatorsLocal, fieldValidatorsAssigned);
		}

		/// <summary>
		/// Updates field validator names.
		/// </summary>
		/// <param name="folderType">The folder.</param>
		private void UpdateFieldValidatorsLatestNames(FolderType folderType)
		{
			// Get all the field validator identities assigned in this folder type and its child folders
			var allFolderTypes = this.GetAllFolderTypes(folderType);
			var fieldValidatorsLocal = allFolderTypes.SelectMany(folderType1 => folderType1.FieldValidators, (folderType1, fieldValidator) => fieldValidator);
			var fieldValidatorsAssigned = allFolderTypes.SelectMany(folderType1 => folderType1.FieldGroups, (folderType1, fieldGroup) => new { folderType1, fieldGroup })
				.SelectMany(a => a.fieldGroup.Fields, (a, field) => new { a, field })
				.SelectMany(a => a.field.Validators, (a, assignedFieldValidator) => assignedFieldValidator);
			this.UpdateFieldValidatorsLatestNamesInternal(fieldValidatorsLocal, fieldValidatorsAssigned);
		}

		/// <summary>
		/// Updates field validator names.
		/// </summary>
		/// <param name="localFieldValidators">Local field validators.</param>
		/// <param name="assignedFieldValidators">Assigned field validators.</param>
		private void UpdateFieldValidatorsLatestNamesInternal(
			IEnumerable<FieldValidator> localFieldValidators,
			IEnumerable<ValidatorIdentity> assignedFieldValidators)
		{
			// This will hold the field validators assigned to the doc group which doesn't exist locally(validators that are copied from the global library)
			ValidatorIdentityCollection copiedValidatorIdentities = new ValidatorIdentityCollection();

			// Get the name of the field validators from the local list
			foreach (ValidatorIdentity assignedFieldValidator in assignedFieldValidators)
			{
				// Try getting the assigned validator to local validator
				FieldValidator matchingLocalValidator = localFieldValidators.FirstOrDefault(x => x.Identity.Id == assignedFieldValidator.Id);

				// If the identity exists locally update the assigned identity with the local identity name
				// If not the validator must be copied from the global server level, in that case add it to the copied validators list and check whether it exists in the server level validators collection.
				if (matchingLocalValidator is not null)
				{
					assignedFieldValidator.Name = matchingLocalValidator.Identity.Name;
				}
				else
				{
					copiedValidatorIdentities.Add(assignedFieldValidator);
				}
			}

			// Get the global field validators.
			ValidatorSummaryCollection globalFieldValidators = new ServerReader().GetFieldValidators(
				new ResourceIdentity { Id = "7DF43CCDF24611D2804B00104B71BD10" },
				new CategoryIdentity(),
				copiedValidatorIdentities);

			// Go through the copied validator identities to check if it exists at the global server level.
			foreach (ValidatorIdentity assignedGlobalFieldValidator in copiedValidatorIdentities)
			{
				// Try getting the corresponding validator from the global validator list
				ValidatorSummary matchingGlobalValidator = globalFieldValidators.FirstOrDefault(x => x.Identity.Id == assignedGlobalFieldValidator.Id);

				// If the identity exists at the server level update the assigned identity with the server level identity name.
				if (matchingGlobalValidator is not null)
				{
					assignedGlobalFieldValidator.Name = matchingGlobalValidator.Identity.Name;
				}
			}
		}

		/// <summary>
		/// Updates the capture form names in the document group identity.
		/// </summary>
		/// <param name="documentGroup">The document group.</param>
		private void UpdateCaptureFormsLatestNames(DocumentGroup documentGroup)
		{
			StringCollection localCaptureFormIdCollection = new StringCollection();
			CaptureForms documentTypeForms = new CaptureForms();
			FormIdentityCollection documentTypeFormTargetCollection = new FormIdentityCollection();
			var targetForms = new List<FormIdentity>();

			// Get the list of used formIdentities for going through all the doc types in this doc group
			foreach (DocumentType documentType in documentGroup.DocumentTypes)
			{
				if (!string.IsNullOrEmpty(documentType.Name))
				{
					documentTypeForms = documentType.Forms;
					if (documentTypeForms is not null)
					{
						// This will get back a List<FormIdentity>. Create a string collection from the id's of the returned forms
						documentTypeFormTargetCollection = documentTypeForms.GetCaptureFormsCollection();
						if (documentTypeFormTargetCollection is not null)
						{
							targetForms.AddRange(documentTypeFormTargetCollection);
							foreach (FormIdentity formIdentity in documentTypeFormTargetCollection)
							{
								// Blank Ids are left out of the lookup, so those forms keep their
								// current names.
								if (formIdentity is not null && !string.IsNullOrWhiteSpace(formIdentity.Id))
								{
									localCaptureFormIdCollection.AddUniqueString(formIdentity.Id);
								}
							}
						}
					}
				}
			}

			// now get the latest form identities given the list of capture form id's
			var formIdentities = new FormReader().GetLatestFormIdentities(localCaptureFormIdCollection);

			// Now assign the latest form name back to the targetCollection of form identities by matching on id.
			foreach (var targetForm in targetForms)
			{
				if (targetForm is not null)
				{
					FormIdentity match = formIdentities.FirstOrDefault(x => x.Id == targetForm.Id);
					if (match is not null)
					{
						targetForm.Name = match.Name;
					}
				}
			}
		}

		/// <summary>
		/// This method gets the folder type definition from the repository based on the specified folder type identity.
		/// </summary>
		/// <param name="folderTypeIdentity">Folder type identity.</param>
		/// <param name="getFullUpdatedConfiguration">Setting this flag will return document type type plus resource names of documenttype fieldgroup access plus updated fieldvalidators.</param>
		/// <returns>Folder Type retrieved from the repository.</returns>
		[SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1650:ElementDocumentationMustBeSpelledCorrectly", Justification = "Reviewed.")]
		private FolderType GetFolderTypeInternal(FolderTypeIdentity folderTypeIdentity, bool getFullUpdatedConfiguration)
		{
			FolderType folderType = null;
			if ((folderTypeIdentity is not null) && folderTypeIdentity.Id.Equals("0BA56967F1FC42EC89758D4674149019", StringComparison.OrdinalIgnoreCase))
			{
				folderType = CaptureRuntimeProcessor.DefaultFolderType;
			}
			else
			{
				folderType = this.GetFolderTypeFromRepository(folderTypeIdentity);
			}

			if (getFullUpdatedConfiguration)
			{
				// now update doctype permissions
				this.PopulateFieldGroupAccessResourceNames(true, folderType, null);

				// update field validators
				this.UpdateFieldValidatorsLatestNames(folderType);
			}

			return folderType;
		}

		/// <summary>
		/// This method gets the folder type definition from the repository based on the specified folder type identity.
		/// </summary>
		/// <param name="folderTypeIdentity">Folder type identity.</param>
		/// <returns>Folder type retrieved from the repository.</returns>
		private FolderType GetFolderTypeFromRepository(FolderTypeIdentity folderTypeIdentity)
		{
			FolderType folderType = null;

			using (TransactionScope transactionScope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				folderType = RepositoryFactory.CreateCaptureConfigurationRepository().GetFolderType(folderTypeIdentity);

				// complete transaction
				transactionScope.Complete();
			}

			return folderType;
		}

		/// <summary>
		/// This method gets the document type identified by documentTypeIdentity from the database using the Capture Configuration Repository.
		/// </summary>
		/// <param name="documentTypeIdentity">Document type identity.</param>
		/// <returns>DocumentType object returned from the repository.</returns>
		private DocumentType GetDocumentTypeFromRepository(DocumentTypeIdentity documentTypeIdentity)
		{
			DocumentType documentType = null;

			using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
			{
				documentType = RepositoryFactory.CreateCaptureConfigurationRepository().GetDocumentType(documentTypeIdentity);

				// complete transaction
				scope.Complete();
			}

			return documentType;
		}

		/// <summary>
		/// This method gets the default document type for the system when incoming document type in the repository is Default Document Type.
		/// </summary>
		/// <param name="documentTypeIdentity">Default document type identity.</param>
		/// <returns>DocumentType object representing default document type.</returns>
		private DocumentType GetDefaultDocumentType(DocumentTypeIdentity documentTypeIdentity)
		{
			var documentType = new DocumentType() { Identity = documentTypeIdentity };
			var defaultDocumentTypeName = Strings.GetString(StringName.CaptureDefaultDocumentTypeName);
			documentType.Identity.Id = "298D0A0CFE2342A4BB66E240E9E2967D";
			documentType.Identity.Name = defaultDocumentTypeName;
			documentType.Name = defaultDocumentTypeName;

			return documentType;
		}

		/// <summary>
		/// Fetches all the folder types present in the folder hierarchy.
		/// </summary>
		/// <param name="folderType">The root folder.</param>
		/// <returns>Collection of all the available folder types.</returns>
		private FolderTypeCollection GetAllFolderTypes(FolderType folderType)
		{
			var allFolderTypes = new FolderTypeCollection();

			// Add the current folder type
			allFolderTypes.Add(folderType);

			// Get all the sub folders
			folderType.ChildFolderTypes.ForEach(x => allFolderTypes.AddRange(this.GetAllFolderTypes(x)));

			return allFolderTypes;
		}

		/// <summary>
		/// Reads license and OCR settings out of the description. It must run after the default
		/// license has been assigned, because it overwrites the parts of that license it finds in
		/// the description.
		/// </summary>
		private static void UpdateFromDescription(DocumentTypeInfo documentTypeInfo)
		{
			ArgumentValidator.ValidateForNotNull(nameof(documentTypeInfo), documentTypeInfo);
			if (string.IsNullOrEmpty(documentTypeInfo.Description))
			{
				return;
			}

			// The description doubles as a settings carrier: the text before the first ';' stays
			// as the description and each later part is read as "name:value". For example
			// "Invoice;id:42;skip-ocr" leaves "Invoice" as the description, sets the license id to
			// 42 and turns on SkipOcr.
			var descriptionParts = documentTypeInfo.Description.Split(SplitOnSemiColon, StringSplitOptions.RemoveEmptyEntries);
			// With no ';' there are no settings, so the description is left whole and the free
			// license set by the caller stays in place.
			if (descriptionParts.Length < 2)
			{
				return;
			}

			// keep the actual description
			documentTypeInfo.Description = descriptionParts[0];

			foreach (var part in descriptionParts.Skip(1))
			{
				// Because empty entries are removed, "id:" yields one part and is ignored, while
				// ":x" yields only "x" and is read as a setting called "x".
				var settingParts = part.Split(SplitOnColon, StringSplitOptions.RemoveEmptyEntries);
				if (settingParts.Length == 0)
				{
					continue;
				}

				var setting = settingParts[0].Trim();
				// skip-ocr is a flag and needs no value, so it is checked before the length test
				// that value-carrying settings require.
				if ("skip-ocr".Equals(setting, StringComparison.OrdinalIgnoreCase))
				{
					documentTypeInfo.SkipOcr = true;
				}
				else if (settingParts.Length >= 2)
				{
					var value = settingParts[1].Trim();
					if ("name".Equals(setting, StringComparison.OrdinalIgnoreCase))
					{
						// A name setting replaces only the license name and leaves IsFree
						// unchanged, so the license still counts as free unless an id setting
						// follows.
						documentTypeInfo.LicenseIdentity.Name = value;
					}
					else if ("id".Equals(setting, StringComparison.OrdinalIgnoreCase) && int.TryParse(value, out var id))
					{
						documentTypeInfo.LicenseIdentity.Id = id;
						// Only a numeric id moves the type off the free license.
						documentTypeInfo.IsFree = false;
					}
				}
			}
		}
	}
}
