using DalsaTix.Core.Model.Enumerations;
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
    /// <summary>
    /// Represents the Package artifact filter to filter artifacts by category,LastModifiedOn and type.
    /// </summary>
    [DataContract(Name = "PackageArtifactFilter",
        Namespace = StringConstants.SchemaNamespace)]
    public class PackageArtifactFilter
    {
        #region Ctors
        /// <summary>
        /// Default Ctor
        /// </summary>
        public PackageArtifactFilter()
        {
        }

        #endregion Ctors

        /// <summary>
        /// Gets or sets the value which filters based on Selected Artifact Category.
        /// </summary>
        [DataMember(Name = "UseCategoryFilter", IsRequired = false, EmitDefaultValue = false)]
        public bool UseCategoryFilter { get; set; }

        /// <summary>
        /// Gets or sets the Selected Artifact Categories.
        /// </summary>
        [DataMember(Name = "Categories", IsRequired = false, EmitDefaultValue = false)]
        public StringCollection Categories { get; set; }

        /// <summary>
        /// Gets or sets the Selected Artifact Type.
        /// </summary>
        [DataMember(Name = "ArtifactType", IsRequired = false, EmitDefaultValue = false)]
        public PackageType ArtifactType { get; set; }

        /// <summary>
        /// Gets or sets the value which filters based on Selected Modified Date Range.
        /// </summary>
        [DataMember(Name = "UseModifiedDateFilter", IsRequired = false, EmitDefaultValue = false)]
        public bool UseModifiedDateFilter { get; set; }

        /// <summary>
        /// Gets or sets the Selected Artifact Start Modified Date.
        /// </summary>
        [DataMember(Name = "StartLastModifiedDate", IsRequired = false, EmitDefaultValue = false)]
        public DateTime? StartLastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the Selected Artifact End Modified Date.
        /// </summary>
        [DataMember(Name = "EndLastModifiedDate", IsRequired = false, EmitDefaultValue = false)]
        public DateTime? EndLastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the Selected Modified Date Filter Type.
        /// </summary>
        [DataMember(Name = "ModifiedDateFilterType", IsRequired = false, EmitDefaultValue = false)]
        public DueDateFilter ModifiedDateFilterType { get; set; }
    }
}
