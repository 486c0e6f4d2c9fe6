using System.ServiceModel;
using DalsaTix.Integration.Common.ErrorHandling;
using Agility.Sdk.Model.CaseProcesses;
using Agility.Sdk.Model.VirtualFolders;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// Provides functionality to performas operations on virtual folder structure that can hold documents and other folder folders. Operations can be performed at base folder level or on any child folder.
    /// </summary>
    [ServiceContract(Name = "IVirtualFolderService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IVirtualFolderService
    {
        /// <summary>
        /// <para>Adds document to a virtual folder identifed by a case and folder id.The content of the virtual folders stored at case level. Therefore, the folder id identies a container that is part of a case.</para>
        /// <para>Application is resposible for providing case identity and folder id. </para>
        /// </summary>
        /// <param name="sessionId">Session Id. Cannot be null</param>
        /// <param name="caseJobIdentity">Case identity and cannot be null. </param>
        /// <param name="folderId">Folder id that must exists and cannot be null.</param>
        /// <param name="virtualFolderDocument">Document information to add. Cannot be null. </param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddDocumentToVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, VirtualFolderDocument virtualFolderDocument);

        /// <summary>
        /// <para>Adds a folder to an existing parent folder. To add virtual folder at base folder, folder id should be same as the root folder id and the new folder will be added at base folder.</para>
        /// <para>Parent folder will always be overriden unless raiseErrorIfExist is set to true.<note> By overiding, we necessarily mean the new set of documents.</note></para>
        /// </summary>
        /// <param name="sessionId">Session Id. Cannot be null</param>
        /// <param name="caseJobIdentity">Case identity and cannot be null. </param>
        /// <param name="existingFolderId">Parent folder id that must exists and cannot be null.</param>
        /// <param name="newFolderName">Name of the new folder. Cannot be null</param>
        /// <param name="raiseErrorIfExist">True to raise an exception if the folder already exists otherwise existing folder will be overriden with new set of contents.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddFolderToVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string existingFolderId, string newFolderName, bool raiseErrorIfExist);

        /// <summary>
        /// Deletes a document from a virtual folder.  
        /// </summary>
        /// <param name="sessionId">Session Id.Cannot be null</param>
        /// <param name="caseJobIdentity">Case identity and cannot be null.</param>
        /// <param name="folderId">Folder id that must be valid and cannot be null.</param>
        /// <param name="documentReference">Document reference identifying the document to remove from the folder.</param>
        /// <param name="raiseErrorIfDoesNotExist">True to raise an exception if the document does not exist. False to return quitely</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteDocumentFromVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, string documentReference, bool raiseErrorIfDoesNotExist);

        /// <summary>
        /// <para>Deletes a child folder. To delete virtual folder at base folder, folder id should be same as the root folder id and the the child folder will be deleted at base folder.</para>
        /// For example, base folder contains folder folds A, B and C. C further contains D, E and F. Deleting a child folder provides an ability to delete of folders D, E and F.
        /// </summary>
        /// <param name="sessionId">Session Id. Cannot be null</param>
        /// <param name="caseJobIdentity">Case identity and cannot be null. </param>
        /// <param name="folderId">Child folder identity that must exists and cannot be null.</param>
        /// <param name="raiseErrorIfDoesNotExist">True to raise an execption if the folder does not exist otherwise silenty return.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteFolderFromVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, bool raiseErrorIfDoesNotExist);

        /// <summary>
        /// <para>Gets all content (documents, sub folders) associated with a virtual folder. To retrive folder content of the base folder include, folder id should be same as the root folder id.</para>
        /// </summary>
        /// <param name="sessionId">Session Id. Cannot be null.</param>
        /// <param name="caseJobIdentity">Case identity and cannot be null. </param>
        /// <param name="folderId">Folder id that must exists and cannot be null.</param>
        /// <param name="recursive">True to include all content of a sub folder include all documents. False will return content at specified folder level only.</param>
        /// <param name="contentToReturn">1 only for docs, 2 only folders, 3 both </param>
        /// <returns>VirtualFolderContentCollection. Cannot be null</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VirtualFolderContentCollection GetVirtualFolderContents(string sessionId, CaseIdentity caseJobIdentity, string folderId, bool recursive, short contentToReturn);

        /// <summary>
        /// <para>Updates document in a  virtual folder.</para>
        /// </summary>
        /// <param name="sessionId">Session Id. Cannot be null</param>
        /// <param name="caseJobIdentity">Case identity and cannot be null.</param>
        /// <param name="folderId">Folder id that must be valid and cannot be null.</param>
        /// <param name="virtualFolderDocument">Document information that must be valid and cannot be null.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateDocumentInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, VirtualFolderDocument virtualFolderDocument);

        /// <summary>
        /// <para>Renames a folder in a virtual folder. To rename a folder at base folder level use the root folder id.</para>
        /// </summary>
        /// <param name="sessionId">Session Id. Cannot be null</param>
        /// <param name="caseJobIdentity">Case identity and cannot be null. </param>
        /// <param name="folderId">Folder id that must exists and cannot be null.</param>
        /// <param name="newFolderName">New name of the folder. Cannot be null.</param>
        /// <param name="raiseErrorIfDoesNotExist">True to raise an exception if the folder does not exist otherwise silenty return.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void RenameFolderInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, string folderId, string newFolderName, bool raiseErrorIfDoesNotExist);

        /// <summary>
        /// Finds documents in a virtual folder to which it has been added via the <see cref="AddDocumentToVirtualFolder"/>
        /// </summary>
        /// <param name="sessionId">An active Session Id required for validation purposes. Cannot be null</param>
        /// <param name="caseJobIdentity">Identity of the case. Cannot be null and must be an active case</param>
        /// <param name="virtualFolderDocumentFilter">Search filter to use to search. Cannot be null</param>
        /// <returns>VirtualFolderContentCollection. Cannot be null</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VirtualFolderContentCollection FindDocumentsInVirtualFolder(string sessionId, CaseIdentity caseJobIdentity, VirtualFolderDocumentFilter virtualFolderDocumentFilter);
    }
}
