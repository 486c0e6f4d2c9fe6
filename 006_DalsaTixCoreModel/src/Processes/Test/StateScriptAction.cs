namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  using DalsaTix.Core.Model.States;

  /// <summary>
  /// This class stores the state script action.
  /// </summary>
  [DataContract]
  public class StateScriptAction : ScriptAction
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="StateScriptAction"/> class.
    /// </summary>
    public StateScriptAction()
      : base()
    {
      // Starts with an empty identity so a new action never holds a null state.
      this.StateIdentity = new StateIdentity();
    }

    /// <summary>
    /// Gets or sets the identity of the state this action corresponds to.
    /// </summary>
    /// <value>
    /// The identity of the state this action corresponds to.
    /// </value>
    [DataMember]
    public StateIdentity StateIdentity { get; set; }
  }
}
