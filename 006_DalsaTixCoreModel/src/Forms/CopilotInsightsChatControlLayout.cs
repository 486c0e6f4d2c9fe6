using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Forms
{
    /// <summary>
    /// Size settings for the insights chat panel; the class has no DataContract, so its DataMember
    /// attributes may not apply.
    /// </summary>
    public class CopilotInsightsChatControlLayout
    {
        /// <summary>
        /// Gets or sets the width mode of the control.
        /// </summary>
        [DataMember]
        public ControlWidthMode WidthMode { get; set; }

        /// <summary>
        /// Gets or sets the width of the control.
        /// </summary>
        [DataMember]
        public Int32 Width { get; set; }

        /// <summary>
        /// Gets or sets the minimum width of the control.
        /// </summary>
        [DataMember]
        public Int32 MinWidth { get; set; }

        /// <summary>
        /// Gets or sets the percentage width of the control.
        /// </summary>
        [DataMember]
        public Int32 PercentageWidth { get; set; }

        /// <summary>
        /// Gets or sets the height of the control.
        /// </summary>
        [DataMember]
        public Int32 Height { get; set; }
    }
}
