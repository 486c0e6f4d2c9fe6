using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Web.Services;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Api;
using ServerDocType = DalsaTix.Core.Model.Capture.DocumentType;
using ServerFolderType = DalsaTix.Core.Model.Capture.FolderType;
using TaldeRoDocType = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentType;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using StringTuple = System.Tuple<string, string>;

// Ignore Spelling: TDAC

namespace DalsaTix.Core.Capture
{
	/// <summary>
	/// This class is responsible for handling all TDAC related communication and management like loading of folder and document type, loading batch etc.
	/// </summary> 
	public partial class CaptureRuntimeProcessor : CaptureProcessor
	{
		/// <summary>Create capture initialization data.</summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="activityType">The activity type.</param>
		/// <param name="folderTypeId">The folder type identifier.</param>
		/// <param name="documentTypeId">The document type identifier.</param>
		/// <param name="classificationGroupId">The classification group identifier.</param>
		/// <param name="activityInitializationData">The activity data.</param>
		/// <param name="jobActivityIdentity">The job node identity.</param>
		/// <param name="batchSettings">The current batch settings.</param>
		/// <param name="processId">The process identifier</param>
		/// <param name="processVersion">The process version.</param>
		/// <param name="categoryId">The Category Id</param>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is the load batch function that must load a bunch of things")]
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is required for this method")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "7", Justification = "Don't need to validate all arguments")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "This is required for this method")]
		public CaptureInitializationData LoadBatch(
			string sessionId,
			short activityType,
			string folderTypeId,
			string documentTypeId,
			string classificationGroupId,
			CaptureActivityRuntimeData activityInitializationData,
			JobActivityIdentity jobActivityIdentity,
			BatchSettings batchSettings,
			string processId,
			double processVersion,
			string categoryId)
		{
			// A fresh comb identifier is generated for every call, even when the caller supplies
			// its own. It is replaced below only when batchSettings carries a non-empty BatchId.
			string batchId = Galtarix.CEBPM.ThinClient.DocumentServices.Common.CombGenerator.GenerateCombString(string.Empty);
			if (batchSettings != null &&
				!string.IsNullOrEmpty(batchSettings.BatchId))
			{
				batchId = batchSettings.BatchId;
			}

			CaptureConfigurationReader captureConfigurationReader = new();
			// Validate takes sessionId by ref and may rewrite it. Everything below, including the
			// SessionId stored in sessionData, uses the validated value, so this call must come
			// before sessionData is built. The user's name is the batch's lock id (UserId below).
			ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, null, Model.Enumerations.PermissionType.None, true);

			// batchSettings is dereferenced here without a null check, although the check above
			// allows null. So in practice batchSettings must be non-null from this point on.
			SessionData sessionData = new(batchId)
			{
				StationId = GlobalSettings.ServerSettings.ServerName,
				UserId = resourceIdentity.Name,
				ActivityVariantName = batchSettings.ActivityVariant,
				SessionId = sessionId,
				ResourceId = resourceIdentity.Id.ConvertStringToByte(),
				ProcessId = processId,
				ProcessVersion = processVersion,
				CategoryId = categoryId
			};

			// Without a job activity identity these stay empty or zero, and PopulateContextData
			// below receives those defaults.
			string jobId = string.Empty;
			short embeddedProcessCount = 0;
			short nodeId = 0;
			if (jobActivityIdentity is not null)
			{
				// Each chained assignment writes the same value to both sessionData and the local,
				// which is passed on to PopulateContextData.
				jobId = sessionData.JobId = jobActivityIdentity.JobId;
				sessionData.ActivityEmbeddedProcessCount = embeddedProcessCount = jobActivityIdentity.EmbeddedProcessCount;
				sessionData.ActivityNodeId = nodeId = jobActivityIdentity.NodeId;
			}

			// Populate the folder and document type lists for the classification data requested.
			// Populate the ClassificationData. It returns document type and folder type groups for the  given classification group id
			ClassificationData data = LoadClassificationData(sessionId, classificationGroupId, captureConfigurationReader, sessionData, activityType);
			ClassificationGroup classificationGroup = data.ClassificationGroup;
			DocumentTypeGroupCollection documentTypeGroups = data.DocumentTypeGroups;
			DocumentTypeCollection documentTypes = data.DocumentTypes;

