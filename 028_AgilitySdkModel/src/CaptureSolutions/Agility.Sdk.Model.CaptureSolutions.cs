namespace Agility.Sdk.Model.CaptureSolutions
{
    using System;
    using System.Runtime.Serialization;
    using System.ServiceModel;


    using DalsaTix.Core.Model;

    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Logging;
    using Processes;
    using Resources;

    /// <summary>
    /// Represents information about an executed project export.
    /// </summary>
    [KnownType(typeof(CaptureSolutionExportInfo))]
    [DataContract(Name = "CaptureSolutionExportInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaptureSolutionExportInfo : IExtensibleDataObject,
                                             ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionExportInfo>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionExportInfo"/> class.
        /// </summary>
        public CaptureSolutionExportInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CaptureSolutionExportInfo"/> class.
        /// </summary>
        /// <param name="captureSolutionExportInfo">The export info.</param>
        public CaptureSolutionExportInfo(CaptureSolutionExportInfo captureSolutionExportInfo)
        {
            // A null source gives an instance with all three strings null, the same as the
            // parameterless constructor. Only the three data members are copied. ExtensionData is
            // not copied, so unknown members read into the source do not reach the copy.
            if (captureSolutionExportInfo != null)
            {
                this.SessionId = captureSolutionExportInfo.SessionId;
                this.AssetId = captureSolutionExportInfo.AssetId;
                this.FileName = captureSolutionExportInfo.FileName;
            }
        }

        /// <summary>
        /// Gets or sets the session ID of the user that executed the export (Agility Vantage user)
        /// </summary>
        /// <value>
        /// The session identifier.
        /// </value>
        [DataMember(Name = "SessionId", Order = 0, IsRequired = false)]
        public string SessionId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the asset ID that identifies the export.
        /// </summary>
        /// <value>
        /// The asset identifier.
        /// </value>
        [DataMember(Name = "AssetId", Order = 1, IsRequired = false)]
        public string AssetId
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the file the exported project was exported to.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        [DataMember(Name = "FileName", Order = 2, IsRequired = false)]
        public string FileName
        {
            get;
            set;
        }

        /// <summary>
        /// Implementation of the <see cref="IExtensibleDataObject.ExtensionData"/>
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionExportInfo> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionExportInfo ConvertToCoreModel()
        {
            // Only the three strings cross to the core model. ExtensionData has no counterpart
            // there, so a round trip through the core model drops members this contract does not
            // declare.
            return new DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionExportInfo()
                       {
                           SessionId = this.SessionId,
                           AssetId = this.AssetId,
                           FileName = this.FileName
                       };
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionExportInfo coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.SessionId = coreModelObject.SessionId;
            this.AssetId = coreModelObject.AssetId;
            this.FileName = coreModelObject.FileName;
        }

        #endregion
    }

    /// <summary>
    /// Validation step definition
    /// </summary>
    [DataContract(Name = "ValidationStep", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ValidationStep : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.ValidationStep>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationStep"/> class.
        /// </summary>
        public ValidationStep()
        {
            // Both conversions read Steps without a null check, so it must hold a collection when
            // they run. Only this constructor guarantees that. The data contract serializer does
            // not run constructors, so a deserialized instance has a collection only if the Steps
            // member was present.
            this.Steps = new MultiStepValidationCollection();
        }

        /// <summary>
        /// Definitions of a multi-step validation.
        /// </summary>
        /// <value>
        /// The validation steps.
        /// </value>
        [DataMember(Name = "Steps", Order = 1, IsRequired = false)]
        public MultiStepValidationCollection Steps { get; set; }

        /// <summary>
        /// Boolean flag that shows whether validation step is enabled or disabled.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        [DataMember(Name = "Enabled", Order = 2, IsRequired = false)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Implementation of the <see cref="IExtensibleDataObject.ExtensionData"/>
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.ValidationStep> Members

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public DalsaTix.Core.Model.CaptureSolutions.ValidationStep ConvertToCoreModel()
        {
            DalsaTix.Core.Model.CaptureSolutions.ValidationStep coreModelType = new DalsaTix.Core.Model.CaptureSolutions.ValidationStep();
            
            coreModelType.Enabled = this.Enabled;
            // An empty Steps collection leaves the core Steps property unassigned rather than set
            // to an empty collection. The core side then keeps whatever its own construction gave
            // it.
            if (this.Steps.Count > 0)
            {
                coreModelType.Steps = new  DalsaTix.Core.Model.CaptureSolutions.MultiStepValidationCollection();
                foreach (var item in this.Steps)
                {
                    // Each item goes through its own ConvertToCoreModel first. Only four values of
                    // that result are copied into a new MultiStepValidation, and any other member
                    // of the converted step is not carried over.
                    var captureSolutionStep = item.ConvertToCoreModel();
                    // AllowActivityCompletionWithInvalidFields is read from the SDK item itself,
                    // not from the converted step. Items keep their collection order.
                    coreModelType.Steps.Add(new DalsaTix.Core.Model.CaptureSolutions.MultiStepValidation()
                        {
                            AssignedResources = captureSolutionStep.AssignedResources, 
                            Enabled = captureSolutionStep.Enabled,
                            ExpectedDuration = captureSolutionStep.ExpectedDuration, 
                            AllowActivityCompletionWithInvalidFields=item.AllowActivityCompletionWithInvalidFields, 
                             UserOperationWorkflow = captureSolutionStep.UserOperationWorkflow
                        });
                }
            }

            return coreModelType;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.ValidationStep coreModelObject)
        {
            // This check comes before Enabled is written, and every later line reads
            // coreModelObject.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Enabled = coreModelObject.Enabled;
            // Steps must already be non-null here, as the constructor arranges. The core Steps
            // value is passed to the collection's own conversion unchecked.
            this.Steps.ConvertFromCoreModel(coreModelObject.Steps);
        }

        #endregion
    }

    /// <summary>
    /// Contains information for verification step.
    /// </summary>
    [DataContract(Name = "VerificationStep", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VerificationStep : CaptureSolutionStep, ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VerificationStep"/> class.
        /// </summary>
        public VerificationStep()
        {

        }


        #region ICoreModelConvertible<DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep> Members
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns></returns>
        public override DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep ConvertToCoreModel()
        {
            // A core VerificationStep is built and returned through its base type, so callers
            // holding a CaptureSolutionStep still receive the derived instance.
            DalsaTix.Core.Model.CaptureSolutions.VerificationStep captureSolutionStep = new DalsaTix.Core.Model.CaptureSolutions.VerificationStep();

            captureSolutionStep.Enabled = this.Enabled;
            captureSolutionStep.ExpectedDuration = this.ExpectedDuration;

            // Resources are added one by one to the collection the new core step already exposes,
            // and that collection is not replaced. A null AssignedResources adds nothing and
            // leaves it as constructed.
            if (this.AssignedResources != null)
            {
                foreach (DalsaTix.Core.Model.Resources.ResourceIdentity item in this.AssignedResources.ConvertToCoreModel())
                {
                    captureSolutionStep.AssignedResources.Add(item);
                }
            }

            // A null workflow is not assigned, so the core step keeps whatever its construction
            // set.
            if (this.UserOperationWorkflow != null)
            {
                captureSolutionStep.UserOperationWorkflow = this.UserOperationWorkflow.ConvertToCoreModel();
            }

            return captureSolutionStep;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.CaptureSolutions.CaptureSolutionStep coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Enabled = coreModelObject.Enabled;
            this.ExpectedDuration = coreModelObject.ExpectedDuration;

            // This guarantees a collection for the conversion at the end of the method, which
            // reads AssignedResources without its own check. An existing collection is reused, not
            // replaced.
            if (this.AssignedResources == null)
            {
                this.AssignedResources = new ResourceIdentityCollection();
            }

            // When the core step has no workflow, any UserOperationWorkflow already on this
            // instance stays in place and is not cleared.
            if (coreModelObject.UserOperationWorkflow != null)
            {
                // A fresh ProcessIdentity replaces any existing one rather than being converted in
                // place.
                this.UserOperationWorkflow = new ProcessIdentity();
                this.UserOperationWorkflow.ConvertFromCoreModel(coreModelObject.UserOperationWorkflow);
            }

            // This runs last, after the collection was ensured above. The core AssignedResources
            // is passed as given.
            this.AssignedResources.ConvertFromCoreModel(coreModelObject.AssignedResources);
        }
        #endregion
    }
}
