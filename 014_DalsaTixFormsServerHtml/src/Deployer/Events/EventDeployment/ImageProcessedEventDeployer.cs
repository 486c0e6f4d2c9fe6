using System.Globalization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
  /// <summary>
  /// Defines a <see cref="ImageProcessedEventDeployer"/> class that deploys the ImageProcessedEventDeployer method to the client-side.
  /// </summary>
  public class ImageProcessedEventDeployer : EventDeployer
  {
    #region Private Member Variables 

    /// <summary>
    /// Event handler parameters
    /// </summary>
    private const string EventParameters = "userData";

    /// <summary>
    /// Event handler: {0} = Variable Name
    /// </summary>
    private const string EventHandler = "{0}.on('imageprocessed', onImageProcessed_{1}, this);";

    /// <summary>
    /// Event handler method name: {0} = Control Name
    /// </summary>
    private const string EventHandlerMethodName = "onImageProcessed_{0}";

    /// <summary>
    /// Event complete method name: {0} = Variable Name
    /// </summary>
    private const string EventCompleteMethodName = "{0}.ImageProcessedEventComplete();";
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageProcessedEventDeployer"/> class.
    /// </summary>
    /// <param name="controlName">Control name that has this event</param>
    /// <param name="controlId">Control ID that has this event</param>
    /// <param name="formEvent">Event information</param>
    public ImageProcessedEventDeployer(string controlName, string controlId, FormEvent formEvent)
      : base(controlName, controlId, formEvent)
    {
    }

    #endregion
    
    /// <summary>
    /// Gets the event handler parameters to be included in the event handler signature
    /// </summary>
    /// <returns>String containing the event handler parameters for the event</returns>
    public override string GetEventParameters()
    {
      // The handler receives "userData" directly from the 'imageprocessed' event.
      return EventParameters;
    }

    /// <summary>
    /// Gets the event handler code to be included in the JavaScript
    /// </summary>
    /// <returns>String containing the event handler code for the event</returns>
    public override string GetEventHandler(string controlName)
    {
      return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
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
    /// Should always deploy on success callback (needed for Evolving Forms)?
    /// </summary>
    /// <returns>True if deploy on success callback, false otherwise</returns>
    public override bool AlwaysDeployOnSuccessCallback()
    {
      // True makes the success callback deploy in every case, so the completion call below is
      // always emitted.
      return true;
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
      // A client batch still emits the completion call, just without result processing.
      return GenerateCallbackCode(false);
    }

    /// <summary>
    /// Gets the on fialure callback code for the event
    /// </summary>
    /// <returns>Client side code for the on-failure callback</returns>
    public override string GetOnFailureCallbackCode()
    {
      DeployerOutput output = new DeployerOutput();

      // The completion call is emitted on failure as well, so the control is told the event has
      // ended whether the call succeeds or fails.
      output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, EventCompleteMethodName, ControlVariableName));

      return output.ClientSideCode.Code;
    }

    /// <summary>
    /// Generates the callback code; whether the results of the service call should be processed or not
    /// </summary>
    /// <param name="processReturnValues">Indicated whether the service results should be processed</param>
    private string GenerateCallbackCode(bool processReturnValues)
    {
      DeployerOutput output = new DeployerOutput();

      // Results are processed first, and only then is the control told the event is complete.
      if (processReturnValues)
      {
        output.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
      }

      // Example: variable "img1" gives "img1.ImageProcessedEventComplete();".
      output.ClientSideCode.AddCodeStatement(string.Format(CultureInfo.InvariantCulture, EventCompleteMethodName, ControlVariableName));

      return output.ClientSideCode.Code;
    }
  }
}
