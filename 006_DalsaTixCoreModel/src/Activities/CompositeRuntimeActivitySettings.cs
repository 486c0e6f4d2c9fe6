using System.Runtime.Serialization;

using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities
{
  /// <summary>
  /// This class defines the runtime settings for the Capture Composite Activity.
  /// </summary>
  [DataContract]
  public class CompositeRuntimeActivitySettings : ActivitySettings
  {

    /// <summary>
    /// The runtime counterpart of CompositeCaptureActivitySettings. Actions starts as null and
    /// PartialCompletion starts as false unless the server sets them.
    /// </summary>
    public CompositeRuntimeActivitySettings()
    {
    }

    /// <summary>
    /// Gets or sets the actions to be run by the job.
    /// </summary>
    /// <value>The actions.</value>
    [DataMember]
    public RuntimeActionCollection Actions { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to allow partial completion for the activity.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if [partial completion]; otherwise, <c>false</c>.
    /// </value>
    [DataMember]
    public bool PartialCompletion { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the document should be automatically rejected if it has exceptions out of capture settings thresholds
    /// </summary>
    [DataMember]
    public RejectDocumentsOnExceptionsType RejectDocumentsOnExceptions { get; set; }
  }
}
