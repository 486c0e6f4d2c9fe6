/*
 * Converts a validation workflow step between its serializable SDK form and the core model form,
 * in both directions. ConvertToCoreModel builds a new core step from the invalid-field flag, the
 * shared step settings, the assigned resources and the optional user operation workflow.
 * ConvertFromCoreModel copies the same values back onto this instance and needs the core step to
 * be a validation step.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreCaptureSolutions = DalsaTix.Core.Model.CaptureSolutions;

namespace Agility.Sdk.Model.CaptureSolutions
{
  /// <summary>
  /// A workflow step that provides functionality for validation the extracted data.
  /// </summary>
  [DataContract(Name = "MultiStepValidation", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "ok")]
  [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "ok")]
  public class MultiStepValidation : CaptureSolutionStep, ICoreModelConvertible<CoreCaptureSolutions.CaptureSolutionStep>
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public MultiStepValidation() : base()
    {
      // Completion with invalid fields is refused unless a caller turns it on.
      AllowActivityCompletionWithInvalidFields = false;
    }

    /// <summary>
    /// Gets or sets whether to allow activity completion if there are some fields still invalid.
    /// </summary>
    [DataMember(Name = "AllowActivityCompletionWithInvalidFields", Order = 1, IsRequired = false)]
    public bool AllowActivityCompletionWithInvalidFields { get; set; }

    /// <summary>
    /// Converts the object to a core model equivalent.
    /// </summary>
    /// <returns>The core model object.</returns>
    public override CoreCaptureSolutions.CaptureSolutionStep ConvertToCoreModel()
    {
      var coreModelMultiStepValidation = new CoreCaptureSolutions.MultiStepValidation
                                           {
                                             AllowActivityCompletionWithInvalidFields = AllowActivityCompletionWithInvalidFields,
                                             Enabled = Enabled,
                                             ExpectedDuration = ExpectedDuration
                                           };

      // Resources are added one by one to the core step's own collection rather than replacing it;
      // with null resources nothing is added.
      if(AssignedResources != null)
      {
        foreach(var coreResource in AssignedResources.ConvertToCoreModel())
        {
          coreModelMultiStepValidation.AssignedResources.Add(coreResource);
        }
      }

      // A null workflow leaves the core step's workflow unset.
      if(UserOperationWorkflow != null)
      {
        coreModelMultiStepValidation.UserOperationWorkflow = UserOperationWorkflow.ConvertToCoreModel();
      }

      return coreModelMultiStepValidation;
    }

    /// <summary>
    /// Converts the object from a core model counterpart.
    /// </summary>
    /// <param name="coreModelObject">The core model counterpart object.</param>
    public override void ConvertFromCoreModel(CoreCaptureSolutions.CaptureSolutionStep coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // This cast throws InvalidCastException when the core step is any other step type.
      var coreMultiStepValidation = (CoreCaptureSolutions.MultiStepValidation)coreModelObject;

      AllowActivityCompletionWithInvalidFields = coreMultiStepValidation.AllowActivityCompletionWithInvalidFields;
      Enabled = coreModelObject.Enabled;
      ExpectedDuration = coreModelObject.ExpectedDuration;

      // The collection is created only when missing, so an existing one is reused and filled at
      // the end.
      if(AssignedResources == null)
      {
        AssignedResources = new Resources.ResourceIdentityCollection();
      }

      // A null core workflow keeps whatever workflow this instance already holds instead of
      // clearing it.
      if(coreModelObject.UserOperationWorkflow != null)
      {
        UserOperationWorkflow = new Processes.ProcessIdentity();
        UserOperationWorkflow.ConvertFromCoreModel(coreModelObject.UserOperationWorkflow);
      }

      // Fills the resource collection, which is never null by this point, from the core step's
      // resources.
      AssignedResources.ConvertFromCoreModel(coreModelObject.AssignedResources);
    }
  }
}
