/*
 * Defines a touch HTML control: an HtmlControl whose ControlType both constructors set to
 * TouchHtmlControl after the base constructor has run.
 */
#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace DalsaTix.Core.Model.Forms.Controls.MobileControls
{
  /// <summary>
  /// Represents a mobile html control in form.
  /// </summary>
  [DataContract]
  public class TouchHtmlControl : HtmlControl
  {
    #region Public Constructors

    public TouchHtmlControl()
    {
      this.ControlType = DalsaTix.Core.Model.Enumerations.FormControlType.TouchHtmlControl;
    }

    public TouchHtmlControl(FormIdentity formIdentity)
      : base(formIdentity)
    {
      this.ControlType = DalsaTix.Core.Model.Enumerations.FormControlType.TouchHtmlControl;
    }

    #endregion Public Constructors
  }
}
