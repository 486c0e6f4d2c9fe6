using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.CompilerServices;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.CEBPM.ThinClient.DocumentServices.Reporting;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Document;
using Galtarix.TaldeRo.DocumentServices.Api.SharedLogic.Folder;
using Galtarix.TaldeRo.DocumentServices.Context;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;
using Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext;
using Galtarix.TaldeRo.DocumentServices.Licensing;
using Page = Galtarix.CEBPM.ThinClient.DocumentServices.Page;
using LicensingManager = Galtarix.CEBPM.ThinClient.DocumentServices.Licensing.LicensingManager;
using FragmentException = Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions.DataFragmentException<Galtarix.CEBPM.ThinClient.DocumentServices.DSErrorCode>;
using DocumentSdkHandler = Galtarix.TaldeRo.DocumentServices.Api.Structures.DocumentSdkHandler;
using VariantInfo = Galtarix.TaldeRo.DocumentServices.Api.Structures.VariantInfo;
using ColumnDefinition = Galtarix.TaldeRo.DocumentServices.Api.Structures.ColumnDefinition;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
	/// <summary>
	/// Factory implementation for TaldeRo Document Services.
	/// </summary>
	public static class DocumentServicesFactory
	{
		/// <summary>
		/// Gets the instance to ISdkService interface.
		/// </summary>
		/// <param name="contextInfo">The context information.</param>
		/// <param name="configMgr">The configuration manager.</param>
		/// <returns>
		/// Instance to ISdkService interface
		/// </returns>
		public static ISdkService GetSdkDocumentService(CommonInfo contextInfo, ConfigurationManager configMgr)
		{
			DataLayerAccessor accessor = new DataLayerAccessor(contextInfo, configMgr);
            return new Implementation.SdkServiceImpl(accessor);
		}

		/// <summary>
		/// Gets the SDK document service batch.
		/// </summary>
		/// <param name="batchId">The batch id.</param>
		/// <param name="configMgr">The configuration manager.</param>
		/// <param name="useHybridCache">Indicates whether hybrid object cache is used for caching batch-related objects.</param>
		/// <param name="accessorConfig">Data accessor settings.</param>
		/// <param name="contextInfo">Common info. If null, then it will be created and batchId will be stored in it.</param>
		/// <returns>
		/// Instance to ISdkService interface
		/// </returns>
		public static ISdkService GetSdkDocumentServiceBatch(string batchId, ConfigurationManager configMgr, bool useHybridCache = false, 
			AccessorConfig accessorConfig = null, CommonInfo contextInfo = null)
		{
			if (contextInfo == null)
			{
				contextInfo = new CommonInfo();
			}
			// The batch Id is written into the context information even when the caller supplied
			// one, replacing any Id already stored there.
			contextInfo.BatchId = batchId;

			var batchAccessor = new BatchDataAccessor(contextInfo, configMgr, useHybridCache, false, accessorConfig);
			return new Implementation.SdkServiceImpl(batchAccessor);
		}

		/// <summary>
		/// Creates the in-memory context instance for document service.
		/// Use this method to create in-memory instance ot create a brand new context
		/// For building from an existing context use GetLocalSdkDocumentService
		/// </summary>
		/// <param name="contextInfo">The context information.</param>
		/// <param name="configMgr">The configuration manager.</param>
		/// <param name="localContextKey">The local context key.</param>
		/// <returns></returns>
		public static ISdkService InitializeInMemorySdkDocumentService(
			CommonInfo contextInfo,
			ConfigurationManager configMgr, out string localContextKey)
		{
			LocalContextDataAccessor localDataAccessor = null;
			// The flag passed as true marks the context as in-memory; the local variant passes
			// false.
			localDataAccessor = LocalDataContextFactory.CreateLocalDataContextAccessor(contextInfo, configMgr, true);
			localContextKey = localDataAccessor.GetContextKey();
			var sdkServiceInMemory = new Implementation.InMemoryServiceImpl(localDataAccessor);
			return sdkServiceInMemory;

		}


		/// <summary>
		/// Creates the local context instance for document service.
		/// Use this method to initialize a brand new local context that is not yet saved to the database
		/// For building from an existing context use GetLocalSdkDocumentService
		/// </summary>
		/// <param name="contextInfo">The context information.</param>
		/// <param name="configMgr">The configuration manager.</param>
		/// <param name="localContextKey">The local context key.</param>
		/// <returns></returns>
		public static ISdkService InitializeLocalSdkDocumentService(
			CommonInfo contextInfo,
			ConfigurationManager configMgr, out string localContextKey)
		{
			LocalContextDataAccessor localDataAccessor = null;
			localDataAccessor = LocalDataContextFactory.CreateLocalDataContextAccessor(contextInfo, configMgr, false);
			localContextKey = localDataAccessor.GetContextKey();
			var sdkServiceInMemory = new Implementation.LocalServiceImpl(localDataAccessor);
			return sdkServiceInMemory;

		}

		/// <summary>
		/// Creates the sdk document service in either local storage or in memory mode
		/// </summary>
		/// <param name="contextInfo">The context information.</param>
		/// <param name="configMgr">The configuration manager.</param>
		/// <param name="localContextKey">The local context key (provided as ref).</param>
		/// <returns>The service, or null if the key does not belong to a local context.</returns>
		public static ISdkService GetLocalSdkDocumentService(
			CommonInfo contextInfo,
			ConfigurationManager configMgr, ref string localContextKey)
		{
			// A key that does not belong to a local context returns null rather than throwing, so
			// callers must check the result.
			if (LocalDataContextFactory.IsRunninngUnderLocalContext(localContextKey))
			{
				bool isInMemory;
				var localDataAccessor = LocalDataContextFactory.AttachLocalDataContextAccessor(
					contextInfo,
					configMgr, localContextKey, out isInMemory);
				// The attach call reports how the context was created, and the matching wrapper is
				// rebuilt so in-memory-only members stay reachable.
				return isInMemory ?
					new Implementation.InMemoryServiceImpl(localDataAccessor) :
					new Implementation.LocalServiceImpl(localDataAccessor);
			}
			return null;
		}

		/// <summary>
		/// Gets the thin client service.
		/// </summary>
		/// <param name="batchId">The batch id.</param>
		/// <param name="configMgr">The configuration manager.</param>
		/// <returns></returns>
		public static IThinClientService GetThinClientService(string batchId,
				ConfigurationManager configMgr)
		{
			BatchDataAccessor accessor = new BatchDataAccessor(new CommonInfo { BatchId = batchId }, configMgr);
			return new Implementation.ThinClientServiceImpl(accessor);
		}

		/// <summary>
		/// Gets an SDK document service over the accessor and context of an open thin client
		/// service, so both work on the same loaded batch. The thin client service keeps the
		/// accessor: disposing the SDK service does not release it.
		/// </summary>
		public static ISdkService GetSdkDocumentService(IThinClientService thinClientService)
		{
			var thinClient = thinClientService as Implementation.DocumentServicesBase;
			if (thinClient == null)
			{
				throw new ArgumentException("The thin client service is not a document services implementation.", "thinClientService");
			}

			var sdkService = new Implementation.SdkServiceImpl(thinClient.DataAccessor) { OwnsAccessor = false };
			return DocumentServicesContextExtensions.WithContext<ISdkService>(sdkService, thinClient.Context);
		}

		/// <summary>
		/// Gets the SDK document service bound to the caller's context.
		/// </summary>
		public static ISdkService GetSdkDocumentService(ContextData contextData, CommonInfo contextInfo, ConfigurationManager configMgr)
		{
			return DocumentServicesContextExtensions.WithContext(GetSdkDocumentService(contextInfo, configMgr), contextData);
		}

		/// <summary>
		/// Gets the SDK document service of a batch, bound to the caller's context.
		/// </summary>
		public static ISdkService GetSdkDocumentServiceBatch(ContextData contextData, string batchId, ConfigurationManager configMgr,
			bool useHybridCache = false, AccessorConfig accessorConfig = null, CommonInfo contextOperator = null)
		{
			return DocumentServicesContextExtensions.WithContext(
				GetSdkDocumentServiceBatch(batchId, configMgr, useHybridCache, accessorConfig, contextOperator), contextData);
		}

		/// <summary>
		/// Gets the SDK document service of a batch for image access; it reads through the same
		/// batch accessor as <see cref="GetSdkDocumentServiceBatch(ContextData, string, ConfigurationManager, bool, AccessorConfig, CommonInfo)"/>.
		/// </summary>
		public static ISdkService GetSdkDocumentServiceBatchForImage(ContextData contextData, string batchId, ConfigurationManager configMgr,
			bool useHybridCache = false, AccessorConfig accessorConfig = null, CommonInfo contextOperator = null)
		{
			return GetSdkDocumentServiceBatch(contextData, batchId, configMgr, useHybridCache, accessorConfig, contextOperator);
		}

		public static ISdkService InitializeInMemorySdkDocumentService(ContextData contextData, CommonInfo contextInfo,
			ConfigurationManager configMgr, out string localContextKey)
		{
			return DocumentServicesContextExtensions.WithContext(
				InitializeInMemorySdkDocumentService(contextInfo, configMgr, out localContextKey), contextData);
		}

		public static ISdkService InitializeLocalSdkDocumentService(ContextData contextData, CommonInfo contextInfo,
			ConfigurationManager configMgr, out string localContextKey)
		{
			return DocumentServicesContextExtensions.WithContext(
				InitializeLocalSdkDocumentService(contextInfo, configMgr, out localContextKey), contextData);
		}

		public static ISdkService GetLocalSdkDocumentService(ContextData contextData, CommonInfo contextInfo,
			ConfigurationManager configMgr, ref string localContextKey)
		{
			return DocumentServicesContextExtensions.WithContext(
				GetLocalSdkDocumentService(contextInfo, configMgr, ref localContextKey), contextData);
		}

		/// <summary>
		/// Gets the thin client service of a batch, bound to the caller's context.
		/// </summary>
		public static IThinClientService GetThinClientService(ContextData contextData, string batchId,
				ConfigurationManager configMgr, bool useHybridCache = false)
		{
			BatchDataAccessor accessor = new BatchDataAccessor(new CommonInfo { BatchId = batchId }, configMgr, useHybridCache);
			return DocumentServicesContextExtensions.WithContext<IThinClientService>(new Implementation.ThinClientServiceImpl(accessor), contextData);
		}

		/// <summary>
		/// Gets the thin client service of a batch for image access; same accessor as
		/// <see cref="GetThinClientService(ContextData, string, ConfigurationManager, bool)"/>.
		/// </summary>
		public static IThinClientService GetThinClientServiceForImage(ContextData contextData, string batchId,
				ConfigurationManager configMgr, bool useHybridCache = false)
		{
			return GetThinClientService(contextData, batchId, configMgr, useHybridCache);
		}

		/// <summary>
		/// Gets the thin client service for a batch being initialized, from its session data. The
		/// batch's accessor reads the session that LoadBatch stores, so the service makes it then.
		/// </summary>
		public static IThinClientService GetThinClientServiceForBatchInitialization(ContextData contextData, SessionData sessionData,
				ConfigurationManager configMgr)
		{
			return DocumentServicesContextExtensions.WithContext<IThinClientService>(new Implementation.ThinClientServiceImpl(sessionData, configMgr), contextData);
		}
	}	

	#region Context Wrappers

	namespace Implementation
	{
		/// <inheritdoc cref="LocalServiceImpl"/>
		internal class InMemoryServiceImpl : LocalServiceImpl, IDocumentServicesInMemory
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="InMemoryServiceImpl"/> class.
			/// </summary>
			/// <param name="accessor">The storage implementation.</param>
			public InMemoryServiceImpl(LocalContextDataAccessor accessor)
				: base(accessor)
			{
			}

			#region Implementation of services

			#region Interface functions
			/// <summary>
			/// Commits the document services transaction and marks it's state as committed.
			/// </summary>
			public void CommitToDatabase()
			{
				using (var scopeLog = new ScopeLog("InMemoryServiceImpl.CommitToDatabase"))
				{
					IRepository dbRepository = _localDataAccessor.GetDbRepository();
					IRootFolder rootFolder = _localDataAccessor.GetLocalStorage().GetFolderFromStorage() as IRootFolder;

					// Licensed volume is charged before export and import, so a failure later in
					// the commit still leaves the volume already decremented.
					ChargeLicenseVolume(rootFolder);

					FolderInformation folderInfo = _localDataAccessor.GetRepository().Export(rootFolder);
					// Hack Alert - we need binary content in the database otherwise thin client cannot open it
					List<string> allBinaryIds = folderInfo.BinaryMappings.Keys.ToList();
					foreach (var binaryId in allBinaryIds)
					{
						IBinaryData temporaryBinary = _localDataAccessor.GetRepository().BinaryStorage.Find(binaryId);
						// Each temporary binary is copied into database storage, and its mapping
						// is redirected to the new database Id so the imported folder points only
						// at database content.
						IBinaryData dbBinary = dbRepository.BinaryStorage.Copy(temporaryBinary);
						folderInfo.BinaryMappings[binaryId] = dbBinary.Id;
					}

					// A fresh Guid is passed on every commit, so committing the same in-memory
					// context twice imports two separate root folders.
					IRootFolder dbRootFolder = dbRepository.Import(folderInfo, Guid.NewGuid().ToString());
					((IFolder)dbRootFolder).Commit();

					// Reporting is opened against the imported database folder, not the in-memory
					// one, so the recorded activity refers to ids that exist in the database.
					IGaltarixReporting reporting = _localDataAccessor.GetReportingSupport().OpenReportingBatchSession(DataAccessor, dbRootFolder, null, null);
					_localDataAccessor.GetReportingSupport().SaveReportingBatchSession(DataAccessor, reporting, true, dbRootFolder);   
				}
			}

		    public SerializedFolderData Serialize()
		    {
                ILocalContextStorage storage = _localDataAccessor.GetLocalStorage();
		        var serializedFolderData = InMemorySerialization.SerializeFolder(storage.GetRepository(), storage.GetFolderFromStorage());
				return serializedFolderData;
		    }

		    /// <summary>
		    /// The restored folder replaces whatever folder the local storage held before; lockId
		    /// is passed through unchanged and may be null.
		    /// </summary>
		    public void Deserialize(SerializedFolderData serializedFolderData, string lockId = null)
		    {
                ILocalContextStorage storage = _localDataAccessor.GetLocalStorage();
                IFolder folder = InMemorySerialization.DeSerializeFolder(storage.GetRepository(), serializedFolderData, lockId);
                _localDataAccessor.GetLocalStorage().SaveFolderToStorage(folder);
		    }


            /// <summary>
            /// Creates the documents in memory.
            /// Does not save any information to database
            /// </summary>
            /// <param name="folderTypeXml">The folder type XML.</param>
            /// <param name="folderProps">The folder properties.</param>
            /// <param name="documentDataList">The document data list.</param>
            /// <param name="insertIndex">The insert index.</param>
            /// <returns></returns>
            /// <exception cref="FragmentException">A document service implementation fragment</exception>
            public IEnumerable<DocumentIdentity> CreateDocumentsInMemory(
                        string folderTypeXml,
                        IEnumerable<FieldIdentityValuePair> folderProps,
                        IEnumerable<DocumentDataInput> documentDataList,
                        int insertIndex = -1)
            {
                ILocalContextStorage storage = _localDataAccessor.GetLocalStorage();
                CommonInfo contextInfo = DataAccessor.ContextInfo;

                // A new root folder is always created, so any folder already in the in-memory
                // storage is replaced rather than extended.
                IRootFolder rootFolder = storage.GetRepository().CreateRootFolder();
                storage.PopulateStorage(storage.GetRepository(), rootFolder);

                // The root folder must be set up with its type and properties before documents are
                // created under its Id.
                FolderLogic.SetupRootFolder(rootFolder, 
                        folderTypeXml, 
                        folderProps, 
                        contextInfo.folderNameTemplates, 
                        contextInfo.ActivityType);

                // insertIndex defaults to -1, which is passed unchanged to CreateDocuments.
                return CreateDocuments(
                    rootFolder.Id,
                    folderTypeXml,
                    folderProps,
                    documentDataList,
                    insertIndex);
            }

			#endregion


			/// <summary>
			/// Charges the license volume.
			/// </summary>
			/// <param name="folder">The folder.</param>
			private static void ChargeLicenseVolume(IFolder folder)
			{
				List<IDocument> docs = new List<IDocument>();
				folder.GetFolderDocuments(docs, (doc) => {return true;});
				// The page volume is the sum over every document in the folder, as the filter
				// passed above accepts all documents.
				int pageVolume = docs.Sum(doc => PageLicensingExtension.UpdateImagingVolume(doc.Pages));

				LicensingManager.Instance.DecrementPageVolumeWithWarning(pageVolume);
			}
			#endregion

		}

		
		/// <summary>
		/// Implementation of document services Thin Client interface
		/// Implements the exposed functionality of Document Services to external apps
		/// Document Services is guaranteed to return a Fragment Exception in any unexpected manner
		/// </summary>
		internal class ThinClientServiceImpl : DocumentServicesBase, IThinClientService
		{
			/// <summary>
			/// Gets or sets the batch data accessor.
			/// </summary>
			/// <value>
			/// The batch data accessor.
			/// </value>
			protected BatchDataAccessor BatchDataAccessor { get; set; }

			/// <summary>
			/// Initializes a new instance of the <see cref="ThinClientServiceImpl"/> class.
			/// </summary>
			/// <param name="accessor">The accessor.</param>
			internal ThinClientServiceImpl(BatchDataAccessor accessor)
				: base(accessor)
			{
				// The cast keeps a typed reference so Session can be read in
				// UpdateRejectionStates.
				BatchDataAccessor = (BatchDataAccessor)accessor;
			}

			/// <summary>
			/// A service for a batch that is not loaded yet: it has its accessor once LoadBatch has
			/// stored the batch's session.
			/// </summary>
			internal ThinClientServiceImpl(SessionData initializationSessionData, ConfigurationManager configMgr)
				: base(null)
			{
				InitializationSessionData = initializationSessionData;
				initializationConfigManager = configMgr;
			}

			private readonly ConfigurationManager initializationConfigManager;

			#region Implementation of services

			#region IThinClientService Members

			/// <inheritdoc cref="IThinClientService.SwapFrontAndBackSides"/>
			public BatchEditResults SwapFrontAndBackSides(string docId, string sheetId)
			{
				return  ApiBuilder.DefineDocumentOperation<BatchEditResults>(DataAccessor, DSErrorCode.DC_DOCUMENT_PAGES_SWAPPED, "SwapFrontAndBackSides for docId = '{0}' and sheet id = '{1}'", docId, sheetId)
					.WithValidation(checker =>
										{
											checker.Parameter(docId, "docId").IsNotNull().IsValidId();
											checker.Parameter(sheetId, "sheetId").IsNotNull();
										})
					.WithReporting()
					.WithBatchSaveOptions(true, true, false)
					.ProcessDocument(docId, (document, reporting) =>
					{
						List<IPage> sheet = document.Pages.Where(p=>p.SheetId == sheetId).ToList();
						// The read-only check comes before any change, so a rejected call leaves
						// the page order and sides as they were.
						if (document.IsReadOnly)
						{
							throw new DocumentServicesExceptionEx(DSErrorCode.DOCUMENT_IS_READ_ONLY, "DOCUMENT_IS_READ_ONLY", null, null)
							{
								UserMessage = "Can't swap from and back pages on read only document"
							};
						}

						// A sheet must have exactly one front and one back page; zero, one or more
						// than two matches all fail here before any page is moved.
						if (sheet.Count != 2)
						{
							throw new DocumentServicesExceptionEx(DSErrorCode.DC_DOCUMENT_PAGES_SWAPPED, "CANNOT_SWAP_FRONT_AND_BACK_SIDES", null, null)
							{
								UserMessage = string.Format("Can't swap because document has {0} sheets", sheet.Count)
							};
						}

						// The left representing sheet side=0 and right side=1
						var leftSide = sheet[0];
						var rightSide = sheet[1];

						// Assumes the two sheet pages sit next to each other in document order,
						// front before back; Move to index + 2 then places the front page right
						// after the back page.
						var currentPageIndex = document.Pages.IndexOf(leftSide);
						// Example: front at 4, back at 5; moving from 4 to 6 leaves the back page
						// at 4 and the front page at 5.
						var destinationPageIndex = currentPageIndex + 2;
						// The first sheet page is matched by Id, so this yields only the back
						// page; it is evaluated lazily after the move, which is harmless because
						// it reads only the sheet list, not the document order.
						var movedPageIds = sheet.SkipWhile(page => page.Id.IdEquals(leftSide.Id)).Select(page => page.Id);
						document.Pages.Move(currentPageIndex, destinationPageIndex);
						rightSide.Side = PageSide.Front;
						leftSide.Side = PageSide.Back;

						// Report
						reporting.ReportMovePages(document.Id, movedPageIds);

						// Return a list of new positions for the pages, swapping doesn't delete pages but just swaps pages
						List<int> newPositions = Enumerable.Range(0, document.Pages.Count).ToList();
						int temp = newPositions[currentPageIndex];
						newPositions[currentPageIndex] = newPositions[currentPageIndex + 1];
						newPositions[currentPageIndex + 1] = temp;

						var results = new BatchEditResults();
						results.SourceResult.ReorderedPageIndexes.AddRange(newPositions);
						return results;
					})
					.Run();
			}

			/// <inheritdoc cref="IThinClientService.UpdateRejectionStates"/>
			public BatchEditResults UpdateRejectionStates(IList<string> docIds, bool isRejected, string rejectionNote)
			{
				// An empty list is rejected here, before the single-document path reads its first
				// element.
				Check.Parameter<IEnumerable<string>>(docIds, "docIds").IsNotEmpty();

				// The report action is chosen once; the rejection note is reported only when
				// rejecting, while unrejecting reports just the document Id.
				Action<IGaltarixReporting, string> reportAction = isRejected ?
					(Action<IGaltarixReporting, string>) ((reporting, docId) => reporting.ReportRejectDocument(docId, rejectionNote)) :
					(reporting, docId) => reporting.ReportUnrejectDocument(docId);

				// In a single-document session only the first Id is used and any other Ids in the
				// list are ignored.
				if (BatchDataAccessor.Session.IsSingleDocument)
				{
					return UpdateSingleDocRejectionState(docIds.First(), isRejected, rejectionNote, reportAction);
				}

				Func<IFolder, BatchEditResults> createResult = folder => 
					new BatchEditResults{SourceResult = { Folder = new Folder(folder) }};

				return DocumentLogic.UpdateRejectionStates(DataAccessor, docIds, isRejected, rejectionNote,
														   reportAction, createResult);
			}

			private BatchEditResults UpdateSingleDocRejectionState(string docId, bool isRejected, string rejectionNote,
																   Action<IGaltarixReporting, string> reportAction)
			{
				DSErrorCode dsErrorCode = isRejected ? DSErrorCode.RJ_DOCUMENT_WAS_REJECTED : DSErrorCode.RJ_DOCUMENT_WAS_UNREJECTED;
				return ApiBuilder.DefineDocumentOperation<BatchEditResults>(DataAccessor, dsErrorCode, "UpdateSingleDocRejectionState with rejected = {0} and rejectionNote '{1}' for docId '{2}'.", isRejected, rejectionNote, docId)
				.WithReporting()
				.WithBatchSaveOptions(true, false, true)
				.ProcessDocument(docId, doc => { 
						DocumentLogic.SetRejectionStatus(doc, isRejected, rejectionNote);
						// A null result here is replaced by the result built in the post-save
						// step.
						return null;
					})
				.WithPostSaveProcess((doc, reporting) => {
					reportAction(reporting, docId);
					return new BatchEditResults { SourceResult = { Document = new Document { Id = doc.Id, Name = doc.DisplayName } } };
				})
				.Run();
			}

			// The batch-level operations are those of the thin client document services of the
			// same batch, which share the session and repository with this accessor.
			private IDocumentServices batchServices;

			private IDocumentServices BatchServices
			{
				get { return batchServices ?? (batchServices = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesFactory.GetService(BatchId, BatchDataAccessor?.ConfigManager ?? initializationConfigManager)); }
			}

			private string BatchId { get { return BatchDataAccessor != null ? BatchDataAccessor.ContextInfo.BatchId : InitializationSessionData.BatchId; } }

			private CommonInfo Info { get { return BatchDataAccessor.ContextInfo; } }

			public string GetSessionActivityVariant() { return BatchServices.GetSessionActivityVariant(BatchId); }

			public string GetBatchBaseFolderId() { return InternalSessionData.GetBaseFolderId(BatchDataAccessor.Session); }

			public void UpdateDocumentTypeXmlMap(IDictionary<string, string> documentTypeXmlMap)
			{
				Info.DocumentTypeXmlMap = documentTypeXmlMap;
			}

			public string UnloadBatch(SessionState state, string json = null, bool systemChangeMode = false)
			{
				var reporting = new ReportingContextData { SystemChangeMode = systemChangeMode, ReportingEnabled = Context != null && Context.ReportingContext != null && Context.ReportingContext.ReportingEnabled };
				using (this.OverrideContext(new ContextData { ReportingContext = reporting, Activity = Context != null ? Context.Activity : null }))
				{
					return BatchServices.UnloadBatch(Info, state, json);
				}
			}

			public void UpdateBatch(SessionUpdateData data) { BatchServices.UpdateBatch(data); }

			public void SaveChanges(ChangeContainer changes) { BatchServices.SaveChanges(Info, changes); }

			public ValidationDataContainer GetPostValidationUpdates(bool isFolder, string id, ChangeContainer changes)
			{
				return BatchServices.GetPostValidationUpdates(Info, isFolder, id, changes);
			}

			public PostProcessUpdates GetPostBatchEditUpdates(bool isSrcFolder, string srcId, bool isDestFolder = false, string destId = null)
			{
				return BatchServices.GetPostBatchEditUpdates(Info, isSrcFolder, srcId, isDestFolder, destId);
			}

			public PostProcessUpdates GetPostBatchEditUpdates(bool isSrcFolder, string srcId, IEnumerable<string> updateFolderIds, string destId, bool isDestFolder = false)
			{
				return BatchServices.GetPostBatchEditUpdates(Info, isSrcFolder, srcId, updateFolderIds, destId, isDestFolder);
			}

			public ValidationDataContainer GetUpdatedDocument(string docId) { return BatchServices.GetUpdatedDocument(Info, docId); }

			public void SetFieldAsConfirmed(string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field)
			{
				BatchServices.SetFieldAsConfirmed(Info, id, isFolder, fieldIdentity, field);
			}

			public void SetFieldAsForcedValid(string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field)
			{
				BatchServices.SetFieldAsForcedValid(Info, id, isFolder, fieldIdentity, field);
			}

			public ChangeContainer InsertTableRow(string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data = null,
				bool parseValue = true, DocumentSdkHandler handler = null)
			{
				var result = BatchServices.InsertTableRow(BatchId, docId, fieldIdentity, rowIndex, data, parseValue);
				RunAfterChange(docId, handler);
				return result;
			}

			public ChangeContainer InsertTableRow(string docId, FieldIdentity fieldIdentity, int rowIndex, IEnumerable<KeyValuePair<string, object>> data,
				bool parseValue, DocumentSdkHandler handler, IEnumerable<ColumnDefinition> columnDefinitions)
			{
				List<KeyValuePair<string, object>> values = (data ?? Enumerable.Empty<KeyValuePair<string, object>>()).ToList();
				values.AddRange((columnDefinitions ?? Enumerable.Empty<ColumnDefinition>())
					.Where(c => c != null && !string.IsNullOrEmpty(c.FieldName) && c.DefaultValue != null && !values.Any(v => v.Key == c.FieldName))
					.Select(c => new KeyValuePair<string, object>(c.FieldName, c.DefaultValue)));
				return InsertTableRow(docId, fieldIdentity, rowIndex, values.Count > 0 ? values : data, parseValue, handler);
			}

			public ChangeContainer AddPopulatedTableRows(string docId, FieldIdentity fieldIdentity, IList<string> columnNames, IList<IList<object>> values, bool append = false, bool parseValue = true)
			{
				return BatchServices.AddPopulatedTableRows(BatchId, docId, fieldIdentity, columnNames, values, append, parseValue);
			}

			public void SetFieldAsVerified(string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field, IDictionary<string, bool> activityVerificationStates = null)
			{
				BatchServices.SetFieldAsVerified(Info, id, isFolder, fieldIdentity, field, activityVerificationStates);
			}

			public void SetFieldAsUnverified(string id, bool isFolder, FieldIdentity fieldIdentity, BaseField field, IDictionary<string, bool> activityVerificationStates = null)
			{
				BatchServices.SetFieldAsUnverified(Info, id, isFolder, fieldIdentity, field, activityVerificationStates);
			}

			public Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier SaveBinary(System.IO.Stream stream, string mimeType, bool generateThumbnail = false, bool includeImageInfo = false)
			{
				return BatchServices.SaveBinary(stream, mimeType, generateThumbnail, includeImageInfo);
			}

			public Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData GetDocumentSourceFile(string docId, string imageId)
			{
				string mimeType;
				var data = BatchServices.GetDocumentSourceFile(Info, docId, imageId, out mimeType);
				return new Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData { Data = data, MimeType = mimeType };
			}

			public void DeleteTableRow(string docId, FieldIdentity fieldIdentity, IEnumerable<int> rows, DocumentSdkHandler handler = null)
			{
				BatchServices.DeleteTableRow(BatchId, docId, fieldIdentity, rows);
				RunAfterChange(docId, handler);
			}

			private void RunAfterChange(string docId, DocumentSdkHandler handler)
			{
				if (handler != null && handler.AfterChangeHandler != null)
				{
					handler.AfterChangeHandler(DataAccessor.GetDocument(docId, Galtarix.TaldeRo.DocumentServices.Context.DocumentLoadOptions.Default));
				}
			}

			public void OverrideDocumentProblem(string docId) { BatchServices.OverrideDocumentProblem(BatchId, docId); }

			public void RestoreDocumentProblem(string docId) { BatchServices.RestoreDocumentProblem(BatchId, docId); }

			public void OverrideFolderProblem(string folderId) { BatchServices.OverrideFolderProblem(BatchId, folderId); }

			public void RestoreFolderProblem(string folderId) { BatchServices.RestoreFolderProblem(BatchId, folderId); }

			public BatchEditResults CreateEmptyFolder(string parentFolderId, int insertIndex = -1) { return BatchServices.CreateEmptyFolder(BatchId, parentFolderId, insertIndex); }

			public BatchEditResults DeleteFolder(string folderId) { return BatchServices.DeleteFolder(BatchId, folderId); }

			public BatchEditResults MoveFolder(string folderId, string toFolderId, int insertIndex) { return BatchServices.MoveFolder(BatchId, folderId, toFolderId, insertIndex); }

			public BatchEditResults DeleteDocuments(IEnumerable<string> docIds) { return BatchServices.DeleteDocuments(BatchId, docIds); }

			public BatchEditResults MergeDocuments(IEnumerable<string> docIds) { return BatchServices.MergeDocuments(Info, docIds); }

			public BatchEditResults SplitDocument(string docId, int pageIndex, bool inheritData = false) { return BatchServices.SplitDocument(BatchId, docId, pageIndex, inheritData); }

			public BatchEditResults MoveDocument(string docId, string folderId, int insertIndex) { return BatchServices.MoveDocument(Info, docId, folderId, insertIndex); }

			public BatchEditResults UpdateDocumentType(string docId, string documentTypeXml, double confidenceLevel = 0, bool classificationConfident = true)
			{
				return BatchServices.UpdateDocumentType(BatchId, docId, documentTypeXml, confidenceLevel, classificationConfident);
			}

			public void SetDocumentTypeAsConfirmed(string docId, string documentTypeXml) { BatchServices.SetDocumentTypeAsConfirmed(Info, docId, documentTypeXml); }

			public void UpdateDocumentVariant(string docId, VariantInfo variantInfo)
			{
				BatchServices.UpdateDocumentVariant(Info, docId, variantInfo == null ? null :
					new Galtarix.CEBPM.ThinClient.DocumentServices.VariantInfo { Id = variantInfo.Id, Name = variantInfo.Name, Version = variantInfo.Version });
			}

			public BatchEditResults DeletePages(string docId, IEnumerable<int> pageIndexes) { return BatchServices.DeletePages(BatchId, docId, pageIndexes); }

			public BatchEditResults MovePages(string docId, string toDocId, IEnumerable<int> pageIndexes, int insertIndex)
			{
				return BatchServices.MovePages(BatchId, docId, toDocId, pageIndexes, insertIndex);
			}

			public BatchEditResults RotatePages(string docId, IList<PageImage> pageImages, RotationType imgRotation, string rendition = null,
				bool preserveOcrData = false, int timeSpent = 0, int numKeyStrokes = 0)
			{
				// Time and keystrokes not saved with field changes are counted on the document here.
				if (timeSpent > 0 || numKeyStrokes > 0)
				{
					SaveChanges(new ChangeContainer { DocumentId = docId, TimeSpent = timeSpent, NumKeyStrokes = numKeyStrokes });
				}

				return BatchServices.RotatePages(Info, docId, pageImages, imgRotation, rendition, preserveOcrData);
			}

			public BatchEditResults RejectPages(string docId, IEnumerable<int> pageIndexes, string rejectionNote)
			{
				return BatchServices.RejectPages(BatchId, docId, pageIndexes, rejectionNote);
			}

			public BatchEditResults UnrejectPages(string docId, IEnumerable<int> pageIndexes) { return BatchServices.UnrejectPages(BatchId, docId, pageIndexes); }

			#region Capture runtime operations

			/// <summary>
			/// The session data given when the service was created for a batch initialization.
			/// </summary>
			internal SessionData InitializationSessionData { get; set; }

			public SessionInitResult LoadBatch(BatchInitializationData data, string unloadBatchJson = null)
			{
				SessionData sessionData = InitializationSessionData ?? BatchDataAccessor.Session;
				if (data != null)
				{
					sessionData.DocumentTypeXml = data.DocumentTypeXml;
					sessionData.FolderTypeXml = data.FolderTypeXml;
				}

				SessionInitResult result = BatchServices.LoadBatch(sessionData, unloadBatchJson);
				if (BatchDataAccessor == null)
				{
					CommonInfo contextInfo = sessionData.CommonInfo;
					contextInfo.BatchId = sessionData.BatchId;
					DataAccessor = BatchDataAccessor = new BatchDataAccessor(contextInfo, initializationConfigManager);
				}

				return result;
			}

			#region Capture runtime REST operations

			public void SavePageImageMapping(string json, string originalImageRendition) { BatchServices.SavePageImageMapping(BatchId, originalImageRendition, json); }

			public BatchEditResults ReplacePage(string docId, Page page, int replaceIndex) { return BatchServices.ReplacePage(Info, docId, page, replaceIndex); }

			public Galtarix.CEBPM.ThinClient.DocumentServices.Folder SynchronizeFolderAfterReplacePages(Galtarix.CEBPM.ThinClient.DocumentServices.Folder folder, string docId, IList<int> pagesIndexesToDelete)
			{
				if (pagesIndexesToDelete != null && pagesIndexesToDelete.Count > 0)
				{
					BatchServices.DeletePages(BatchId, docId, pagesIndexesToDelete);
				}

				return BatchServices.GetFolder(Info, folder.Id);
			}

			public SessionInitResult ResumeBatch(string oldBatchId)
			{
				if (!string.IsNullOrEmpty(oldBatchId) && !string.Equals(oldBatchId, BatchId, StringComparison.OrdinalIgnoreCase))
				{
					using (IDocumentServices oldBatchServices = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentServicesFactory.GetService(oldBatchId, BatchDataAccessor.ConfigManager))
					{
						oldBatchServices.UnloadBatch(oldBatchId, SessionState.Transferred);
					}
				}

				return BatchServices.LoadBatch(InitializationSessionData ?? BatchDataAccessor.Session);
			}

			public Galtarix.CEBPM.ThinClient.DocumentServices.Folder SaveFolderHierarchy(Galtarix.CEBPM.ThinClient.DocumentServices.Folder folder, IList<string> createdDocuments)
			{
				return BatchServices.SaveFolderHierarchy(BatchId, folder, createdDocuments);
			}

			public Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier SavePageImages(string base64Image, string base64Thumbnail, string base64OriginalImage, string mimeType)
			{
				return new Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier
				{
					ImageId = BatchServices.SaveBase64Data(base64Image, mimeType),
					ThumbnailId = BatchServices.SaveBase64Data(base64Thumbnail, mimeType),
					OriginalImageId = string.IsNullOrEmpty(base64OriginalImage) ? null : BatchServices.SaveBase64Data(base64OriginalImage, mimeType),
				};
			}

			public Galtarix.CEBPM.ThinClient.DocumentServices.Document ApplyPermanentRedactions(string docId, IList<Structures.PageRectangleData> redactions)
			{
				var pageRedactions = new Dictionary<int, Structures.PageRectangles>();
				foreach (Structures.PageRectangleData redaction in redactions ?? new List<Structures.PageRectangleData>())
				{
					Structures.PageRectangles rectangles;
					if (!pageRedactions.TryGetValue(redaction.PageIndex, out rectangles))
					{
						rectangles = new Structures.PageRectangles();
						pageRedactions.Add(redaction.PageIndex, rectangles);
					}

					rectangles.Add(redaction);
				}

				using (ISdkService sdkService = DocumentServicesFactory.GetSdkDocumentService(this))
				{
					sdkService.SaveAnnotationEntitiesAndRedactImages(docId, null, null, null, pageRedactions);
				}

				return BatchServices.GetDocument(BatchId, docId);
			}

			public Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier SaveBase64Data(string base64, string mimeType, bool isDocumentSourceFile)
			{
				return isDocumentSourceFile
					? new Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier { ImageId = BatchServices.SaveBase64Data(base64, mimeType) }
					: BatchServices.SaveBase64DataWithThumbnail(base64, mimeType);
			}

			public void SaveBase64Chunk(string imageId, int chunkIndex, string base64Chunk) { BatchServices.SaveBase64Chunk(imageId, chunkIndex, base64Chunk); }

			public Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier CommitImageChunks(string imageId, string mimeType) { return BatchServices.CommitImageChunksAndThumbnail(imageId, mimeType); }

			public DocumentDataContainer GetDocumentData(string docId) { return BatchServices.GetDocumentDataContainer(BatchId, docId); }

			public Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData GetPageRendition(string docId, string pageId, string imageId, string renditionImageId, string renditionName, string desiredFormat)
			{
				string mimeType;
				System.IO.Stream data = BatchServices.GetPageRendition(BatchId, docId, pageId, string.IsNullOrEmpty(renditionImageId) ? imageId : renditionImageId, renditionName, out mimeType, desiredFormat);
				return new Galtarix.CEBPM.ThinClient.DocumentServices.Synchronization.BinaryData { Data = data, MimeType = mimeType };
			}

			public IList<Page> GetDocumentRenditionsInfo(string docId) { return BatchServices.GetDocumentRenditionsInfo(BatchId, docId); }

			public StickyNote CreateStickyNote(string docId, string pageId, StickyNote stickyNote) { return BatchServices.CreateAnnotation(Info, docId, pageId, stickyNote); }

			public StickyNote SaveStickyNote(string docId, string pageId, int stickyNoteIndex, StickyNote stickyNote) { return BatchServices.SaveAnnotation(Info, docId, pageId, stickyNoteIndex, stickyNote); }

			public bool DeleteStickyNote(string docId, string pageId, int stickyNoteIndex) { return BatchServices.DeleteAnnotation(Info, docId, pageId, stickyNoteIndex); }

			public BatchChanges GetBatchChanges(Galtarix.CEBPM.ThinClient.DocumentServices.Folder folder, bool fullBatchUpdate)
			{
				// A full update compares against the client folder without documents, so every
				// document of the batch comes back as new.
				return BatchServices.GetBatchChanges(BatchId, fullBatchUpdate ? new Galtarix.CEBPM.ThinClient.DocumentServices.Folder { Id = folder.Id } : folder);
			}

			public void UpdateStationId(string stationId) { Info.StationId = stationId; }

			#endregion

			public long GetSupportedChunkSizeInBytes(long maximumBinaryChunkSizeKb)
			{
				return maximumBinaryChunkSizeKb <= 0 ? 0 : maximumBinaryChunkSizeKb * 1024;
			}

			public ChangeContainer Interpolate(string docId, FieldIdentity fieldIdentity, int selectedIndex, int endIndex = -1, DocumentSdkHandler handler = null)
			{
				var result = BatchServices.Interpolate(BatchId, docId, fieldIdentity, selectedIndex, endIndex);
				RunAfterChange(docId, handler);
				return result;
			}

			public ValidationResults GetObjectValidationResults(IExtendedData dataObject)
			{
				var results = SharedLogic.Field.FieldLogic.GetValidationResults(dataObject);
				return new ValidationResults { BinaryResults = results.BinaryResults, TextResults = results.TextResults };
			}

			public void SaveObjectValidationResults(IExtendedData dataObject, ValidationResults validationResults)
			{
				SharedLogic.Field.FieldLogic.SaveFieldValidationData(dataObject, new FieldValidationData { ValidationResults = validationResults?.BinaryResults, TextValidationResults = validationResults?.TextResults });
			}

			/// <summary>
			/// A group applies to the documents of the types it names (to all when it names none).
			/// A table cell identity hides only its column; any other identity the whole field.
			/// </summary>
			public void ApplyFieldGroupMasks(SessionInitResult sessionInitResult, IEnumerable<MaskFieldGroup> maskFieldGroups)
			{
				if (sessionInitResult == null || maskFieldGroups == null)
				{
					return;
				}

				List<MaskFieldGroup> groups = maskFieldGroups.ToList();
				foreach (Galtarix.CEBPM.ThinClient.DocumentServices.Document document in GetLoadedDocuments(sessionInitResult))
				{
					var selectors = new Dictionary<string, HiddenFieldSelector>();
					var wholeFields = new HashSet<string>();
					IEnumerable<FieldIdentity> fieldIdentities = groups
						.Where(g => g.DocTypeIdentities == null || !g.DocTypeIdentities.Any() || g.DocTypeIdentities.Any(t => t.Id == document.TypeId))
						.SelectMany(g => (g.HiddenFieldIdentities ?? new List<FieldIdentity>()).Concat(g.MaskedFieldIdentities ?? new List<FieldIdentity>()));
					foreach (FieldIdentity fieldIdentity in fieldIdentities)
					{
						Field field = document.Fields?.FirstOrDefault(f => f.Id == fieldIdentity.FieldId);
						if (field == null)
						{
							continue;
						}

						if (!selectors.TryGetValue(field.Id, out HiddenFieldSelector selector))
						{
							selectors[field.Id] = selector = new HiddenFieldSelector(field.Id, field.Name);
						}

						ColumnMapping column = fieldIdentity.TableColumn >= 0 ? field.Table?.ColumnsMapping?.FirstOrDefault(c => c.Index == fieldIdentity.TableColumn) : null;
						if (column == null)
						{
							wholeFields.Add(field.Id);
						}
						else
						{
							selector.AddIgnoredColumn(column.Id, column.Name);
						}
					}

					foreach (string fieldId in wholeFields)
					{
						selectors[fieldId].IgnoredColumns.Clear();
					}

					if (selectors.Count > 0)
					{
						document.HiddenFields = (document.HiddenFields ?? new List<HiddenFieldSelector>()).Concat(selectors.Values).ToList();
						document.HideFieldValues(selectors.Values);
					}
				}
			}

			private static IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.Document> GetLoadedDocuments(SessionInitResult sessionInitResult)
			{
				if (sessionInitResult.Document != null)
				{
					yield return sessionInitResult.Document;
				}

				var folders = new Stack<Folder>();
				if (sessionInitResult.Folder != null)
				{
					folders.Push(sessionInitResult.Folder);
				}

				while (folders.Count > 0)
				{
					Folder folder = folders.Pop();
					foreach (var document in folder.Documents ?? new List<Galtarix.CEBPM.ThinClient.DocumentServices.Document>())
					{
						yield return document;
					}

					foreach (Folder subFolder in folder.Folders ?? new List<Folder>())
					{
						folders.Push(subFolder);
					}
				}
			}

			#endregion

			#region Page masks

			public IList<Word> GetWordsMasked(string docId, int pageIndex, string wordsId)
			{
				IList<Word> words = BatchServices.GetWords(wordsId);
				using (ISdkService sdkService = DocumentServicesFactory.GetSdkDocumentService(this))
				{
					IList<Word> maskedWords = sdkService.GetAllMaskedWords(docId, pageIndex);
					return maskedWords.Count == 0 ? words : words.Where(w => !maskedWords.Contains(w)).ToList();
				}
			}

			public System.IO.Stream GetImageMasked(string imageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null)
			{
				Tuple<string, int, Page> page = FindPageOfImage(imageId);
				if (page == null)
				{
					return BatchServices.GetImage(BatchId, imageId, out mimeType, desiredWidth, desiredHeight, desiredFormat);
				}

				using (ISdkService sdkService = DocumentServicesFactory.GetSdkDocumentService(this))
				{
					return sdkService.GetMaskedPageImage(page.Item1, page.Item3.Id, out mimeType, desiredWidth, desiredHeight, desiredFormat);
				}
			}

			/// <summary>
			/// Like the stored thumbnails, a thumbnail made from the masked image fits the thumbnail box
			/// whatever size is asked.
			/// </summary>
			public System.IO.Stream GetThumbnailImageMasked(string originalImageId, string thumbnailImageId, out string mimeType, int desiredWidth = -1, int desiredHeight = -1, string desiredFormat = null)
			{
				Tuple<string, int, Page> page = FindPageOfImage(originalImageId);
				using (ISdkService sdkService = DocumentServicesFactory.GetSdkDocumentService(this))
				{
					if (page == null || sdkService.GetAllPageMasks(page.Item1, page.Item2).Count == 0)
					{
						return BatchServices.GetImage(BatchId, thumbnailImageId, out mimeType, desiredWidth, desiredHeight, desiredFormat, true);
					}

					using (System.IO.Stream masked = sdkService.GetMaskedPageImage(page.Item1, page.Item3.Id, out mimeType))
					using (ImageFile image = Galtarix.CEBPM.ThinClient.DocumentServices.Manager.ImageManager.ConstructImageFile(masked, false))
					using (ImageFile thumbnail = Galtarix.CEBPM.ThinClient.DocumentServices.Manager.ImageManager.CreateThumbnail(image))
					{
						mimeType = string.IsNullOrEmpty(desiredFormat) ? Galtarix.CEBPM.ThinClient.DocumentServices.Manager.ImageManager.ThumbnailMimeType : Galtarix.CEBPM.ThinClient.DocumentServices.Utils.ToMimeType(desiredFormat);
						System.IO.Stream output = thumbnail.ToStream(Galtarix.CEBPM.ThinClient.DocumentServices.Utils.ToRepositoryImageFormat(mimeType, true));
						output.Position = 0;
						return output;
					}
				}
			}

			/// <summary>
			/// The document id, page index and page of the batch whose image has the given id; null
			/// when no page has it.
			/// </summary>
			private Tuple<string, int, Page> FindPageOfImage(string imageId)
			{
				IRepository repository = DataAccessor.GetRepository();
				var folderIds = new Stack<string>();
				folderIds.Push(GetBatchBaseFolderId());
				while (folderIds.Count > 0)
				{
					IFolderInfo folder = repository.GetFolderInformation(folderIds.Pop());
					if (folder == null)
					{
						continue;
					}

					foreach (string docId in folder.DocumentIds)
					{
						IList<Page> pages = GetDocument(docId, DocumentLoadFlags.Pages).Pages ?? new List<Page>();
						int index = pages.ToList().FindIndex(p => p.ImageId == imageId);
						if (index >= 0)
						{
							return Tuple.Create(docId, index, pages[index]);
						}
					}

					foreach (string subfolderId in folder.SubfolderIds)
					{
						folderIds.Push(subfolderId);
					}
				}

				return null;
			}

			#endregion

			protected override void Dispose(bool disposing)
			{
				if (disposing && batchServices != null)
				{
					batchServices.Dispose();
					batchServices = null;
				}

				base.Dispose(disposing);
			}
			#endregion

			#endregion
		}

		/// <summary>
		/// Implementation of Document Services implementing ISDKService
		/// </summary>
		internal class LocalServiceImpl : SdkServiceImpl, ILocalSdkService
		{
			/// <summary>
			/// Protected member used in the implementation of sub-classes
			/// </summary>
			protected readonly LocalContextDataAccessor _localDataAccessor;

			/// <summary>
			/// Protected member used in the implementation of sub-classes
			/// </summary>
			protected bool _ownDataLayerObject;

			/// <summary>
			/// Initializes a new instance of the <see cref="LocalServiceImpl"/> class.
			/// </summary>
			/// <param name="accessor">The data accessor implementation.</param>
			public LocalServiceImpl(LocalContextDataAccessor accessor) : base(accessor)
			{
				_localDataAccessor = accessor;
			}

            #region ILocalService
            /// <summary>
            /// Loads the specified document object to local memory
            /// Any subsequent call into the service that will change data (for example add a page to folder)
            /// Will affect the loaded object
            /// All subsequent changes made to the loaded object will remain in context as long
            /// As the service still holds a reference to the object
            /// </summary>
            /// <param name="objectId">The object id.</param>
            /// <param name="isObjectFolder">if set to <c>true</c> the object is a folder.</param>
            /// <exception cref="Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions.DataFragmentException{Galtarix.CEBPM.ThinClient.DocumentServices.DSErrorCode}">A Document Services error code. With the matching resource line formatted with the arguments</exception>
            public void BeginLocalChangesOverData(string objectId, bool isObjectFolder)
            {
                _localDataAccessor.GetLocalStorage().PopulateStorage(objectId, isObjectFolder);
                // Only this overload marks the service as owner, so only contexts loaded by Id are
                // flushed to the database in EndLocalChanges.
                _ownDataLayerObject = true;
            }

            /// <summary>
            /// Loads the specified document object to local memory
            /// Any subsequent call into the service that will change data (for example add a page to folder)
            /// Will affect the loaded object
            /// All subsequent changes made to the loaded object will remain in context as long
            /// As the service still holds a reference to the object
            /// </summary>
            /// <param name="repository">The repository.</param>
            /// <param name="document">The document.</param>
            /// <exception cref="Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions.DataFragmentException{Galtarix.CEBPM.ThinClient.DocumentServices.DSErrorCode}">A Document Services error code. With the matching resource line formatted with the arguments</exception>
            public void BeginLocalChangesOverData(IRepository repository, IDocument document)
            {
				// This overload leaves ownership unset, so EndLocalChanges clears the storage
				// without writing it back.
				_localDataAccessor.GetLocalStorage().PopulateStorage(repository, document);
            }

            /// <summary>
            /// Loads the specified folder object to local memory
            /// Any subsequent call into the service that will change data (for example add a page to folder)
            /// Will affect the loaded object
            /// All subsequent changes made to the loaded object will remain in context as long
            /// As the service still holds a reference to the object
            /// </summary>
            /// <param name="repository">The repository.</param>
            /// <param name="folder">The folder.</param>
            /// <exception cref="Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions.DataFragmentException{Galtarix.CEBPM.ThinClient.DocumentServices.DSErrorCode}">A Document Services error code. With the matching resource line formatted with the arguments</exception>
            public void BeginLocalChangesOverData(IRepository repository, IFolder folder)
            {
				_localDataAccessor.GetLocalStorage().PopulateStorage(repository, folder);
            }

            /// <summary>
            /// Returns the object loaded to local context with BeginLocalChangesOverData
            /// </summary>
            /// <returns></returns>
            /// <exception cref="DataFragmentException{DSErrorCode}">A Document Services error code.
            /// With the matching resource line formatted with the arguments</exception>
            public IDocument GetLocalContextDocument()
            {
                return _localDataAccessor.GetLocalStorage().GetDocumentFromStorage();
            }

            /// <summary>
            /// Returns the object loaded to local context with BeginLocalChangesOverData
            /// </summary>
            /// <returns></returns>
            /// <exception cref="DataFragmentException{DSErrorCode}">A Document Services error code.
            /// With the matching resource line formatted with the arguments</exception>
            public IFolder GetLocalContextFolder()
            {
                return _localDataAccessor.GetLocalStorage().GetFolderFromStorage();
            }


            /// <summary>
            /// Ends the local changes.
            /// Causes the storage to save the cached data back to the database (if this was the original requestor) and release the cache storage
            /// Any other document service reference still in instance will be shut down and loose all their loaded data
            /// </summary>
            /// <returns></returns>
            public void EndLocalChanges()
            {
				ILocalContextStorage storage = _localDataAccessor.GetLocalStorage();
                // Storage is cleared in every case, but it is flushed only when this service
                // loaded the object by Id; a flush failure skips the clear.
                if (_ownDataLayerObject)
                {
                    storage.FlushStorageToDatabase();
                }
                storage.ClearStorage();
            }


			#endregion

		} 

		#endregion


	}
}
