namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Galtarix.CEBPM.DataLayer.Api;
  using Galtarix.CEBPM.ThinClient.DocumentServices.Session;

  /// <summary>
  /// Values are powers of two so options can be combined and tested with HasFlag.
  /// </summary>
  [Flags]
  internal enum GenerateNameOption
  {
    None = 0,
    FolderHierarchy = 1,
    Document = 2,
    FolderSiblings = 4,
    DocumentSiblings = 8
  }

  /// <summary>
  /// Provides method to automatically generate a display name in a DataLayer object hierrchy based on a name pattern.
  /// Also provide methods to support the calulation of the display names based on given information.
  /// </summary>
  internal class NameGenerator
  {
    private readonly SessionDataManager _sessionDataManager;
    /// <summary>
    ///     NameGenerator's constructor
    /// </summary>
    public NameGenerator(SessionDataManager sessionDataManager)
        {
      _sessionDataManager = sessionDataManager;
        }

    /// <summary>
    ///     Automatically generate the display name in a DataLayer object hierarchy according to a specific name pattern.
    /// </summary>
    /// <param name="sessionData">collected session information</param>
    /// <param name="dlFolder">DataLayer folder</param>
    /// <param name="toDlFolder">second DataLayer folder</param>
    /// <param name="dlDoc">DataLayer document</param>
    /// <param name="toDlDoc">second DataLayer document</param>
    /// <param name="generateNameOption">the parts of the object hierarchy to name</param>
    /// <param name="traverseUpHierarchy">whether folder names are also updated up the hierarchy</param>
    internal void GenerateNames(InternalSessionData sessionData, IFolder dlFolder, IFolder toDlFolder, IDocument dlDoc, IDocument toDlDoc,
      GenerateNameOption generateNameOption, bool traverseUpHierarchy = true)
    {
      IDictionary<string, string> documentNameTemplates = sessionData.DocumentNameTemplates;

      // Documents are named before folders; the order only matters if folder templates depend on
      // document names.
      if (generateNameOption.HasFlag(GenerateNameOption.Document))
      {
        if (dlDoc != null)
          UpdateDocumentName(documentNameTemplates, dlDoc, sessionData.ActivityType);

        if (toDlDoc != null)
          UpdateDocumentName(documentNameTemplates, toDlDoc, sessionData.ActivityType);
      }

      if (generateNameOption.HasFlag(GenerateNameOption.FolderHierarchy))
      {
        // generate names for the specified folder up the hierarchy tree
        if (dlFolder != null)
          UpdateFolderNames(sessionData, dlFolder, sessionData.ActivityType, traverseUpHierarchy);
 
        if (toDlFolder != null)
          UpdateFolderNames(sessionData, toDlFolder, sessionData.ActivityType, traverseUpHierarchy);
      }

      if (generateNameOption.HasFlag(GenerateNameOption.FolderSiblings))
      {
        // refresh siblings
        if (dlFolder != null)
        {
          // Despite the option name, this renames the children of the given folders, each with
          // only its own name and no walk upward.
          foreach (IFolder sibling in dlFolder.Subfolders)
            UpdateFolderNames(sessionData, sibling, sessionData.ActivityType, traverseUpHierarchy: false);
        }

        if (toDlFolder != null)
        {
          foreach (IFolder sibling in toDlFolder.Subfolders)
            UpdateFolderNames(sessionData, sibling, sessionData.ActivityType, traverseUpHierarchy: false);
        }
      }

      if (generateNameOption.HasFlag(GenerateNameOption.DocumentSiblings))
      {
        // refresh the documents held by the given folders
        if (dlFolder != null)
          UpdateDocumentNames(sessionData, dlFolder.Documents);

        if (toDlFolder != null)
          UpdateDocumentNames(sessionData, toDlFolder.Documents);
      }
  }

  /// <summary>
  ///     Call to update the display names in a DataLayer folder hierarchy, including names for documents and sub folders
  /// </summary>
  /// <param name="sessionData">collectec session information</param>
  /// <param name="folder">dataLayer folder</param>
  /// <param name="index">index of the folder among its siblings</param>
  internal void UpdateFolderDocumentNames(InternalSessionData sessionData, IFolder folder, int index = 1)
    {
      if (folder != null)
        {
        string folderNameTemplate = null;
        // Templates are indexed by folder level; a level beyond the list gives no template.
        // sessionData is null-checked here but used without a check two lines below.
        if (sessionData != null && sessionData.FolderNameTemplates.Count > folder.Level)
            folderNameTemplate = sessionData.FolderNameTemplates[folder.Level];

        string internalName = folder.GetTextExtension("Galtarix.CEBPM.ThinClient.InternalName") ?? String.Empty;
        IList<Field> fields = FieldContainer.ToFields(folder.Fields, true, sessionData.ActivityType);
          string folderTypeName = folder.FolderType == null ? String.Empty : new FolderType(folder.FolderType).Name;

        folder.DisplayName = Utils.GetDisplayName(true, folderNameTemplate, internalName, folderTypeName, index, fields);

          if (folder.Subfolders != null)
          {
          // Sibling indexes start at 1, so the third subfolder is named with index 3.
          int subindex = 1;
          foreach (IFolder f in folder.Subfolders)
            UpdateFolderDocumentNames(sessionData, f, subindex++);
          }

        // Documents restart their own index at 1 within each folder.
        UpdateDocumentNames(sessionData, folder.Documents);
        }
      }

    /// <summary>
    ///     Call to update the display names of a list of sibling documents
    /// </summary>
    /// <param name="sessionData">collected session information</param>
    /// <param name="documents">a list of DataLayer documents</param>
    /// <param name="docIndex">starting index for the sibling documents</param>
    internal void UpdateDocumentNames(InternalSessionData sessionData, IList<IDocument> documents, int docIndex = 1)
    {
      if (documents != null)
      {
        // During an atomic operation the templates come from CommonInfo instead of the session's
        // own copies.
        var nameTemplates = this._sessionDataManager.IsAtomicOperation(sessionData.BatchId) ?
            sessionData.CommonInfo.documentNameTemplates : sessionData.DocumentNameTemplates; 
        foreach (IDocument doc in documents)
          UpdateDocumentName(nameTemplates, doc, sessionData.ActivityType, docIndex++);
      }
    }

    internal void UpdateDocumentName(InternalSessionData sessionData, IDocument doc, int docIndex = 1)
    {
      if (doc != null)
      {
        var nameTemplates = this._sessionDataManager.IsAtomicOperation(sessionData.BatchId) ?
            sessionData.CommonInfo.documentNameTemplates : sessionData.DocumentNameTemplates;

        String documentNameTemplate = null;
        if (doc.DocumentType != null && nameTemplates != null)
        {
          nameTemplates.TryGetValue(doc.DocumentType.Id, out documentNameTemplate);
        }

        IList<Field> fields = FieldContainer.ToFields(doc.Fields, false, sessionData.ActivityType);
        doc.DisplayName = Utils.GetDisplayName(false, documentNameTemplate, null, 
          doc.DocumentType?.Name, docIndex, fields);
      }
    }

    /// <summary>
    ///     Call to update the display names up the object hierarchy of a DataLayer folder
    /// </summary>
    /// <param name="sessionData">collected session information</param>
    /// <param name="dlFolder">DataLayer folder</param>
    internal void UpdateFolderNames(InternalSessionData sessionData, IFolder dlFolder, ActivityType activity, bool traverseUpHierarchy = true)
        {
      IList<String> folderNameTemplates = this._sessionDataManager.IsAtomicOperation(sessionData.BatchId) ?
          sessionData.CommonInfo.folderNameTemplates : sessionData.FolderNameTemplates;

      string baseFolderID = InternalSessionData.GetBaseFolderId(sessionData, true);
      // A count of -1 when there are no templates makes every level fall back to no template.
      int count = folderNameTemplates != null ? folderNameTemplates.Count : -1;
      var level = dlFolder.Level;
      // Push the display name calculation logic up the tree
      for (IFolder dlCurFolder = dlFolder; level >= 0 && dlCurFolder != null; --level)
        {
        String internalName = dlCurFolder.GetTextExtension("Galtarix.CEBPM.ThinClient.InternalName") ?? String.Empty;
        IList<Field> fields = FieldContainer.ToFields(dlCurFolder.Fields, true, activity);
          string folderTypeName = dlCurFolder.FolderType == null ? String.Empty : new FolderType(dlCurFolder.FolderType).Name;

        IFolder parent = dlCurFolder.ParentFolder;
          int indexInParent = 1;
        if (parent != null)
          indexInParent = parent.Subfolders.IndexOf(parent.Subfolders.First(f => f.Id == dlCurFolder.Id)) + 1;
          string folderNameTemplate = level < count ? folderNameTemplates[level] : null;
        dlCurFolder.DisplayName = Utils.GetDisplayName(true, folderNameTemplate, internalName, folderTypeName, indexInParent, fields);

        // The walk stops at the base folder, so folders above it keep their names.
        if (traverseUpHierarchy && dlCurFolder.Id != baseFolderID)
            dlCurFolder = parent;
        else
            dlCurFolder = null;
        }
      }

    /// <summary>
    ///     Call to update the display name of a document based on the name pattern of its document type
    /// </summary>
    /// <param name="nameTemplates">name pattern for documents</param>
    /// <param name="dlDocument">DataLayer document</param>
    /// <param name="activity">the activity type</param>
    /// <param name="docIndex">index of the sibling documents</param>
    internal static void UpdateDocumentName(IDictionary<string, String> nameTemplates, IDocument dlDocument, ActivityType activity, int docIndex = 1)
        {
      IList<Field> fields = FieldContainer.ToFields(dlDocument.Fields, false, activity);

      String documentNameTemplate = null;
      if (dlDocument.DocumentType != null && nameTemplates != null)
      {
          nameTemplates.TryGetValue(dlDocument.DocumentType.Id, out documentNameTemplate);
      }
      
      dlDocument.DisplayName = Utils.GetDisplayName(false, documentNameTemplate, 
        null, dlDocument.DocumentType  != null ? dlDocument.DocumentType.Name : null, docIndex, fields);
    }
    }
}
