namespace DalsaTix.Core.Model.Processes.Test
{
  using System.Runtime.Serialization;

  using DalsaTix.Core.Model.Events;

  /// <summary>
  /// This class stores the event script action.
  /// </summary>
  [DataContract]
  public class EventScriptAction : ScriptAction
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="EventScriptAction"/> class.
    /// </summary>
    public EventScriptAction()
      : base()
    {
      // Starts with an empty identity so the property is never null on a new action.
      this.EventIdentity = new EventIdentity();
    }

    /// <summary>
    /// Gets or sets the identity of the event this action corresponds to.
    /// </summary>
    /// <value>
    /// The identity of the event this action corresponds to.
    /// </value>
    [DataMember]
    public EventIdentity EventIdentity { get; set; }
  }
}
