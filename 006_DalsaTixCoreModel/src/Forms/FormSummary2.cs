using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Represents summary information about a form.
    /// </summary>
    [DataContract]
    public class FormSummary2
    {
        /// <summary>
        /// Initializes a new instance of the FormSummary2 class.
        /// </summary>
        public FormSummary2()
        {
            // FormIdentity is created so callers can set its fields directly; LockedBy and
            // Category stay null, which can stand for no lock and no category.
            FormIdentity = new FormIdentity();
        }

        /// <summary>
        /// Gets or sets the form identity.
        /// </summary>
        /// <value>The form identity.</value>
        [DataMember]
        public FormIdentity FormIdentity { get; set; }

        /// <summary>
        /// Gets or sets the lock by resource.
        /// </summary>
        /// <value>The lockby resource id.</value>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the category identity.
        /// </summary>
        [DataMember]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets FormType.
        /// </summary>
        [DataMember]
        public FormType FormType { get; set; }

        /// <summary>
        /// Gets or sets the title for the form.
        /// </summary>
        [DataMember]
        public String Title { get; set; }

        /// <summary>
        /// Gets or sets the generated image.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "byte[] required")]
        [DataMember]
        public Byte[] Image { get; set; }

        /// <summary>
        /// Gets or sets the ImageAssets identity.
        /// </summary>
        [DataMember]
        public AssetIdentity ImageAssetIdentity { get; set; }

        /// <summary>
        /// Gets or sets the name of the user that last modified the form.
        /// </summary>
        [DataMember]
        public String LastModifiedByName { get; set; }

        /// <summary>
        /// Gets or sets the last modification date.
        /// </summary>
        [DataMember]
        public DateTime? LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the source control status.
        /// </summary>
        [DataMember]
        public SourceControlItemStatus SourceControlStatus { get; set; }

        /// <summary>
        /// Gets or sets the comments.
        /// </summary>
        [DataMember]
        public String Comments { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember]
        public FormStatus Status { get; set; }
    }

    /// <summary>
    /// Represents a collection of FormSummaries.
    /// </summary>
    public class FormSummary2Collection : BaseCollection<FormSummary2>
    {
    }
}