			// The context is populated before ActivityInstanceId is read from
			// CaptureContextData.Current on the next lines. Reordering these steps would read a
			// stale or missing activity context.
			PopulateContextData(activityType, jobId, nodeId, embeddedProcessCount, classificationGroup, false);

			// Populate session data specific to classification
			if (classificationGroup is not null)
			{
				PopulateClassificationDataToSessionData(sessionData, classificationGroup);
			}

			sessionData.ActivityInstanceId = CaptureContextData.Current.ActivityContext.ActivityInstanceId;
			
			// Set custom zoom coordinates for Doc. Types
			if (documentTypes is not null && documentTypes.Count > 0)
			{
				// Custom zooms for all document types are fetched in one call rather than one
				// query per type.
				ServerReader serverReader = new();
				// Picking the List of Document type IDs
				List<string> docTypeIdList = documentTypes.Select(dc => dc.Identity.Id).ToList();
				// Retrieve Docment types containing these Doc Types from DB
				List<DocumentTypeCustomZoom> customZooms = serverReader.GetMultipleDocumentTypeCustomZoom(docTypeIdList);

				documentTypes.ForEach(dc =>
				{
					// Find returns null when no zoom row exists for a type. In that case
					// CustomZoom is explicitly cleared.
					dc.CustomZoom = customZooms.Find(cz => cz.DocumentTypeId == dc.Identity.Id);
				} );
			}

			// If a specific document type passed in we need to find it in document type collection and bring that shot upfront
			ServerDocType current = null;
			if (!string.IsNullOrEmpty(documentTypeId))
			{
				// A type found in the classification's collection is preferred. Only when none is
				// found, or no id was given, is it loaded from configuration.
				current = documentTypes.FirstOrDefault(t => t.Identity.Id == documentTypeId);
			}

			if (current is null)
			{
				current = GetDocumentType(documentTypeId, captureConfigurationReader);
			}

			string xmlValue;
			// An XML already cached in the session for this document type wins over serializing
			// the resolved type again.
			if (string.IsNullOrEmpty(documentTypeId) == false &&
				sessionData.DocumentTypeXmlMap.TryGetValue(documentTypeId, out string documentTypeXml))
			{
				xmlValue = documentTypeXml;
			}
			else
			{
				xmlValue = XmlConverter.ConvertToXml(current);
			}

			BatchInitializationData batchInitializationData = new()
			{
				DocumentTypeXml = xmlValue
			};

			// A folder type id that is empty, or ordinally equal to DefaultFolderTypeId, means
			// single-document capture, and no folder type is loaded.
			bool isSingleDocument = string.IsNullOrEmpty(folderTypeId) || string.Compare(folderTypeId, DefaultFolderTypeId, StringComparison.Ordinal) == 0;

			ServerFolderType rootFolderType = null;
			if (!isSingleDocument)
			{
				FolderTypeIdentity folderTypeIdentity = new()
				{
					Id = folderTypeId
				};

				rootFolderType = captureConfigurationReader.GetRootFolderType(folderTypeIdentity);
			}

			ServerFolderType currentFolderType = null;

			if (rootFolderType != null)
			{
				// The requested folder type may be the root itself or one of its direct children.
				// Deeper descendants are not searched, and such an id leaves currentFolderType
				// null.
				currentFolderType =
					rootFolderType.Identity.Id == folderTypeId
						? rootFolderType
						: rootFolderType.ChildFolderTypes.FirstOrDefault(t => t.Identity.Id == folderTypeId);
			}

			// This runs even when rootFolderType is null, as in single-document capture, so the
			// helper receives null in that case.
			sessionData.SetFolderNameTemplates(GetNameTemplatesForFolderHierarchy(rootFolderType));

