using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Forms
{
    /// <summary>
    /// SDK class for chat form control layout
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "CopilotInsightsChatControlLayout")]
    public class CopilotInsightsChatControlLayout : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Forms.CopilotInsightsChatControlLayout>
    {
        /// <summary>
        /// Gets or sets the Width Mode
        /// </summary>
        [DataMember(Name = "WidthMode", IsRequired = false, Order = 0)]
        public short WidthMode { get; set; }

        /// <summary>
        /// Gets or sets the Width.
        /// </summary>
        [DataMember(Name = "Width", IsRequired = false, Order = 1)]
        public int Width { get; set; }

        /// <summary>
        /// Gets or sets the Min Width.
        /// </summary>
        [DataMember(Name = "MinWidth", IsRequired = false, Order = 2)]
        public int MinWidth { get; set; }

		/// <summary>
		/// Gets or sets the Percentage Width.
		/// </summary>
		[DataMember(Name = "PercentageWidth", IsRequired = false, Order = 3)]
        public int PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the Height.
        /// </summary>
        [DataMember(Name = "Height", IsRequired = false, Order = 4)]
        public int Height { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        /// <summary>
        /// All sizes are copied whatever the WidthMode, so values for the width kind not in use
        /// survive a round trip.
        /// </summary>
        public void ConvertFromCoreModel (DalsaTix.Core.Model.Forms.CopilotInsightsChatControlLayout coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

			// Narrowing the enum to short wraps silently if its value is outside the short range.
			WidthMode = (short)coreModelObject.WidthMode;
			Width = coreModelObject.Width;
			MinWidth = coreModelObject.MinWidth;
			PercentageWidth = coreModelObject.PercentageWidth;
			Height = coreModelObject.Height;
        }

        /// <summary>
        /// The five values are copied without validation, so zero or negative sizes pass through
        /// unchanged.
        /// </summary>
        public DalsaTix.Core.Model.Forms.CopilotInsightsChatControlLayout ConvertToCoreModel ()
        {
            var chatControlLayout = new DalsaTix.Core.Model.Forms.CopilotInsightsChatControlLayout();

			// This is a direct cast with no range check, so any short, including an undefined one,
			// becomes an enum value.
			chatControlLayout.WidthMode = (DalsaTix.Core.Model.Enumerations.ControlWidthMode)WidthMode;
			chatControlLayout.Width = Width;
            chatControlLayout.MinWidth = MinWidth;
            chatControlLayout.PercentageWidth = PercentageWidth;
            chatControlLayout.Height = Height;

            return chatControlLayout;
        }
    }
}
