/*
 * Declares data access for page entities keyed by nullable Guid, adding loads of a document's
 * pages and an object's extensions.
 */
using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Data
{
    internal interface IPageDao: IGenericDao<PageEntity,Guid?>
    {
        IEnumerable<PageEntity> LoadPagesForDocument(Guid? documentId);
        IEnumerable<ExtensionEntity> LoadExtensions(Guid? objectId);
    }
}
