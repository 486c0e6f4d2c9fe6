using DalsaTix.Common.CodeGenerators;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Events;

namespace DalsaTix.FormsServer.Html.Deployer.Events.EventDeployment
{
  /// <summary>
  /// Defines a <see cref="FormOnLoadEventDeployer"/> class that deploys the FormOnLoad event handler.
  /// </summary>
  public class FormOnLoadEventDeployer : EventDeployer
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FormOnLoadEventDeployer"/> class.
    /// </summary>
    /// <param name="controlName">Control name that has this event</param>
    /// <param name="controlId">Control ID that has this event</param>
    /// <param name="formEvent">Event information</param>
    public FormOnLoadEventDeployer(string controlName, string controlId, FormEvent formEvent) : base(controlName, controlId, formEvent)
    {
    }

    #endregion
  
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
      return GenerateCallbackCode(false);
    }

    /// <summary>
    /// Gets the event start initialization code for the event
    /// </summary>
    /// <returns>Client side code for event completion</returns>
    public override string EventInitializationCode()
    {
      // Sets the on-load flag at the start, so a load failure is handled as an on-load failure;
      // EventCompletionCode clears it again.
      return "thisForm.onFormLoadFailure.setIsOnLoadAction(true);";
    }

    /// <summary>
    /// Gets the event completion code for the event
    /// </summary>
    /// <returns>Client side code for event completion</returns>
    public override string EventCompletionCode()
    {
      // Clears the flag set in EventInitializationCode; the two must stay paired, or the flag
      // stays set after the load finishes.
      return "thisForm.onFormLoadFailure.setIsOnLoadAction(false);";
    }

    /// <summary>
    /// Generates the callback code; whether the results of the service call should be processed or not
    /// </summary>
    /// <param name="processReturnValues">Indicated whether the service results should be processed</param>
    private string GenerateCallbackCode(bool processReturnValues)
    {
      DeployerOutput output = new DeployerOutput();

      // Results are processed before OnLoadCompleted fires, so listeners see the updated form
      // data.
      if (processReturnValues)
      {
        output.ClientSideCode.AddCodeStatement("Forms.Events.EventExecutor.dotNetCallBack(serviceResult, userData, thisForm.dataHelper);");
      }

      // Emitted in both the batch and the non-batch case, so OnLoadCompleted always fires, even
      // when no results are processed.
      output.ClientSideCode.AddCodeStatement("thisForm.fireEvent('OnLoadCompleted',thisForm);", IndentLevel.Four);

      return output.ClientSideCode.Code;
    }
  }
}
