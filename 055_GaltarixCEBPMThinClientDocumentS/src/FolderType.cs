using System;
using System.Runtime.Serialization;
using System.Text;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Folder type (id, name and version) of a folder as sent to the thin client.
    /// </summary>
    [DataContract]
    [Serializable]
    public class FolderType
    {
        public FolderType()
        {
        }

        /// <summary>
        /// Copies id, name and version of the data layer folder type.
        /// </summary>
        internal FolderType(IFolderType dlType)
        {
            Id = dlType.Id;
            Name = dlType.Name;
            Version = dlType.Version;
        }

        [DataMember(Name = "id")]
        public string Id { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "ver")]
        public double Version { get; set; }

        public override string ToString()
        {
            return new StringBuilder().Append("[FolderType: Id=").Append(Id)
                                      .Append(", Name=" + Name)
                                      .Append(", Version=" + Version)
                                      .Append(" /FolderType]")
                                      .ToString();
        }
    }
}
