/*
 * Produces the JavaScript that subscribes a control to 'override_folder_problem' and names the
 * handler it calls. Everything else is inherited from BatchEditEventDeployer.
 */
using System.Globalization;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
  using DalsaTix.Core.Model.Forms.Events;

  public class OverrideFolderProblemEventDeployer : BatchEditEventDeployer
  {
    private const string EventParameters = "mainView, evtObj";
    private const string EventHandler = "{0}.on('override_folder_problem', onOverrideFolderProblem_{1}, this);";
    private const string EventHandlerMethodName = "onOverrideFolderProblem_{0}";

    public OverrideFolderProblemEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
    {
    }

    public override string GetEventParameters()
    {
      return EventParameters;
    }

    public override string GetEventHandler(string controlName)
    {
      // Example: with ControlVariableName "view" and controlName "Tab1" this yields
      // view.on('override_folder_problem', onOverrideFolderProblem_Tab1, this); and the handler
      // name uses the same suffix as GetEventHandlerMethodName.
      return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
    }

    public override string GetEventHandlerMethodName(string controlName)
    {
      return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
    }
  }
}
