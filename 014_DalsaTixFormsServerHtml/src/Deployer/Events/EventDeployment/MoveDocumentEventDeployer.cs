/*
 * Produces the JavaScript fragments that subscribe a control to its 'move_document' event and name
 * the matching handler function. Every other member comes from BatchEditEventDeployer.
 */
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
  using DalsaTix.Core.Model.Forms.Events;

  public class MoveDocumentEventDeployer : BatchEditEventDeployer
  {
    private const string EventParameters = "mainView, evtObj";
    /// <summary>
    /// The {1} suffix must match what GetEventHandlerMethodName returns for the same controlName.
    /// If they differ, the listener points at a function that is never generated.
    /// </summary>
    private const string EventHandler = "{0}.on('move_document', onMoveDocument_{1}, this);";
    private const string EventHandlerMethodName = "onMoveDocument_{0}";

    public MoveDocumentEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
    {
    }

    public override string GetEventParameters()
    {
      return EventParameters;
    }

    public override string GetEventHandler(string controlName)
    {
      return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
    }

    public override string GetEventHandlerMethodName(string controlName)
    {
      return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
    }
  }
}
