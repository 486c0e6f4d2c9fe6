using System.Globalization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
  /// <summary>
  /// Defines a <see cref="InterpolateEventDeployer"/> class that deploys the Interpolate event handler.
  /// </summary>
  public class InterpolateEventDeployer : FieldEditEventDeployer
  {
    #region Private Member Variables 

    /// <summary>
    /// Event handler parameters
    /// </summary>
    private const string EventParameters = "mainView, evtObj";

    /// <summary>
    /// Event handler: {0} = Variable Name
    /// </summary>
    private const string EventHandler = "{0}.on('interpolate_table_row', onInterpolateTable_{1}, this);";

    /// <summary>
    /// Event handler method name: {0} = Control Name
    /// </summary>
    private const string EventHandlerMethodName = "onInterpolateTable_{0}";
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="InterpolateEventDeployer"/> class.
    /// </summary>
    /// <param name="controlName">Control name that has this event</param>
    /// <param name="controlId">Control ID that has this event</param>
    /// <param name="formEvent">Event information</param>
    public InterpolateEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
    {
    }
    #endregion
    
    /// <summary>
    /// Gets the event handler parameters to be included in the event handler signature
    /// </summary>
    /// <returns>String containing the event handler parameters for the event</returns>
    public override string GetEventParameters()
    {
      // "mainView, evtObj" must match the parameter names the inherited field-edit code expects in
      // the generated handler.
      return EventParameters;
    }

    /// <summary>
    /// Gets the event handler code to be included in the JavaScript
    /// </summary>
    /// <returns>String containing the event handler code for the event</returns>
    public override string GetEventHandler(string controlName)
    {
      // Example: variable "tbl1" and control "Lines" give "tbl1.on('interpolate_table_row',
      // onInterpolateTable_Lines, this);".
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
    /// Gets the on success callback code for the event
    /// </summary>
    /// <returns>Client side code for the on-success callback</returns>
    public override string GetOnSuccessCallbackCode()
    {
      // Uses the inherited generator variant that leaves layouts running, which fits the empty
      // suspend and resume code below.
      return GenerateCallbackCodeWithoutLayoutSuspension(true);
    }

    /// <summary>
    /// Overriden method to return empty value
    /// </summary>
    /// <returns>Empty string</returns>
    public override string GetResumeLayoutsCode()
    {
      // Empty so that no layout resume is emitted for this event.
      return string.Empty;
    }

    /// <summary>
    /// Overriden method to return empty value
    /// </summary>
    /// <returns>Empty string</returns>
    public override string GetSuspendLayoutsCode()
    {
      // Empty so that no layout suspend is emitted; keep it paired with the resume override.
      return string.Empty;
    }
  }
}
