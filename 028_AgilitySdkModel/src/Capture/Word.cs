namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Word"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Word", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Word : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Word>
    {
        /// <summary>
        /// Gets or sets the line index.
        /// </summary>
        [DataMember(Name = "LineIndex", Order = 1, IsRequired = false)]
        public int LineIndex { get; set; }

        /// <summary>
        /// Gets or sets the right to left.
        /// </summary>
        [DataMember(Name = "RightToLeft", Order = 2, IsRequired = false)]
        public bool RightToLeft { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember(Name = "Text", Order = 3, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        [DataMember(Name = "Height", Order = 4, IsRequired = false)]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        [DataMember(Name = "Left", Order = 5, IsRequired = false)]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        [DataMember(Name = "Top", Order = 6, IsRequired = false)]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        [DataMember(Name = "Width", Order = 7, IsRequired = false)]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the index in text line.
        /// </summary>
        [DataMember(Name = "IndexInTextLine", Order = 8, IsRequired = false)]
        public int IndexInTextLine { get; set; }

        /// <summary>
        /// Gets or sets the page index.
        /// </summary>
        [DataMember(Name = "PageIndex", Order = 9, IsRequired = false)]
        public int PageIndex { get; set; }

        /// <summary>
        /// Gets or sets the confidence.
        /// </summary>
        [DataMember(Name = "Confidence", Order = 10, IsRequired = false)]
        public double Confidence { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Word ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Word();
            coreModelObject.LineIndex = this.LineIndex;
            coreModelObject.RightToLeft = this.RightToLeft;
            coreModelObject.Text = this.Text;
            coreModelObject.Height = this.Height;
            coreModelObject.Left = this.Left;
            coreModelObject.Top = this.Top;
            coreModelObject.Width = this.Width;
            coreModelObject.IndexInTextLine = this.IndexInTextLine;
            coreModelObject.PageIndex = this.PageIndex;
            coreModelObject.Confidence = this.Confidence;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Word coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.LineIndex = coreModelObject.LineIndex;
            this.RightToLeft = coreModelObject.RightToLeft;
            this.Text = coreModelObject.Text;
            this.Height = coreModelObject.Height;
            this.Left = coreModelObject.Left;
            this.Top = coreModelObject.Top;
            this.Width = coreModelObject.Width;
            this.IndexInTextLine = coreModelObject.IndexInTextLine;
            this.PageIndex = coreModelObject.PageIndex;
            this.Confidence = coreModelObject.Confidence;
        }
    }
}
