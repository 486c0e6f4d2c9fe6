using System;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Field Custom Zoom Class,"
    /// This class represents a custom zoom Field for a DocType
    /// </summary>
    [DataContract]
    public class FieldCustomZoom
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public FieldCustomZoom()
        {
            // CustomZoomColumns starts empty so that table columns can be added directly. ZoomZone
            // and ZoomArea are not created, so they stay null until they are set. Deserialized
            // instances skip this constructor.
            this.CustomZoomColumns = new TableColumnCustomZoomCollection();
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets the field identity.
        /// </summary>
        /// <value>The field identity.</value>
        [DataMember]
        public FieldIdentity FieldIdentity { get; set; }

        /// <summary>
        /// Gets or sets the custom zoom columns.
        /// </summary>
        /// <value>The custom zoom columns.</value>
        [DataMember]
        public TableColumnCustomZoomCollection CustomZoomColumns { get; set; }

        /// <summary>
        /// Gets or sets the zoom zone.
        /// </summary>
        /// <value>The zoom zone.</value>
        [DataMember]
        public ZoomZone ZoomZone { get; set; }

        /// <summary>
        /// Gets or sets the zoom area.
        /// </summary>
        /// <value>The zoom area.</value>
        [DataMember]
        public ZoomArea ZoomArea { get; set; }

        #endregion Public Properties
    }

    /// <summary>
    /// Document Type Custom Zoom Class,"
    /// This class represents a custom zoom for a DocType
    /// </summary>
    [DataContract]
    public class DocumentTypeCustomZoom
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public DocumentTypeCustomZoom()
        {
            // CustomZoomFields starts empty, so a new document type has no field overrides until
            // some are added. DocumentTypeId stays null until it is set.
            this.CustomZoomFields = new FieldCustomZoomCollection();
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets or sets the document type id.
        /// </summary>
        /// <value>The document type id.</value>
        [DataMember]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the custom zoom fields.
        /// </summary>
        /// <value>The custom zoom fields.</value>
        [DataMember]
        public FieldCustomZoomCollection CustomZoomFields { get; set; }

        #endregion Public Properties
    }

    /// <summary>
    /// Field Custom Zoom Collection Class
    /// This class represents a custom zoom for array of fields
    /// </summary>
    [CollectionDataContract]
    public class FieldCustomZoomCollection : BaseCollection<FieldCustomZoom>
    {
    }
}
