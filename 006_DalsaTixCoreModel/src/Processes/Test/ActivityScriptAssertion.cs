namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  using DalsaTix.Core.Model.Enumerations;
  using DalsaTix.Core.Model.Resources;

  /// <summary>
  /// This class stores the activity script assertion.
  /// </summary>
  [DataContract]
  public class ActivityScriptAssertion : ScriptAssertion
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ActivityScriptAssertion"/> class.
    /// </summary>
    public ActivityScriptAssertion()
      : base()
    {
    }

    /// <summary>
    /// Gets or sets the live activity status.
    /// </summary>
    /// <value>
    /// The live activity status.
    /// </value>
    [DataMember]
    public LiveActivityStatus LiveActivityStatus { get; set; }

    /// <summary>
    /// Gets or sets the usable resources.
    /// </summary>
    /// <value>
    /// The usable resources.
    /// </value>
    [DataMember]
    public ResourceIdentityCollection UsableResources { get; set; }
  }
}
