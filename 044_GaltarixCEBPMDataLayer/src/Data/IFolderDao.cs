/*
 * Declares data access for folder entities keyed by nullable Guid at several load depths: full
 * details, details without documents or without document collections, hierarchy info, and single
 * fields, subfolders or extensions by folder id.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data
{
    internal interface IFolderDao: IGenericDao<FolderEntity,Guid?>
    {
        bool IsHierarchyAvailable(FolderEntity entity,FolderLockType lockMode);
        void LoadDetails(FolderEntity entity);
        /// <summary>
        /// Unless the caller passes false, markDocumentsAsReadOnly is true.
        /// </summary>
        void LoadDetailsWithoutDocuments(FolderEntity entity, bool markDocumentsAsReadOnly = true);
        void DeleteRootFolder(FolderEntity entity);
        FolderEntity LoadHierarchyInfo(Guid? folderId);
        IField LoadField(Guid? folderId, string fieldId);
        IEnumerable<IField> LoadFields(Guid? folderId);
        IEnumerable<FolderEntity> LoadSubfoldersForFolder(Guid? folderId);
        IEnumerable<ExtensionEntity> LoadExtensions(Guid? objectId);
        void LoadDetailsWithoutDocumentCollections(FolderEntity entity);
    }
}
