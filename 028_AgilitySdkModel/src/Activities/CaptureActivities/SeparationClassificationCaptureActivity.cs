namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Nodes;
    using Agility.Sdk.Model.Processes;
    using DalsaTix.Core.Model.Factories;
    using Agility.Sdk.Model.Variables;
    using Agility.Sdk.Model.Capture;
    using Agility.Sdk.Model.Capture.Separation;

    /// <summary>
    /// Models the separation-classification operation
    /// </summary>
    [DataContract(Name = "SeparationClassificationCaptureActivity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SeparationClassificationCaptureActivity : ActivityNode, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        #region Private Fields

        /// <summary>
        /// These backing fields are held on the node itself and not in ActivitySettings, which is
        /// why ConvertToCoreModel and ConvertFromCoreModel handle them separately from the settings
        /// conversion.
        /// </summary>
        private VariableIdentity selectedVariable;
        private VariableMappingCollection inputMappedVariables;
        private VariableMappingCollection outputMappedVariables;
        private ProcessIdentity createJobProcess;

        /// <summary>
        /// Kept as a short here and cast to the core CreateJobType enum during conversion, so its
        /// range must match that enum.
        /// </summary>
        private short createJobType;

        private short referenceType;

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiate the node for deserialization
        /// </summary>
        public SeparationClassificationCaptureActivity()
        {
            // Both constructors set the same values; a change to one must be repeated in the
            // other.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.SeparationClassificationCaptureActivity;
            // Every settings-backed property casts to
            // SeparationClassificationCaptureActivitySettings, so this must be set before any of
            // them is used.
            this.ActivitySettings = new SeparationClassificationCaptureActivitySettings();
            // Non-null defaults let ConvertFromCoreModel call ConvertFromCoreModel on these
            // objects without creating them first.
            CreateJobProcess = new ProcessIdentity();
            InputMappedVariables = new VariableMappingCollection();
            OutputMappedVariables = new VariableMappingCollection();
            SelectedVariable = new VariableIdentity();
            this.NodeColorGroup = 4;
        }

        /// <summary>
        /// Instantiate the node with a process summary
        /// </summary>
        /// <param name="process">The summary for the process using the node.</param>
        public SeparationClassificationCaptureActivity(ProcessSummary process)
            : base(process)
        {
            // Mirrors the parameterless constructor, including NodeColorGroup, unlike the scan
            // capture activity.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.SeparationClassificationCaptureActivity;
            this.ActivitySettings = new SeparationClassificationCaptureActivitySettings();
            // Without these the conversion from the core model would hit a null reference on the
            // first matching member.
            CreateJobProcess = new ProcessIdentity();
            InputMappedVariables = new VariableMappingCollection();
            OutputMappedVariables = new VariableMappingCollection();
            SelectedVariable = new VariableIdentity();
            this.NodeColorGroup = 4;
        }
        #endregion

        #region Properties

        /// <summary>
        /// The classification group to which this node applies
        /// </summary>
        [DataMember(Name = "ClassificationGroup", Order = 1, IsRequired = false)]
        public ClassificationGroupIdentity ClassificationGroup
        {
            get
            {
                return ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).ClassificationGroup;
            }
            set
            {
                ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).ClassificationGroup = value;
            }
        }

        /// <summary>
        /// For the Scan Or Import with User Selection 
        /// </summary>
        [DataMember(Name = "CreateJobProcess", Order = 2, IsRequired = false)]
        public ProcessIdentity CreateJobProcess
        {
            get
            {
                // Held in a field, not in ActivitySettings, so the settings conversion does not
                // cover it.
                return this.createJobProcess;
            }

            // Accepts null; ConvertToCoreModel then skips it, but ConvertFromCoreModel would throw
            // if the core node has a value.
            set
            {
                this.createJobProcess = value;
            }
        }

        /// <summary>
        /// Select the variable for the Import Path Option and to set value of the variable.
        /// </summary>
        [DataMember(Name = "InputMappedVariables", Order = 3, IsRequired = false)]
        public VariableMappingCollection InputMappedVariables
        {
            get
            {
                return this.inputMappedVariables;
            }

            // Accepts null; ConvertToCoreModel then skips the input mappings.
            set
            {
                this.inputMappedVariables = value;
            }
        }

        /// <summary>
        /// Select the variable for the Scan Option and to set value of the variable.
        /// </summary>
        [DataMember(Name = "OutputMappedVariables", Order = 4, IsRequired = false)]
        public VariableMappingCollection OutputMappedVariables
        {
            get
            {
                return this.outputMappedVariables;
            }

            // Accepts null; ConvertToCoreModel then skips the output mappings.
            set
            {
                this.outputMappedVariables = value;
            }
        }

        /// <summary>
        /// Selector for the Input and Scan types of this step.  The Import And Scan Capture Option is dedduced from whether the selected variable in the case
        /// of import is a file or a folder list otherwise it is a Scan Option.
        /// </summary>
        [DataMember(Name = "SelectedVariable", Order = 5, IsRequired = false)]
        public VariableIdentity SelectedVariable
        {
            get
            {
                return this.selectedVariable;
            }

            // Accepts null; ConvertToCoreModel then leaves the core SelectedVariable untouched.
            set
            {
                this.selectedVariable = value;
            }
        }

        /// <summary>
        /// For Scan/Import with User Selection
        /// </summary>
        [DataMember(Name = "CreateJobType", Order = 6, IsRequired = false)]
        public short CreateJobType
        {
            get
            {
                return this.createJobType;
            }

            // Cast to the core CreateJobType enum on conversion; a value with no named member is
            // kept as a raw number.
            set { this.createJobType = value; }
        }

        /// <summary>
        /// For Scan/Import with User Selection
        /// </summary>
        [DataMember(Name = "ReferenceType", Order = 7, IsRequired = false)]
        public short ReferenceType
        {
            get
            {
                return this.referenceType;
            }

            // Copied to the core model as is, with no cast.
            set { this.referenceType = value; }
        }

        /// <summary>
        /// <para>Determines if the scan settings for this node are to be shared across related classificaiton nodes.  Sharing is at the global level vs classificationg group level</para>
        /// <para>true = process level, false = classification group level, null = node level</para>
        /// </summary>
        [DataMember(Name = "ProcessLevel", Order = 8, IsRequired = false)]
        public bool? ProcessLevel
        {
            get
            {
                return ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).ProcessLevel;
            }
            set
            {
                ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).ProcessLevel = value;
            }
        }

        /// <summary>
        /// Defines the "grouping" of data at the classification group level as in logging, page rendition, etc...
        /// </summary>
        [DataMember(Name = "ClassificationGroupLevel", Order = 9, IsRequired = false)]
        public short ClassificationGroupLevel
        {
            get
            {
                return ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).ClassificationGroupLevel;
            }
            set
            {
                ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).ClassificationGroupLevel = value;
            }
        }

        /// <summary>
        /// The separation profile to use in scanning
        /// </summary>
        /// <value>
        /// The separation profile.
        /// </value>
        [DataMember(Name = "SeparationProfile", Order = 10, IsRequired = false)]
        public SeparationProfileIdentity SeparationProfile
        {
            get
            {
                return ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).SeparationProfile;
            }
            set
            {
                ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).SeparationProfile = value;
            }
        }

        /// <summary>
        /// This is the var id for the classification group to use in scanning. Basically, how the classification group
        /// is referenced in the process directly and not have to know its id.
        /// </summary>
        /// <value>
        /// The classification group var identifier.
        /// </value>
        [DataMember(Name = "ClassificationGroupVarId", Order = 11, IsRequired = false)]
        public string ClassificationGroupVarId
        {
            get
            {
                return ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).ClassificationGroupVarId;
            }
            set
            {
                ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).ClassificationGroupVarId = value;
            }
        }

        /// <summary>
        /// Stating the option set on the General section
        /// </summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 12, IsRequired = false)]
        public short RejectDocumentsOnExceptions
        {
            get
            {
                return ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).RejectDocumentsOnExceptions;
            }
            set
            {
                ((SeparationClassificationCaptureActivitySettings)this.ActivitySettings).RejectDocumentsOnExceptions = value;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Maps the properties of this to a new node.
        /// </summary>
        /// <param name="nodeToMap">The node to map to.</param>
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            base.MapProperties(nodeToMap);
        }

        #endregion

        #region ICoreModelConvertible Members
        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>The core object</returns>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // Process is converted twice here and in the next line, so it must not be null.
            DalsaTix.Core.Model.Nodes.Node coreModelStep = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);
            // Replaced by the cast result below; its initial state is not used.
            DalsaTix.Core.Model.Activities.CaptureActivities.SeparationClassificationCaptureActivity coreModelObject = new DalsaTix.Core.Model.Activities.CaptureActivities.SeparationClassificationCaptureActivity(this.Process.ConvertToCoreModel());

            //Convert basic
            coreModelObject = (DalsaTix.Core.Model.Activities.CaptureActivities.SeparationClassificationCaptureActivity)this.ConvertToCoreModel(coreModelStep);

            //Convert specific
            coreModelObject.ActivitySettings = (DalsaTix.Core.Model.Activities.ActivitySettings)this.ActivitySettings.ConvertToCoreModel();

            // Each node-level member is copied only when non-null, so a null member leaves the
            // core object's default value.
            if (this.CreateJobProcess != null)
            {
                coreModelObject.CreateJobProcess = this.CreateJobProcess.ConvertToCoreModel();
            }

            if (this.InputMappedVariables != null)
            {
                // Items are appended, so this relies on the core node starting with empty mapping
                // collections; otherwise mappings would be duplicated.
                foreach (DalsaTix.Core.Model.Variables.VariableMapping item in this.InputMappedVariables.ConvertToCoreModel())
                {
                    coreModelObject.InputMappedVariables.Add(item);
                }
            }

            if (this.OutputMappedVariables != null)
            {
                foreach (DalsaTix.Core.Model.Variables.VariableMapping item in this.OutputMappedVariables.ConvertToCoreModel())
                {
                    coreModelObject.OutputMappedVariables.Add(item);
                }
            }

            if (this.SelectedVariable != null)
            {
                coreModelObject.SelectedVariable = this.SelectedVariable.ConvertToCoreModel();
            }

            // Converted from short to the core enum; round-trips through the cast back to short in
            // ConvertFromCoreModel.
            coreModelObject.CreateJobType = (DalsaTix.Core.Model.Enumerations.CreateJobType)this.CreateJobType;
            coreModelObject.ReferenceType = this.ReferenceType;

            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            // node below is null if coreModelObject is a different core type, and
            // node.ActivitySettings then throws NullReferenceException.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            //Cast
            DalsaTix.Core.Model.Activities.CaptureActivities.SeparationClassificationCaptureActivity node = coreModelObject as DalsaTix.Core.Model.Activities.CaptureActivities.SeparationClassificationCaptureActivity;

            //Convert basic
            base.ConvertFromCoreModel(coreModelObject);

            //Convert specific
            this.ActivitySettings.ConvertFromCoreModel(node.ActivitySettings);

            // The target objects must already exist; the constructors guarantee this unless a
            // setter replaced them with null.
            if (node.CreateJobProcess != null)
            {
                this.CreateJobProcess.ConvertFromCoreModel(node.CreateJobProcess);
            }

            if (node.InputMappedVariables != null)
            {
                // Converts into the existing collection rather than replacing it, so references
                // held elsewhere stay valid.
                this.InputMappedVariables.ConvertFromCoreModel(node.InputMappedVariables);
            }

            if (node.OutputMappedVariables != null)
            {
                this.OutputMappedVariables.ConvertFromCoreModel(node.OutputMappedVariables);
            }

            if (node.SelectedVariable != null)
            {
                this.SelectedVariable.ConvertFromCoreModel(node.SelectedVariable);
            }

            // Narrowed back to short; the enum's values must fit the short range.
            this.CreateJobType = (short)node.CreateJobType;
            this.ReferenceType = node.ReferenceType;
        }

        #endregion  ICoreModelConvertible Methods
    }
}
