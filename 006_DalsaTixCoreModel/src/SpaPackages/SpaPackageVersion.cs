using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents fields in a package version table record containing version information.
    /// </summary>
    [DataContract(Name = "SpaPackageVersion", Namespace = StringConstants.SchemaNamespace)]
    public class SpaPackageVersion
    {
        /// <summary>
        /// Gets or sets the version of the package.
        /// </summary>
        [DataMember(Name = ModelConstants.ModelVersion, IsRequired = false, EmitDefaultValue = false)]
        public double Version { get; set; }

        /// <summary>
        /// Gets or sets the name of the user that last modified the package version.
        /// </summary>
        [DataMember(Name = ModelConstants.LastModifiedByName, IsRequired = true, EmitDefaultValue = true)]
        public string LastModifiedByName { get; set; }

        /// <summary>
        /// Gets or sets the date the package version was last modified.
        /// </summary>
        [DataMember(Name = ModelConstants.LastModifiedDate, IsRequired = true, EmitDefaultValue = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        [DataMember(Name = ModelConstants.Comments, IsRequired = false, EmitDefaultValue = false)]
        public string Comments { get; set; }
    }
}
