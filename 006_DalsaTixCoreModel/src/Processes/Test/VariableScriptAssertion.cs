namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  using DalsaTix.Core.Model.Variables;

  /// <summary>
  /// This class stores the variable script assertion.
  /// </summary>
  [DataContract]
  public class VariableScriptAssertion : ScriptAssertion
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="VariableScriptAssertion"/> class.
    /// </summary>
    public VariableScriptAssertion()
      : base()
    {
      // Starts with an empty value so a new assertion never holds a null variable.
      this.Variable = new VariableValue();
    }

    /// <summary>
    /// Gets or sets the variable.
    /// </summary>
    /// <value>
    /// The variable.
    /// </value>
    [DataMember]
    public VariableValue Variable { get; set; }
  }
}
