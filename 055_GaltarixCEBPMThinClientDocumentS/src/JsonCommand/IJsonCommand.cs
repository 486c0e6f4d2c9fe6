using Galtarix.CEBPM.DataLayer.Api;
using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.JsonCommand
{
    /// <summary>
    /// Interface to access for json/dct command.
    /// </summary>
    internal interface IJsonCommand
    {
        /// <summary>
        /// Sets the json/dct command that have the cached id's or the values.
        /// </summary>
        /// <param name="json">json/dct command string representation.</param>
        void setJson(string json);

        /// <summary>
        /// If there are set ids in the json command then returns the document id's
        /// otherwise returns the null.
        /// </summary>
        IEnumerable<string> GetDocumentIds();

        /// <summary>
        /// If there are cached ids in the json command then returns the page count of all those cached documents
        /// otherwise returns the 0.
        /// </summary>
        /// <returns></returns>
        int GetPageCount();

        /// <summary>
        /// Replaces the id on the cached places in the json command with the cache key and 
        /// stores it in the cache.
        /// </summary>
        /// <param name="sessionData">session data</param>
        /// <param name="dlFolder">Folder data layer</param>
        void UpdateFolder(SessionData sessionData, IFolder dlFolder);

        /// <summary>
        /// Replaces the id on the cached places in the json command with the cache key and 
        /// stores it in the cache.
        /// </summary>
        /// <param name="sessionData">session data</param>
        /// <param name="dlDocument">Document data layer</param>
        void UpdateDocument(SessionData sessionData, IDocument dlDocument);
    }
}
