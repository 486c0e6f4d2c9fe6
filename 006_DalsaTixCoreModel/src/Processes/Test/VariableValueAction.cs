namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  /// <summary>
  /// Represents an action to check a variable's value.
  /// </summary>
  [DataContract]
  public class VariableValueAction : ScriptAction
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VariableValueAction"/> class.
    /// </summary>
    public VariableValueAction()
    {
      // Gives a new action a non-null variable so callers can set its fields without a null check.
      Variable = new Variables.VariableValue();
    }

    /// <summary>
    /// Gets or sets the variable value.
    /// </summary>
    /// <value>The variable value.</value>
    [DataMember]
    public Variables.VariableValue Variable { get; set; }

  }
}
