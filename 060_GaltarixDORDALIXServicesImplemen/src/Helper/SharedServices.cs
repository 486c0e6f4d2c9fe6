namespace Galtarix.DORDALIX.Services.Implementation.Helper
{
  using System.IO;
  using Galtarix.Common.DataStorage;
  using Galtarix.DORDALIX.DataStorage;
  using Galtarix.DORDALIX.Utils;
  using Galtarix.DORDALIX.Utils.Error;

  /// <summary>
  /// Provides functionality that supports several DeviceSharedService and other classes and avoids code duplication
  /// </summary>
  internal class SharedServices
  {
    private const string DataPath = "images";

    /// <summary>
    /// Stores scanned page in the temporary blob store.
    /// </summary>
    /// <param name="scannedFile">Name of scanned file for page.</param>
    /// <param name="imageStream">Image to store.</param>
    /// <returns>Identifier for persisted page.</returns>
    public static string PersistImage(string scannedFile, Stream imageStream)
    {
      // The image is refused before anything is stored when the system resource check does not
      // pass.
      var systemResourcesCheck = DordalixSystemResourceChecker.CheckSystemResources();
      if (systemResourcesCheck.Code != SystemResourcesCheckCode.Success)
      {
        throw new DORDALIXException(systemResourcesCheck.Error);
      }

      string blobId = null;
      // The caller's stream is disposed here in every case, including when storing fails.
      using (Stream s = imageStream)
      {
        var sStore = BlobStoreFactory.CreateBlobStore();
        using (IBlobHandle blobHandle = sStore.StoreBlob(BlobLocation.Temporary, scannedFile))
        {
          s.CopyTo(blobHandle.Stream);
          // The identifier is read while the handle is still open; that identifier is the only
          // reference the caller gets back.
          blobId = blobHandle.BlobIdentifier.BlobIdentifier;
        }
      }

      return blobId;
    }


  }
}
