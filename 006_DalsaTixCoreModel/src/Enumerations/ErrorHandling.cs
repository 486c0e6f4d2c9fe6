using System.ServiceModel;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
    /// <summary>
    /// ErrorHandling.
    /// </summary>
    [DataContract]
    public enum ErrorHandling
    {
        /// <summary>
        /// Never Stop.
        /// </summary>
        [EnumMember]
        NeverStop = 0,
        /// <summary>
        /// Stop Entire Job.
        /// </summary>
        [EnumMember]
        StopEntireJob, 
        /// <summary>
        /// Stop Export For Error Document Only.
        /// </summary>
        [EnumMember]
        StopExportForErrorDocumentOnly,
        // Members the repositories (017, 037, 054) name.
        [EnumMember]
        ErrorCode = 3,
        [EnumMember]
        ExceptionHandler = 4,
        [EnumMember]
        Skip = 5,
        [EnumMember]
        Stop = 6,
    }
}
