using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data
{
    /// <summary>
    /// Interface for dao that serves RepositoryObjects
    /// </summary>
    internal interface IRepositoryObjectDao
    {
        /// <summary>
        /// Find objects giving their identifiers
        /// </summary>
        /// <param name="ids">identifiers</param>
        /// <returns>objects</returns>
        IEnumerable<TObject> FindObjects<TObject>(IEnumerable<Guid> ids) where TObject : RepositoryObjectEntity;

        /// <summary>
        /// Find documents by identifiers
        /// </summary>
        /// <param name="ids">identifiers</param>
        /// <returns>found documents</returns>
        IEnumerable<DocumentEntity> FindDocuments(IEnumerable<Guid> ids);
    }
}
