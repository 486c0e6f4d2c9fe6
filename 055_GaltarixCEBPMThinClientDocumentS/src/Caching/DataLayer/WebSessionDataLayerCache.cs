using System;
using System.Collections.Generic;
using System.Web;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer
{
	/// <summary>
	/// The cache for a particular web session containing the base folders and documents
	/// </summary>
	internal class WebSessionDataLayerCache : IDataLayerCache
   {
      /// <summary>
      /// One logger is shared by every session cache instance; each call checks IsInformation first
      /// so the message string is only built when informational logging is on.
      /// </summary>
      private static readonly Logger Logger = Logger.GetInstance();

		/// <summary>
		/// Default constructor. It should only be called internally because
		/// <see cref="DataLayerCacheManager"/>
		/// will be used to instantiate this class.
		/// </summary>
		internal WebSessionDataLayerCache()
		{
         if (Logger.IsInformation())
            Logger.LogInfo("WebSessionDataLayerCache ctor");
		}

		/// <summary>
		/// Put the base folder in the data layer cache
		/// </summary>
		/// <param name="baseFolder">the base folder</param>
      /// <param name="includeDocs">include documents in the folder hierarchy</param>
      /// <param name="persistOnlyToMemCache">only to memory cache</param>
		/// <returns>a list of document IDs from the base folder</returns>
      public ICollection<string> PutBaseFolder(IFolder baseFolder, bool includeDocs = true,
         bool persistOnlyToMemCache = false)
		{
         if (Logger.IsInformation())
            Logger.LogInfo($"{nameof(WebSessionDataLayerCache)}.{nameof(PutBaseFolder)} => baseFolder=[{baseFolder.Id}, {baseFolder.LockedBy}]");

			// The folder object itself is stored under its own ID, so documents, locks and names
			// are read later from this same reference and no separate list of document IDs is
			// kept.
			HttpContext.Current.Session[baseFolder.Id] = baseFolder;

			// we don't need to return the doc IDs since we are saving the IFolderEN directly.
			return Utils.EMPTY_STRING_LIST;
		}

		/// <summary>
		/// Get the base folder stored in the cache with the specified ID.
		/// </summary>
		/// <param name="id">the base folder ID</param>
		/// <returns>the base folder or null if not found</returns>
      public IFolder GetBaseFolder(string id)
		{
         // A missing key, or a key holding an object that is not an IFolder (such as a document
         // stored under that ID), yields null rather than an exception.
         IFolder baseFolder = HttpContext.Current.Session[id] as IFolder;

         if (Logger.IsInformation())
            Logger.LogInfo($"{nameof(WebSessionDataLayerCache)}.{nameof(GetBaseFolder)} => id={id} RETURNING [{(baseFolder != null ? baseFolder.Id : "NULL")}, {baseFolder?.LockedBy}]");

         return baseFolder;
		}

      /// <summary>
      /// A call to retrieve base folder, documents might not be included when original folder.PullDocuments() was called.
      /// This function make sure that when the base folder is obtained from cache the documents are included and it does not need to go back
      /// to database.
      /// </summary>
      /// <param name="id">folder id</param>
      /// <param name="docIds">document IDs for the base folder</param>
      /// <returns>base folder when found</returns>
      public IFolder GetBaseFolder(string id, ICollection<string> docIds)
      {
         // Documents are reached through the stored folder object, so docIds is not needed here
         // and is ignored.
         return GetBaseFolder(id);
      }

		/// <summary>
		/// Remove the base folder with the specified ID from the cache.
		/// </summary>
		/// <param name="id">the base folder ID</param>
		/// <param name="docIds">pass a list containing document IDs which can be removed in case it is not contained in the Session cache</param>
      /// <param name="persistOnlyToMemCache">only to memory cache</param>
      public void RemoveBaseFolder(string id, ICollection<string> docIds = null, bool persistOnlyToMemCache = false)
		{
         if (Logger.IsInformation())
            Logger.LogInfo($"{nameof(WebSessionDataLayerCache)}.{nameof(RemoveBaseFolder)} => id={id}");

			// Only the folder entry is removed; documents stored separately under their own IDs
			// stay in the session.
			HttpContext.Current.Session.Remove(id);
		}

		/// <summary>
		/// Put the document in the data layer cache
		/// </summary>
		/// <param name="doc">the document</param>
      /// <param name="persistOnlyToMemCache">only to memory cache</param>
      public void PutDocument(IDocument doc, bool persistOnlyToMemCache = false)
		{
         if (Logger.IsInformation())
            Logger.LogInfo($"{nameof(WebSessionDataLayerCache)}.{nameof(PutDocument)} => doc=[{doc.Id}, {doc.LockedBy}]");

         // Folders and documents share one session key space, so a document whose ID equals a
         // folder ID replaces that folder entry.
         HttpContext.Current.Session[doc.Id] = doc;
		}

		/// <summary>
		/// Get the document stored in the cache with the specified ID.
		/// If the base folder ID is specified, then the base folder should
		/// be checked first, otherwise, just get the document from the
		/// cache based on the document ID.
		/// </summary>
		/// <param name="id">the document ID</param>
		/// <param name="baseId">the base folder ID where the document may exist</param>
		/// <returns></returns>
      public IDocument GetDocument(string id, string baseId)
		{
			IFolder baseFolder;
			return GetDocument(id, out baseFolder, baseId);
		}

		/// <summary>
		/// Get the document stored in the cache with the specified ID.
		/// </summary>
		/// <param name="id">the document ID</param>
		/// <param name="dlBase">the base IFolderEN object of the specified document ID</param>
		/// <param name="baseId">the base folder ID</param>
		/// <returns>the document if found, otherwise, null</returns>
		public IDocument GetDocument(string id, out IFolder dlBase, string baseId)
		{
         dlBase = null;
         IDocument doc;
			// With a base folder ID only the folder tree is searched, and a document stored on its
			// own under its ID is not found; a missing base folder gives null.
			if (String.IsNullOrEmpty(baseId))
			{
            // no base folder id, just check to see if document is in the session cache
				doc = HttpContext.Current.Session[id] as IDocument;
			}
			else
			{
            // check to see if base folder is in the session cache
				dlBase = HttpContext.Current.Session[baseId] as IFolder;
				// if we have a base folder, search base folder tree for the document id
				doc = dlBase?.FindDocument(id);
			}

         if (Logger.IsInformation())
            Logger.LogInfo($"{nameof(WebSessionDataLayerCache)}.{nameof(GetDocument)} => id={id} : baseId={baseId} RETURNING [{(doc != null ? doc.Id : "NULL")}, {doc?.LockedBy}]");

         return doc;
		}

		/// <summary>
		/// Remove the document with the specified ID from the cache.
		/// </summary>
		/// <param name="id">the document ID</param>
      /// <param name="persistOnlyToMemCache">only to memory cache</param>
      public void RemoveDocument(string id, bool persistOnlyToMemCache = false)
		{
         if (Logger.IsInformation())
            Logger.LogInfo($"{nameof(WebSessionDataLayerCache)}.{nameof(RemoveDocument)} => id={id}");

         HttpContext.Current.Session.Remove(id);
		}

		/// <summary>
		/// Dispose of any unmanaged resources
		/// </summary>
      public void Dispose()
		{
		}
	}
}
