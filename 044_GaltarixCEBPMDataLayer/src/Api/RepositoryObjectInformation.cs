using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Caching;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// An exported repository object: its serialized data and the ids of the binaries it refers to,
    /// mapped to the ids they take where it is imported.
    /// </summary>
    public abstract class RepositoryObjectInformation
    {
        protected RepositoryObjectInformation(IDictionary<string, string> binaryMappings, byte[] data)
        {
            BinaryMappings = binaryMappings ?? new Dictionary<string, string>();
            Data = data;
        }

        /// <summary>Gets the serialized object.</summary>
        public byte[] Data { get; private set; }

        /// <summary>Gets the binary ids of the export mapped to the binary ids of the import.</summary>
        public IDictionary<string, string> BinaryMappings { get; private set; }

        /// <summary>Gets or sets the function that supplies the content of a binary on import.</summary>
        public Func<string, ImageInfo> BinaryStreamRetriever { get; set; }
    }

    /// <summary>
    /// An exported folder hierarchy.
    /// </summary>
    public class FolderInformation : RepositoryObjectInformation
    {
        public FolderInformation(IDictionary<string, string> binaryMappings, byte[] data)
            : base(binaryMappings, data)
        {
        }
    }

    /// <summary>
    /// An exported document.
    /// </summary>
    public class DocumentInformation : RepositoryObjectInformation
    {
        public DocumentInformation(IDictionary<string, string> binaryMappings, byte[] data)
            : base(binaryMappings, data)
        {
        }
    }
}
