namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  /// <summary>
  /// This class stores the action that describes a script assertion.
  /// </summary>
  [DataContract]
  public class ScriptAssertionAction : ScriptAction
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ScriptAssertionAction"/> class.
    /// </summary>
    public ScriptAssertionAction()
      : base()
    {
      // Starts empty so assertions can be added directly to a newly built action.
      this.Assertions = new ScriptAssertionCollection();
    }

    /// <summary>
    /// Gets or sets the assertions that are defined by this action.
    /// </summary>
    /// <value>
    /// The assertions that are defined by this action.
    /// </value>
    [DataMember]
    public ScriptAssertionCollection Assertions { get; set; }
  }
}
