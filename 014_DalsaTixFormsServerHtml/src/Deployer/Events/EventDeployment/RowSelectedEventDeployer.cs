/*
 * Generates the JavaScript that wires a grid's 'select' event to a per-control handler, and the
 * code that passes a service result back into the form. GetEventHandler picks one of two listener
 * templates by control type. The callback helper adds the result-processing call only on the
 * normal success path.
 */
using System.Globalization;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
  public class RowSelectedEventDeployer : EventDeployer
  {
    private const string EventParameters = "userData";
    private const string EventHandler = "{0}.on('select', onRowSelected_{1}, this);";
    /// <summary>
    /// Touch-aware variant: an inline function first selects the tapped record when nothing is
    /// selected, passing flags that keep the existing selection and suppress a second select event,
    /// then calls the handler. Doubled braces are literal braces under string.Format.
    /// </summary>
    private const string EventHandlerForTouchGrids = "{0}.on('select', function(dataView, record) {{\r\n                // sometimes, for certain taps, the grid rows are not being selected at all\r\n                // in such cases select the rows programmatically without re-raising the select event\r\n                // we need a selected row in the grid for the further form actions to work as expected\r\n                if (dataView.getSelectionCount() === 0) \r\n                    dataView.select(record, true, true);  // select(record, keepExisting, suppressSelectEvent)\r\n\r\n                onRowSelected_{1}(); \r\n             }}, this);";
    private const string EventHandlerMethodName = "onRowSelected_{0}";

    public RowSelectedEventDeployer(string controlName, string controlId, FormEvent formEvent, FormControlType controlType) : base(controlName, controlId, formEvent, controlType)
    {
    }

    public override string GetEventParameters()
    {
      return EventParameters;
    }

    public override string GetEventHandler(string controlName)
    {
      // Only TouchAwareEventsGrid gets the inline template. Example: "grid" and "Orders" on any
      // other type give grid.on('select', onRowSelected_Orders, this);
      return string.Format(CultureInfo.InvariantCulture, (ControlType == FormControlType.TouchAwareEventsGrid ? EventHandlerForTouchGrids : EventHandler), ControlVariableName, controlName);
    }

    public override string GetEventHandlerMethodName(string controlName)
    {
      return string.Format(CultureInfo.InvariantCulture, EventHandlerMethodName, controlName);
    }

    public override string GetOnSuccessCallbackCode()
    {
      return GenerateCallbackCode(true);
    }

    public override string GetClientBatchOnSuccessCallbackCode()
    {
      return GenerateCallbackCode(false);
    }

    /// <summary>
    /// true (on-success) adds the dotNetCallBack statement; false (client batch) adds no statement.
    /// </summary>
    private string GenerateCallbackCode(bool processReturnValues)
    {
      DeployerOutput output = new DeployerOutput();
      if (processReturnValues)
      {
        output.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
      }
      return output.ClientSideCode.Code;
    }
  }
}
