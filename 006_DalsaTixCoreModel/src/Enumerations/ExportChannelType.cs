using System.ServiceModel;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// None = 0 means no channel and is what an unset field holds.
    /// </summary>
    [DataContract]
    public enum ExportChannelType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        Download = 1,
        [EnumMember]
        BlobStorage = 2,
        [EnumMember]
        RESTApi = 3,
        // Members the repositories (017, 037, 054) name.
        ImageFile = 4,
        Scan = 5,
        ExportBlobStorage = 6,
        ExportZIP = 7,
        [EnumMember]
        Classic = 8,
        [EnumMember]
        HotFolder = 9,
    }
}
