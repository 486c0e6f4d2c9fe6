#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
  /// <summary>
  /// Represents a touch tile control in a form.
  /// </summary>
  [DataContract]
  public class TouchTileControl : TileControl
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="TouchTileControl"/> class.
    /// </summary>
    public TouchTileControl()
    {
      // Overrides the control type set by the TileControl constructor, marking the instance as a
      // touch tile.
      this.ControlType = DalsaTix.Core.Model.Enumerations.FormControlType.TouchTile;
    }
  }
}
