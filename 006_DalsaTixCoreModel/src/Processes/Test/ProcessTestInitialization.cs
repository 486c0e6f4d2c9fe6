namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  using DalsaTix.Core.Model.Events;
  using DalsaTix.Core.Model.States;
  using DalsaTix.Core.Model.Variables;

  /// <summary>
  /// This class stores customized values for variables, event counts, and case states.
  /// </summary>
  [DataContract]
  public class ProcessTestInitialization
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessTestInitialization"/> class.
    /// </summary>
    public ProcessTestInitialization()
    {
      // Every collection starts empty, so consumers can enumerate them without null checks on
      // instances built in code.
      this.CaseEvents = new EventIdentityCollection();
      this.CaseStates = new StateIdentityCollection();
      this.CaseVariables = new VariableValueCollection();
      this.InitializationVariables = new VariableValueCollection();
      this.ServerVariables = new VariableValueCollection();
    }

    /// <summary>
    /// Gets or sets the initialization variables.
    /// </summary>
    /// <value>
    /// The initialization variables.
    /// </value>
    [DataMember]
    public VariableValueCollection InitializationVariables { get; set; }

    /// <summary>
    /// Gets or sets case variables.
    /// </summary>
    /// <value>
    /// The case variables.
    /// </value>
    [DataMember]
    public VariableValueCollection CaseVariables { get; set; }

    /// <summary>
    /// Gets or sets server variables.
    /// </summary>
    /// <value>
    /// The server variables.
    /// </value>
    [DataMember]
    public VariableValueCollection ServerVariables { get; set; }

    /// <summary>
    /// Gets or sets the case states.
    /// </summary>
    /// <value>
    /// The case states.
    /// </value>
    [DataMember]
    public StateIdentityCollection CaseStates { get; set; }

    /// <summary>
    /// Gets or sets the case events.
    /// </summary>
    /// <value>
    /// The case events.
    /// </value>
    [DataMember]
    public EventIdentityCollection CaseEvents { get; set; }
  }
}
