/*
 * Manages the lifecycle of a batch session on top of the data layer. LoadBatch turns incoming
 * SessionData into an InternalSessionData for a new batch id, then creates or fetches the folder
 * or document the batch works on. It also checks page-volume licensing, records each document's
 * original pages and online-learning candidates, and stores the session. UnloadBatch later reloads
 * the documents touched in the session, charges licensing for pages not yet licensed, and removes
 * the session. It then commits, deletes or unlocks the data-layer objects according to the session
 * state, runs online learning and reporting, and returns an AES-encrypted JSON of the remaining
 * volume. LoadBatch accepts that same JSON and decrypts it to skip a licensing call. All
 * collaborating managers come from one DocumentServices instance through SetManagers, which the
 * constructor calls.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices.Manager
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Galtarix.CEBPM.DataLayer.Api;
	using Galtarix.CEBPM.ThinClient.DocumentServices.Caching;
	using Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer;
	using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
	using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
	using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
	using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
	using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
	using Microsoft.Practices.ObjectBuilder2;
	using System.Security.Cryptography;

	/// <summary>
	/// Per-batch state is not kept in this object; it lives in InternalSessionData read and written
	/// through SessionDataManager.
	/// </summary>
	internal class BatchManager
	{
		private static readonly Logger Logger = Logger.GetInstance();

		/// <summary>
		/// Kept so PerformOnlineLearningOperations can reach the OnlineLearningManager, which is
		/// not copied into a property.
		/// </summary>
		private DocumentServices _ds;

		/// <summary>
		/// Both values are copied once in the constructor; a later SetManagers call with another
		/// DocumentServices does not change them.
		/// </summary>
		private readonly string _tenantId;
		private readonly string _deploymentType;

		/// <summary>
		/// SetupAesForUnloadBatchResultEncryptionOrDecryption turns these two constants into bytes
		/// with UTF-8. The byte counts must match the 128-bit block and key sizes set there, which
		/// is 16 bytes each.
		/// </summary>
		private const string AesIV = "AES_IV_PLACEHOLD";
		private const string AesKey = "AES_KEY_PLACEHLD";

		/// <summary>
		/// Sentinel BaseFolderId value. When the incoming base folder id equals it, LoadBatch
		/// neither fetches the folder nor opens a reporting session.
		/// </summary>
		private const string UnloadBatchDoNotCreate = "Galtarix.CEBPM.ThinClient.DocumentServices.Session.SessionData_do not create";
		/// <summary>
		/// Documents whose type id equals this value are skipped when LoadBatch and
		/// ApplyActivityVariantToStructure compute ValidInActivity.
		/// </summary>
		private const string UnknownDocType = "298D0A0CFE2342A4BB66E240E9E2967D";
		/// <summary>
		/// Page text extension that ClearHistoryForRejectedDocPages deletes from rejected pages.
		/// </summary>
		private const string PageIpTrackingExtensionKey = "Galtarix.TaldeRo.IPExecutionTrackingData";
		/// <summary>
		/// Text extension holding the id of the batch that owns a document or folder.
		/// GetBatchDocuments and HandleUnloadBatchForDocument compare it with sessionData.BatchId
		/// to decide ownership.
		/// </summary>
		private const string BatchIdKey = "Galtarix.CEBPM.TC.Ext.BatchId";

		internal IRepository Repository
		{
			get;
			private set;
		}

		internal ConfigurationManager ConfigurationManager
		{
			get;
			private set;
		}

		/// <summary>
		/// Unlike the other properties this one has a public setter. SetManagers fills it from
		/// DataLayerManager.Cache, and it may be null; every use in this class tests for null
		/// first.
		/// </summary>
		internal IDataLayerCache Cache
		{
			get;

			set;
		}

		internal DataLayerManager DataLayerManager
		{
			get;
			private set;
		}

		internal SessionDataManager SessionDataManager
		{
			get;
			private set;
		}

		internal ReportingManager ReportingManager
		{
			get;
			private set;
		}

		internal FolderManager FolderManager
		{
			get;
			private set;
		}

		internal DocumentManager DocumentManager
		{
			get;
			private set;
		}

		internal LicensingManager LicensingManager
		{
			get;
			private set;
		}

		internal BatchManager(DocumentServices ds)
		{
			this._tenantId = ds.TenantId;
			this._deploymentType = ds.DeploymentType;
			// Captures tenant and deployment first, then wires all managers through SetManagers.
			this.SetManagers(ds);
		}

		/// <summary>
		/// Rebinds every collaborator to ds. SessionDataManager, Repository and Cache are read from
		/// ds.DataLayerManager, so that manager must already be set on ds before this call.
		/// </summary>
		internal void SetManagers(DocumentServices ds)
		{
			this._ds = ds;
			this.ConfigurationManager = ds.ConfigurationManager;
			this.DataLayerManager = ds.DataLayerManager;
			this.SessionDataManager = this.DataLayerManager.SessionDataManager;
			this.Repository = this.DataLayerManager.Repository;
			this.Cache = this.DataLayerManager.Cache;
			this.ReportingManager = ds.ReportingManager;
			this.FolderManager = ds.FolderManager;
			this.DocumentManager = ds.DocumentManager;
			this.LicensingManager = ds.LicensingManager;
		}

		internal BatchData GetBatchData(string batchId)
		{
			// The base folder id is resolved with the flag false, whereas the timed-out cache
			// lookups in GetBatchDocuments pass true.
			InternalSessionData sessionData = this.SessionDataManager.GetSessionData(batchId, true);
			return new BatchData { BatchId = batchId, BaseFolderId = InternalSessionData.GetBaseFolderId(sessionData, false) };
		}

		/// <summary>
		/// Creates the session for a new batch id and returns the folder or document to work on.
		/// Exactly one of four branches picks the target: a new empty subfolder under
		/// ParentFolderId, an existing base folder, an existing document, or a newly created folder
		/// or document. Any exception is logged with the incoming data and rethrown.
		/// </summary>
		internal SessionInitResult LoadBatch(SessionData data, Folder folder, string unloadBatchJson)
		{
			// The timing handle exists only when information logging is on; otherwise null is
			// passed to LogEnd.
			var start = Logger.IsInformation(null) ? Logger.LogInfoBegin(

					new System.Text.StringBuilder().Append("BatchManager.LoadBatch[").Append(data.BatchId).Append(
					"] activityType=").Append(data.ActivityType)
					.Append(" : baseFolderId=").Append(data.BaseFolderId).Append(" : parentFolderId=").Append(
					data.ParentFolderId)
					.Append(" : docId=").Append(data.DocumentId)
					.Append(" : isSingleDocument=").Append(data.IsSingleDocument) 
					.Append(" : user=" + data.UserId)
					.ToString(), true, null) : null;

			if (Logger.IsInformation(null))
			{
				Logger.LogInfo("SessionData.DocumentTypeClsGroupId="+data.DocumentTypeClsGroupId);
				Logger.LogInfo("SessionData.DocumentTypes="+Utils.ToString(data.DocumentTypes));
			}
			if (Logger.IsDebug(null))
			{
				Logger.LogDebug("SessionData.DocumentTypeXmlMap="+Utils.ToString(data.DocumentTypeXmlMap));
			}

			try
			{
				// A batch id that already has stored session data is rejected, so each id maps to
				// at most one live session.
				if (this.SessionDataManager.GetSessionData(data.BatchId, false) != null)
				{
					throw new DocumentServicesException(DSErrorCode.E_BATCH_INITIALIZED);
				}

				// A document id alone switches the session to single-document mode, even when the
				// caller left IsSingleDocument false.
				if (!string.IsNullOrEmpty(data.DocumentId))
				{
					data.IsSingleDocument = true;
				}

				data.DocumentNameTemplates = Utils.FormatNameTemplates(data.DocumentNameTemplates);

				// SplitSessionData from the cache configuration decides how the internal session
				// data is laid out.
				var sessionData = InternalSessionData.ToInternalData(data,
					this.ConfigurationManager.CacheConfiguration.SplitSessionData);

				// Hierarchy-name generation is on only while the structure is being created and is
				// switched off again after the branches. IsTransient stays true until just before
				// the session is stored.
				sessionData.GenerateFolderHierarchyNames = true;
				sessionData.IsTransient = true;

				// CommonInfo is captured here because the licensing check below reads its
				// ActivityType.
				var commonInfo = sessionData.CommonInfo;

				if (Logger.IsDebug(sessionData.DebugInfo))
				{
					Logger.Log(Logger.IsDebugAsError(sessionData.DebugInfo) ? LogLevel.Error : LogLevel.Debug, "sessionData=" + sessionData);
				}

				var result = new SessionInitResult();

				// Branch 1: a parent folder id means a new empty folder is created beneath it, and
				// that folder becomes the batch's own base folder.
				if (!string.IsNullOrEmpty(data.ParentFolderId))
				{
					// BaseFolderId points at the parent only for the CreateEmptyFolder call and is
					// cleared afterwards. The new folder is recorded as NewBaseFolderId, which
					// makes UnloadBatch commit it, or delete it on timeout.
					sessionData.BaseFolderId = data.ParentFolderId;
					result.Folder = this.FolderManager.CreateEmptyFolder(sessionData, sessionData.ParentFolderId).SourceResult.Folder;
					sessionData.BaseFolderId = null;
					sessionData.NewBaseFolderId = result.Folder.Id;

					// The parent is reset in the data layer, and the new folder is then loaded
					// with a recursive lock under the session's lock id.
					this.DataLayerManager.ResetFolder(sessionData, sessionData.ParentFolderId, false);
					this.DataLayerManager.GetDataLayerFolderById(sessionData, result.Folder.Id, SessionDataManager.GetLockId(sessionData),FolderLockType.Recursive, autoCommit:true);
				}
				else if (!data.IsSingleDocument && !string.IsNullOrEmpty(data.FolderTypeXml) &&
					!string.IsNullOrEmpty(data.BaseFolderId) && folder == null)
				{
					// With the sentinel id no folder is fetched and result.Folder stays null, yet
					// the result is still marked as a folder session.
					if (!data.BaseFolderId.Equals(UnloadBatchDoNotCreate))
					{
						try
						{
							// The first read uses the normal path. Only E_FOLDER_NOT_FOUND
							// triggers a second read with autoCommitIfNotFound; any other error
							// propagates.
							result.Folder = this.FolderManager.GetFolder(sessionData, data.BaseFolderId, !this.DataLayerManager.IsAtomicOperation(sessionData.BatchId));
						}
						catch (DocumentServicesException e)
						{
							if (e.ErrorCode.Equals(DSErrorCode.E_FOLDER_NOT_FOUND))
							{
								result.Folder = this.FolderManager.GetFolder(sessionData, data.BaseFolderId, !this.DataLayerManager.IsAtomicOperation(sessionData.BatchId), autoCommitIfNotFound: true);
							}
							else
							{
								throw;
							}
						}
					}
					result.IsSingleDocument = false;
				}
				else if (!string.IsNullOrEmpty(data.DocumentId))
				{
					try
					{
						// Same retry rule as the folder branch, keyed on E_DOCUMENT_NOT_FOUND.
						result.Document = this.DocumentManager.GetDocument(sessionData, data.DocumentId);
					}
					catch (DocumentServicesException e)
					{
						if (e.ErrorCode.Equals(DSErrorCode.E_DOCUMENT_NOT_FOUND))
						{
							result.Document = this.DocumentManager.GetDocument(sessionData, data.DocumentId, autoCommitIfNotFound: true);
						}
						else
						{
							throw;
						}
					}

					result.IsSingleDocument = true;
				}
				else
				{
					// Branch 4 creates new data. For example, with IsSingleDocument true and
					// BaseFolderId "F1", the document is created under F1, re-read, and
					// BaseFolderId is cleared. Without a base folder, the document is wrapped in a
					// folder and the whole folder is created.
					Folder createdFolder = null;
					Document document = null;
					Document docToReturn = null;
					if (data.IsSingleDocument)
					{
						// The first document of a supplied folder is reused; otherwise an empty
						// document is built from the session's document type XML.
						document = folder != null && folder.Documents.Count > 0
							? folder.Documents[0]
							: new Document(string.Empty, null, new List<Page>(), new List<Field>(), sessionData.DocumentTypeXml);
						document.TypeName = sessionData.DefaultDocTypeName;

						// The variant is looked up by the pair (variant name, type name). On a
						// miss, a VariantInfo carrying only the variant name is used.
						if (data.DocumentTypeVariantMap != null) document.VariantInfo = (data.DocumentTypeVariantMap.TryGetValue(Tuple.Create(data.DocumentVariantName, document.TypeName), out var variantInfo)) ? variantInfo : new VariantInfo { Name = data.DocumentVariantName };

						if (!string.IsNullOrEmpty(data.BaseFolderId))
						{
							document.ParentId = data.BaseFolderId;
							var newDocument = this.DocumentManager.CreateDocument(sessionData, document);
							docToReturn = this.DocumentManager.GetDocument(sessionData, newDocument.DocumentId);

							// Clearing BaseFolderId leaves NewDocumentId as the only thing
							// UnloadBatch keys on for this session.
							sessionData.BaseFolderId = null;
						}
					}

					// docToReturn is still null for folder sessions and for single documents
					// without a base folder; both cases go through CreateFolder.
					if (docToReturn == null)
					{
						var docList = new List<Document>();
						if (document != null)
						{
							docList.Add(document);
						}

						if (folder == null)
						{
							// A new folder holding the document list is built only when the caller
							// passed none. A supplied folder is sent as-is, including its own
							// documents.
							folder = new Folder(string.Empty, null, new List<Folder>(), docList, new List<Field>());
						}

						if (data.IsSingleDocument)
						{
							folder.ReviewValid = true;
						}

						// The first document of the created folder becomes the single document
						// returned to the caller.
						var response = this.FolderManager.CreateFolder(sessionData, folder);

						createdFolder = response.SourceResult.Folder;
						if (createdFolder.Documents.Count > 0)
						{
							docToReturn = createdFolder.Documents[0];
						}
					}
					if (data.IsSingleDocument)
					{
						result.Document = docToReturn;

						// The parent id is kept so that a timed-out session without a job can
						// delete the folder created here.
						sessionData.NewDocumentParentId = docToReturn.ParentId;
						sessionData.DocumentId = sessionData.NewDocumentId = result.Document.Id;

						// The parent is reset, then the document is loaded with a full document
						// lock under the session's lock id.
						this.DataLayerManager.ResetFolder(sessionData, docToReturn.ParentId, false);
						this.DataLayerManager.GetDataLayerDocumentById(sessionData, result.Document.Id, SessionDataManager.GetLockId(sessionData), DocumentLockType.All, autoCommit:true);
					}
					else
					{
						result.Folder = createdFolder;
						sessionData.NewBaseFolderId = result.Folder.Id;
					}
					result.IsSingleDocument = data.IsSingleDocument;
				}

				result.BatchId = data.BatchId;
				sessionData.GenerateFolderHierarchyNames = false;

				// Used only to time the decryption for the debug log.
				DateTime beforeCallToLicensing = DateTime.Now;
				result.OutOfRecurringVolume = false;

				// Page-volume state is evaluated only for document-processing and scan activities;
				// for others both volume flags stay false.
				if ((commonInfo.ActivityType == ActivityType.DocumentProcessingActivity) ||  
					(commonInfo.ActivityType == ActivityType.ScanActivity))
				{
					AvailableVolume availableVolume = null; 
					result.DefaultDocumentType = sessionData.DefaultDocTypeName;
					// A JSON from an earlier UnloadBatch supplies the volume without calling
					// licensing. If decryption fails it returns null, and the code falls back to
					// GetAvailablePageVolume.
					if (!string.IsNullOrEmpty(unloadBatchJson))
					{
						UnloadBatchResult unloadBatchResult = DecryptUnloadBatchResultJson(unloadBatchJson);
						if (unloadBatchResult != null)
						{
							availableVolume = unloadBatchResult.AvailableVolume;
							if (Logger.IsDebug(null))
								Logger.LogDebug("#### BatchManager.LoadBatch: Total time to decrypt unload batch results JSON string = " +
									Utils.GetElapsedMillis(beforeCallToLicensing) +
									"; available volume: " + (availableVolume != null ? availableVolume.UnitsRemaining.ToString() : "<null>"));
						}
					}

					if (availableVolume == null)
					{
						availableVolume = this.LicensingManager.GetAvailablePageVolume();
					}

					// A "reserve" license that is not available gives OutOfAllVolume true and
					// OutOfRecurringVolume false. A "reserve" license that is available gives the
					// reverse. Any other license type leaves both false.
					result.OutOfAllVolume = availableVolume.LicenseType == "reserve" && !availableVolume.IsAvailable;
					result.OutOfRecurringVolume = availableVolume.LicenseType == "reserve" && availableVolume.IsAvailable;
				}

				// && binds tighter than ||, so a reporting session opens when a document id is
				// present, or when a base folder id is present and is not the sentinel.
				if (!string.IsNullOrEmpty(data.DocumentId) ||
					!string.IsNullOrEmpty(data.BaseFolderId) && !data.BaseFolderId.Equals(UnloadBatchDoNotCreate))
				{
					this.ReportingManager.OpenReportingBatchSession(sessionData, null, result.Folder != null
						? result.Folder.DataLayerFolder
						: null, result.Document != null ? result.Document.DataLayerDocument : null);
				}

				// Collects every document of the loaded structure to snapshot original pages and
				// find online-learning candidates.
				var docsForReporting = new List<IDocument>();

				if (result.Folder != null)
				{
					Utils.GetFolderDocuments(result.Folder.DataLayerFolder, docsForReporting, true);
				}

				if (result.Document != null)
				{
					var cachedDocument = result.Document;
					docsForReporting.Add(cachedDocument.DataLayerDocument);
					if (cachedDocument.Type.Id != UnknownDocType)
					{
						cachedDocument.ValidInActivity =
							DocumentManager.GetValidInActivity(data, cachedDocument.ReviewValid, cachedDocument.Valid,
								cachedDocument.Verified, cachedDocument.ActivityVariantValidityStates, cachedDocument.ActivityVariantVerificationStates);
					}
				}
				else if (result.Folder != null)
				{
					// In folder sessions the ValidInActivity flags are set for the whole tree
					// instead of a single document.
					ApplyActivityVariantToStructure(data, result.Folder);
				}

				foreach (var cachedDocument in docsForReporting)
				{
					// Original page ids per document are later passed, through
					// CreateDocumentIdsWithPagesInfo, to reporting for documents that did not
					// change.
					sessionData.OriginalDocumentPages.Add(new Galtarix.Reporting.Integration.API.DocumentPartialData { 
						Id = cachedDocument.Id, PageIds = cachedDocument.Pages.Select(p => p.Id).ToList()});
					if (OnlineLearningManager.ApplicableForClassificationOnlineLearning(cachedDocument) ||
							OnlineLearningManager.ApplicableForOnlineLearning(cachedDocument))
					{
						sessionData.DocIdsForOnlineLearning.Add(cachedDocument.Id);
					}

					// Unconfident classifications are recorded only in review activities.
					// PerformOnlineLearningOperations uses them to spot documents that became
					// confident.
					if (cachedDocument.ClassificationUnconfident)
					{
						if (sessionData.ActivityType == ActivityType.DocumentReviewActivity)
						{
							sessionData.DocIdsUncertainClassified.Add(cachedDocument.Id);
						}
					}
				}

				try
				{
					// The session becomes non-transient just before it is stored. An
					// ArgumentException from the store is turned into E_SERVER_ERROR.
					sessionData.IsTransient = false;
					this.SessionDataManager.PutSessionData(sessionData, false, false, true);
				}
				catch (ArgumentException e)
				{
					Logger.LogError(e.StackTrace);
					Logger.LogError(string.Format("Cannot initialize session '{0}'", sessionData.BatchId));

					throw new DocumentServicesException(DSErrorCode.E_SERVER_ERROR, "CANNOT_INITIALIZE_SESSION");
				}

				Logger.LogEnd(start, sessionData.DebugInfo);

				// Copies the configuration flag so the client knows which page-loading path to
				// use.
				result.UseOptimizedLoadPage = ConfigurationManager.UseOptimizedLoadPage;
				return result;
			}
			catch (Exception e)
			{
				Logger.LogError("BatchManager.LoadBatch: " + e + "\nsessionData=" + data, e);
				throw;
			}
			finally
			{
				Logger.LogEnd(start);
			}
		}

		/// <summary>
		/// Set the ValidInActivity flag recursively for all documents nested inside the folder.
		/// </summary>
		private void ApplyActivityVariantToStructure(SessionData data, Folder folder)
		{
			// Recursion is depth-first: subfolders, then this folder's documents, then the folder
			// itself. Each flag is computed from that item's own validity states only.
			if (folder.Folders != null && folder.Folders.Any())
			{
				folder.Folders.ForEach(f => ApplyActivityVariantToStructure(data, f));
			}

			if (folder.Documents != null && folder.Documents.Any())
			{
				folder.Documents.Where(d => d.Type.Id != UnknownDocType)
					.ForEach(d =>
					{
						d.ValidInActivity =
							DocumentManager.GetValidInActivity(data, d.ReviewValid, d.Valid, d.Verified,
								d.ActivityVariantValidityStates, d.ActivityVariantVerificationStates);
					});
			}

			folder.ValidInActivity = DocumentManager.GetValidInActivity(data, folder.ReviewValid, folder.Valid, folder.Verified,
				folder.ActivityVariantValidityStates, folder.ActivityVariantVerificationStates);
		}

		/// <summary>
		/// Removes deleted page ids from NewPagesNotLicensed, so that UnloadBatch does not charge
		/// licensing for pages that no longer exist.
		/// </summary>
		internal static void RemoveNewPagesFromSessionData(SessionDataManager sessionDataManager, InternalSessionData sessionData, IList<string> deletedPageIds)
		{
			foreach (var id in deletedPageIds)
			{
				sessionData.NewPagesNotLicensed.Remove(id);
			}
		}

		/// <summary>
		/// Ends a session and returns the encrypted volume JSON, or null when licensing was not
		/// charged. The data-layer work is skipped for a timed-out TransferServer session. In that
		/// case only the post-unload actions and the clearing of the id sets run.
		/// </summary>
		internal string UnloadBatch(InternalSessionData sessionData, SessionState state, string json = null)
		{
			string batchId = sessionData.BatchId;
			string debugInfo = sessionData.DebugInfo;

			var unloadStart = Logger.IsInformation(debugInfo)
				? Logger.LogInfoBegin("BatchManager.UnloadBatch[" + batchId + "] : " +
				"sessionData=" + sessionData + " : state=" + state + " : json=" + json, true, debugInfo)
				: null;

			try
			{
				var commitOrUpdateFolderOrDoc = true;

				List<IDocument> documentsForOnlineLearning = null;
				List<IDocument> docsForReporting = null;
				object repositoryObject;
				AvailableVolume availableVolume = null;

				if (sessionData.CommonInfo.ActivityType != ActivityType.TransferServer || state != SessionState.TimedOut)
				{
					#region Decide which documents are significant and which will be discarded.

					// The first load covers the union of learning and changed ids for online
					// learning. The second covers only changed ids for licensing and reporting.
					// repositoryObject keeps the value from the second call.
					var idsForRetrieve = sessionData.DocIdsForOnlineLearning.Union(sessionData.DocIdsChangedInSession).ToList();

					documentsForOnlineLearning = this.GetBatchDocuments(sessionData, state, out repositoryObject, idsForRetrieve);

					var documents = this.GetBatchDocuments(sessionData, state, out repositoryObject, sessionData.DocIdsChangedInSession.ToList());

					docsForReporting = documents == null
						? null
						: new List<IDocument>(documents);

					// A HashSet keeps each page once, so only pages of changed documents still
					// listed in NewPagesNotLicensed are charged.
					var pagesToUpdate = new HashSet<IPage>();
					if (documents != null)
					{
						foreach (var tmpdoc in documents)
						{
							if (tmpdoc != null)
							{
								foreach (var page in tmpdoc.Pages)
								{
									if (sessionData.NewPagesNotLicensed.Contains(page.Id))
									{
										pagesToUpdate.Add(page);
									}
								}
							}
						}
					}
					var hasURIToUpdate = pagesToUpdate.Count > 0;

					Logger.LogInfo("BatchManager.UnloadBatch NewPagesNotLicensed.Count = " + sessionData.NewPagesNotLicensed.Count);

					if (hasURIToUpdate)
					{
						// Volume is charged on commit, on cancel, and on timeout outside document
						// processing. For example, three unlicensed pages produce the count from
						// UpdateImagingVolume, which is passed to DecrementPageVolume, and the
						// returned volume later becomes the JSON. A timed-out document-processing
						// session keeps its list uncleared.
						if (state == SessionState.Committed
							|| state == SessionState.Cancelled
							|| (state == SessionState.TimedOut && sessionData.ActivityType != ActivityType.DocumentProcessingActivity))
						{
							Logger.LogInfo("BatchManager.UnloadBatch pagesToUpdate.Count = " + pagesToUpdate.Count);
							var pageCount = pagesToUpdate.UpdateImagingVolume();
							availableVolume = this.LicensingManager.DecrementPageVolume(pageCount, false);
							sessionData.NewPagesNotLicensed.Clear();
						}
					}
					#endregion

					// The session is removed before any commit and the data is marked transient
					// again.
					this.SessionDataManager.RemoveSessionData(sessionData);

					sessionData.IsTransient = true;

					// Branch order matters, and the first match wins: a new base folder, then a
					// new document, then an existing multi-document base folder, then an existing
					// document.
					if (!string.IsNullOrEmpty(sessionData.NewBaseFolderId))
					{
						this.HandleUnloadBatchForNewBaseFolder(state, sessionData, repositoryObject as IFolder, 
							docsForReporting, json);
					}
					else if (!string.IsNullOrEmpty(sessionData.NewDocumentId))
					{
						docsForReporting = this.HandleUnloadBatchForNewDocument(state, sessionData, repositoryObject as IDocument, json);
					}
					else if (!sessionData.IsSingleDocument && !string.IsNullOrEmpty(sessionData.BaseFolderId))
					{
						commitOrUpdateFolderOrDoc = this.HandleUnloadBatchForBaseFolder(sessionData, repositoryObject as IFolder, 
							json, docsForReporting);
					}
					else if (!string.IsNullOrEmpty(sessionData.DocumentId))
					{
						commitOrUpdateFolderOrDoc = HandleUnloadBatchForDocument(sessionData, repositoryObject as IDocument, json, out docsForReporting);
					}
				}

				// False when the base-folder commit returned null, or when the existing document
				// was missing or owned by another batch; online learning, orphan cleanup and
				// reporting are then skipped.
				if (commitOrUpdateFolderOrDoc)
				{
					// Timed-out sessions without a job id skip reporting; online learning and
					// orphan removal still run.
					var fallbackReporting = sessionData.JobId == null && state == SessionState.TimedOut;
					this.PerformPostUnloadActions(sessionData, state, !fallbackReporting, 
						docsForReporting, documentsForOnlineLearning);
				}

				// The per-session id sets are cleared even when the post-unload actions were
				// skipped.
				sessionData.DocIdsToBeCommitted.Clear();
				sessionData.DocIdsChangedInSession.Clear();
				sessionData.DocIdsUncertainClassified.Clear();

				string availableVolumeJson = CreateUnloadBatchJson(availableVolume);

				return availableVolumeJson;

			}
			catch (Exception e)
			{
				var errMsg = 
					new System.Text.StringBuilder()
					.Append("BatchManager.UnloadBatch Exception: ")
					.Append(e.Message)
					.Append(" : inner = ")
					.Append(e.InnerException != null ? e.InnerException.Message : "''")
					.Append(Environment.NewLine)
					.Append("sessionData = ")
					.Append(sessionData)
					.Append(Environment.NewLine)
					.Append("stackTrace=" + e.StackTrace)
					.ToString();

				Logger.LogError(errMsg);
				throw;
			}
			finally
			{
				CacheSessionStore.PrintNumberOfCalls();
				Caching.DataLayer.SplitStructureCache.PrintNumberOfCalls();
				// With a local in-memory cache store, the repository is disposed at the end of
				// every unload, successful or not.
				if (CacheConfiguration.IsLocalMemoryCache(this.DataLayerManager.CacheConfig.CacheStoreOption))
				{
					Repository.Dispose();
				}
				Logger.LogEnd(unloadStart, debugInfo);
			}
		}

		/// <summary>
		/// Loads the batch's root object, limited to CachedDocIds, and commits it with
		/// ReleaseDependents. A folder takes precedence over a document; when neither is found,
		/// nothing is committed.
		/// </summary>
		internal void CommitSessionData(SessionState state, InternalSessionData sessionData)
		{
			GetBatchDocuments(sessionData, state, out object repositoryObject, cachedDocIds: sessionData.CachedDocIds);
			IFolder dlFolder = repositoryObject as IFolder;
			if (dlFolder != null)
			{
				dlFolder.Commit(CommitBehavior.ReleaseDependents);
			}
			else
			{
				var dlDoc = repositoryObject as Galtarix.CEBPM.DataLayer.Api.IDocument;
				if (dlDoc != null)
				{
					dlDoc.Commit(CommitBehavior.ReleaseDependents);
				}
			}
		}

		/// <summary>
		/// On timeout without a job, the folder created at load is deleted. On timeout with a job,
		/// the folder is reported, removed from the cache and force-unlocked, but kept. In every
		/// other state, rejected-page history is cleared, the folder is reported, and it is
		/// committed with the JSON.
		/// </summary>
		private void HandleUnloadBatchForNewBaseFolder(SessionState state, InternalSessionData sessionData, IFolder folder,
			List<Galtarix.CEBPM.DataLayer.Api.IDocument> docsForReporting, string json)
		{
			string newBaseFolderId = sessionData.NewBaseFolderId;

			if (state == SessionState.TimedOut)
			{
				if (sessionData.JobId == null)
				{
					if (Logger.IsInformation(null))
					{
						Logger.LogInfo("timeout occurred so delete folder: " + newBaseFolderId);
					}
					this.FolderManager.DeleteFolder(sessionData, newBaseFolderId, true, false, false);
				}
				else
				{
					ActivityStatisticsManager.PrepareToReport(this.DataLayerManager, sessionData, docsForReporting, false);
					if (this.Cache != null)
					{
						this.Cache.RemoveBaseFolder(newBaseFolderId, sessionData.CachedDocIds);
					}
					this.Repository.ForceUnlockFolder(newBaseFolderId);
				}
			}
			else
			{
				docsForReporting.ForEach(a => ClearHistoryForRejectedDocPages(a));

				ActivityStatisticsManager.PrepareToReport(this.DataLayerManager, sessionData, docsForReporting, false);
				this.DataLayerManager.CommitFolder(sessionData, folder, json);
			}
		}

		private static void ClearHistoryForRejectedDocPages(Galtarix.CEBPM.DataLayer.Api.IDocument doc)
		{
			// Document-level history is cleared when the document itself is rejected or when any
			// of its pages is rejected.
			var docRejected = doc.Rejected;
			foreach (var page in doc.Pages)
			{
				if (page.Rejected)
				{
					// Erase IP execution history.
					if (page.GetTextExtension(PageIpTrackingExtensionKey) != null)
					{
						page.DeleteExtension(PageIpTrackingExtensionKey);
					}

					docRejected = true;
				}
			}
			
			// Do the same at document level.
			if (docRejected)
			{
				DocumentManager.ClearTrackingHistory(doc);
			}
		}

		private List<Galtarix.CEBPM.DataLayer.Api.IDocument> HandleUnloadBatchForNewDocument(SessionState state,
			InternalSessionData sessionData, Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc, string json)
		{
			string newDocumentId = sessionData.NewDocumentId;

			List<Galtarix.CEBPM.DataLayer.Api.IDocument> docsForReporting = null;

			// Timeout and cancel both evict and unlock the new document. Only a timeout without a
			// job also deletes the parent folder recorded at load; a cancel leaves it in place.
			if (state == SessionState.TimedOut || state == SessionState.Cancelled)
			{
				if (this.Cache != null)
				{
					this.Cache.RemoveDocument(newDocumentId);
				}
				this.Repository.ForceUnlockDocument(newDocumentId);

				if (state == SessionState.TimedOut && sessionData.JobId == null)
				{
					this.FolderManager.DeleteFolder(sessionData, sessionData.NewDocumentParentId, true, false, false);
				}
			}
			else if (dlDoc != null)
			{
				ActivityStatisticsManager.PrepareToReport(this.DataLayerManager, sessionData, dlDoc, true);
				// Marked review-valid before committing. Reporting for the returned list uses the
				// committed document, not the input.
				dlDoc.ReviewValid = true;
				ClearHistoryForRejectedDocPages(dlDoc);
				Galtarix.CEBPM.DataLayer.Api.IDocument committedDocument = this.DataLayerManager.CommitDocument(sessionData, dlDoc, json);
				docsForReporting = new List<Galtarix.CEBPM.DataLayer.Api.IDocument> {committedDocument};
			}

			return docsForReporting;
		}

		/// <summary>
		/// Reports first, then clears rejected-page history, then commits. Returns false when
		/// CommitFolder yields null. A folder that is still locked after commit is only logged.
		/// </summary>
		private bool HandleUnloadBatchForBaseFolder(InternalSessionData sessionData, IFolder folder, string json,
			List<Galtarix.CEBPM.DataLayer.Api.IDocument> docsForReporting)
		{
			bool commitOrUpdateNeeded = true;
			ActivityStatisticsManager.PrepareToReport(this.DataLayerManager, sessionData, docsForReporting, false);
			if (docsForReporting != null)
			{
				docsForReporting.ForEach(a => ClearHistoryForRejectedDocPages(a));

			}
			folder = this.DataLayerManager.CommitFolder(sessionData, folder, json);
			if (folder != null && folder.Locked)
			{
				Logger.LogWarning("BatchManager.HandleUnloadBatchForBaseFolder => folder=" + folder.Id + " is still locked after call to commit");
			}

			commitOrUpdateNeeded = (folder != null);

			return commitOrUpdateNeeded;
		}

		private bool HandleUnloadBatchForDocument(InternalSessionData sessionData, Galtarix.CEBPM.DataLayer.Api.IDocument dlDoc, string json,
			out List<Galtarix.CEBPM.DataLayer.Api.IDocument> docsForReporting)
		{
			bool commitOrUpdateNeeded = true;
			docsForReporting = null;

			if (dlDoc != null)
			{
				// The document is committed only when there is no cache, or when its batch
				// extension names this batch; otherwise the commit and post-unload actions are
				// skipped.
				if (this.Cache == null || sessionData.BatchId == dlDoc.GetTextExtension(BatchIdKey))
				{
					ActivityStatisticsManager.PrepareToReport(this.DataLayerManager, sessionData, dlDoc, false);
					ClearHistoryForRejectedDocPages(dlDoc);

					Galtarix.CEBPM.DataLayer.Api.IDocument commitDocument = this.DataLayerManager.CommitDocument(sessionData, dlDoc, json);
					if (commitDocument != null)
					{
						docsForReporting = new List<Galtarix.CEBPM.DataLayer.Api.IDocument> { commitDocument };
					}
				}
				else
				{
					commitOrUpdateNeeded = false;
				}
			}
			else
			{
				commitOrUpdateNeeded = false;
			}

			return commitOrUpdateNeeded;
		}

		private void PerformOnlineLearningOperations(InternalSessionData sessionData, SessionState state,
			List<Galtarix.CEBPM.DataLayer.Api.IDocument> docsForLearning)
		{
			// In review activities, a document that was unconfident at load and is now confident
			// is queued for classification cleanup.
			var docIdsToClassifyCleanup = new List<string>();
			if (sessionData.ActivityType == ActivityType.DocumentReviewActivity)
			{
				foreach (Galtarix.CEBPM.DataLayer.Api.IDocument document in docsForLearning)
				{
					if ((!document.ClassificationUnconfident) && sessionData.DocIdsUncertainClassified.Contains(document.Id))
					{
						docIdsToClassifyCleanup.Add(document.Id);
					}
				}
			}

			var onlineLearningDocuments = OnlineLearningManager.InternalCreateListOfOnlineDocuments(docsForLearning);
			var classificationOnlineLearningDocuments =
				OnlineLearningManager.InternalCreateListOfClassificationOnlineDocuments(docsForLearning,
					docIdsToClassifyCleanup);
			// Both learning copies receive the session state, so the online learning manager can
			// act differently for committed, cancelled or timed-out sessions.
			this._ds.OnlineLearningManager.CopyOnlineLearningDocuments(sessionData, state, onlineLearningDocuments);
			this._ds.OnlineLearningManager.CopyClassificationOnlineLearningDocuments(sessionData, state, classificationOnlineLearningDocuments);
		}

		private void PerformPostUnloadActions(InternalSessionData sessionData, SessionState state, bool needReporting,
			List<Galtarix.CEBPM.DataLayer.Api.IDocument> docsForReporting,
			List<Galtarix.CEBPM.DataLayer.Api.IDocument> documentsForOnlineLearning)
		{
			if (sessionData.ActivityType != ActivityType.TransferServer && documentsForOnlineLearning != null &&
			    documentsForOnlineLearning.Count > 0)
			{
				this.PerformOnlineLearningOperations(sessionData, state, documentsForOnlineLearning);
			}

			// Session orphans are removed in every case except a timed-out DordalixActivity
			// session.
			if (state != SessionState.TimedOut || sessionData.ActivityType != ActivityType.DordalixActivity)
			{
				this.DataLayerManager.RemoveSessionOrphans(sessionData);
			}

			if (sessionData.ActivityType != ActivityType.TransferServer && needReporting)
			{
				// The batch is closed as Committed with the changed documents. The unchanged
				// cached documents are passed along with their original page lists.
				var reportingSession = this.ReportingManager.OpenReportingBatchSession(sessionData, null, null, null);

				reportingSession.CloseBatchSessionWithSomeDocumentsNotChanged(sessionData,
					Galtarix.Reporting.Integration.BatchState.Committed, docsForReporting,
					CreateDocumentIdsWithPagesInfo(sessionData, docsForReporting));
			}

		}

		/// <summary>
		/// Returns the original-page entries of cached documents that are not among the reported
		/// ones, or null when no cached ids exist. For example, cached ids {A, B, C} with reported
		/// [B] yield the entries for A and C. The query is lazy and runs when reporting enumerates
		/// it.
		/// </summary>
		private IEnumerable<Galtarix.Reporting.Integration.API.DocumentPartialData> CreateDocumentIdsWithPagesInfo(InternalSessionData sessionData, List<Galtarix.CEBPM.DataLayer.Api.IDocument> docsForReporting)
		{
			if (sessionData.CachedDocIds == null)
			{
				return null;
			}

			return sessionData.OriginalDocumentPages.Where(r =>
				sessionData.CachedDocIds.Contains(r.Id) &&
				(docsForReporting == null || !docsForReporting.Select(d => d.Id).Contains(r.Id)));
		}

		private string CreateUnloadBatchJson(
			AvailableVolume availableVolume)
		{
			string availableVolumeJson = null;

			// Without a volume nothing is built and UnloadBatch returns null.
			if (availableVolume != null)
			{
				var beforeConstructJson = DateTime.Now;
				UnloadBatchResult unloadBatchResult = new UnloadBatchResult
				{
					AvailableVolume = availableVolume
				};

				availableVolumeJson = ConstructJsonForUnloadBatchResult(unloadBatchResult);

				// The timing log is written only when encryption produced a string.
				if (availableVolumeJson != null)
				if (Logger.IsDebug(null))
					Logger.LogDebug("#### BatchManager.CreateUnloadBatchJson: Total time to encrypt unload batch results JSON string = " +
						Utils.GetElapsedMillis(beforeConstructJson) + 
						"; available volume: " + availableVolume.UnitsRemaining);
			}

			return availableVolumeJson;
		}

		/// <summary>
		/// Loads the session's document or folder tree into repositoryObject and returns its
		/// documents. Document sessions take precedence over folder sessions. On a cached timeout,
		/// an object owned by another batch id makes the method return null, with repositoryObject
		/// also null.
		/// </summary>
		private List<IDocument> GetBatchDocuments(InternalSessionData sessionData, SessionState state,
			out object repositoryObject, ICollection<string> cachedDocIds)
		{
			List<IDocument> documents = null;
			repositoryObject = null;

			if (!string.IsNullOrEmpty(sessionData.NewDocumentId) || !string.IsNullOrEmpty(sessionData.DocumentId))
			{
				// The cache and ownership check apply only to a timed-out session with an existing
				// document id; a new document skips it.
				if (Cache != null && !string.IsNullOrEmpty(sessionData.DocumentId) &&
					state == SessionState.TimedOut)
				{
					var doc = Cache.GetDocument(sessionData.DocumentId, InternalSessionData.GetBaseFolderId(sessionData, true));
					if (doc == null)
					{
						// not in the cache - error only if DLM is the owner
						if (sessionData.BatchId != this.DataLayerManager.GetDataLayerDocumentTextExtension(sessionData.DocumentId, BatchIdKey))
						{
							// document owned by somebody else
							return null;
						}
					}
					else if (sessionData.BatchId != doc.GetTextExtension(BatchIdKey))
					{
						// document owned by somebody else
						return null;
					}


					repositoryObject = doc;
				}

				if (repositoryObject == null)
				{
					// A new document id wins over an existing one when both are set.
					string documentId = sessionData.NewDocumentId ?? sessionData.DocumentId;
					repositoryObject = this.DataLayerManager.Cache != null
						? this.DataLayerManager.GetCachedDocument(sessionData, documentId, out _)
						: this.DataLayerManager.GetDataLayerDocumentById(sessionData, documentId, SessionDataManager.GetLockId(sessionData), DocumentLockType.All);
				}

				// The list always has one entry, which is null when the lookup found nothing.
				documents = new List<IDocument> { repositoryObject as Galtarix.CEBPM.DataLayer.Api.IDocument };
			}
			else if (!string.IsNullOrEmpty(sessionData.NewBaseFolderId) || !string.IsNullOrEmpty(sessionData.BaseFolderId))
			{
				if (Cache != null && !string.IsNullOrEmpty(sessionData.BaseFolderId) &&
					state == SessionState.TimedOut)
				{
					var folder = Cache.GetBaseFolder(sessionData.BaseFolderId, cachedDocIds);
					if (folder == null)
					{
						// not in the cache - error only if DLM is the owner
						if (sessionData.BatchId != this.DataLayerManager.GetDataLayerFolderTextExtension(sessionData.BaseFolderId, BatchIdKey))
						{
							// folder owned by somebody else
							return null;
						}
					}
					else if (sessionData.BatchId != folder.GetTextExtension(BatchIdKey))
					{
						// folder owned by somebody else
						return null;
					}

					repositoryObject = folder;
				}

				if (repositoryObject == null)
				{
					// Non-recursive loading is used unless a timed-out new base folder belongs to
					// a job.
					bool temporarilyUnrecursive = string.IsNullOrEmpty(sessionData.NewBaseFolderId) || state != SessionState.TimedOut ||
							sessionData.JobId == null;

					this.DataLayerManager.GetRootFolder(sessionData, out repositoryObject, temporarilyUnrecursive, cachedDocIds);
				}

				Utils.GetFolderDocuments(repositoryObject as IFolder, 
					(documents = new List<Galtarix.CEBPM.DataLayer.Api.IDocument>()), true);
				// Keeps only documents whose ids are in cachedDocIds. For example, a tree holding
				// A, B and C with cachedDocIds {A, C} returns A and C. cachedDocIds is used only
				// in folder mode.
				documents.RemoveAll(a => !cachedDocIds.Contains(a.Id));
			}
			return documents;
		}

		/// <summary>
		/// Serializes the result to JSON, encodes it as UTF-16, encrypts it with AES-CBC and
		/// returns Base64. A null input yields null.
		/// </summary>
		internal static string ConstructJsonForUnloadBatchResult(
			UnloadBatchResult unloadBatchResult)
		{
			string encryptedJsonString = null;
			if (unloadBatchResult != null)
			{
				string jsonString = Common.SerializationHelper.ToJson(unloadBatchResult);

				using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
				{
					SetupAesForUnloadBatchResultEncryptionOrDecryption(aes);

					byte[] jsonStringBytesUnicode = System.Text.Encoding.Unicode.GetBytes(jsonString);
					using (var encryptor = aes.CreateEncryptor())
					{
						byte[] encryptedResult = encryptor.TransformFinalBlock(jsonStringBytesUnicode, 0, jsonStringBytesUnicode.Length);
						encryptedJsonString = Convert.ToBase64String(encryptedResult);
					}
				}
			}

			return encryptedJsonString;
		}

		/// <summary>
		/// Reverses ConstructJsonForUnloadBatchResult step by step. Empty input, bad Base64, a
		/// padding error or bad JSON all end in a logged error and a null return.
		/// </summary>
		internal static UnloadBatchResult DecryptUnloadBatchResultJson(
			string encryptedJsonString)
		{
			UnloadBatchResult unloadBatchResult = null;
			try
			{
				if (!string.IsNullOrEmpty(encryptedJsonString))
				{
					using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
					{
						SetupAesForUnloadBatchResultEncryptionOrDecryption(aes);

						byte[] encryptedResult = Convert.FromBase64String(encryptedJsonString);
						using (var decryptor = aes.CreateDecryptor())
						{
							byte[] plainBytes = decryptor.TransformFinalBlock(encryptedResult, 0, encryptedResult.Length);
							string plainJsonString = System.Text.Encoding.Unicode.GetString(plainBytes);
							unloadBatchResult = Common.SerializationHelper.FromJson<UnloadBatchResult>(plainJsonString);
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.LogError(e.StackTrace);
			}

			return unloadBatchResult;
		}

		/// <summary>
		/// Encryption and decryption share this setup, so every setting here must match on both
		/// sides or previously issued JSON cannot be read.
		/// </summary>
		internal static void SetupAesForUnloadBatchResultEncryptionOrDecryption(AesCryptoServiceProvider aes)
		{
			aes.BlockSize = 128;
			aes.KeySize = 128;
			aes.IV = System.Text.Encoding.UTF8.GetBytes(AesIV);
			aes.Key = System.Text.Encoding.UTF8.GetBytes(AesKey);
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
		}

		/// <summary>
		/// Rejects a null update or an empty batch id. Otherwise it reads the stored session,
		/// applies the update, and writes the result back. A store ArgumentException becomes
		/// E_SERVER_ERROR.
		/// </summary>
		internal void UpdateBatch(SessionUpdateData data)
		{
			if (data == null || string.IsNullOrEmpty(data.BatchId))
			{
				throw new DocumentServicesException(DSErrorCode.E_SERVER_ERROR, "CANNOT_UPDATE_SESSION");
			}

			try
			{
				var sessionData = this.SessionDataManager.GetSessionData(data.BatchId, true);
				sessionData = data.UpdateSession(sessionData) as InternalSessionData;

				this.SessionDataManager.PutSessionData(sessionData, false, false, false);
			}
			catch (ArgumentException e)
			{
				Logger.LogError(e.StackTrace);
				var msg = string.Format("Cannot update session '{0}'", data.BatchId);
				Logger.LogError(msg);
				throw new DocumentServicesException(DSErrorCode.E_SERVER_ERROR, "CANNOT_UPDATE_SESSION");
			}
		}

		internal void RemoveBatch(string batchId)
		{
			// Finds folders whose creator is the batch id; the first hit is used and any others
			// are ignored. With no hit, nothing happens.
			var folderSearchCriteria = new FolderSearchParameter { CreatedBy = batchId };
			var resultset = this.Repository.SearchFolder(folderSearchCriteria);

			if (resultset.Count > 0)
			{
				var folder = resultset.GetResult(0);
				var cachedDocIds = new List<string>();
				// Switches to the root folder when one is set, so cache eviction, unlocking and
				// deletion act on the whole tree.
				if (folder.RootFolder != null)
				{
					folder = folder.RootFolder;
				}
				string rootFolderId = folder.Id;
				Folder.PopulateDocIds(folder, cachedDocIds);
				if (this.Cache != null)
				{
					this.Cache.RemoveBaseFolder(rootFolderId, cachedDocIds);
				}

				this.Repository.ForceUnlockFolder(rootFolderId);

				// When the root holds only one document and no subfolders, that document's lock is
				// released too, using the first collected id.
				if (folder.Subfolders.Count == 0 && folder.Documents.Count == 1)
				{
					this.Repository.ForceUnlockDocument(cachedDocIds[0]);
				}

				// Binary page resources left by the session are deleted before the root folder
				// itself is deleted.
				var pageResource = Repository.BinaryStorage.FindSessionOrphans(batchId);
				Repository.BinaryStorage.Delete(pageResource);
				this.Repository.DeleteRootFolder(rootFolderId);
				if (Logger.IsInformation(null))
					Logger.LogInfo("BatchManager.RemoveBatch => batchId=" + batchId + " : deleted folder=" + rootFolderId);
			}
		}
	}
}
