using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// The SkillLevelProcessRatio class.
    /// </summary>
    [DataContract]
    public class SkillLevelProcessRatio
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SkillLevelProcessRatio"/> class.
        /// </summary>
        public SkillLevelProcessRatio()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets the SkillLevel.
        /// </summary>
        [DataMember]
        public short SkillLevel { get; set; }

        /// <summary>
        /// Gets or sets the RatioType.
        /// </summary>
        [DataMember]
        public short RatioType { get; set; }

        /// <summary>
        /// Gets or sets the Value.
        /// </summary>
        [DataMember]
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets the LastModifiedDateTime.
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDateTime { get; set; }

        /// <summary>
        /// Gets or sets the LastModifiedResource.
        /// </summary>
        [DataMember]
        public ResourceIdentity LastModifiedResource { get; set; }

        /// <summary>
        /// The Initialize.
        /// </summary>
        private void Initialize()
        {
        }

        /// <summary>
        /// The OnDeserializing.
        /// </summary>
        /// <param name="context">The context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The serializer skips constructors, and Initialize sets nothing. Omitted members
            // therefore keep language defaults: 0 for SkillLevel, RatioType and Value,
            // DateTime.MinValue for LastModifiedDateTime, and null for LastModifiedResource.
            this.Initialize();
        }
    }
}
