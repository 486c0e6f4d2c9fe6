namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  using DalsaTix.Core.Model.States;

  /// <summary>
  /// This class stores the state script assertion.
  /// </summary>
  [DataContract]
  public class StateScriptAssertion : ScriptAssertion
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="StateScriptAssertion"/> class.
    /// </summary>
    public StateScriptAssertion()
      : base()
    {
      // Starts with an empty identity so a new assertion never holds a null state.
      this.StateIdentity = new StateIdentity();
    }

    /// <summary>
    /// Gets or sets the state identity.
    /// </summary>
    /// <value>
    /// The state identity.
    /// </value>
    [DataMember]
    public StateIdentity StateIdentity { get; set; }
  }
}
