#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
  /// <summary>
  /// Represents a menu button control in a toolbar.
  /// </summary>
  [DataContract]
  public class TouchToolBarMenuItem : ToolBarMenuItem
  {
    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="TouchToolBarMenuItem"/> class.
    /// </summary>
    public TouchToolBarMenuItem()
    {
      // Set after the ToolBarMenuItem constructor, so the instance is identified as a touch menu
      // item rather than a plain one.
      this.ControlType = DalsaTix.Core.Model.Enumerations.FormControlType.TouchToolBarMenuItem;
    }

    #endregion Public Constructors
  }
}
