namespace Agility.Sdk.Model.Forms.Controls.MobileControls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchRadioButtonControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TouchRadioButtonControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TouchRadioButtonControl : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchRadioButtonControl>
    {
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember(Name = "Text", Order = 1, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        [DataMember(Name = "Id", Order = 3, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the button value.
        /// </summary>
        [DataMember(Name = "ButtonValue", Order = 4, IsRequired = false)]
        public object ButtonValue { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 5, IsRequired = false)]
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 6, IsRequired = false)]
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DataMember(Name = "Font", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the is checked.
        /// </summary>
        [DataMember(Name = "IsChecked", Order = 8, IsRequired = false)]
        public bool IsChecked { get; set; }

        /// <summary>
        /// Gets or sets the enabled.
        /// </summary>
        [DataMember(Name = "Enabled", Order = 9, IsRequired = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the group name.
        /// </summary>
        [DataMember(Name = "GroupName", Order = 10, IsRequired = false)]
        public string GroupName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchRadioButtonControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchRadioButtonControl();
            coreModelObject.Text = this.Text;
            coreModelObject.Name = this.Name;
            coreModelObject.Id = this.Id;
            coreModelObject.ButtonValue = this.ButtonValue;
            coreModelObject.Width = this.Width;
            coreModelObject.Height = this.Height;
            if (this.Font != null)
            {
                coreModelObject.Font = this.Font.ConvertToCoreModel();
            }
            coreModelObject.IsChecked = this.IsChecked;
            coreModelObject.Enabled = this.Enabled;
            coreModelObject.GroupName = this.GroupName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.MobileControls.TouchRadioButtonControl coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Text = coreModelObject.Text;
            this.Name = coreModelObject.Name;
            this.Id = coreModelObject.Id;
            this.ButtonValue = coreModelObject.ButtonValue;
            this.Width = coreModelObject.Width;
            this.Height = coreModelObject.Height;
            if (coreModelObject.Font != null)
            {
                this.Font = new Agility.Sdk.Model.Forms.Controls.FontInfo();
                this.Font.ConvertFromCoreModel(coreModelObject.Font);
            }
            this.IsChecked = coreModelObject.IsChecked;
            this.Enabled = coreModelObject.Enabled;
            this.GroupName = coreModelObject.GroupName;
        }
    }
}
