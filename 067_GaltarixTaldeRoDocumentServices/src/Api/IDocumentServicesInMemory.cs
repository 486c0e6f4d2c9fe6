/*
 * Works on folder data held in memory: it creates documents there, serializes the folder data out
 * and back in (optionally with a lock id), and commits it to the database.
 */
using System.Collections.Generic;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    public interface IDocumentServicesInMemory
    {
        void CommitToDatabase();

        SerializedFolderData Serialize();

        void Deserialize(SerializedFolderData serializedFolderData, string lockId = null);

        /// <summary>
        /// Takes the same parameters as ISdkService.CreateDocuments, except the parent id.
        /// </summary>
        IEnumerable<DocumentIdentity> CreateDocumentsInMemory(string folderTypeXml, IEnumerable<FieldIdentityValuePair> folderProps, IEnumerable<DocumentDataInput> documentDataList, int insertIndex = -1);
    }
}
