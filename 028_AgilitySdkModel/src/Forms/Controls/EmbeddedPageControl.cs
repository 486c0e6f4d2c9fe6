namespace Agility.Sdk.Model.Forms.Controls
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Forms.Controls.EmbeddedPageControl"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "EmbeddedPageControl", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class EmbeddedPageControl : FormControl, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.Controls.FormControl>
    {
        public EmbeddedPageControl()
        {
            this.ControlType = (short)DalsaTix.Core.Model.Enumerations.FormControlType.EmbeddedPage;
        }

        public EmbeddedPageControl(Agility.Sdk.Model.Forms.FormIdentity formIdentity)
            : base(formIdentity, (short)DalsaTix.Core.Model.Enumerations.FormControlType.EmbeddedPage)
        {
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember(Name = "Text", Order = 1, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the border.
        /// </summary>
        [DataMember(Name = "Border", Order = 2, IsRequired = false)]
        public Int16 Border { get; set; }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        [DataMember(Name = "Font", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Forms.Controls.FontInfo Font { get; set; }

        /// <summary>
        /// Gets or sets the url.
        /// </summary>
        [DataMember(Name = "Url", Order = 4, IsRequired = false)]
        public string Url { get; set; }

        /// <summary>
        /// Gets or sets the url type.
        /// </summary>
        [DataMember(Name = "UrlType", Order = 5, IsRequired = false)]
        public string UrlType { get; set; }

        /// <summary>
        /// Gets or sets the mapped insight name.
        /// </summary>
        [DataMember(Name = "MappedInsightName", Order = 6, IsRequired = false)]
        public string MappedInsightName { get; set; }

        /// <summary>
        /// Gets or sets the mapped insight type.
        /// </summary>
        [DataMember(Name = "MappedInsightType", Order = 7, IsRequired = false)]
        public Int16 MappedInsightType { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Forms.Controls.FormControl ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Forms.Controls.EmbeddedPageControl();
            base.ConvertToCoreModel(coreModelObject);
            coreModelObject.Text = this.Text;
            coreModelObject.Border = (DalsaTix.Core.Model.Enumerations.BorderStyle)this.Border;
            if (this.Font != null)
            {
                coreModelObject.Font = this.Font.ConvertToCoreModel();
            }
            coreModelObject.Url = this.Url;
            coreModelObject.UrlType = this.UrlType;
            coreModelObject.MappedInsightName = this.MappedInsightName;
            coreModelObject.MappedInsightType = (DalsaTix.Core.Model.Enumerations.InsightItemType)this.MappedInsightType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Forms.Controls.FormControl coreFormControl)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreFormControl);
            base.ConvertFromCoreModel(coreFormControl);
            var coreModelObject = (DalsaTix.Core.Model.Forms.Controls.EmbeddedPageControl)coreFormControl;
            this.Text = coreModelObject.Text;
            this.Border = (Int16)coreModelObject.Border;
            if (coreModelObject.Font != null)
            {
                this.Font = new Agility.Sdk.Model.Forms.Controls.FontInfo();
                this.Font.ConvertFromCoreModel(coreModelObject.Font);
            }
            this.Url = coreModelObject.Url;
            this.UrlType = coreModelObject.UrlType;
            this.MappedInsightName = coreModelObject.MappedInsightName;
            this.MappedInsightType = (Int16)coreModelObject.MappedInsightType;
        }
    }
}
