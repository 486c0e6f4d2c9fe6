namespace Agility.Sdk.Model.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Cell"/>: a cell of a form row and the controls in it.
    /// </summary>
    [DataContract(Name = "Cell", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Cell : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Cell>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Cell"/> class with no controls.
        /// </summary>
        public Cell()
        {
            this.CellControls = new Agility.Sdk.Model.Forms.Controls.FormControlCollection();
        }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Collapsible.
        /// </summary>
        [DataMember(Name = "Collapsible", Order = 3, IsRequired = false)]
        public bool Collapsible { get; set; }

        /// <summary>
        /// Gets or sets the Collapsed.
        /// </summary>
        [DataMember(Name = "Collapsed", Order = 4, IsRequired = false)]
        public bool Collapsed { get; set; }

        /// <summary>
        /// Gets or sets the Visible.
        /// </summary>
        [DataMember(Name = "Visible", Order = 5, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the DisplayIndex.
        /// </summary>
        [DataMember(Name = "DisplayIndex", Order = 6, IsRequired = false)]
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets the Width.
        /// </summary>
        [DataMember(Name = "Width", Order = 7, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the PercentageWidth.
        /// </summary>
        [DataMember(Name = "PercentageWidth", Order = 8, IsRequired = false)]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the CellLayout.
        /// </summary>
        [DataMember(Name = "CellLayout", Order = 9, IsRequired = false)]
        public short CellLayout { get; set; }

        /// <summary>
        /// Gets or sets the Height.
        /// </summary>
        [DataMember(Name = "Height", Order = 10, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the MinHeight.
        /// </summary>
        [DataMember(Name = "MinHeight", Order = 11, IsRequired = false)]
        public double MinHeight { get; set; }

        /// <summary>
        /// Gets or sets the Orientation.
        /// </summary>
        [DataMember(Name = "Orientation", Order = 12, IsRequired = false)]
        public short Orientation { get; set; }

        /// <summary>
        /// Gets or sets the Border.
        /// </summary>
        [DataMember(Name = "Border", Order = 13, IsRequired = false)]
        public short Border { get; set; }

        /// <summary>
        /// Gets or sets the BackgroundColor.
        /// </summary>
        [DataMember(Name = "BackgroundColor", Order = 14, IsRequired = false)]
        public string BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the HeaderBackgroundColor.
        /// </summary>
        [DataMember(Name = "HeaderBackgroundColor", Order = 15, IsRequired = false)]
        public string HeaderBackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the BorderColor.
        /// </summary>
        [DataMember(Name = "BorderColor", Order = 16, IsRequired = false)]
        public string BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the Title.
        /// </summary>
        [DataMember(Name = "Title", Order = 17, IsRequired = false)]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the CellSecurityToken.
        /// </summary>
        [DataMember(Name = "CellSecurityToken", Order = 18, IsRequired = false)]
        public string CellSecurityToken { get; set; }

        /// <summary>
        /// Gets or sets the CssClass.
        /// </summary>
        [DataMember(Name = "CssClass", Order = 19, IsRequired = false)]
        public string CssClass { get; set; }

        /// <summary>
        /// Gets or sets the TextAlignment.
        /// </summary>
        [DataMember(Name = "TextAlignment", Order = 20, IsRequired = false)]
        public short TextAlignment { get; set; }

        /// <summary>
        /// Gets or sets the StyleSource.
        /// </summary>
        [DataMember(Name = "StyleSource", Order = 21, IsRequired = false)]
        public short StyleSource { get; set; }

        /// <summary>
        /// Gets or sets the CellStyleSource.
        /// </summary>
        [DataMember(Name = "CellStyleSource", Order = 22, IsRequired = false)]
        public short CellStyleSource { get; set; }

        /// <summary>
        /// Gets or sets the Alignment.
        /// </summary>
        [DataMember(Name = "Alignment", Order = 23, IsRequired = false)]
        public short Alignment { get; set; }

        /// <summary>
        /// Gets or sets the Margin.
        /// </summary>
        [DataMember(Name = "Margin", Order = 24, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Margin Margin { get; set; }

        /// <summary>
        /// Gets or sets the Padding.
        /// </summary>
        [DataMember(Name = "Padding", Order = 25, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Margin Padding { get; set; }

        /// <summary>
        /// Gets or sets the BorderMargin.
        /// </summary>
        [DataMember(Name = "BorderMargin", Order = 26, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Margin BorderMargin { get; set; }

        /// <summary>
        /// Gets or sets the Font.
        /// </summary>
        [DataMember(Name = "Font", Order = 27, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the CellControls.
        /// </summary>
        [DataMember(Name = "CellControls", Order = 28, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.FormControlCollection CellControls { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Cell ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Cell();
            coreModelObject.Id = this.Id;
            coreModelObject.Name = this.Name;
            coreModelObject.Collapsible = this.Collapsible;
            coreModelObject.Collapsed = this.Collapsed;
            coreModelObject.Visible = this.Visible;
            coreModelObject.DisplayIndex = this.DisplayIndex;
            coreModelObject.Width = this.Width;
            coreModelObject.PercentageWidth = this.PercentageWidth;
            coreModelObject.CellLayout = this.CellLayout;
            coreModelObject.Height = this.Height;
            coreModelObject.MinHeight = this.MinHeight;
            coreModelObject.Orientation = this.Orientation;
            coreModelObject.Border = this.Border;
            coreModelObject.BackgroundColor = this.BackgroundColor;
            coreModelObject.HeaderBackgroundColor = this.HeaderBackgroundColor;
            coreModelObject.BorderColor = this.BorderColor;
            coreModelObject.Title = this.Title;
            coreModelObject.CellSecurityToken = this.CellSecurityToken;
            coreModelObject.CssClass = this.CssClass;
            coreModelObject.TextAlignment = (DalsaTix.Core.Model.Enumerations.TextAlignment)this.TextAlignment;
            coreModelObject.StyleSource = (DalsaTix.Core.Model.Enumerations.StyleSource)this.StyleSource;
            coreModelObject.CellStyleSource = (DalsaTix.Core.Model.Enumerations.StyleSource)this.CellStyleSource;
            coreModelObject.Alignment = (DalsaTix.Core.Model.Enumerations.CellAlign)this.Alignment;
            if (this.Margin != null)
            {
                coreModelObject.Margin = this.Margin.ConvertToCoreModel();
            }
            if (this.Padding != null)
            {
                coreModelObject.Padding = this.Padding.ConvertToCoreModel();
            }
            if (this.BorderMargin != null)
            {
                coreModelObject.BorderMargin = this.BorderMargin.ConvertToCoreModel();
            }
            if (this.Font != null)
            {
                coreModelObject.Font = this.Font.ConvertToCoreModel();
            }
            if (this.CellControls != null)
            {
                coreModelObject.CellControls = new DalsaTix.Core.Model.Forms.Controls.FormControlCollection();
                foreach (var control in this.CellControls)
                {
                    coreModelObject.CellControls.Add(control.ConvertToCoreModel());
                }
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Cell coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
            this.Collapsible = coreModelObject.Collapsible;
            this.Collapsed = coreModelObject.Collapsed;
            this.Visible = coreModelObject.Visible;
            this.DisplayIndex = coreModelObject.DisplayIndex;
            this.Width = coreModelObject.Width;
            this.PercentageWidth = coreModelObject.PercentageWidth;
            this.CellLayout = coreModelObject.CellLayout;
            this.Height = coreModelObject.Height;
            this.MinHeight = coreModelObject.MinHeight;
            this.Orientation = coreModelObject.Orientation;
            this.Border = coreModelObject.Border;
            this.BackgroundColor = coreModelObject.BackgroundColor;
            this.HeaderBackgroundColor = coreModelObject.HeaderBackgroundColor;
            this.BorderColor = coreModelObject.BorderColor;
            this.Title = coreModelObject.Title;
            this.CellSecurityToken = coreModelObject.CellSecurityToken;
            this.CssClass = coreModelObject.CssClass;
            this.TextAlignment = (short)coreModelObject.TextAlignment;
            this.StyleSource = (short)coreModelObject.StyleSource;
            this.CellStyleSource = (short)coreModelObject.CellStyleSource;
            this.Alignment = (short)coreModelObject.Alignment;
            if (coreModelObject.Margin != null)
            {
                this.Margin = new Agility.Sdk.Model.Forms.Margin();
                this.Margin.ConvertFromCoreModel(coreModelObject.Margin);
            }
            if (coreModelObject.Padding != null)
            {
                this.Padding = new Agility.Sdk.Model.Forms.Margin();
                this.Padding.ConvertFromCoreModel(coreModelObject.Padding);
            }
            if (coreModelObject.BorderMargin != null)
            {
                this.BorderMargin = new Agility.Sdk.Model.Forms.Margin();
                this.BorderMargin.ConvertFromCoreModel(coreModelObject.BorderMargin);
            }
            if (coreModelObject.Font != null)
            {
                this.Font = new Agility.Sdk.Model.Forms.Controls.FontInfo();
                this.Font.ConvertFromCoreModel(coreModelObject.Font);
            }
            if (coreModelObject.CellControls != null)
            {
                this.CellControls = new Agility.Sdk.Model.Forms.Controls.FormControlCollection();
                this.CellControls.ConvertFromCoreModel(coreModelObject.CellControls);
            }
        }
    }

    /// <summary>
    /// A collection of <see cref="Cell"/>.
    /// </summary>
    [CollectionDataContract(Name = "CellCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CellCollection : BaseCollection<Cell, DalsaTix.Core.Model.Forms.Cell>
    {
    }

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Row"/>: a row of a form column and its cells.
    /// </summary>
    [DataContract(Name = "Row", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Row : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Row>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Row"/> class with no cells.
        /// </summary>
        public Row()
        {
            this.Cells = new CellCollection();
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 2, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 3, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the display index.
        /// </summary>
        [DataMember(Name = "DisplayIndex", Order = 4, IsRequired = false)]
        public int DisplayIndex { get; set; }

        /// <summary>
        /// Gets or sets the cells.
        /// </summary>
        [DataMember(Name = "Cells", Order = 5, IsRequired = false)]
        public CellCollection Cells { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Row ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Row();
            coreModelObject.Id = this.Id;
            coreModelObject.Width = this.Width;
            coreModelObject.Height = this.Height;
            coreModelObject.DisplayIndex = this.DisplayIndex;
            if (this.Cells != null)
            {
                coreModelObject.Cells = new DalsaTix.Core.Model.Forms.CellCollection();
                this.Cells.ConvertCollectionToCoreModel(coreModelObject.Cells);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Row coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Width = coreModelObject.Width;
            this.Height = coreModelObject.Height;
            this.DisplayIndex = coreModelObject.DisplayIndex;
            if (coreModelObject.Cells != null)
            {
                this.Cells = new CellCollection();
                this.Cells.ConvertFromCoreModel(coreModelObject.Cells);
            }
        }
    }

    /// <summary>
    /// A collection of <see cref="Row"/>.
    /// </summary>
    [CollectionDataContract(Name = "RowCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RowCollection : BaseCollection<Row, DalsaTix.Core.Model.Forms.Row>
    {
    }
}
