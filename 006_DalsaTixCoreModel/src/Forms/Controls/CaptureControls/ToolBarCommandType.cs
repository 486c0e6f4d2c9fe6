namespace DalsaTix.Core.Model.Forms.Controls.CaptureControls
{
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// Command codes of ToolBarCommand.Command that the server itself sets.
    /// </summary>
    public static class ToolBarCommandType
    {
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Command name")]
        public const short BACK = (short)CaptureMainToolBarCommand.Back;
    }
}