			if (currentFolderType != null)
			{
				// Default field values are applied before serializing, so that the folder type XML
				// sent to the session carries them.
				SetDefaultValues(currentFolderType.FieldGroups);
				xmlValue = XmlConverter.ConvertToXml(currentFolderType);
			}
			else
			{
				// If no matching folder type is found, the default folder type XML is sent instead
				// of failing.
				xmlValue = DefaultFolderTypeXml;
			}

			batchInitializationData.FolderTypeXml = xmlValue;

			// add default document and folder
			AddDefaultDocumnetTypeXml(sessionData, batchInitializationData.DocumentTypeXml);

			if (activityInitializationData is null)
			{
				// This is a standalone document, it can be either a single doc capture or a regular document opened from thesaurus search page
				sessionData.DocumentId = null;
				sessionData.BaseFolderId = null;
				// A standalone load counts as single-document only when a document type id was
				// supplied.
				sessionData.IsSingleDocument = !string.IsNullOrEmpty(documentTypeId);
			}
			else
			{
				if (activityType == (short)ActivityType.Scan)
				{
					ConfigureSessionDataForScanActivity(activityInitializationData, sessionData);
				}
				else
				{
					ConfigureSessionDataForNonScanActivity(activityInitializationData, sessionData);
				}
			}

			DocumentTypeIdentityCollection docTypeIdentityCollection = new();
			// The default document type is excluded from variant lookups. In single-document mode
			// the requested type is added explicitly, which can duplicate an id already present.
			documentTypes.Where(dt => dt.Identity.Id != DefaultDocTypeId).ToList().ForEach(dt =>
			{
				docTypeIdentityCollection.Add(dt.Identity);
			});

			if (sessionData.IsSingleDocument && !string.IsNullOrEmpty(documentTypeId))
			{
				docTypeIdentityCollection.Add(new DocumentTypeIdentity() { Id = documentTypeId });
			}

			sessionData.ActivityType = (ActivityType)activityType;

			// Batch retrieval never loads named document variants.
			if (activityType != (short)ActivityType.BatchRetrieval)
			{
				sessionData.DocumentVariantName = batchSettings.DocumentVariant;
				if (!string.IsNullOrEmpty(batchSettings.DocumentVariant))
				{
					var docVariantDict = new Dictionary<StringTuple, VariantInfo>();
					DocumentTypeVariantReader.GetNamedLatestActiveDocVariants(new List<string> { batchSettings.DocumentVariant }, docTypeIdentityCollection).ForEach(v =>
					{
						// Keys pair the variant name with the document type name. If two entries
						// share a key, the later one overwrites the earlier.
						docVariantDict[new(batchSettings.DocumentVariant, v.DocTypeIdentity.Name)] = new()
						{
							Id = v.VariantIdentity.Id,
							Name = v.VariantIdentity.Name,
							Version = v.VariantIdentity.Version
						};
					});

					sessionData.SetDocumentTypeVariantMap(docVariantDict);
				}
			}

			CaptureInitializationData responseData = new();

			// The available document types must be set on sessionData before the thin client is
			// created from it on the next line.
			sessionData.SetAvailableDocumentTypes(PopulateDocumentGroups(documentTypeGroups));

