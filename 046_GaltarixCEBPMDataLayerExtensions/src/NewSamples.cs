/*
 * Keeps a repository folder of new sample documents spread over numbered subfolders, each filled
 * up to an optimal size (100 unless the constructor sets it). Store first calls CheckForRoom to
 * create enough subfolders, then moves documents into subfolders that still have space. Deletion
 * walks the folder tree and removes matches in batches of at most 100. Each batch runs inside a
 * scope on the online-learning folder. The ids of downloaded documents are serialized into a
 * binary extension on the folder. They are read back through a binder that accepts only strings
 * and string arrays. Folder information is loaded lazily and cached, and each instance method that
 * changes the repository clears the cache so the next read reloads it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions
{
  internal class NewSamples
  {
    /// <summary>
    /// Extension key under which the downloaded ids are written and read; both sides must use the
    /// same key.
    /// </summary>
    private const string NewSamplesDownloadedExtensionName = "Galtarix.CEBPM.DataLayer.Extensions.NewSamples.DownloadedSamples";
    // a hard limit exists of 100 for the 
    // FetchDocumentNames and DeleteDocumentsOptimized methods
    private readonly int _optimalSize = 100;

    /// <summary>
    /// Lock owner id passed to GetFolderById and DeleteDocuments.
    /// </summary>
    private const string LockId = "NewSamples";

    private readonly IRepository _repository;
    private readonly string _newSamplesFolderId;
    private readonly string _olFolderId;


    /// <summary>
    /// Prefix of the subfolder naming text, giving names such as "Block 0" and "Block 1".
    /// </summary>
    internal const string SubFolderName = "Block";

    public NewSamples(IRepository repository, string newSamplesFolderId, string olFolderId)
    {
      _repository = repository;
      _newSamplesFolderId = newSamplesFolderId;
      _olFolderId = olFolderId;
    }

    /// <summary>
    /// optimalSize must be positive, because CheckForRoom divides by it.
    /// </summary>
    public NewSamples(IRepository repository, string newSamplesFolderId, int optimalSize, string olFolderId)
    {
      _repository = repository;
      _newSamplesFolderId = newSamplesFolderId;
      _optimalSize = optimalSize;
      _olFolderId = olFolderId;
    }

    /// <summary>
    /// Walks the whole tree and loads subfolders on every read, so each call costs repository round
    /// trips.
    /// </summary>
    public int Count => GetCount(FolderInfo);

    private IFolderInfo _folderInfo;
    private IFolderInfo FolderInfo
    {
      get
      {
        // Loaded on first use and reused until a mutating method sets it to null.
        return _folderInfo ?? (_folderInfo = _repository.GetFolderInformation(_newSamplesFolderId));
      }
      set => _folderInfo = value;
    }

    /// <summary>
    /// Deletes no more than 100 documents at a time from olFolder by two important reasons:
    /// - IRepository.DeleteDocuments has a 100 document validation check
    /// - by deleting a set a time, you prevent locking up the system with an immense job.
    /// </summary>
    /// <returns>Actual number of items deleted.</returns>
    public static int DeleteDocumentsOptimized(IRepository repository, string hierarchyRootId, string[] documentIds,
      string olFolderId)
    {
      int countDeleted = 0;
      // For 250 ids the batches are 100, 100 and 50, then an empty subset ends the loop and 250 is
      // returned; an empty input returns 0 without touching the repository.
      while (true)
      {
        var subset = documentIds.Skip(countDeleted).Take(100).ToArray();
        if (subset.Any() == false)
          break;

        // The online-learning folder is opened without a lock and disposed after each batch.
        using (repository.GetOnlineLearningFolderById(olFolderId, FolderLockType.None, null, FolderLoadOptions.LoadOnlyDummyHierarchy))
          repository.DeleteDocuments(hierarchyRootId, subset, LockId);

        countDeleted += subset.Count();
      }

      return countDeleted;
    }

    public void Store(string[] documentIds)
    {
      // Subfolders are created before the loop so that the existing subfolders have enough free
      // slots.
      CheckForRoom(documentIds.Length);
      var subFolders = FolderInfo.LoadSubfolders();
      var count = subFolders.Count;
      int pos = 0;
      for (int i = 0; i < count; i++)
      {
        var subFolder = subFolders[i];
        // A subfolder at or above the optimal size gets a count of zero or less and is skipped.
        var availableCount = _optimalSize - subFolder.DocumentIds.Count;
        if (availableCount >= 1)
        {
          var subset = documentIds.Skip(pos).Take(availableCount).ToArray();
          // All ids have been placed, so the remaining subfolders are not visited.
          if (subset.Any() == false)
            break;

          using (_repository.GetOnlineLearningFolderById(_olFolderId, FolderLockType.None, null, FolderLoadOptions.LoadOnlyDummyHierarchy))
            _repository.MoveDocuments(subset, subFolder.Id, -1);

          pos += subset.Count();
        }
      }

      FolderInfo = null;
    }

    /// <summary>
    /// Gets the list of documents stored in the entire parent folder.
    /// </summary>
    public IEnumerable<string> GetDocumentIds()
    {
      var results = new List<string>();
      GetDocumentIds(FolderInfo, results);
      return results;
    }

    public int DeleteAllDocuments(bool all = true)
    {
      return DeleteAllDocuments(FolderInfo, all);
    }

    public int DeleteDocuments(IEnumerable<string> selectedIds, bool all = true)
    {
      // This set shrinks as ids are deleted, so a later folder is only searched for ids not yet
      // found.
      var fullSet = new HashSet<string>(selectedIds);
      try
      {
        var subFolders = FolderInfo.LoadSubfolders();
        foreach (var subfolder in subFolders)
        {
          var count = DeleteDocumentsFromFolder(subfolder, fullSet);
          // With all false, the method returns after the first subfolder that had matches; the
          // parent's own documents are checked only after every subfolder.
          if (all == false && count > 0)
            return count;
        }
        return DeleteDocumentsFromFolder(FolderInfo, fullSet);
      }
      finally
      {
        FolderInfo = null;
      }
    }

    public void RecordDownloadedDocumentIds(string[] docIds)
    {
      if (docIds == null)
        throw new ArgumentNullException(nameof(docIds));

      using (var stream = new MemoryStream())
      {
        // The stream is rewound after serializing so SetBinaryExtension reads it from the start.
        var formatter = new BinaryFormatter();
        formatter.Serialize(stream, docIds);
        stream.Position = 0;
        var folderLoadOptions = new FolderLoadOptions
        {
          LoadDocuments = StrictLoadPolicy.Minimal,
          LoadFields = LoadPolicy.Required,
          LoadFolderExtensions = LoadPolicy.None,
          LoadHierarchyFolders = HierarchyLoadPolicy.None,
          LoadPlainProperties = LoadPolicy.Required
        };

        // An exclusive lock is taken because the extension is overwritten and committed; Commit
        // releases it, and a failure releases it here.
        var folder = _repository.GetFolderById(_newSamplesFolderId, 
          FolderLockType.Exclusive, LockId, folderLoadOptions);
        try
        {
          folder.SetBinaryExtension(NewSamplesDownloadedExtensionName, stream);
          folder.Commit();
        }
        catch
        {
          _repository.UnlockFolder(folder);
          throw;
        }
        FolderInfo = null;
      }
    }

    public string[] GetDownloadedDocumentIds()
    {
      var binaryData = FolderInfo.LoadBinaryExtension(NewSamplesDownloadedExtensionName);
      if (binaryData == null)
      {
        // The extension has never been written.
        return Array.Empty<string>();
      }

      // Deserialize throws SerializationException if the stored data names any type other than
      // string or string[].
      var formatter = new BinaryFormatter { Binder = new StringArrayBinder() };
      using (var stream = binaryData.Download())
      {
        return (string[])formatter.Deserialize(stream);
      }
    }

		public int DeleteDownloadedDocuments()
		{
			var docIds = GetDownloadedDocumentIds();
			// With all false, only the first folder holding recorded ids is cleared per call; when
			// nothing matched, the record is emptied so later calls stop finding ids.
			var count = DeleteDocuments(docIds, false);
            if (count == 0)
            {
                RecordDownloadedDocumentIds(Array.Empty<string>());
            }
			return count;
		}

    /// <summary>
    /// Depth first, so a folder's ids come before those of its subfolders.
    /// </summary>
    private static void GetDocumentIds(IFolderInfo fi, List<string> results)
    {
      results.AddRange(fi.DocumentIds);
      var subFolders = fi.LoadSubfolders();
      foreach (var subfolder in subFolders)
      {
        GetDocumentIds(subfolder, results);
      }
    }

    private static int GetCount(IFolderInfo fi)
    {
      return fi.DocumentIds.Count + fi.LoadSubfolders().Sum(GetCount);
    }

    private int DeleteDocumentsFromFolder(IFolderInfo subfolder, ISet<string> fullSet)
    {
      var intersections = new HashSet<string>(subfolder.DocumentIds);
      // Only ids that are both in this folder and still requested are deleted here.
      intersections.IntersectWith(fullSet);
      var intersectingArray = intersections.ToArray();
      if (intersectingArray.Length != 0)
      {
        NewSamples.DeleteDocumentsOptimized(_repository, subfolder.Id, intersectingArray, _olFolderId);
        // Removes the deleted ids from the caller's shared set.
        fullSet.ExceptWith(intersections);
      }
      return intersectingArray.Length;
    }

    private void CheckForRoom(int count)
    {
      var childCount = FolderInfo.SubfolderIds.Count;
      // ( oldcount + newcount + optimalsize - 1 ) / optimalsize
      var newCount = (Count + count + _optimalSize - 1) / _optimalSize - childCount;

      if (newCount >= 1)
      {
        // A shared lock is held while the subfolders are created and committed; Commit releases
        // it, and a failure releases it here.
        var folder = _repository.GetFolderById(_newSamplesFolderId, FolderLockType.Shared, LockId);
        try
        {
          for (int i = 0; i < newCount; i++)
          {
            var subFolder = folder.CreateSubfolder();
            // Numbering continues from the existing subfolder count, so with 2 existing subfolders
            // the new one is "Block 2".
            subFolder.NamingCustomText = string.Format(CultureInfo.InvariantCulture, "{0} {1}", SubFolderName, childCount++);
          }
          folder.Commit();
        }
        catch
        {
          _repository.UnlockFolder(folder);
          throw;
        }
        FolderInfo = null;
      }
    }

    private int DeleteAllDocuments(IFolderInfo folderInfo, bool all = true)
    {
      try
      {
        // don't cache the folder as we don't know how long
        // the caller plans on using this repo object
        var count = NewSamples.DeleteDocumentsOptimized(_repository, folderInfo.Id, folderInfo.DocumentIds.ToArray(), _olFolderId);

        if (all == false && count > 0)
          return count;

        var subFolders = folderInfo.LoadSubfolders();
        foreach (var subFolder in subFolders)
        {
          count = DeleteAllDocuments(subFolder, all);

          if (all == false && count > 0)
            return count;
        }
        // With all true every path falls through to here, so the result is 0; only the all false
        // path returns a deleted count.
        return 0;
      }
      finally
      {
        // Each recursive call also clears the cache, so the next access reloads it from the
        // repository.
        FolderInfo = null;
      }
    }

    /// <summary>
    /// Restricts deserialization to the two types that RecordDownloadedDocumentIds writes.
    /// </summary>
    private sealed class StringArrayBinder : SerializationBinder
    {
      public override Type BindToType(string assemblyName, string typeName)
      {
        if (typeName == typeof(string[]).FullName)
          return typeof(string[]);
        if (typeName == typeof(string).FullName)
          return typeof(string);

        throw new SerializationException(string.Format(CultureInfo.InvariantCulture, "Unexpected type '{0}'.", typeName));
      }
    }
  }
}
