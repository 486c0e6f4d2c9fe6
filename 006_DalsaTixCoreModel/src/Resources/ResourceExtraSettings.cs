namespace DalsaTix.Core.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The extra settings of <see cref="Resource"/>. For settings common to more other entities see <see cref="BaseSettings"/>
    /// </summary>
    [DataContract]
    public class ResourceExtraSettings
    {
        /// <summary>
        /// The security settings
        /// </summary>
        [DataMember]
        public ResourceFederatedSecuritySettings FederatedSecuritySettings { get; set; }

        /// <summary>
        /// Gets or sets the source control settings.
        /// </summary>
        /// <value>The source control settings.</value>
        [DataMember]
        public DalsaTix.Core.Model.Server.SourceControlSettings SourceControlSettings { get; set; }
        
        /// <summary>
        /// Designer agent id for resource
        /// </summary>
        [DataMember]
        public short DefaultDesigner { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ResourceExtraSettings() { }
        
    }
}