			using (var thinClient = CaptureDsUtility.GetThinClientServiceForBatchInitialization(sessionData))
			{
				SessionInitResult result = thinClient.LoadBatch(batchInitializationData, batchSettings.AvailableVolume);
				// Unload information is recorded right after the load succeeds. If LoadBatch
				// throws, nothing is saved for unload.
				SaveBatchInfoForUnload(activityType, batchId);

				responseData.BatchId = result.BatchId;

				long maxBinaryChunkSizeKb = thinClient.GetSupportedChunkSizeInBytes(GlobalSettings.ServerSettings.ServerEntity.MaximumBinaryChunkSizeKb);
				// The chunk size is clamped to fit in an int. For example, 3,000,000,000 becomes
				// 2,147,483,647.
				responseData.MaximumBinaryChunkSizeKb = maxBinaryChunkSizeKb > int.MaxValue ? int.MaxValue : (int)maxBinaryChunkSizeKb;

				responseData.SessionInitResult = result;

				responseData.UsedDocumentTypes = GetUsedDocumentTypes(sessionId, result.Folder, result.Document, captureConfigurationReader, data, activityType);

				responseData.DocumentTypes = GetDocumentTypesForManualClassification(classificationGroup, documentTypes);

				// update the on-line learning information in the session data
				SessionUpdateData streamInfo = new(batchId);
				if (jobActivityIdentity is not null)
				{
					streamInfo.JobId = jobActivityIdentity.JobId;
				}

				// if on-line learning is activated
				if (activityType == (int)ActivityType.Indexing)
				{
					streamInfo.DocTypeOnlineLearningFolderIdMap = GetOnLineLearningInfo(documentTypes, responseData);
				}

				if (activityType == (int)ActivityType.Indexing ||
					activityType == (int)ActivityType.Classification)
				{
					streamInfo.ClassificationOnlineLearningFolderId = GetClassificationOnlineLearningInfo(sessionId, classificationGroup);
					
					// deactivate the cache so as to update batch with latest doc info
					CaptureContextData.Current?.DeactivateCaptureDocumentCache();

					thinClient.UpdateBatch(streamInfo);
				}

				FolderTypeIdentity resultFolderTypeIdentity;
				// A single-document result has no real folder type, so a synthetic identity with
				// the default id and a localized name is used.
				if (result.IsSingleDocument)
				{
					resultFolderTypeIdentity = new()
					{
						Id = DefaultFolderTypeId,
						Name = Strings.GetString(StringName.SingleDocCaptureFolderName)
					};
				}
				else
				{
					resultFolderTypeIdentity = new(result.Folder.Type);
				}

				responseData.FolderTypes = GetFolderTypeCollection(resultFolderTypeIdentity, captureConfigurationReader);

					// The document type comes from the session flag, while the folder type above
					// comes from the result's flag. Both are expected to agree.
					if (sessionData.IsSingleDocument)
					{
						responseData.SingleDocumentFlag = true;
						DocumentTypeIdentity docTypeIdentity = new()
						{
							Id = result.Document.Type.Id,
							Version = result.Document.Type.Version
						};

						// The exact type id and version from the loaded document are used, so that
						// the returned type matches what the batch contains.
						responseData.DocumentType = GetDocumentType(docTypeIdentity, captureConfigurationReader);
					}
					else
					{
						// if we hav no document type associated with the folder then get the default one (for split/autolearn activity)
						responseData.DocumentType = GetDefaultDocumentType();
					}

					if (activityType == (short)ActivityType.Scan)
					{
						ValidateScanActivityConfiguration(responseData, result);
					}

					DocumentTypeVariantCollection folderDocumentTypeVariants = null;
					// get variants for a single document TDAC session
					if (result.IsSingleDocument)
					{
						if (result.Document.VariantInfo is not null)
						{
							string singleDocVariantName = result.Document.VariantInfo.Name;
							folderDocumentTypeVariants = DocumentTypeVariantReader.GetNamedLatestActiveDocVariants(new List<string> { singleDocVariantName }, docTypeIdentityCollection);
							var docVariantDict = new Dictionary<StringTuple, VariantInfo>();
							if (activityType != (short)ActivityType.BatchRetrieval)
							{
								folderDocumentTypeVariants.ForEach(v =>
								{
									// Single-document keys use the document's variant name. Folder
									// keys use each result's own variant name.
									docVariantDict[new(singleDocVariantName, v.DocTypeIdentity.Name)] = new()
									{
										Id = v.VariantIdentity.Id,
										Name = v.VariantIdentity.Name,
										Version = v.VariantIdentity.Version
									};
								});
								sessionData.SetDocumentTypeVariantMap(docVariantDict);

							}
						}
					}
					// get variants for a session with folder TDAC
					else
					{
						ISet<VariantInfo> docVariants = result.Folder.GetAllActiveVariants();
						if (docVariants.Any())
						{
						IEnumerable<string> variantNames = docVariants.Select(v => v.Name);
						// Variant names are deduplicated so that each name is queried once.
						variantNames = variantNames.Distinct();

							folderDocumentTypeVariants = DocumentTypeVariantReader.GetNamedLatestActiveDocVariants(variantNames.ToList(), docTypeIdentityCollection);
							var docVariantDict = new Dictionary<StringTuple, VariantInfo>();
							if (activityType != (short)ActivityType.BatchRetrieval)
							{
								folderDocumentTypeVariants.ForEach(v =>
								{
									docVariantDict[new(v.VariantIdentity.Name, v.DocTypeIdentity.Name)] = new()
									{
										Id = v.VariantIdentity.Id,
										Name = v.VariantIdentity.Name,
										Version = v.VariantIdentity.Version
									};
								});
								sessionData.SetDocumentTypeVariantMap(docVariantDict);
							}
						}
					}

					// Image masking runs with whatever variants were resolved. It receives null
					// when no variants were found.
					ImageMask(resourceIdentity, activityType, thinClient, captureConfigurationReader, responseData, batchSettings, folderDocumentTypeVariants);
			}

