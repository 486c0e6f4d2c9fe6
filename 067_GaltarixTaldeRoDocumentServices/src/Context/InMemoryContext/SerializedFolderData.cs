/*
 * Holds exported folder bytes plus the folder's binaries keyed by id; setters are internal, so
 * only this assembly fills them.
 */
namespace Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class SerializedFolderData
    {
        [DataMember]
        public Dictionary<string, SerializedBinaryData> BinaryObjects { get; internal set; }

        [DataMember]
        public byte[] FolderData { get; internal set; }
    }
}
