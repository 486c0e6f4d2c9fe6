/*
 * Pairs a single keep-forever flag with one RetentionPolicyDuration, defaulting to keep forever.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RetentionPolicy
{
    /// <summary>
    ///     RetentionPolicy
    /// </summary>
    [DataContract]
    public class RetentionPolicySettings
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public RetentionPolicySettings()
        {
            // Starts true, so a settings object made with new keeps items indefinitely.
            KeepForever = true;
            // Given its own instance here, so its Years value starts at 1 even while KeepForever
            // is true.
            RetentionPolicyDuration = new RetentionPolicyDuration();
        }

        /// <summary>
        /// KeepForever
        /// </summary>
        [DataMember]
        public bool KeepForever { get; set; }

        /// <summary>
        /// RetentionPolicyDuration
        /// </summary>
        [DataMember]
        public RetentionPolicyDuration RetentionPolicyDuration { get; set; }
    }
}