			return responseData;
		}

		/// <summary>
		/// Used by the Review and Validation Form activities to load a folder or document.  Because it is basic, it should not be used place where multiple loads must be performed.
		/// </summary>
		/// <param name="sessionId">An identifier for the session object.</param>
		/// <param name="documentId">An identifier for a document.</param>
		/// <returns>A <see cref="CaptureInitializationData"/> object that contains the document reader data for a document.</returns>
		public CaptureInitializationData LoadBasicBatch(string sessionId, string documentId)
		{
			return LoadBasicBatch2(sessionId, documentId, null, null);
		}

		/// <summary>
		/// Used by the Review and Validation Form activities to load a folder or document.  Because it is basic, it should not be used place where multiple loads must be performed.
		/// This is a little basic but allows specifing a folder
		/// </summary>
		/// <param name="sessionId">An identifier for the session object.</param>
		/// <param name="documentId">An identifier for a document.</param>
		/// <param name="folderTypeId">An identifier for a folder type.</param>
		/// <param name="folderId">An identifer for a folder.</param>
		/// <returns>A <see cref="CaptureInitializationData"/> object that contains the document reader data for a document.</returns>
		public CaptureInitializationData LoadBasicBatch2(string sessionId, string documentId, string folderTypeId, string folderId)
		{
			return LoadBasicBatch3(sessionId, documentId, folderTypeId, folderId, GlobalSettings.ServerSettings.ServerName);
		}

		/// <summary>
		/// Used by the Review and Validation Form activities to load a folder or document.  Because it is basic, it should not be used place where multiple loads must be performed.
		/// This is a little basic but allows specifing a folder
		/// </summary>
		/// <param name="sessionId">An identifier for the session object.</param>
		/// <param name="documentId">An identifier for a document.</param>
		/// <param name="folderTypeId">An identifier for a folder type.</param>
		/// <param name="folderId">An identifer for a folder.</param>
		/// <param name="stationId">The identifier for the station running this session.</param>
		/// <returns>A <see cref="CaptureInitializationData"/> object that contains the document reader data for a document.</returns>
		public CaptureInitializationData LoadBasicBatch3(string sessionId, string documentId, string folderTypeId, string folderId, string stationId)
		{
			string docTypeId = null;

			// The basic loads use a plain generated GUID as batch id, not the comb id used by
			// LoadBatch.
			string batchId = BinaryConverter.GenerateGuid();
			CaptureConfigurationReader captureConfigurationReader = new();
			SessionData sessionData = new(batchId)
			{
				StationId = stationId,
				UserId = CaptureUtility.GetUserId(sessionId, true).Name,
				DocumentId = documentId,
				BaseFolderId = folderId,
				SessionId = sessionId
			};

			BatchInitializationData batchInitializationData = new()
			{
				FolderTypeXml = GetFolderTypeXML(folderTypeId, captureConfigurationReader),
				DocumentTypeXml = GetDocumentTypeXml(docTypeId, captureConfigurationReader)
			};

			// This call runs even when folderTypeId is null or empty, in which case an identity
			// with that id is passed.
			sessionData.SetFolderNameTemplates(GetNameTemplatesForFolderHierarchy(new FolderTypeIdentity { Id = folderTypeId }, captureConfigurationReader));

			if (!string.IsNullOrEmpty(folderTypeId))
			{
				CaptureConfigurationReader captureConfigReader = new();
				// GetFolderType is assumed to return a non-null result for a non-empty id. The
				// folder is treated as nested only when its type has a parent type.
				FolderTypeIdentity parentFolderType = captureConfigReader.GetFolderType(new FolderTypeIdentity { Id = folderTypeId }).ParentFolderType;
				if (parentFolderType is not null &&
					!string.IsNullOrEmpty(parentFolderType.Id))
				{
					sessionData.ParentFolderId = folderId;
				}
			}

			CaptureInitializationData responseData = new();
			using (var thinClient = CaptureDsUtility.GetThinClientServiceForBatchInitialization(sessionData))
			{
				SessionInitResult result = thinClient.LoadBatch(batchInitializationData, null);
				// Activity type 0 is recorded for unload because basic loads carry no activity
				// type.
				SaveBatchInfoForUnload(0, batchId);
				responseData.BatchId = result.BatchId;
				responseData.SessionInitResult = result;
			}

			return responseData;
		}

