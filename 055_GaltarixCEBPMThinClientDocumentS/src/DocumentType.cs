/*
 * Serializable data-contract description of a document type: its id, name and version, plus the
 * group and group category it belongs to. Instances come from the public constructors, from a
 * data-layer IDocumentType, or from GetDefault with fixed default values. ToString renders every
 * property into one bracketed string.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    #region Document type
    /// <summary>
    /// Represents a document configuration in the combination/ Document Server SDK .NET
    /// </summary>
    [DataContract]
    [Serializable]
    public class DocumentType
    {
        internal const string DefaultId = "298D0A0CFE2342A4BB66E240E9E2967D";
        internal const string DefaultName = "DefaultDocumentType";
        internal const double DefaultVersion = 1.0d;

        public DocumentType()
        {
        }

        public DocumentType(string id, string name, double version, string groupId, string groupName, double groupVersion, string groupCategoryId, string groupCategoryName)
        {
            Id = id;
            Name = name;
            Version = version;
            GroupId = groupId;
            GroupName = groupName;
            GroupVersion = groupVersion;
            GroupCategoryId = groupCategoryId;
            GroupCategoryName = groupCategoryName;
        }

        /// <summary>
        /// Only id, name and version are copied; the group properties keep their defaults of null
        /// strings and 0 versions. A null dlType throws NullReferenceException.
        /// </summary>
        internal DocumentType(IDocumentType dlType)
        {
            Id = dlType.Id;
            Name = dlType.Name;
            Version = dlType.Version;
        }

        /// <summary>
        /// The DataMember names are the serialized keys, so renaming a property keeps the wire
        /// format but changing a Name breaks it; note that Version travels as "ver".
        /// </summary>
        [DataMember(Name = "id")]
        public string Id { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "ver")]
        public double Version { get; set; }
        [DataMember(Name = "groupId")]
        public string GroupId { get; set; }
        [DataMember(Name = "groupName")]
        public string GroupName { get; set; }
        [DataMember(Name = "groupVersion")]
        public double GroupVersion { get; set; }
        [DataMember(Name = "groupCategoryId")]
        public string GroupCategoryId { get; set; }
        [DataMember(Name = "groupCategoryName")]
        public string GroupCategoryName { get; set; }

        public override string ToString()
        {
            // Null values print as nothing, since StringBuilder.Append and string concatenation
            // both treat null as empty; for example, "[DocumentType: Id=abc, Name=, Version=0,
            // ...".
            return new StringBuilder().Append("[DocumentType: Id=").Append(Id)
                                      .Append(", Name=" + Name)
                                      .Append(", Version=" + Version)
                                      .Append(", GroupCategoryId=" + GroupCategoryId)
                                      .Append(", GroupCategoryName=" + GroupCategoryName)
                                      .Append(", GroupId=" + GroupId)
                                      .Append(", GroupName=" + GroupName)
                                      .Append(", GroupVersion=" + GroupVersion)
                                      .Append(" /DocumentType]")
                                      .ToString();
        }

        /// <summary>
        /// Only id, name and version 1.0 are set; the group fields stay unset.
        /// </summary>
        internal static DocumentType GetDefault()
        {
            return new DocumentType {Id = DefaultId, Name = DefaultName, Version = DefaultVersion};
        }
    }
    #endregion

}
