using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.QuickApps
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Filter that defines the quick app access settings which should be returned when accessing "/qc.svc/accessSetting".
    /// </summary>
    [DataContract]
    public class QuickAppAccessSettings
    {
        /// <summary>
        /// Initialize a new instance of the <see cref="QuickAppAccessSettings" /> class.
        /// </summary>
        public QuickAppAccessSettings()
        {
            // Only the constructor calls Initialize. With no OnDeserializing callback, setup added
            // there would not run for deserialized instances, and QuickAppAccessDefaultSettings
            // stays null unless the payload supplies it.
            Initialize();
        }

        /// <summary>
        /// Gets or sets the quick app access defaults settings.
        /// </summary>
        /// <value>The quick app access defaults.</value>
        [DataMember]
        public QuickAppAccessDefaultSettings QuickAppAccessDefaultSettings { get; set; }

        /// <summary>
        /// Gets or sets the logged on user permission type.
        /// </summary>
        /// <value>The logged on user permission type.</value>
        [DataMember]
        public PermissionType LoggedOnUserPermissionType { get; set; }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
        }
    }
}