		/// <summary>
		/// Web service used to move pages within a document type.
		/// </summary>
		/// <param name="sessionId">This method needs the session id.</param>
		/// <param name="reportingData">if the action you want to do is already defined with <see cref="AuditActions">AuditActionDetails</see> or has a <see cref="ReportingData">ReportingData</see>, you must enter that value in this place.</param>
		/// <param name="coreCommonInfo">An instance of <see cref="CommonInfo" /></param>
		/// <param name="documentId" >This string contains the document id.</param>
		/// <param name="destinationDocId">This string contains the destination document id if the page is going to move to another document.</param>
		/// <param name="pageIndexes">These pages indexes you want to move.</param>
		/// <param name="insertIndex">The page position, this value will be incremented if the <paramref name="insertIndex" /> is bigger than -1 and the destination document is not null or empty.</param>
		/// <param name="changeContainer">This value is set in base class <see cref="CaptureProcessor">CaptureProcessor</see>.</param>
		public BatchEditResults MovePages(
			string sessionId,
			ReportingData reportingData,
			CommonInfo coreCommonInfo,
			string documentId,
			string destinationDocId,
			object pageIndexes,
			int insertIndex,
			object changeContainer)
		{
			ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
			ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);
			// insertIndex is an int, so this not-null check can never fail.
			ArgumentValidator.ValidateForNotNull("insertIndex", insertIndex);
			ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

			BatchEditResults batchEditResult = new();

			// Common info is built before the scoped client, because the scoped client is created
			// or attached from it.
			Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo tdacInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

			using (LogTool.Scope("CaptureRuntimeProcessor.MovePages"))
			{

				// The scoped client may attach to an existing thin client service rather than
				// always creating a new one.
				using (ScopedCaptureApi tdac = ScopedCaptureApi.CreateOrAttachThinClientService(tdacInfo, "MovePages")) {
					batchEditResult = MovePages(sessionId, coreCommonInfo, documentId, destinationDocId, pageIndexes, insertIndex, changeContainer, batchEditResult, tdac.ThinClientApi);
				}
			}

