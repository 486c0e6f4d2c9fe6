/*
 * Thin static wrappers over the repository of the given data accessor. Each call fetches the
 * repository from the accessor and either builds a new MaintenanceManager on it or calls the
 * repository directly, passing the arguments on unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Manager;
using Galtarix.TaldeRo.DocumentServices.Context;

namespace Galtarix.TaldeRo.DocumentServices.Api.Implementation
{
    /// <summary>
    /// The maintenance operations of the service over the repository of a data accessor.
    /// </summary>
    internal static class MaintenanceServiceImpl
    {
        internal static IEnumerable<DocumentIdentity> FindDocuments(IDataAccessor accessor, DateTime fromTime, int maxDocumentCount)
        {
            // A new manager is made for each call over the accessor's current repository, so no
            // manager state carries over between calls.
            return new MaintenanceManager(accessor.GetRepository()).FindDocuments(fromTime, maxDocumentCount);
        }

        internal static void DeleteFolderDocuments(IDataAccessor accessor, string folderId, IEnumerable<string> docIds)
        {
            new MaintenanceManager(accessor.GetRepository()).DeleteFolderDocuments(folderId, docIds);
        }

        /// <summary>
        /// Each identity is a document type id with its version.
        /// </summary>
        internal static bool CheckDocumentTypeExistence(IDataAccessor accessor, IEnumerable<Tuple<string, double>> documentTypeIdentities)
        {
            // Each tuple becomes an entity, e.g. ("A1", 2.0) gives Id "A1" and Version 2.0; ToList
            // runs the projection before the repository is asked.
            var docTypes = documentTypeIdentities.Select(t => new DocumentTypeEntity { Id = t.Item1, Version = t.Item2 }).ToList();
            return accessor.GetRepository().CheckDocumentTypeExistence(docTypes);
        }
    }
}
