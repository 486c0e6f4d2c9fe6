/*
 * Converts a folder tree to a SerializedFolderData and back. SerializeFolder exports the root
 * folder from the repository and copies each binary it references into memory, keyed by the
 * binary's URL. DeSerializeFolder rebuilds an identity mapping from those keys and imports the
 * folder data into an in-memory repository. The import gets a callback that serves each binary
 * from the captured bytes.
 */
namespace Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Caching;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

    using Microsoft.Practices.ObjectBuilder2;

    using FolderInformation = Galtarix.CEBPM.DataLayer.Api.FolderInformation;

    internal static class InMemorySerialization
    {
        public static SerializedFolderData SerializeFolder(IRepository repository, IFolder folder)
        {
            using (new ScopeLog("InMemorySerialization.SerializeFolder: folder id = '{0}'", folder.Id))
            {
                // Walks up to the root so the whole tree is exported; a folder with no RootFolder
                // is taken as the root itself.
                IRootFolder root = folder.RootFolder ?? folder as IRootFolder;

                // force import of folder data
                FolderInformation folderInfo = repository.Export(root);
                var objects = new Dictionary<string, SerializedBinaryData>();

                // Only each mapping's key is used and its value is dropped, so deserialization
                // later maps every key to itself.
                foreach (KeyValuePair<string, string> mapping in folderInfo.BinaryMappings)
                {
                    string url = mapping.Key;

                    IBinaryData binaryData = repository.BinaryStorage.Find(url);
                    using (var ms = new MemoryStream())
                    {
                        binaryData.DownloadTo(ms);
                        var sbd = new SerializedBinaryData(url, binaryData.MimeType, ms.ToArray());
                        objects.Add(url, sbd);
                    }
                }

                var serializedData = new SerializedFolderData
                                         {
                                             BinaryObjects = objects, 
                                             FolderData = folderInfo.Data, 
                                         };
                return serializedData;
            }
        }

        public static IFolder DeSerializeFolder(IRepository repository, SerializedFolderData serializedData, string lockId = null)
        {
            using (new ScopeLog("InMemorySerialization.DeSerializeFolder"))
            {
                var mapping = new Dictionary<string, string>();
                Dictionary<string, SerializedBinaryData> binaryObjs = serializedData.BinaryObjects;
                foreach (KeyValuePair<string, SerializedBinaryData> obj in binaryObjs)
                {
                    mapping.Add(obj.Key, obj.Key);
                }

                var folderInfo = new FolderInformation(mapping, serializedData.FolderData);
                // The cast needs an IInMemoryRepository; any other repository makes it null and
                // the call throws NullReferenceException. Without a lockId a new GUID is used, so
                // each such call imports under a distinct lock id.
                return (repository as IInMemoryRepository).Import(
                    folderInfo, lockId ?? Guid.NewGuid().ToString(), 
                    delegate(string binaryId)
                        {
                            SerializedBinaryData bin;
                            if (binaryObjs.TryGetValue(binaryId, out bin))
                            {
                                return new ImageInfo(new MemoryStream(bin.Data), bin.MimeType);
                            }

                            // A binary id missing from the captured set yields null instead of
                            // image data.
                            return null;
                        });
            }
        }
    }
}
