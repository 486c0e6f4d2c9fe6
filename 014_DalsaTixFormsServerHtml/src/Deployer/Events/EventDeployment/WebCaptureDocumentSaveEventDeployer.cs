using System.Globalization;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
 /// <summary> 
  /// Deploys the WebCaptureDocumentSaveEventDeployer event handler.
  /// </summary>  
  public class WebCaptureDocumentSaveEventDeployer : EventDeployer
  {
    #region Private Member Variables 

    /// <summary>
    /// Event handler parameters
    /// </summary>
    private const string EventParameters = "userData";

    /// <summary>
    /// Event handler: {0} = Variable Name
    /// </summary>
    private const string EventHandler = "{0}.on('savecomplete', onDocumentSaveComplete_{1}, this);"; 

    /// <summary>
    /// Event handler method name: {0} = Control Name
    /// </summary>
    private const string EventHandlerMethodName = "onDocumentSaveComplete_{0}"; 

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WebCaptureDocumentSaveEventDeployer"/> class.
    /// </summary>
    /// <param name="controlName">Control name that has this event</param>
    /// <param name="controlId">Control ID that has this event</param>
    /// <param name="formEvent">Event information</param>
    public WebCaptureDocumentSaveEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
    {        
    }

    #endregion

    #region Public Overriden Methods 

    /// <summary>
    /// Gets the event handler parameters to be included in the event handler signature
    /// </summary>
    /// <returns>String containing the event handler parameters for the event</returns>
    public override string GetEventParameters()
    {
      // The handler receives "userData" directly from the 'savecomplete' event, and the success
      // callback passes it on to dotNetCallBack.
      return EventParameters;
    }

    /// <summary>
    /// When overridden in a derived class, gets the event handler code to be included in the JavaScript.
    /// </summary>
    /// <returns>String containing the event handler code for the event</returns>
    public override string GetEventHandler(string controlName)
    {
      // Example: variable "wc1" and control "Cap" give "wc1.on('savecomplete',
      // onDocumentSaveComplete_Cap, this);".
      return string.Format(CultureInfo.InvariantCulture, EventHandler, ControlVariableName, controlName);
    }

    /// <summary>
    /// When overridden in a derived class, gets the Event Handler Method Name.  This is the name of the method that will be calls when the dispatch method fires.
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

    #endregion
  }
}
