/*
 * Defines serializable toolbar settings. A ToolBarSettings holds three lists of ToolBarCommand
 * entries: one for the main toolbar, one for the image viewer toolbar and one for the undocked
 * image viewer toolbar. Each entry pairs a short command code with a flag that disables it.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Events;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    /// <summary>
    /// Represents the Command for the toolbars.
    /// </summary>
    [DataContract]
    public class ToolBarCommand
    {
        [DataMember(IsRequired = false)]
        public short Command { get; set; }

        [DataMember(IsRequired = false)]
        public bool Disabled { get; set; }

        public ToolBarCommand()
        { }
    }

    /// <summary>
    /// Collection of ToolBarCommuand
    /// </summary>
    [CollectionDataContract]
    public class ToolBarCommandCollection : BaseCollection<ToolBarCommand>
    {
        public ToolBarCommandCollection()
        { }
    }

    /// <summary>
    /// Represents the settings for the toolbars.
    /// </summary>
    [DataContract]
    public class ToolBarSettings
    {
        /// <summary>
        /// Starts all three lists empty so callers can add commands without null checks;
        /// data-contract deserialization skips this constructor, so any list absent from the input
        /// (all are optional) stays null.
        /// </summary>
        public ToolBarSettings()
        {
            this.MainToolBarCommands = new ToolBarCommandCollection();
            this.ImageViewerToolBarCommands = new ToolBarCommandCollection();
            this.UndockedImageViewerToolBarCommands = new ToolBarCommandCollection();
        }

        [DataMember(IsRequired = false)]
        public ToolBarCommandCollection MainToolBarCommands { get; set; }

        [DataMember(IsRequired = false)]
        public ToolBarCommandCollection ImageViewerToolBarCommands { get; set; }

        [DataMember(IsRequired = false)]
        public ToolBarCommandCollection UndockedImageViewerToolBarCommands { get; set; }
    }
}
