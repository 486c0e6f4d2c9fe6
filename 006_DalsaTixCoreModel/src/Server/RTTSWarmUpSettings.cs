/*
 * Serializable warm-up settings pairing a ProcessIdentity with a TestImage string; both start null
 * because no constructor sets them.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Configuration settings for RTTS Warm up
    /// </summary>
    [DataContract]
    public class RTTSWarmUpSettings
    {

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }

        [DataMember]
        public string TestImage { get; set; }
    }
}
