using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Forms.Controls.MobileControls;
using DalsaTix.Core.Model.Capture.Variant;

namespace DalsaTix.Core.Model.Forms.BuildForms
{
  /// <summary>
	/// Represents a collection of <see cref="BuildFormResult"/> objects.
  /// </summary>
  [CollectionDataContract]
  public class BuildFormResultCollection : BaseCollection<BuildFormResult>
  {
  }
}