			return batchEditResult;
		}

		/// <summary>
		/// Web service used to move pages within a document type.
		/// </summary>
		/// <param name="sessionId">This method needs the session id.</param>
		/// <param name="reportingData">if the action you want to do is already defined with <see cref="AuditActions">AuditActionDetails</see> or has a <see cref="ReportingData">ReportingData</see>, you must enter that value in this place.</param>
		/// <param name="coreCommonInfo">An instance of <see cref="CommonInfo" /></param>
		/// <param name="sourceDocumentId">The source document identifier</param>
		/// <param name="sourceFolderId">The source folder identifier.</param>
		/// <param name="destinationDocId">The destination document identifier.</param>
		/// <param name="destinationFolderId"></param>
		/// <param name="parentFolderId">This string contains the parent folder id.</param>
		/// <param name="pageIndexes">These pages indexes you want to move.</param>
		/// <param name="insertIndex">The page position, this value will be incremented if the <paramref name="insertIndex" /> is bigger than -1 and the destination document is not null or empty.</param>
		/// <param name="changeContainer">This value is set in base class <see cref="CaptureProcessor">CaptureProcessor</see>.</param>
		public BatchEditResults MovePages2(
			string sessionId,
			ReportingData reportingData,
			CommonInfo coreCommonInfo,
			string sourceDocumentId,
			string sourceFolderId,
			string destinationDocId,
			string destinationFolderId,
			string parentFolderId,
			object pageIndexes,
			int insertIndex,
			object changeContainer)
		{
			ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
			ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);
			ArgumentValidator.ValidateForNotNull("insertIndex", insertIndex);
			ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

			BatchEditResults batchEditResult = new();

			Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo tdacInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

			using (LogTool.Scope("CaptureRuntimeProcessor.MovePages2"))
			{
				using (ScopedCaptureApi tdac = ScopedCaptureApi.CreateOrAttachThinClientService(tdacInfo, "MovePages2")) {
					batchEditResult = MovePages(sessionId, coreCommonInfo, sourceDocumentId, destinationDocId, pageIndexes, insertIndex, changeContainer, batchEditResult, tdac.ThinClientApi);
					// Post-edit updates are gathered inside the same scope, after the move, so
					// they read the state left by the move.
					batchEditResult.Updates = GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, tdac.ThinClientApi);
				}
			}

			return batchEditResult;
		}

		/// <summary>
		/// Web service used to move a document.
		/// </summary>
		/// <param name="sessionId">This method needs the session id.</param>
		/// <param name="coreCommonInfo">An instance of <see cref="CommonInfo" /></param>
		/// <param name="reportingData">if the action you want to do is already defined with <see cref="AuditActions">AuditActionDetails</see> or has a <see cref="ReportingData">ReportingData</see>, you must enter that value in this place.</param>
		/// <param name="documentId">This string contains the document id.</param>
		/// <param name="destinationFolderId">This string contains the parent folder id.</param>
		/// <param name="insertIndex">The document position, this value will be incremeneted if the <paramref name="insertIndex"/> is bigger than -1 and the destination document is not null or empty.</param>
		/// <param name="changeContainer">This value is set in base class "CaptureProcessor".</param>
		public BatchEditResults MoveDocument(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string documentId, string destinationFolderId, int insertIndex, object changeContainer)
		{
			ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
			ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

			BatchEditResults batchEditResult = new();

			Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo tdacInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

			using (ScopedCaptureApi tdac = ScopedCaptureApi.CreateOrAttachThinClientService(tdacInfo, "MoveDocument"))
			{
				batchEditResult = MoveDocument(sessionId, coreCommonInfo, documentId, destinationFolderId, insertIndex, changeContainer, batchEditResult, tdac.ThinClientApi);
			}

			return batchEditResult;
		}

		/// <summary>
		/// Web service used to move a document.
		/// </summary>
		/// <param name="sessionId">This method needs the session id.</param>
		/// <param name="coreCommonInfo">An instance of <see cref="CommonInfo" /></param>
		/// <param name="reportingData">if the action you want to do is already defined with <see cref="AuditActions">AuditActionDetails</see> or has a <see cref="ReportingData">ReportingData</see>, you must enter that value in this place.</param>
		/// <param name="sourceDocumentId">This string contains the document id.</param>
		/// <param name="sourceFolderId">The source folder identifier.</param>
		/// <param name="destinationDocId">The destination document id,</param>
		/// <param name="destinationFolderId">This string contains the parent folder id.</param>
		/// <param name="parentFolderId">The parent folder identifier.</param>
		/// <param name="insertIndex">The document position, this value will be incremeneted if the <paramref name="insertIndex"/> is bigger than -1 and the destination document is not null or empty.</param>
		/// <param name="changeContainer">This value is set in base class "CaptureProcessor".</param>
		public BatchEditResults MoveDocument2(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, int insertIndex, object changeContainer)
		{
			ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
			ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);

			BatchEditResults batchEditResult = new();

			Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo tdacInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

			using (LogTool.Scope("CaptureRuntimeProcessor.MoveDocument2"))
			{
				using (ScopedCaptureApi tdac = ScopedCaptureApi.CreateOrAttachThinClientService(tdacInfo, "MoveDocument2"))
				{
					// destinationDocId is not used by the move itself. It only feeds the post-edit
					// update collection.
					batchEditResult = MoveDocument(sessionId, coreCommonInfo, sourceDocumentId, destinationFolderId, insertIndex, changeContainer, batchEditResult, tdac.ThinClientApi);
					batchEditResult.Updates = GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, tdac.ThinClientApi);
				}
			}

			return batchEditResult;
		}

		/// <summary>
		/// Web service used to delete pages.
		/// </summary>
		/// <param name="sessionId">This method needs the session id.</param>
		/// <param name="documentId">Document id that contains the Pages to delete.</param>
		/// <param name="pageIndexes">Indexes of pages you want to delete.</param>
		/// <param name="coreCommonInfo">An instance of <see cref="CommonInfo" /></param>
		/// <param name="reportingData">if the action you want to do is already defined with <see cref="AuditActions">AuditActionDetails</see> or has a <see cref="ReportingData">ReportingData</see>, you must enter that value in this place.</param>
		public object DeletePages(string sessionId, string documentId, object pageIndexes, CommonInfo coreCommonInfo, ReportingData reportingData)
		{
			ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
			// DeletePages validates documentId, but the move methods do not validate their
			// document ids.
			ArgumentValidator.ValidateForNotNull("documentId", documentId);
			ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

			BatchEditResults result = new();

			Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo tdacInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

			using (ScopedCaptureApi tdac = ScopedCaptureApi.CreateOrAttachThinClientService(tdacInfo, "DeletePages"))
			{
				result = DeletePages(sessionId, documentId, pageIndexes, coreCommonInfo, result, tdac.ThinClientApi);
			}

			return result;
		}

		/// <summary>
		/// Web service used to delete pages.
		/// </summary>
		/// <param name="sessionId">This method needs the session id.</param>
		/// <param name="sourceDocumentId">Document id that contains the Pages to delete.</param>
		/// <param name="sourceFolderId">The source folder id.</param>
		/// <param name="destinationDocId">The destination document.</param>
		/// <param name="destinationFolderId">The destination folder id.</param>
		/// <param name="parentFolderId">The parent folder identifier.</param>
		/// <param name="pageIndexes">Indexes of pages you want to delete.</param>
		/// <param name="coreCommonInfo">An instance of <see cref="CommonInfo" /></param>
		/// <param name="reportingData">if the action you want to do is already defined with <see cref="AuditActions">AuditActionDetails</see> or has a <see cref="ReportingData">ReportingData</see>, you must enter that value in this place.</param>
		public object DeletePages2(string sessionId, string sourceDocumentId, string sourceFolderId, string destinationDocId, string destinationFolderId, string parentFolderId, object pageIndexes, CommonInfo coreCommonInfo, ReportingData reportingData)
		{
			ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
			ArgumentValidator.ValidateForNotNull("sourceDocumentId", sourceDocumentId);
			ArgumentValidator.ValidateForNotNull("pageIndexes", pageIndexes);

			BatchEditResults result = new();

			Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo tdacInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);

			using (ScopedCaptureApi tdac = ScopedCaptureApi.CreateOrAttachThinClientService(tdacInfo, "DeletePages2"))
			{
				result = DeletePages(sessionId, sourceDocumentId, pageIndexes, coreCommonInfo, result, tdac.ThinClientApi);
				// The updates are collected after the delete on the same client, so they reflect
				// the pages already removed.
				result.Updates = GetPostBatchEditUpdates(sourceDocumentId, sourceFolderId, destinationDocId, destinationFolderId, parentFolderId, tdac.ThinClientApi);
			}

			return result;
		}
	}
}
