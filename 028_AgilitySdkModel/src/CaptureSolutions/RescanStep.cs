using System.Runtime.Serialization;

using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using CoreCaptureSolutions = DalsaTix.Core.Model.CaptureSolutions;

namespace Agility.Sdk.Model.CaptureSolutions
{
  /// <summary>
  /// A workflow step that provides functionality for one or more rescanning points.
  /// </summary>
  [DataContract(Name = "RescanStep", Namespace = "http://www.galtarix.com/agility/services/sdk")]
  public class RescanStep : CaptureSolutionStep, ICoreModelConvertible<CoreCaptureSolutions.CaptureSolutionStep>
  {
    /// <summary>
    /// Default constructor.
    /// </summary>
    public RescanStep() : base()
    {
      // Constructors do not run under data contract deserialization. A missing flag on the wire
      // still reads as false, because all five flags default to false.
      RescanAfterClassification = false;
      RescanAfterReview = false;
      RescanAfterExtraction = false;
      RescanAfterValidation = false;
      RescanAfterVerification = false;
    }

    /// <summary>
    /// Gets or sets whether to allow rescannning after the classification step.
    /// </summary>
    [DataMember(Name = "RescanAfterClassification", Order = 1, IsRequired = false)]
    public bool RescanAfterClassification { get; set; }

    /// <summary>
    /// Gets or sets whether to allow rescannning after the review step.
    /// </summary>
    [DataMember(Name = "RescanAfterReview", Order = 2, IsRequired = false)]
    public bool RescanAfterReview { get; set; }

    /// <summary>
    /// Gets or sets whether to allow rescannning after the extraction step.
    /// </summary>
    [DataMember(Name = "RescanAfterExtraction", Order = 3, IsRequired = false)]
    public bool RescanAfterExtraction { get; set; }

    /// <summary>
    /// Gets or sets whether to allow rescannning after the validation step.
    /// </summary>
    [DataMember(Name = "RescanAfterValidation", Order = 4, IsRequired = false)]
    public bool RescanAfterValidation { get; set; }

    /// <summary>
    /// Gets or sets whether to allow rescannning after the verification step.
    /// </summary>
    [DataMember(Name = "RescanAfterVerification", Order = 5, IsRequired = false)]
    public bool RescanAfterVerification { get; set; }

    /// <summary>
    /// Converts the object to a core model equivalent.
    /// </summary>
    /// <returns>The core model object.</returns>
    public override CoreCaptureSolutions.CaptureSolutionStep ConvertToCoreModel()
    {
      // Each flag maps one to one onto the core step. A new rescan point needs a line here, one in
      // ConvertFromCoreModel and a data member with the next free Order.
      var coreModelRescanStep = new CoreCaptureSolutions.RescanStep
      {
        RescanAfterClassification = RescanAfterClassification,
        RescanAfterReview = RescanAfterReview,
        RescanAfterExtraction = RescanAfterExtraction,
        RescanAfterValidation = RescanAfterValidation,
        RescanAfterVerification = RescanAfterVerification,
        Enabled = Enabled,
        ExpectedDuration = ExpectedDuration
      };

      // A null collection adds nothing, so the core step keeps the resources its own type starts
      // with. Items are appended, not assigned.
      if(AssignedResources != null)
      {
        foreach(var coreResource in AssignedResources.ConvertToCoreModel())
        {
          coreModelRescanStep.AssignedResources.Add(coreResource);
        }
      }

      // A null workflow leaves the core step's workflow unset.
      if(UserOperationWorkflow != null)
      {
        coreModelRescanStep.UserOperationWorkflow = UserOperationWorkflow.ConvertToCoreModel();
      }

      return coreModelRescanStep;
    }

    /// <summary>
    /// Converts the object from a core model counterpart.
    /// </summary>
    /// <param name="coreModelObject">The core model counterpart object.</param>
    public override void ConvertFromCoreModel(CoreCaptureSolutions.CaptureSolutionStep coreModelObject)
    {
      ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

      // The cast throws InvalidCastException for any other kind of core step, so callers must pass
      // a core RescanStep.
      var coreRescanStep = (CoreCaptureSolutions.RescanStep)coreModelObject;

      RescanAfterClassification = coreRescanStep.RescanAfterClassification;
      RescanAfterReview = coreRescanStep.RescanAfterReview;
      RescanAfterExtraction = coreRescanStep.RescanAfterExtraction;
      RescanAfterValidation = coreRescanStep.RescanAfterValidation;
      RescanAfterVerification = coreRescanStep.RescanAfterVerification;
      Enabled = coreModelObject.Enabled;
      ExpectedDuration = coreModelObject.ExpectedDuration;

      // The collection must exist before the conversion at the end of the method fills it. An
      // existing collection is reused.
      if(AssignedResources == null)
      {
        AssignedResources = new Resources.ResourceIdentityCollection();
      }

      // When the core step has no workflow, the current value here is kept rather than cleared.
      if(coreModelObject.UserOperationWorkflow != null)
      {
        UserOperationWorkflow = new Processes.ProcessIdentity();
        UserOperationWorkflow.ConvertFromCoreModel(coreModelObject.UserOperationWorkflow);
      }

      AssignedResources.ConvertFromCoreModel(coreModelObject.AssignedResources);
    }
  }
}
