using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching.DataLayer {
    
    /// <summary>
    /// Defines the set of logic cache operation for dataLayer objects
    /// </summary>
    internal interface IDataLayerCache : IDisposable {

        /// <summary>
        /// Cache a base folder hierarchy in order to be able to retrieve it again later.
        /// </summary>
        /// <param name="baseFolder">Base folder to cache (including the children hierarchy).</param>
        /// <param name="includeDocs">If set to true documents are included inside folders.</param>
        /// <param name="persistOnlyToMemCache">If set to true item is added just to memory cache. Database cache is updated on demand.</param>
        /// <returns>List of document ids included inside of folders.</returns>
        ICollection<string> PutBaseFolder(IFolder baseFolder, bool includeDocs = true, bool persistOnlyToMemCache = false);

        /// <summary>
        /// Retrieves a folder hierarchy from cache.
        /// </summary>
        /// <param name="id">Identifier of the base folder.</param>
        /// <returns>Folder with full children hierarchy. Children's contents depends on what we cached (documents are included only if we cached them as well). In case that item
        ///           is not found on the cache, null is returned.
        /// </returns>
        IFolder GetBaseFolder(string id);

        /// <summary>
        /// Retrieves a folder by id including its sub folders bu  not documents
        /// </summary>
        /// <param name="id">Folder identifier.</param>
        /// <param name="docIds">If not null, the function will fill this collection with all document identifiers from base folder.</param>
        /// <returns>Sub folders inside of folder</returns>
        IFolder GetBaseFolder(string id, ICollection<string> docIds );

        /// <summary>
        /// Removes a base folder + hierarchy of child from cache.
        /// </summary>
        /// <param name="id">Identifier of the base folder.</param>
        /// <param name="docIds">List of all document ids inside base folder that will be removed from cache aswell.</param>
        /// <param name="persistOnlyToMemCache">If set to true item is removed just from memory cache. Database cache is updated on demand.</param>
        void RemoveBaseFolder(string id, ICollection<string> docIds = null, bool persistOnlyToMemCache = false);


        /******************** DOCUMENTS **********************/
        /// <summary>
        /// Cache a single document.
        /// </summary>
        /// <param name="doc">Document to cache.</param>
        /// <param name="persistOnlyToMemCache">If set to true item is added just to memory cache. Database cache is updated on demand.</param>
        void PutDocument(IDocument doc, bool persistOnlyToMemCache = false);

        /// <summary>
        /// Retrieves a document from cache, taking pages from parent folder (baseFolder parameter).
        /// </summary>
        /// <param name="id">Identifier of the document.</param>
        /// <param name="baseId">Identifier of the parent folder (of the document located in cache).</param>
        /// <returns>Document with pages associated from parent folder.</returns>
        IDocument GetDocument(string id, string baseId = null);

        /// <summary>
        /// Retrieves a document and its parent folder from cache.
        /// </summary>
        /// <param name="id">Identifier of the document.</param>
        /// <param name="dlBase">Parent folder of document.</param>
        /// <param name="baseId">Identifier of the parent folder (of the document located in cache).</param>
        /// <returns>Document with pages associated empty.</returns>
        IDocument GetDocument(string id, out IFolder dlBase, string baseId);

        /// <summary>
        /// Removes a document from cache.
        /// </summary>
        /// <param name="id">Identifier of the document.</param>
        /// <param name="persistOnlyToMemCache">If set to true item is removed just from memory cache. Database cache is updated on demand.</param>
        void RemoveDocument(string id, bool persistOnlyToMemCache = false);
    }
}
