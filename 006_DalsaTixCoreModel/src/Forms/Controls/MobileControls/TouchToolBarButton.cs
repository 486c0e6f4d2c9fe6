#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
  /// <summary>
  /// Represents a normal button control in a toolBar.
  /// </summary>
  [DataContract]
  public class TouchToolBarButton : ToolBarButton
  {
    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TouchToolBarButton"/> class.
    /// </summary>
    public TouchToolBarButton()
    {
      // Set after the base constructor, so the instance is identified as a touch toolbar button
      // rather than a plain one.
      this.ControlType = DalsaTix.Core.Model.Enumerations.FormControlType.TouchToolBarButton;
    }

    #endregion Public Constructors
  }
}
