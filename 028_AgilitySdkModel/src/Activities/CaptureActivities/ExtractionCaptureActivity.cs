using Agility.Common.Validation;
using Agility.Sdk.Model.Activities;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// An extraction capture activity
    /// </summary>
    [DataContract(Name = "ExtractionCaptureActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ExtractionCaptureActivity : ActivityNode, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        private ProcessIdentity createJobProcess;
        private VariableMappingCollection inputMappedVariables;
        private short createJobType;
        private short referenceType;
        private VariableIdentity selectedVariable;

        /// <summary>
        /// Both constructors call Initialize after the base constructor, so the defaults it sets
        /// replace any values the base assigned.
        /// </summary>
        public ExtractionCaptureActivity()
        {
            Initialize();
        }

        public ExtractionCaptureActivity(ProcessSummary process)
            : base(process)
        {
            Initialize();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the create job process.
        /// </summary>
        /// <value>
        /// The create job process.
        /// </value>
        [DataMember(Name = "CreateJobProcess", Order = 1, IsRequired = false)]
        public ProcessIdentity CreateJobProcess
        {
            get
            {
                return createJobProcess;
            }
            set
            {
                createJobProcess = value;
            }
        }

        /// <summary>
        /// Gets or sets the input mapped variables.
        /// </summary>
        /// <value>
        /// The input mapped variables.
        /// </value>
        [DataMember(Name = "InputMappedVariables", Order = 2, IsRequired = false)]
        public VariableMappingCollection InputMappedVariables
        {
            get
            {
                return inputMappedVariables;
            }
            set
            {
                inputMappedVariables = value;
            }
        }



        /// <summary>
        /// Gets or sets the output mapped variables.
        /// </summary>
        /// <value>
        /// The output mapped variables.
        /// </value>
        [DataMember(Name = "OutputMappedVariables", Order = 3, IsRequired = false)]
        public VariableMappingCollection OutputMappedVariables
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the selected variable.
        /// </summary>
        /// <value>
        /// The selected variable.
        /// </value>
        [DataMember(Name = "SelectedVariable", Order = 4, IsRequired = false)]
        public VariableIdentity SelectedVariable
        {
            get
            {
                return selectedVariable;
            }
            set
            {
                selectedVariable = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the type of the create job.
        /// </summary>
        /// <value>
        /// The type of the create job.
        /// </value>
        [DataMember(Name = "CreateJobType", Order = 5, IsRequired = false)]
        public short CreateJobType
        {
            get
            {
                return createJobType;
            }
            set
            {
                createJobType = value;
            }
        }

        
        /// <summary>
        /// Gets or sets the type of the reference.
        /// </summary>
        /// <value>
        /// The type of the reference.
        /// </value>
        [DataMember(Name = "ReferenceType", Order = 6, IsRequired = false)]
        public short ReferenceType
        {
            get
            {
                return referenceType;
            }
            set
            {
                referenceType = value;
            }
        }

        /// <summary>
        /// Gets or sets the reject documents on exceptions setting.
        /// </summary>
        /// <value>
        /// The reject documents on exceptions setting.
        /// </value>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 7, IsRequired = false)]
        public short RejectDocumentsOnExceptions
        {
            get
            {
                return (((ExtractionCaptureActivitySettings)ActivitySettings).RejectDocumentsOnExceptions);
            }
            set
            {
                // The setter recreates missing settings, but the getter does not; reading this
                // property while ActivitySettings is null throws.
                if(ActivitySettings == null)
                {
                    ActivitySettings = new ExtractionCaptureActivitySettings();
                }

                ((ExtractionCaptureActivitySettings)ActivitySettings).RejectDocumentsOnExceptions = value;
            }
        }

        #endregion

        #region Methods

        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            base.MapProperties(nodeToMap);
        }

        #region ICoreModelConvertible

        /// <summary>
        /// The node is built by NodeFactory from NodeType and cast to ExtractionCaptureActivity, so
        /// NodeType must resolve to that server type or the cast throws.
        /// </summary>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Nodes.Node node = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)NodeType, Process.ConvertToCoreModel(), null);

            // This instance is replaced by the cast result on the next line; only its
            // constructor's call to Process.ConvertToCoreModel has an effect.
            DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivity activity = new DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivity(Process.ConvertToCoreModel());

            activity = (DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivity)this.ConvertToCoreModel(node);

            if (this.ActivitySettings != null)
            {
                activity.ActivitySettings = (DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivitySettings)ActivitySettings.ConvertToCoreModel();
            }

            if (CreateJobProcess != null)
            {
                activity.CreateJobProcess = CreateJobProcess.ConvertToCoreModel();
            }

            if (InputMappedVariables != null)
            {
                // Items are appended to the collection created for the server activity rather than
                // replacing it, so anything the factory already placed there is kept.
                foreach (var item in InputMappedVariables.ConvertToCoreModel())
                {
                    activity.InputMappedVariables.Add(item);
                }
            }

            if (OutputMappedVariables != null)
            {
                foreach (var item in OutputMappedVariables.ConvertToCoreModel())
                {
                    activity.OutputMappedVariables.Add(item);
                }
            }

            if (SelectedVariable != null)
            {
                activity.SelectedVariable = SelectedVariable.ConvertToCoreModel();
            }

            // The short is cast to CreateJobType without a range check; ReferenceType is copied as
            // a plain short.
            activity.CreateJobType = (DalsaTix.Core.Model.Enumerations.CreateJobType)CreateJobType;
            activity.ReferenceType = ReferenceType;

            return activity;
        }

        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // For a node of another type the "as" cast gives null, and the first property read
            // below throws.
            DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivity extractionCaptureActivity = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.ExtractionCaptureActivity;

            base.ConvertFromCoreModel(coreModelObject);

            if (extractionCaptureActivity.CreateJobProcess != null)
            {
                // Values are converted into the existing child objects, so they must be non-null.
                // Initialize creates them, but a caller that set one of them to null gets an
                // exception here.
                this.CreateJobProcess.ConvertFromCoreModel(extractionCaptureActivity.CreateJobProcess);
            }

            // When the server collection is null, the local collection is left unchanged rather
            // than emptied.
            if (extractionCaptureActivity.InputMappedVariables != null)
            {
                this.InputMappedVariables.ConvertFromCoreModel(extractionCaptureActivity.InputMappedVariables);
            }

            if (extractionCaptureActivity.OutputMappedVariables != null)
            {
                this.OutputMappedVariables.ConvertFromCoreModel(extractionCaptureActivity.OutputMappedVariables);
            }

            if (extractionCaptureActivity.SelectedVariable != null)
            {
                this.SelectedVariable.ConvertFromCoreModel(extractionCaptureActivity.SelectedVariable);
            }

            this.CreateJobType = (short)extractionCaptureActivity.CreateJobType;
            this.ReferenceType = extractionCaptureActivity.ReferenceType;
        }
        #endregion


        #endregion

        #region Helper Methods
        /// <summary>
        /// Creates empty child objects so that ConvertFromCoreModel can fill them in place, and
        /// sets the node type, colour group and settings for this activity.
        /// </summary>
        private void Initialize()
        {
            CreateJobProcess = new Processes.ProcessIdentity();
            InputMappedVariables = new Variables.VariableMappingCollection();
            OutputMappedVariables = new Variables.VariableMappingCollection();
            SelectedVariable = new Variables.VariableIdentity();
            // Both constructors assign the same node type here, unlike
            // DocumentReviewCaptureActivity, which picks a different type depending on the
            // constructor.
            NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.ExtractionCaptureActivity;
            NodeColorGroup = (byte)DalsaTix.Core.Model.Enumerations.NodeColorGroup.CaptureEngineActivity;
            ActivitySettings = new ExtractionCaptureActivitySettings();
        }


        #endregion
    }
}
