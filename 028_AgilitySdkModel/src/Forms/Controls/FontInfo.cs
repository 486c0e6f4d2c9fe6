namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.FontInfo"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FontInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FontInfo : IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FontInfo>
    {
        /// <summary>
        /// Gets or sets the bold.
        /// </summary>
        [DataMember(Name = "Bold", Order = 1, IsRequired = false)]
        public bool Bold
        {
            get { return this.bold; }
            set { this.bold = value; this.OnPropertyChanged("Bold"); }
        }

        private bool bold;

        /// <summary>
        /// Gets or sets the italic.
        /// </summary>
        [DataMember(Name = "Italic", Order = 2, IsRequired = false)]
        public bool Italic
        {
            get { return this.italic; }
            set { this.italic = value; this.OnPropertyChanged("Italic"); }
        }

        private bool italic;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 3, IsRequired = false)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; this.OnPropertyChanged("Name"); }
        }

        private string name;

        /// <summary>
        /// Gets or sets the names.
        /// </summary>
        [DataMember(Name = "Names", Order = 4, IsRequired = false)]
        public string[] Names
        {
            get { return this.names; }
            set { this.names = value; this.OnPropertyChanged("Names"); }
        }

        private string[] names;

        /// <summary>
        /// Gets or sets the overline.
        /// </summary>
        [DataMember(Name = "Overline", Order = 5, IsRequired = false)]
        public bool Overline
        {
            get { return this.overline; }
            set { this.overline = value; this.OnPropertyChanged("Overline"); }
        }

        private bool overline;

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        [DataMember(Name = "Size", Order = 6, IsRequired = false)]
        public double Size
        {
            get { return this.size; }
            set { this.size = value; this.OnPropertyChanged("Size"); }
        }

        private double size;

        /// <summary>
        /// Gets or sets the strikeout.
        /// </summary>
        [DataMember(Name = "Strikeout", Order = 7, IsRequired = false)]
        public bool Strikeout
        {
            get { return this.strikeout; }
            set { this.strikeout = value; this.OnPropertyChanged("Strikeout"); }
        }

        private bool strikeout;

        /// <summary>
        /// Gets or sets the underline.
        /// </summary>
        [DataMember(Name = "Underline", Order = 8, IsRequired = false)]
        public bool Underline
        {
            get { return this.underline; }
            set { this.underline = value; this.OnPropertyChanged("Underline"); }
        }

        private bool underline;

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        [DataMember(Name = "Color", Order = 9, IsRequired = false)]
        public string Color
        {
            get { return this.color; }
            set { this.color = value; this.OnPropertyChanged("Color"); }
        }

        private string color;

        /// <summary>
        /// Gets or sets the css class.
        /// </summary>
        [DataMember(Name = "CssClass", Order = 10, IsRequired = false)]
        public string CssClass
        {
            get { return this.cssClass; }
            set { this.cssClass = value; this.OnPropertyChanged("CssClass"); }
        }

        private string cssClass;

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Raised when a font setting is set, so that the controls that show the font can follow it.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the property named.
        /// </summary>
        /// <param name="propertyName">The property set.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Forms.Controls.FontInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.FontInfo();
            coreModelObject.Bold = this.Bold;
            coreModelObject.Italic = this.Italic;
            coreModelObject.Name = this.Name;
            coreModelObject.Names = this.Names;
            coreModelObject.Overline = this.Overline;
            coreModelObject.Size = this.Size;
            coreModelObject.Strikeout = this.Strikeout;
            coreModelObject.Underline = this.Underline;
            coreModelObject.Color = this.Color;
            coreModelObject.CssClass = this.CssClass;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FontInfo coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Bold = coreModelObject.Bold;
            this.Italic = coreModelObject.Italic;
            this.Name = coreModelObject.Name;
            this.Names = coreModelObject.Names;
            this.Overline = coreModelObject.Overline;
            this.Size = coreModelObject.Size;
            this.Strikeout = coreModelObject.Strikeout;
            this.Underline = coreModelObject.Underline;
            this.Color = coreModelObject.Color;
            this.CssClass = coreModelObject.CssClass;
        }
    }
}
