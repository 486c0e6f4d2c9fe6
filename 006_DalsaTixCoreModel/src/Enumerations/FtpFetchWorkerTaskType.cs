using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// Implicitly numbered, so None is 2 and the default value 0 is Obrefen.
    /// </summary>
    [DataContract]
    public enum FtpFetchWorkerTaskType
    {
        [EnumMember]
        Obrefen,
        [EnumMember]
        KM,
        [EnumMember]
        None,
        [EnumMember]
        FetchAndDelete,
        [EnumMember]
        FetchMarkBatchAndRetain
    }
}
