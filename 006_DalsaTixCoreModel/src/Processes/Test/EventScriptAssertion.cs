namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  using DalsaTix.Core.Model.Events;

  /// <summary>
  /// This class stores the event script assertion.
  /// </summary>
  [DataContract]
  public class EventScriptAssertion : ScriptAssertion
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="EventScriptAssertion"/> class.
    /// </summary>
    public EventScriptAssertion()
      : base()
    {
      // Starts with an empty count so assertions built in code never hold a null count.
      this.EventCount = new EventCount();
    }

    /// <summary>
    /// Gets or sets the event count.
    /// </summary>
    /// <value>
    /// The event count.
    /// </value>
    [DataMember]
    public EventCount EventCount { get; set; }
  }
}
