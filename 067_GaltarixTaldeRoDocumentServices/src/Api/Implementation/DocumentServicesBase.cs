using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.TaldeRo.DocumentServices.Context;
using Galtarix.TaldeRo.DocumentServices.Context.Implementation;
using System;
using DocumentLoadOptions = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentLoadOptions;
using FolderLoadOptions = Galtarix.CEBPM.ThinClient.DocumentServices.FolderLoadOptions;

namespace Galtarix.TaldeRo.DocumentServices.Api.Implementation
{
  /// <summary>
  /// Takes ownership of the accessor it is given and disposes it along with itself.
  /// </summary>
  internal abstract class DocumentServicesBase : IDocumentServicesBase, IDisposable
  {
    internal IDataAccessor DataAccessor { get; private protected set; }

    /// <summary>
    /// The caller's context (reporting and activity data); null when none was given.
    /// </summary>
    internal ContextData Context { get; set; }

    /// <summary>
    /// False for a service that shares another service's accessor: disposing it leaves the accessor
    /// to its owner.
    /// </summary>
    internal bool OwnsAccessor { get; set; } = true;

    protected DocumentServicesBase(IDataAccessor accessor)
    {
      DataAccessor = accessor;
    }

    #region IDocumentServicesBase members

    /// <summary>
    /// <c>GetDocument(docId)</c> (<see cref="Document"/>) gets the specified Document from a Case or child Process Instance in TaldeRo Repository.
    /// The ID of the specified Document should use the default GUID format without curly braces and with the dash characters. Such as:
    /// <code>15adb8ec-5154-4371-95fd-df0ffee7a142</code>
    /// </summary>
    /// <param name="docId">The Document Id</param>
    /// <param name="loadFlags">Options for loading Document.</param>
    /// <returns><see cref="Document"/></returns>
    /// <exception cref="ArgumentException">If the specified Document ID is not valid then the exception is thrown.</exception>
    /// <exception cref="DocumentServicesException">Reflects the DataLayer and application errors. If the specified Document ID is not found then <see cref="DSErrorCode"/> is DOCUMENT_RETRIEVE_FAILED (169).</exception>
    /// <exception cref="TaldeRoException">The basic DataLayer exception that could be thrown while operating with ImagingSession and any of its methods.</exception>
    public Document GetDocument(string docId, DocumentLoadFlags loadFlags = DocumentLoadFlags.All)
    {
      return ApiBuilder.DefineDocumentOperation<Document>(DataAccessor, DSErrorCode.DOCUMENT_RETRIEVE_FAILED, "GetDocument() for docId = '{0}'", docId)
        .WithValidation(check => check.Parameter(docId, nameof(docId)).IsValidId())
        .AsReadOnly()
        .WithLoadOptions(loadFlags)
        .ProcessDocument(docId, doc =>
        {
          return new Document(doc, DataAccessor.ContextInfo.ActivityType, GetDocumentLoadingOptions(), true);
        })
        .Run();
    }

    /// <summary>
    /// <c>GetFolder(folderId, loadFlags)</c> (<see cref="Folder"/>) gets the specified Folder from TaldeRo Repository.
    /// The format of the specified Folder ID is <c>{folderType}.{folderIndex}</c>.
    /// </summary>
    /// <param name="folderId">The Folder Id</param>
    /// <param name="loadFlags">Options for loading Folder.</param>
    /// <returns><see cref="Folder"/></returns>
    /// <exception cref="ArgumentException">If the specified ID is not valid then the exception is thrown.</exception>
    /// <exception cref="DocumentServicesException">Reflects the DataLayer and application errors. If the specified Folder is not found then <see cref="DSErrorCode"/> is FOLDER_RETRIEVE_FAILED (179).</exception>
    /// <exception cref="TaldeRoException">The basic DataLayer exception that could be thrown while operating with ImagingSession and any of its methods.</exception>
    public Folder GetFolder(string folderId, FolderLoadFlags loadFlags = FolderLoadFlags.All)
    {
      return ApiBuilder.DefineFolderOperation<Folder>(DataAccessor, DSErrorCode.FOLDER_RETRIEVE_FAILED, "GeFolder() for folderId = '{0}'", folderId)
        .WithValidation(check => check.Parameter(folderId, nameof(folderId)).IsValidId())
        .AsReadOnly()
        .WithLoadOptions(loadFlags)
        .ProcessFolder(folderId, folder => new Folder(folder, DataAccessor.ContextInfo.ActivityType, true, ToFolderLoadOptions(loadFlags)))
        .Run();
    }
    #endregion

    #region Private part
    private FolderLoadOptions ToFolderLoadOptions(FolderLoadFlags loadFlags)
    {
      // Files are always loaded, and workflow details only when the accessor is not a
      // BatchDataAccessor.
      var folderLoadOptions = FolderLoadOptions.Files;
      if (!(DataAccessor is BatchDataAccessor))
      {
        folderLoadOptions |= FolderLoadOptions.Workflow;
      }

      // Only the exact value Documents leaves out subfolders; All or any other value, including
      // Documents combined with other flags, also loads subfolders.
      switch (loadFlags)
      {
        case FolderLoadFlags.Documents:
          return folderLoadOptions;
      }

      return folderLoadOptions | FolderLoadOptions.Subfolders;
    }

    protected DocumentLoadOptions GetDocumentLoadingOptions()
    {
      // A BatchDataAccessor gets pages without sub-documents. The loadFlags passed to GetDocument
      // do not change this set.
      if (DataAccessor is BatchDataAccessor)
      {
        return DocumentLoadOptions.Pages;
      }
      return DocumentLoadOptions.Pages | DocumentLoadOptions.SubDocuments;
    }
    #endregion // Private part

    public void Dispose()
    {
      Dispose(true);
      // Disposal has already been done, so any finalizer in a derived class does not need to run.
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      // Clearing the accessor makes a second Dispose do nothing. After disposal the service holds
      // no accessor, so its operations must not be called.
      if (disposing && DataAccessor != null)
      {
        if (OwnsAccessor)
        {
          DataAccessor.Dispose();
        }

        DataAccessor = null;
      }
    }
  }
}
