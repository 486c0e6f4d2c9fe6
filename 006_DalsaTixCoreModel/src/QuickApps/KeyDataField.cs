using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    /// Key data field
    /// </summary>
    [DataContract()]
    public class KeyDataField
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public KeyDataField()
        {
            this.Initialize();
        }

        /// <summary>
        /// Case Variable Id
        /// </summary>
        [DataMember()]
        public string VarId { get; set; }

        /// <summary>
        /// Flag indicates whether to use field in work queue query.
        /// </summary>
        [DataMember()]
        public bool UseInWorkQueueQuery { get; set; }

        /// <summary>
        /// Flag indicates whether to use field in job queue query.
        /// </summary>
        [DataMember()]
        public bool UseInJobQuery { get; set; }

        /// <summary>
        /// Flag indicates whether to use field in work type.
        /// </summary>
        [DataMember()]
        public bool UsedInWorkType { get; set; }

        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {
                // VarId starts empty, not null, so a field not yet bound to a case variable can be
                // compared and concatenated without a null check.
                this.VarId = String.Empty;
                this.UseInWorkQueueQuery = false;
                this.UseInJobQuery = false;
                this.UsedInWorkType = false;
        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Untransmitted members fall back to an empty VarId and all three flags false, because
            // the constructor does not run on deserialization.
            this.Initialize();
        }
    }
}
