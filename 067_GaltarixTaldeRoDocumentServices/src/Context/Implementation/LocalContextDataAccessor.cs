/*
 * Serves documents and folders from a local context storage first. When an item isn't held there,
 * it falls back to a data-layer accessor that is built lazily over a database repository. Reads
 * check the storage's own document, then search the tree under its root folder. Saves write back
 * into the storage when the item sits under that root, and otherwise commit the item directly. The
 * database repository and the data-layer accessor are each created on first need and then reused,
 * and disposing this object disposes the storage it was given.
 */
using System;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Galtarix.TaldeRo.DocumentServices.Reporting;

namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation
{
	internal class LocalContextDataAccessor : IDataAccessor, IDisposable
	{
		#region Properties

		public CommonInfo ContextInfo { get; set; }

		#endregion

		#region Members

		private IRepository _databaseRepository;
		private readonly ILocalContextStorage _storage;
		private readonly ConfigurationManager _configManager;
		private DataLayerAccessor _dataLayerAccessor;
		#endregion

		public LocalContextDataAccessor(ILocalContextStorage storage, ConfigurationManager configManager)
		{
			_storage = storage;
			_configManager = configManager;
		}
		public IRepository GetRepository()
		{
			return _storage.GetRepository();
		}

		public IRepository GetDbRepository()
		{
			// The cache is filled only when the storage repository is in-memory, so for other
			// repositories this check runs again on every call and the storage repository is
			// returned.
			if (_databaseRepository == null) //Remote, Hybrid In-Memory
			{
				if (GetRepository().IsInMemory())
				{
					_databaseRepository = RepositoryHelper.ContructRepository(_configManager,
						RepositoryHelper.GetRepositoryName(_configManager));
				}
			}
			return _databaseRepository ?? GetRepository();
		}

		public string GetContextKey()
		{
			return _storage.GetStorageKey();
		}

		internal ILocalContextStorage GetLocalStorage()
		{
			return _storage;
		}

		public IDocument GetDocument(string id, DocumentLoadOptions docLoadOptions)
		{
			using (new ScopeLog("LocalContextDataAccessor.GetDocument: id={0}", id))
			{
				// Null here means the id matched neither the storage's document nor any document
				// in the stored folder tree, so the data layer is asked instead.
				IDocument document = GetDocumentFromStorage(id);
				if (document == null)
				{
					document = this.GetDataLayerAccess().GetDocument(id, docLoadOptions);
				}
				return document;
			}
		}

		public IDocumentInfo GetDocumentInformation(string id)
		{
			using (new ScopeLog("LocalContextDataAccessor.GetDocumentInformation: id={0}", id))
			{
				IDocumentInfo document = GetDocumentFromStorage(id);
				if (document == null)
				{
					document = this.GetDataLayerAccess().GetDocumentInformation(id);
				}
				return document;
			}
		}

		public IDocument SaveDocument(IDocument document, SaveOptions options)
		{
			using (new ScopeLog("LocalContextDataAccessor.SaveDocument: id={0}", document.Id))
			{
				// A document held directly by the storage is simply replaced there; the folder
				// walk below applies only to documents the storage doesn't hold.
				IDocument documentFromStorage = _storage.GetDocumentFromStorage(document.Id);
				if (documentFromStorage != null)
					_storage.SaveDocumentToStorage(document);
				else
				{
					IFolder folderFromStorage = _storage.GetFolderFromStorage();
					if (folderFromStorage != null)
					{
						IFolder temp = folderFromStorage;
						IFolder doc = document.ParentFolder;
						while (doc != null && doc.Id != null && !doc.Id.Equals(temp.Id)) doc = doc.ParentFolder;
						// A non-null result means the document belongs to the stored tree, so that
						// folder is saved to storage. If the chain ran out, the document is
						// committed only when it is locked.
						if (doc != null)
							_storage.SaveFolderToStorage(doc);
						else if (document.Locked)
							document.Commit();
					}
					else
					{
						document.Commit();
					}
				}
				return document;
			}
		}

		public IFolder GetFolder(string id, FolderLoadOptions folderLoadOptions)
		{

			using (new ScopeLog("LocalContextDataAccessor.GetFolder: id={0}", id))
			{
				IFolder folder = GetFolderFromStorage(id);
				if (folder != null) return folder;
				LogTool.LogDebug("Folder isn't in the cache, retrieving for repository");
				return this.GetDataLayerAccess().GetFolder(id, folderLoadOptions);
			}
		}

		public IFolderInfo GetFolderInformation(string id)
		{
			using (new ScopeLog("LocalContextDataAccessor.GetFolderInformation: id={0}", id))
			{
				IFolderInfo folderInfo = GetFolderFromStorage(id);
				if (folderInfo == null)
				{
					folderInfo = this.GetDataLayerAccess().GetFolderInformation(id);
				}
				return folderInfo;
			}
		}

		public IFolder SaveFolder(IFolder folder, SaveOptions options)
		{
			using (new ScopeLog("LocalContextDataAccessor.SaveFolder: id={0}", folder.Id))
			{
				IFolder folderFromStorage = _storage.GetFolderFromStorage();
				if (folderFromStorage != null)
				{
					IFolder doc = folder;
					while (doc != null && doc.Id != null && !doc.Id.Equals(folderFromStorage.Id)) doc = doc.ParentFolder;
					if (doc != null)
						_storage.SaveFolderToStorage(doc);
					else folder.Commit();
				}
				else
				{
					folder.Commit();
				}
				return folder;
			}
		}

		public ReportingSupport GetReportingSupport()
		{
			return new DataLayerContextReportingSupport();
		}

		#region Private Methods


		/// <param name="folderId">Requested folder id</param>
		/// <returns>Requested folder or <c>null</c> if it is not in the storage.</returns>
		private IFolder GetFolderFromStorage(string folderId)
		{
			IFolder folderFromStorage = _storage.GetFolderFromStorage();
			// When the root's id differs from the requested one, the subtree is searched; null
			// results either when no root is stored or when the search finds nothing.
			if (folderFromStorage != null && !folderFromStorage.Id.Equals(folderId))
				folderFromStorage = folderFromStorage.FindSubfolder(folderId);
			return folderFromStorage;
		}

		/// <param name="docId">Requested doc id</param>
		/// <returns>Requested document or <c>null</c> if it is not in the storage.</returns>
		private IDocument GetDocumentFromStorage(string docId)
		{
			IDocument documentFromStorage = _storage.GetDocumentFromStorage(docId);
			if (documentFromStorage == null)
			{
				IFolder fold = _storage.GetFolderFromStorage();
				if (fold != null)
					documentFromStorage = fold.FindDocument(docId);
			}
			return documentFromStorage;
		}

		/// <returns>DataAccessor that routes the requests directly to the data layer</returns>
		private IDataAccessor GetDataLayerAccess()
		{

			// Created on the first fallback; the repository chosen by GetDbRepository at that
			// moment stays in use for the life of this accessor.
			if (_dataLayerAccessor == null)
				_dataLayerAccessor = new DataLayerAccessor(GetDbRepository());
			return _dataLayerAccessor;
		}



		#endregion

		#region Implementation of IDisposable

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_storage.Dispose();
			}
		}

		#endregion
	}
}
