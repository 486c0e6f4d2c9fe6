namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;
  using System.Xml.Serialization;

  using DalsaTix.Core.Model.Enumerations;

  /// <summary>
  /// This class stores the parent implementation of a script assertion.
  /// </summary>
  [DataContract]
  [KnownType(typeof(VariableScriptAssertion))]
  [XmlInclude(typeof(VariableScriptAssertion))]
  [KnownType(typeof(StateScriptAssertion))]
  [XmlInclude(typeof(StateScriptAssertion))]
  [KnownType(typeof(EventScriptAssertion))]
  [XmlInclude(typeof(EventScriptAssertion))]
  [KnownType(typeof(ActivityScriptAssertion))]
  [XmlInclude(typeof(ActivityScriptAssertion))]
  public class ScriptAssertion
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ScriptAssertion"/> class.
    /// </summary>
    public ScriptAssertion()
    {
      // DataContract deserialization skips this constructor, so a received assertion keeps only
      // the identity sent over the wire; each subclass must appear in both KnownType and
      // XmlInclude to be sent as a ScriptAssertion.
      this.ScriptAssertionIdentity = new ScriptIdentity();
    }

    /// <summary>
    /// The identity of the assertion.
    /// </summary>
    [DataMember]
    public ScriptIdentity ScriptAssertionIdentity { get; set; }

    /// <summary>
    /// The description of what the assertion is evaluating.
    /// </summary>
    [DataMember]
    public string Description { get; set; }

    /// <summary>
    /// A value that defines the type of assertion that should be run.
    /// </summary>
    [DataMember]
    public TestAssertionType AssertionType { get; set; }
  }
}
