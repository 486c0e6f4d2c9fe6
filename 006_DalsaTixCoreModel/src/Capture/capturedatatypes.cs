using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture
{
    #region Public classes

    /// <summary>
    /// CaptureError Class.
    /// This class represents an error raised for a capture item.
    /// </summary>
    [DataContract]
    public class CaptureError
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CaptureError()
        {
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of the capture item.
        /// This will tell us where the error came from.
        /// </summary>
        /// <value>The type of the capture item.</value>
        [DataMember]
        public CaptureItemType CaptureItemType { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        [DataMember]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the error number.
        /// </summary>
        /// <value>The error number.</value>
        [DataMember]
        public int ErrorNumber { get; set; }
    }

    /// <summary>
    /// A serializable list of capture errors raised for capture items.
    /// </summary>
    [CollectionDataContract]
    public class CaptureErrorCollection : BaseCollection<CaptureError>
    {
    }

    /// <summary>
    /// FieldStatus Collection Class.
    /// This class represents the Field Statuses as a collection.
    /// </summary>
    [CollectionDataContract]
    public class FieldStatusCollection : BaseCollection<FieldStatus>
    {
    }

    /// <summary>
    /// PageMask Collection Class.
    /// This class represents the Page Masks as a collection.
    /// </summary>
    [CollectionDataContract]
    public class PageMaskCollection : BaseCollection<PageMask>
    {
    }

    #endregion Public classes
}
