using System;
using System.Globalization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
  /// <summary>
  /// Defines a <see cref="ProcessTabFormLoadEventDeployer"/> class that deploys the ProcessTabFormLoad event handler.
  /// </summary>
  public class ProcessTabFormLoadEventDeployer : EventDeployer
  {
    #region Private Member Variables 

    /// <summary>
    /// Event handler parameters
    /// </summary>
    private const string EventParameters = "mainView, evtObj";

    /// <summary>
    /// Event handler: {0} = Variable Name
    /// </summary>
    private const string EventHandler = "thisForm.on('form_updated', onProcessTabLoad_{0}, this);";

    /// <summary>
    /// Event handler method name: {0} = Control Name
    /// </summary>
    private const string EventHandlerMethodName = "onProcessTabLoad_{0}";
    #endregion
    
    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessTabFormLoadEventDeployer"/> class.
    /// </summary>
    /// <param name="controlName">Control name that has this event</param>
    /// <param name="controlId">Control ID that has this event</param>
    /// <param name="formEvent">Event information</param>
    public ProcessTabFormLoadEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
    {
    }

    /// <summary>
    /// Gets the event handler parameters to be included in the event handler signature
    /// </summary>
    /// <returns>String containing the event handler parameters for the event</returns>
    public override string GetEventParameters()
    {
      // These names must match what the 'form_updated' event passes to the generated handler.
      return EventParameters;
    }

    /// <summary>
    /// Gets the event handler code to be included in the JavaScript
    /// </summary>
    /// <returns>String containing the event handler code for the event</returns>
    public override string GetEventHandler(string controlName)
    {
      // The listener is always attached to thisForm rather than to the control variable, so the
      // template takes only the control name as {0}.
      return string.Format(CultureInfo.InvariantCulture, EventHandler, controlName);
    }

    /// <summary>
    /// Gets the Event Handler Method Name.  This is the name of the method that will be calls when the dispatch method fires.
    /// </summary>
    /// <returns>Event Handler Method Name</returns>
    public override string GetEventHandlerMethodName(string controlName)
    {
      return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
    }

    /// <summary>
    /// Gets the on success callback code for the event
    /// </summary>
    /// <returns>Client side code for the on-success callback</returns>
    public override string GetOnSuccessCallbackCode()
    {
      return GenerateCallbackCode(true);
    }

    /// <summary>
    /// Gets the on success callback code for the client batch
    /// </summary>
    /// <returns>Client side code for the on-success callback</returns>
    public override string GetClientBatchOnSuccessCallbackCode()
    {
      // A client batch gets no result processing, so this returns an empty string.
      return GenerateCallbackCode(false);
    }

    /// <summary>
    /// Gets the event start initialization code for the event
    /// </summary>
    /// <returns>Client side code for event completion</returns>
    public override string EventInitializationCode()
    {
      // The emitted lines are joined with a platform newline; the first line has no semicolon of
      // its own.
      string output = "thisForm.setIsCaptureForm(true)";
      output += Environment.NewLine;
      // Sets the on-load flag so a failure is handled as an on-load failure; EventCompletionCode
      // clears it again.
      output += "thisForm.onFormLoadFailure.setIsOnLoadAction(true);";
      return output;
    }

    /// <summary>
    /// Gets the event completion code for the event
    /// </summary>
    /// <returns>Client side code for event completion</returns>
    public override string EventCompletionCode()
    {
      // Clears the flag set at initialization; the two must stay paired.
      return "thisForm.onFormLoadFailure.setIsOnLoadAction(false);";
    }

    /// <summary>
    /// Generates the callback code; whether the results of the service call should be processed or not
    /// </summary>
    /// <param name="processReturnValues">Indicated whether the service results should be processed</param>
    private string GenerateCallbackCode(bool processReturnValues)
    {
      DeployerOutput output = new DeployerOutput();

      // When false, nothing is emitted, so the callback body is empty.
      if (processReturnValues)
      {
        output.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
      }

      return output.ClientSideCode.Code;
    }
  }
}
