namespace DalsaTix.Core.Model.Tenants
{
    using System;
    using System.Runtime.Serialization;
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    /// <summary>
    /// Environment identity
    /// </summary>
    [DataContract]
    public class EnvironmentIdentity
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember]
        public String Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember]
        public String Name { get; set; }

    }

    /// <summary>
    /// Collection of environment identity's
    /// </summary>
    public class EnvironmentIdentityCollection : BaseCollection<EnvironmentIdentity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnvironmentIdentityCollection"/> class.
        /// </summary>
        public EnvironmentIdentityCollection()
            : base()
        {
        }

    }
}
