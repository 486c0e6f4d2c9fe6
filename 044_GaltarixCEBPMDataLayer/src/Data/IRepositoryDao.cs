/*
 * Declares repository-wide data access keyed by nullable Guid, adding bulk document moves and
 * deletes plus a document type existence check.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data
{
    /// <summary>
    /// Manging repostiory operations.
    /// </summary>
    internal interface IRepositoryDao: IGenericDao<RepositoryEntity,Guid?>
    {
        /// <summary>
        /// Document ids are Guids here, while the target folder id is a string.
        /// </summary>
        void MoveDocuments(IEnumerable<Guid> docIds, string targetFolderId, int targetIndex);
        void DeleteDocuments(IEnumerable<Guid> docIds,Guid parentId);
        bool CheckDocumentTypeExistence(IEnumerable<IDocumentType> docTypes);
    }
}
