using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Core.Model.Resources
{
    /// <summary>
    /// Auto allocation configuration.
    /// </summary>
    [DataContract]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1036:Override methods on comparable types", Justification = "only need CompareTo")]
    public class AutoAllocationDetails : IComparable<AutoAllocationDetails>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AutoAllocationDetails"/> class.
        /// </summary>
        public AutoAllocationDetails()
        {
            // Initialize runs again on deserialization, so every instance first gets a freshly
            // generated identity id. That id survives only when the payload carries no identity.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        /// <value>The identity.</value>
        [DataMember]
        public ResourceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the server.
        /// </summary>
        /// <value>The server.</value>
        [DataMember]
        public ServerIdentity Server { get; set; }

        /// <summary>
        /// Gets or sets the security level.
        /// </summary>
        /// <value>The security level.</value>
        [DataMember]
        public int SecurityLevel { get; set; }

        /// <summary>
        /// Gets or sets the skill level max.
        /// </summary>
        /// <value>The skill level max.</value>
        [DataMember]
        public int SkillLevelMax { get; set; }

        /// <summary>
        /// Gets or sets the skill level min.
        /// </summary>
        /// <value>The skill level min.</value>
        [DataMember]
        public int SkillLevelMin { get; set; }

        /// <summary>
        /// Gets or sets the email address.
        /// </summary>
        /// <value>The email address.</value>
        [DataMember]
        public string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the total duration in minutes.
        /// </summary>
        /// <value>The total duration in minutes.</value>
        [DataMember]
        public long TotalDurationInMinutes { get; set; }

        /// <summary>
        /// Compares this auto allocation configuration to the another one.
        /// </summary>
        /// <param name="other">The other.</param>
        public int CompareTo(AutoAllocationDetails other)
        {
            // other must not be null. Both Identity values need to be non-null, because their Name
            // is read.
            ArgumentValidator.ValidateForNotNull("other", other);
            // Ordering is by identity name only, ignoring case.
            return string.Compare(this.Identity.Name, other.Identity.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            this.Identity = new ResourceIdentity();
            // A new id is generated for every instance, so two default-constructed instances never
            // share one.
            this.Identity.Id = BinaryConverter.GenerateGuid();
            this.Server = new ServerIdentity();
            // The server id is taken from the current process's global settings, not from the
            // payload.
            this.Server.Id = GlobalSettings.ServerId;
            // Defaults when not set or sent: security level 10 and a skill range of 1 to 10. Total
            // duration starts at zero minutes.
            SecurityLevel = 10;
            SkillLevelMax = 10;
            SkillLevelMin = 1;
            this.TotalDurationInMinutes = 0;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
