namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.LayoutPanel"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "LayoutPanel", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class LayoutPanel : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.LayoutPanel>
    {
        /// <summary>
        /// Gets or sets the panel type.
        /// </summary>
        [DataMember(Name = "PanelType", Order = 1, IsRequired = false)]
        public Int16? PanelType { get; set; }

        /// <summary>
        /// Gets or sets the region.
        /// </summary>
        [DataMember(Name = "Region", Order = 2, IsRequired = false)]
        public Int16? Region { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 3, IsRequired = false)]
        public int? Width { get; set; }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        [DataMember(Name = "PercentageWidth", Order = 4, IsRequired = false)]
        public double? PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 5, IsRequired = false)]
        public int? Height { get; set; }

        /// <summary>
        /// Gets or sets the percentage height.
        /// </summary>
        [DataMember(Name = "PercentageHeight", Order = 6, IsRequired = false)]
        public double? PercentageHeight { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        [DataMember(Name = "Top", Order = 7, IsRequired = false)]
        public int? Top { get; set; }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        [DataMember(Name = "Left", Order = 8, IsRequired = false)]
        public int? Left { get; set; }

        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        [DataMember(Name = "Visible", Order = 9, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the collapsed.
        /// </summary>
        [DataMember(Name = "Collapsed", Order = 10, IsRequired = false)]
        public bool Collapsed { get; set; }

        /// <summary>
        /// Gets or sets the undocked.
        /// </summary>
        [DataMember(Name = "Undocked", Order = 11, IsRequired = false)]
        public bool Undocked { get; set; }

        /// <summary>
        /// Gets or sets the child panels.
        /// </summary>
        [DataMember(Name = "ChildPanels", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Capture.LayoutPanelCollection ChildPanels { get; set; }

        /// <summary>
        /// Gets or sets the maximized.
        /// </summary>
        [DataMember(Name = "Maximized", Order = 13, IsRequired = false)]
        public bool Maximized { get; set; }

        /// <summary>
        /// Gets or sets the width mode.
        /// </summary>
        [DataMember(Name = "WidthMode", Order = 14, IsRequired = false)]
        public Int16 WidthMode { get; set; }

        /// <summary>
        /// Gets or sets the height mode.
        /// </summary>
        [DataMember(Name = "HeightMode", Order = 15, IsRequired = false)]
        public Int16 HeightMode { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.LayoutPanel ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.LayoutPanel();
            coreModelObject.PanelType = this.PanelType.HasValue ? (DalsaTix.Core.Model.Enumerations.CaptureLayoutPanelType)this.PanelType.Value : (DalsaTix.Core.Model.Enumerations.CaptureLayoutPanelType?)null;
            coreModelObject.Region = this.Region.HasValue ? (DalsaTix.Core.Model.Enumerations.LayoutRegion)this.Region.Value : (DalsaTix.Core.Model.Enumerations.LayoutRegion?)null;
            coreModelObject.Width = this.Width;
            coreModelObject.PercentageWidth = this.PercentageWidth;
            coreModelObject.Height = this.Height;
            coreModelObject.PercentageHeight = this.PercentageHeight;
            coreModelObject.Top = this.Top;
            coreModelObject.Left = this.Left;
            coreModelObject.Visible = this.Visible;
            coreModelObject.Collapsed = this.Collapsed;
            coreModelObject.Undocked = this.Undocked;
            if (this.ChildPanels != null)
            {
                coreModelObject.ChildPanels = new DalsaTix.Core.Model.Capture.LayoutPanelCollection();
                this.ChildPanels.ConvertCollectionToCoreModel(coreModelObject.ChildPanels);
            }
            coreModelObject.Maximized = this.Maximized;
            coreModelObject.WidthMode = (DalsaTix.Core.Model.Enumerations.LayoutPanelMode)this.WidthMode;
            coreModelObject.HeightMode = (DalsaTix.Core.Model.Enumerations.LayoutPanelMode)this.HeightMode;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.LayoutPanel coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.PanelType = coreModelObject.PanelType.HasValue ? (Int16)coreModelObject.PanelType.Value : (Int16?)null;
            this.Region = coreModelObject.Region.HasValue ? (Int16)coreModelObject.Region.Value : (Int16?)null;
            this.Width = coreModelObject.Width;
            this.PercentageWidth = coreModelObject.PercentageWidth;
            this.Height = coreModelObject.Height;
            this.PercentageHeight = coreModelObject.PercentageHeight;
            this.Top = coreModelObject.Top;
            this.Left = coreModelObject.Left;
            this.Visible = coreModelObject.Visible;
            this.Collapsed = coreModelObject.Collapsed;
            this.Undocked = coreModelObject.Undocked;
            if (coreModelObject.ChildPanels != null)
            {
                this.ChildPanels = new Agility.Sdk.Model.Capture.LayoutPanelCollection();
                this.ChildPanels.ConvertFromCoreModel(coreModelObject.ChildPanels);
            }
            this.Maximized = coreModelObject.Maximized;
            this.WidthMode = (Int16)coreModelObject.WidthMode;
            this.HeightMode = (Int16)coreModelObject.HeightMode;
        }
    }
}
