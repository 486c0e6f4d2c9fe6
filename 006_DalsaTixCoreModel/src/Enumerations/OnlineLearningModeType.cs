/*
 * Online learning modes with explicit values On = 0, Off = 1 and Toggle = 2, so their numbers do
 * not depend on the member order.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace DalsaTix.Core.Model.Enumerations
{
    public enum OnlineLearningModeType
    {
        /// <summary>
        /// Each Description holds a dotted key path rather than readable text, and the three paths
        /// differ only in their last segment.
        /// </summary>
        [EnumMember]
        [Description("CEBPM.controller.OnlineLearningActions.Modes.On")]
        On = 0,
        [EnumMember]
        [Description("CEBPM.controller.OnlineLearningActions.Modes.Off")]
        Off = 1,
        [EnumMember]
        [Description("CEBPM.controller.OnlineLearningActions.Modes.Toggle")]
        Toggle = 2
    }
}
