/*
 * Declares data access for document entities keyed by nullable Guid: besides the generic
 * operations, it loads details, info, fields, extensions and collections separately, and checks
 * hierarchy availability for a given lock mode.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data
{
    internal interface IDocumentDao:IGenericDao<DocumentEntity,Guid?>
    {
        bool IsHierarchyAvailable(DocumentEntity entity, DocumentLockType lockMode);
        void LoadDetails(DocumentEntity entity);
        IEnumerable<DocumentEntity> FindById(IEnumerable<Guid> idList);
        DocumentEntity LoadDocumentInfo(Guid? id);
        IField LoadField(Guid? documentId, string fieldId);
        IEnumerable<IField> LoadFields(Guid? documentId);
        IEnumerable<DocumentEntity> LoadDocumentsForFolder(Guid? folderId);
        IEnumerable<ExtensionEntity> LoadExtensions(Guid? objectId);
        /// <summary>
        /// Returns a document entity and also reports through the out flag whether that entity is
        /// attached.
        /// </summary>
        DocumentEntity LoadCollections(DocumentEntity entity, out bool attached);
    }
}
