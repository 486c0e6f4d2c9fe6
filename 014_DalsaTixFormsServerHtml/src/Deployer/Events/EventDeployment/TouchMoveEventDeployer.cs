using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
  /// <summary>
  /// Defines a <see cref="TouchMoveEventDeployer"/> class that deploys the TouchMove event handler.
  /// </summary>
  public class TouchMoveEventDeployer : EventDeployer
  {
    #region Private Member Variables 

    /// <summary>
    /// Event handler parameters
    /// </summary>
    private const string EventParameters = "evt";

    /// <summary>
    /// Event handler: {0} = Variable Name
    /// </summary>
    private const string EventHandler = "{0}.element.on('touchmovekta', onTouchMove_{1}, this);";

    /// <summary>
    /// Event handler: {0} = Variable Name
    /// </summary>
    private const string CanvasEventHandler = "{0}.addCanvasListener('touchmove', onTouchMove_{1}, this);";

    /// <summary>
    /// Event handler method name: {0} = Control Name
    /// </summary>
    private const string EventHandlerMethodName = "onTouchMove_{0}";

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="TouchMoveEventDeployer"/> class.
    /// </summary>
    /// <param name="controlName">Control name that has this event</param>
    /// <param name="controlId">Control ID that has this event</param>
    /// <param name="formEvent">Event information</param>
    /// <param name="controlType">Control type</param>
    public TouchMoveEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) 
      : base(controlName, controlId, formEvent, controlType)
    {      
    }

    /// <summary>
    /// Gets the event handler parameters to be included in the event handler signature
    /// </summary>
    /// <returns>String containing the event handler parameters for the event</returns>
    public override string GetEventParameters()
    {
      // The name must match the parameter the generated handler reads, since the event-data code
      // passes "evt" into the event params object.
      return EventParameters;
    }

    /// <summary>
    /// Gets the event handler code to be included in the JavaScript
    /// </summary>
    /// <returns>String containing the event handler code for the event</returns>
    public override string GetEventHandler(string controlName)
    {
      // Canvas controls get a canvas-level listener on the plain touch event; every other control
      // listens on its element for the custom "touchmovekta" event.
      if (ControlType == FormControlType.HTML5Canvas)
      {
        // Example: variable "cnv1" and control "Sig" give "cnv1.addCanvasListener('touchmove',
        // onTouchMove_Sig, this);".
        return string.Format(CultureInfo.InvariantCulture, CanvasEventHandler, ControlVariableName, controlName);
      }

      // The method name built here must match GetEventHandlerMethodName, or the listener points at
      // a function that does not exist.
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
    /// Gets the event handler code that retrieves data from the event parameter object to be passed for JS event (OnFormUpdated)
    /// </summary>
    /// <returns>String containing code for the event data</returns>
    public override string GetEventData()
    {
      DeployerOutput output = new DeployerOutput();
      // This declares "userData", which the success callback passes to dotNetCallBack, so this
      // code must run before any callback is built.
      output.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Four);
      output.ClientSideCode.AddCodeStatement("userData.setEvtObj(evt);", IndentLevel.Four);
      return output.ClientSideCode.Code;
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
    /// Generates the callback code; whether the results of the service call should be processed or not
    /// </summary>
    /// <param name="processReturnValues">Indicated whether the service results should be processed</param>
    private string GenerateCallbackCode(bool processReturnValues)
    {
      DeployerOutput output = new DeployerOutput();

      // When false, nothing is emitted, so the caller receives an empty string rather than null.
      if (processReturnValues)
      {
        output.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
      }

      return output.ClientSideCode.Code;
    }
  }
}
