namespace Agility.Sdk.Model.Forms.Controls.CaptureControls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControlColumn"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TableCaptureControlColumn", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TableCaptureControlColumn : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControlColumn>
    {
        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 1, IsRequired = false)]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the read only.
        /// </summary>
        [DataMember(Name = "ReadOnly", Order = 2, IsRequired = false)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets the editable.
        /// </summary>
        [DataMember(Name = "Editable", Order = 3, IsRequired = false)]
        public bool Editable { get; set; }

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        [DataMember(Name = "Header", Order = 4, IsRequired = false)]
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        [DataMember(Name = "Title", Order = 5, IsRequired = false)]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the multiline.
        /// </summary>
        [DataMember(Name = "Multiline", Order = 6, IsRequired = false)]
        public bool Multiline { get; set; }

        /// <summary>
        /// Gets or sets the preserve line breaks.
        /// </summary>
        [DataMember(Name = "PreserveLineBreaks", Order = 7, IsRequired = false)]
        public bool PreserveLineBreaks { get; set; }

        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        [DataMember(Name = "Style", Order = 8, IsRequired = false)]
        public Int16 Style { get; set; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        [DataMember(Name = "Items", Order = 9, IsRequired = false)]
        public Agility.Sdk.Model.Lookups.LookupItemCollection Items { get; set; }

        /// <summary>
        /// Gets or sets the lookup.
        /// </summary>
        [DataMember(Name = "Lookup", Order = 10, IsRequired = false)]
        public Agility.Sdk.Model.Lookups.LookupItem Lookup { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.TableControlColumnIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the display.
        /// </summary>
        [DataMember(Name = "Display", Order = 12, IsRequired = false)]
        public Int16 Display { get; set; }

        /// <summary>
        /// Gets or sets the value column width.
        /// </summary>
        [DataMember(Name = "ValueColumnWidth", Order = 13, IsRequired = false)]
        public short ValueColumnWidth { get; set; }

        /// <summary>
        /// Gets or sets the text column width.
        /// </summary>
        [DataMember(Name = "TextColumnWidth", Order = 14, IsRequired = false)]
        public short TextColumnWidth { get; set; }

        /// <summary>
        /// Gets or sets the behaviour.
        /// </summary>
        [DataMember(Name = "Behaviour", Order = 15, IsRequired = false)]
        public Int16 Behaviour { get; set; }

        /// <summary>
        /// Gets or sets the visible.
        /// </summary>
        [DataMember(Name = "Visible", Order = 16, IsRequired = false)]
        public bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the dynamic data.
        /// </summary>
        [DataMember(Name = "DynamicData", Order = 17, IsRequired = false)]
        public Agility.Sdk.Model.Forms.FormActionIdentity DynamicData { get; set; }

        /// <summary>
        /// Gets or sets the percentage width.
        /// </summary>
        [DataMember(Name = "PercentageWidth", Order = 18, IsRequired = false)]
        public double PercentageWidth { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControlColumn ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControlColumn();
            coreModelObject.Width = this.Width;
            coreModelObject.ReadOnly = this.ReadOnly;
            coreModelObject.Editable = this.Editable;
            coreModelObject.Header = this.Header;
            coreModelObject.Title = this.Title;
            coreModelObject.Multiline = this.Multiline;
            coreModelObject.PreserveLineBreaks = this.PreserveLineBreaks;
            coreModelObject.Style = (DalsaTix.Core.Model.Enumerations.TableCaptureControlColumnStyle)this.Style;
            if (this.Items != null)
            {
                coreModelObject.Items = new DalsaTix.Core.Model.Entities.ChoiceDataSourceEntityCollection();
                this.Items.ConvertCollectionToCoreModel(coreModelObject.Items);
            }
            if (this.Lookup != null)
            {
                coreModelObject.Lookup = this.Lookup.ConvertToCoreModel();
            }
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Display = (DalsaTix.Core.Model.Enumerations.Display)this.Display;
            coreModelObject.ValueColumnWidth = this.ValueColumnWidth;
            coreModelObject.TextColumnWidth = this.TextColumnWidth;
            coreModelObject.Behaviour = (DalsaTix.Core.Model.Enumerations.Behaviour)this.Behaviour;
            coreModelObject.Visible = this.Visible;
            if (this.DynamicData != null)
            {
                coreModelObject.DynamicData = this.DynamicData.ConvertToCoreModel();
            }
            coreModelObject.PercentageWidth = this.PercentageWidth;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.CaptureControls.TableCaptureControlColumn coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Width = coreModelObject.Width;
            this.ReadOnly = coreModelObject.ReadOnly;
            this.Editable = coreModelObject.Editable;
            this.Header = coreModelObject.Header;
            this.Title = coreModelObject.Title;
            this.Multiline = coreModelObject.Multiline;
            this.PreserveLineBreaks = coreModelObject.PreserveLineBreaks;
            this.Style = (Int16)coreModelObject.Style;
            if (coreModelObject.Items != null)
            {
                this.Items = new Agility.Sdk.Model.Lookups.LookupItemCollection();
                this.Items.ConvertFromCoreModel(coreModelObject.Items);
            }
            if (coreModelObject.Lookup != null)
            {
                this.Lookup = new Agility.Sdk.Model.Lookups.LookupItem();
                this.Lookup.ConvertFromCoreModel(coreModelObject.Lookup);
            }
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Forms.Controls.TableControlColumnIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Display = (Int16)coreModelObject.Display;
            this.ValueColumnWidth = coreModelObject.ValueColumnWidth;
            this.TextColumnWidth = coreModelObject.TextColumnWidth;
            this.Behaviour = (Int16)coreModelObject.Behaviour;
            this.Visible = coreModelObject.Visible;
            if (coreModelObject.DynamicData != null)
            {
                this.DynamicData = new Agility.Sdk.Model.Forms.FormActionIdentity();
                this.DynamicData.ConvertFromCoreModel(coreModelObject.DynamicData);
            }
            this.PercentageWidth = coreModelObject.PercentageWidth;
        }
    }
}
