using System.Globalization;
using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
  /// <summary>
  /// Defines a <see cref="FieldVerifiedEventDeployer"/> class that deploys the FieldVerified event handler.
  /// </summary>
  public class FieldVerifiedEventDeployer : EventDeployer
  {
    #region Private Member Variables 

    /// <summary>
    /// Event handler parameters
    /// </summary>
    private const string EventParameters = "fieldCmp, evtObj";
    
    /// <summary>
    /// Event handler: {0} = Variable Name
    /// </summary>
    private const string EventHandler = "{0}.on('field_verified', onFieldVerified_{1}, this);";

    /// <summary>
    /// Event handler method name: {0} = Control Name
    /// </summary>
    private const string EventHandlerMethodName = "onFieldVerified_{0}";
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FieldVerifiedEventDeployer"/> class.
    /// </summary>
    /// <param name="controlName">Control name that has this event</param>
    /// <param name="controlId">Control ID that has this event</param>
    /// <param name="formEvent">Event information</param>
    public FieldVerifiedEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
    {
    }

    #endregion

    /// <summary>
    /// Gets the event handler parameters to be included in the event handler signature
    /// </summary>
    /// <returns>String containing the event handler parameters for the event</returns>
    public override string GetEventParameters()
    {
      // These two names are the handler parameters that the event-data code reads into userData.
      return EventParameters;
    }

    /// <summary>
    /// Gets the event handler code to be included in the JavaScript
    /// </summary>
    /// <returns>String containing the event handler code for the event</returns>
    public override string GetEventHandler(string controlName)
    {
      // Example: variable "fld1" and control "Amt" give "fld1.on('field_verified',
      // onFieldVerified_Amt, this);".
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
    /// Gets the event handler code that retrieves data from the event parameter object to be passed for the JS event
    /// </summary>
    /// <returns>String containing code for the event data</returns>
    public override string GetEventData()
    {
      DeployerOutput output = new DeployerOutput();
      output.ClientSideCode.AddCodeStatement("var userData = Ext.create('Forms.Events.EventParams', {});", IndentLevel.Four);
      output.ClientSideCode.AddCodeStatement("userData.setEvtObj(evtObj);", IndentLevel.Four);
      // Both the event object and the field component are stored, so callbacks can reach the event
      // object through userData.getEvtObj().
      output.ClientSideCode.AddCodeStatement("userData.setFieldCmp(fieldCmp);", IndentLevel.Four);      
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
    /// Gets the on fialure callback code for the event
    /// </summary>
    /// <returns>Client side code for the on-failure callback</returns>
    public override string GetOnFailureCallbackCode()
    {
      DeployerOutput output = new DeployerOutput();
      // On failure the service result goes to the event object's onError instead of to
      // dotNetCallBack; this relies on userData having been set by the event-data code.
      output.ClientSideCode.AddCodeStatement("userData.getEvtObj().onError(serviceResult);");
      return output.ClientSideCode.Code;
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
