using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture
{
    #region Public Classes

    /// <summary>
    /// TableColumnCustomZoom Collection Class
    /// This class represents a Custom Zoom Column for a TableColumn
    /// </summary>
    [CollectionDataContract]
    public class TableColumnCustomZoomCollection : BaseCollection<TableColumnCustomZoom>
    {
    }

    /// <summary>
    /// Table Column Zoom Settings Class,"
    /// This class represents the custom zoom settings for a table column
    /// </summary>
    [DataContract]
    public class TableColumnCustomZoom
    {
        /// <summary>
        /// An empty constructor; ZoomZone and ZoomArea stay null until they are assigned.
        /// </summary>
        public TableColumnCustomZoom()
        {
        }

        /// <summary>
        /// Gets or sets the table column identity.
        /// </summary>
        /// <value>The table column identity.</value>
        [DataMember]
        public TableColumnIdentity TableColumnIdentity { get; set; }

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
    }

    /// <summary>
    /// Zoom Area Settings Class,"
    /// This class represents the Settings for a specific zoom area
    /// </summary>
    [DataContract]
    public class ZoomArea
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ZoomArea()
        {
        }

        /// <summary>
        /// Gets or sets the page zoom mode.
        /// </summary>
        /// <value>The page zoom mode.</value>
        [DataMember]
        public ZoomAreaPageMode PageMode { get; set; }

        /// <summary>
        /// Gets or sets the page number.
        /// Applicable when Page Mode is set to Specific
        /// </summary>
        /// <value>The page number.</value>
        [DataMember]
        public int? PageNumber { get; set; }

        /// <summary>
        /// Gets or sets the region.
        /// Applicable when Page Mode is set to Specific
        /// </summary>
        /// <value>The region.</value>
        [DataMember]
        public ZoomAreaRegion Region { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>The level.</value>
        [DataMember]
        public int? Level { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enabled].
        /// </summary>
        /// <value><c>true</c> if [enabled]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// Zoom Zone Settings Class,"
    /// This class represents the Settings for a specific zoom zone
    /// </summary>
    [DataContract]
    public class ZoomZone
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ZoomZone()
        {
        }

        /// <summary>
        /// Gets or sets a value indicating whether [zoom to fit ].
        /// </summary>
        /// <value><c>true</c> if [zoom to fit]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool ZoomToFit { get; set; }

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>The level.</value>
        [DataMember]
        public int? Level { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enabled].
        /// </summary>
        /// <value><c>true</c> if [enabled]; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Enabled { get; set; }
    }

    #endregion
}
