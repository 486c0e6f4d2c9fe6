using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// ResourcesToIncludeType is a raw short. Values other than 0, 1 or 2 are not rejected here.
    /// </summary>
    [DataContract]
    public class ActivityCountFilter
    {
        public ActivityCountFilter()
        {
        }

        /// <summary>
        /// Search to be performed on given Activity Name
        /// </summary>
        [DataMember]
        public string ActivityName { get; set; }

        /// <summary>
        /// Search to be performed based on given Process Identity
        /// </summary>
        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        /// <summary>
        /// Available Resource Types to Include when including resources is set to TRUE
        /// 1 - Standard
        /// 2 - Remote
        /// 0 - Standard and Remote - or all, which was previous functionality.
        /// </summary>
        [DataMember]
        public short ResourcesToIncludeType { get; set; }
    }
}
