/*
 * Export channels with base values 0 to 3 and HotFolder at 9; the other later members reuse base
 * values.
 */
using System.ServiceModel;
using System.Runtime.Serialization;


namespace DalsaTix.Core.Model.Enumerations
{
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
        [EnumMember]
        ImageFile = Download,
        /// <summary>
        /// Scan equals None (0). ImageFile above, and ExportZIP and Classic below, all equal
        /// Download (1), and ExportBlobStorage equals BlobStorage (2), so these names can't be told
        /// apart once stored as a number.
        /// </summary>
        [EnumMember]
        Scan = None,
        [EnumMember]
        ExportBlobStorage = BlobStorage,
        [EnumMember]
        ExportZIP = Download,
        [EnumMember]
        Classic = Download,
        [EnumMember]
        HotFolder = 9,
    }
}
