namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.TextLine"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "TextLine", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TextLine : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.TextLine>
    {
        /// <summary>
        /// Gets or sets the line index.
        /// </summary>
        [DataMember(Name = "LineIndex", Order = 1, IsRequired = false)]
        public int LineIndex { get; set; }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        [DataMember(Name = "Text", Order = 2, IsRequired = false)]
        public string Text { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.TextLine ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.TextLine();
            coreModelObject.LineIndex = this.LineIndex;
            coreModelObject.Text = this.Text;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.TextLine coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.LineIndex = coreModelObject.LineIndex;
            this.Text = coreModelObject.Text;
        }
    }
}
