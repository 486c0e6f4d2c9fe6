using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Capture
{
    #region Public Classes

    /// <summary>
    /// LayoutPanel Class
    /// This class represents the layout panels for the capture screen and the child controls
    /// </summary>
    [DataContract]
    public class LayoutPanel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LayoutPanel()
        {
            // Creating the collection here means a panel built in code never has null ChildPanels.
            // A deserialized panel may still have null here, because the data contract serializer
            // does not run this constructor.
            this.ChildPanels = new LayoutPanelCollection();
        }

        /// <summary>Gets or sets the panel type.</summary>
        /// <value>The type of the panel.</value>
        [DataMember]
        public CaptureLayoutPanelType? PanelType { get; set; }

        /// <summary>Gets or sets the region.</summary>
        /// <value>The region.</value>
        [DataMember]
        public LayoutRegion? Region { get; set; }

        /// <summary>Gets or sets the width.</summary>
        /// <value>The width.</value>
        [DataMember]
        public int? Width { get; set; }

        /// <summary>Gets or sets the width in percentage.</summary>
        /// <value>The width in percentage.</value>
        [DataMember]
        public double? PercentageWidth { get; set; }

        /// <summary>Gets or sets the height.</summary>
        /// <value>The height.</value>
        [DataMember]
        public int? Height { get; set; }

        /// <summary>Gets or sets the height in percentage.</summary>
        /// <value>The height in percentage.</value>
        [DataMember]
        public double? PercentageHeight { get; set; }

        /// <summary>Gets or sets the top.</summary>
        /// <value>The top.</value>
        [DataMember]
        public int? Top { get; set; }

        /// <summary>Gets or sets the left.</summary>
        /// <value>The left.</value>
        [DataMember]
        public int? Left { get; set; }

        /// <summary>
        /// Gets or sets indicator for panel Visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool Visible { get; set; }

        /// <summary>Gets or sets the collapsed.</summary>
        /// <value>The collapsed.</value>
        [DataMember]
        public bool Collapsed { get; set; }

        /// <summary>Gets or sets the undocked.</summary>
        /// <value>The undocked.</value>
        [DataMember]
        public bool Undocked { get; set; }

        /// <summary>Gets or sets the child panels.</summary>
        /// <value>The child panels.</value>
        [DataMember]
        public LayoutPanelCollection ChildPanels { get; set; }

        /// <summary>Gets or sets the maximized.</summary>
        /// <value>The maximized.</value>
        [DataMember]
        public bool Maximized { get; set; }

        /// <summary>Gets or sets the width mode.</summary>
        /// <value>The width mode.</value>
        [DataMember]
        public LayoutPanelMode WidthMode { get; set; }

        /// <summary>Gets or sets the height mode.</summary>
        /// <value>The height mode.</value>
        [DataMember]
        public LayoutPanelMode HeightMode { get; set; }
    }
    /// <summary>
    /// CaptureControlLayout Class
    /// This class represents a layout for a given control type
    /// </summary>
    [DataContract]
    public class CaptureControlLayout
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CaptureControlLayout()
        { 
            // Layout starts as an empty collection so callers can add panels without a null check.
            // Instances produced by the data contract serializer skip this constructor, so Layout
            // can still arrive null from the wire.
            this.Layout = new LayoutPanelCollection();
        }

        /// <summary>Gets or sets the identity.</summary>
        /// <value>The identity.</value>
        [DataMember]
        public CaptureControlLayoutIdentity Identity { get; set; }

        /// <summary>Gets or sets the type of the capture control.</summary>
        /// <value>The type of the capture control.</value>
        [DataMember]
        public FormControlType CaptureControlType { get; set; }

        /// <summary>Gets or sets the type of the layout.</summary>
        /// <value>The type of the layout.</value>
        [DataMember]
        public CaptureControlLayoutType LayoutType { get; set; }

        /// <summary>
        /// Gets or sets indicator for Default
        /// </summary>
        /// <value><c>true</c> if default; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsDefault { get; set; }

        /// <summary>
        /// Gets or sets the layout.
        /// </summary>
        /// <value>The layout.</value>
        [DataMember]
        public LayoutPanelCollection Layout { get; set; }

        /// <summary>Gets or sets the last modified resource.</summary>
        /// <value>The last modified resource.</value>
        [DataMember]
        public ResourceIdentity LastModifiedResource { get; set; }

        /// <summary>Gets or sets the last modified date.</summary>
        /// <value>The last modified date.</value>
        [DataMember]
        public DateTime LastModifiedDate { get; set; }

    }

    /// <summary>
    /// CaptureControlLayoutIdentity Collection Class
    /// This class represents capture control layout identities as a collection
    /// </summary>
    [CollectionDataContract]
    public class CaptureControlLayoutIdentityCollection : BaseCollection<CaptureControlLayoutIdentity>
    {
        /// <summary>
        /// Adds the layout identity unless an identity with the same id is already in the collection.
        /// </summary>
        /// <param name="captureControlLayoutIdentity">The capture control layout identity.</param>
        public void AddUnique(CaptureControlLayoutIdentity captureControlLayoutIdentity)
        {
            // Uniqueness is by Id alone, so an identity with a matching Id but other differing
            // data is dropped silently and the first one added wins. A null argument throws inside
            // the lambda, though only when the collection is not empty.
            if (this.Find(tempLayoutIdentity => tempLayoutIdentity.Id == captureControlLayoutIdentity.Id) is null)
            {
                // The instance itself is stored, not a copy, so later changes made through the
                // caller's reference show up in this collection.
                this.Add(captureControlLayoutIdentity);
            }
        }

        /// <summary>
        /// Adds each layout identity of the given collection that is not yet in this collection.
        /// </summary>
        /// <param name="captureLayouts">The capture layout identities.</param>
        public void AddUniqueRange(CaptureControlLayoutIdentityCollection captureLayouts)
        {
            // A null or empty source is a no-op rather than an error.
            if (captureLayouts is not null && captureLayouts.Count > 0)
            {
                foreach (CaptureControlLayoutIdentity tempLayoutIdentity in captureLayouts)
                {
                    // Each item goes through AddUnique, so duplicates within the source collection
                    // are also collapsed, with the first occurrence kept.
                    this.AddUnique(tempLayoutIdentity);
                }
            }
        }
    }

    /// <summary>
    /// LayoutPanel Collection Class
    /// This class represents layout panels as a collection
    /// </summary>
    [CollectionDataContract]
    public class LayoutPanelCollection : BaseCollection<LayoutPanel>
    {
    }
    #endregion
}
