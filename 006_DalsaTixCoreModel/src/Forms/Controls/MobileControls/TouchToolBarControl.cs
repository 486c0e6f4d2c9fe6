using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
    /// <summary>
    /// Represents a toolbar in a touch form.
    /// </summary>
    [DataContract]
    public class TouchToolBarControl : ToolBarControl
    {
        public TouchToolBarControl()
        {
            // Fixes the control type to the touch toolbar so that it is told apart from a plain
            // toolbar.
            ControlType = Enumerations.FormControlType.TouchToolBar;
        }
    }
}
