/*
 * Two data-contract workflow nodes, one that creates a sub job and one that creates a new job,
 * each convert themselves to and from the matching DalsaTix core node. To build the core object,
 * each asks NodeFactory for a node of its NodeType. The base ActivityNode conversion then fills
 * the shared node data, and the node's own settings, process identity, variable mappings and
 * scalar fields are copied on top. The reverse direction lets the base class read the shared data
 * first, then writes the core values mostly into nested objects the constructors already created,
 * so those nested members must be non-null. Setters backed by fields raise OnPropertyChanged,
 * while the auto-properties raise nothing.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using Agility.Common.Validation;
using Agility.Sdk.Model.Users;
using Agility.Sdk.Model.Skins;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model.Activities;


namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// This class represents a Create Sub Job Activity
    /// </summary>
    [DataContract(Name = "CreateSubJobActivity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CreateSubJobActivity : ActivityNode, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {
        /// <summary>
        /// Backing fields for the properties that raise change notifications; OutputMappedVariables
        /// and the two created-process variables are auto-properties and raise none.
        /// </summary>
        private ProcessIdentity createSubJobProcess;
        private bool useAdvancedWorkflowRules;
        private VariableMappingCollection inputMappedVariables;
        /// <summary>
        /// Both are kept as raw shorts. createJobType is cast to and from the core CreateJobType
        /// enum only during conversion, while referenceType is copied unchanged in both directions.
        /// </summary>
        private short referenceType;
        private short createJobType;
        private VariableIdentity selectedVariable;

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public CreateSubJobActivity()
        {
            // Unlike the process-taking constructor, this one also creates the two created-process
            // variable identities. Neither constructor creates SelectedVariable, so it starts null
            // and is created on demand in ConvertFromCoreModel.
            this.CreateSubJobProcess = new ProcessIdentity();
            this.CreateSubJobProcessIdVariable = new VariableIdentity();
            this.CreateSubJobProcessNameVariable = new VariableIdentity();
            this.InputMappedVariables = new VariableMappingCollection();
            this.OutputMappedVariables = new VariableMappingCollection();
            // NodeType holds the core enum as a short; ConvertToCoreModel casts it back to choose
            // the node class from NodeFactory, so changing it changes which core type gets built.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.CreateSubJobActivity;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.Production;
            // ActivitySettings must be non-null before ConvertFromCoreModel, which converts into
            // it in place without a null check.
            this.ActivitySettings = new CSJActivitySettings();
        }

        /// <summary>
        /// Constructor where the Process to which this node belongs has to be passed as the parameter
        /// </summary>
        /// <param name="process"> Process to which this node belongs to</param>
        public CreateSubJobActivity(ProcessSummary process)
            : base(process)
        {
            // CreateSubJobProcessIdVariable and CreateSubJobProcessNameVariable stay null on this
            // path; both conversion methods check them for null before using them.
            this.CreateSubJobProcess = new ProcessIdentity();
            this.InputMappedVariables = new VariableMappingCollection();
            this.OutputMappedVariables = new VariableMappingCollection();
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.CreateSubJobActivity;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.Production;
            this.ActivitySettings = new CSJActivitySettings();
        }


        #region IMappable<Node> Members

        /// <summary>
        ///This method is used to map properties of the CreateSubJobActivity with the Given Node Object
        /// </summary>
        /// <param name="nodeToMap">Node object to which the properties are needed to be mapped</param>
        public void MapProperties(Node nodeToMap)
        {
            // Rejects a null node before delegating; nothing specific to the sub job is mapped
            // here, only what the base class maps.
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            base.MapProperties(nodeToMap);
        }

        #endregion

        /// <summary>
        /// Process details of an created process
        /// </summary>
        [DataMember(Name = "CreateSubJobProcess", Order = 1, IsRequired = false)]
        public ProcessIdentity CreateSubJobProcess
        {
            get
            {
                return this.createSubJobProcess;
            }
            set
            {
                // Assigns and raises the notification only when the new value compares unequal by
                // the != operator, so assigning the same instance again is silent.
                if (this.createSubJobProcess != value)
                {
                    this.createSubJobProcess = value;
                    OnPropertyChanged("CreateSubJobProcess");
                }
            }
        }

        /// <summary>
        /// Input Variables
        /// </summary>
        [DataMember(Name = "InputMappedVariables", Order = 2, IsRequired = false)]
        public VariableMappingCollection InputMappedVariables
        {
            get
            {
                return this.inputMappedVariables;
            }
            set
            {
                // Same change-only rule as CreateSubJobProcess; a new collection instance raises
                // the notification even if its contents match.
                if (this.inputMappedVariables != value)
                {
                    this.inputMappedVariables = value;
                    this.OnPropertyChanged("InputMappedVariables");
                }
            }
        }

        /// <summary>
        /// Output Variable 
        /// </summary>
        [DataMember(Name = "OutputMappedVariables", Order = 3, IsRequired = false)]
        public VariableMappingCollection OutputMappedVariables { get; set; }

        /// <summary>
        /// Selected variable
        /// </summary>
        [DataMember(Name = "SelectedVariable", Order = 4, IsRequired = false)]
        public VariableIdentity SelectedVariable
        {
            get
            {
                return this.selectedVariable;
            }
            set
            {
                // Raises the notification on every assignment, even when the value is unchanged.
                this.selectedVariable = value;
                this.OnPropertyChanged("SelectedVariable");
            }
        }
        /// <summary>
        /// Create Job Type (From Agility Enumerations.CreateJobType)
        /// </summary>
        [DataMember(Name = "CreateJobType", Order = 5, IsRequired = false)]
        public short CreateJobType
        {
            get
            {
                return this.createJobType;
            }
            set
            {
                this.createJobType = value;
                this.OnPropertyChanged("CreateJobType");
            }
        }

        /// <summary>
        /// Reference Type(Lookup - LLStudio/SKFB/CMIS -localizationId 7665550, 7665551, 7665552)
        /// </summary>
        [DataMember(Name = "ReferenceType", Order = 6, IsRequired = false)]
        public short ReferenceType
        {
            get
            {
                return this.referenceType;
            }
            set
            {
                this.referenceType = value;
                this.OnPropertyChanged("ReferenceType");
            }
        }
        /// <summary>
        /// Use Advanced Workflow Rules
        /// </summary>
        [DataMember(Name = "UseAdvancedWorkflowRules", Order = 7, IsRequired = false)]
        public bool UseAdvancedWorkflowRules
        {
            get
            {
                return this.useAdvancedWorkflowRules;
            }
            set
            {
                this.useAdvancedWorkflowRules = value;
                this.OnPropertyChanged("UseAdvancedWorkflowRules");
            }
        }


        /// <summary>
        /// Created Subjob Variable Identity
        /// </summary>
        [DataMember(Name = "CreateSubJobProcessIdVariable", Order = 8, IsRequired = false)]
        public VariableIdentity CreateSubJobProcessIdVariable { get; set; }

        /// <summary>
        /// Created Subjob Variable Identity
        /// </summary>
        [DataMember(Name = "CreateSubJobProcessNameVariable", Order = 9, IsRequired = false)]
        public VariableIdentity CreateSubJobProcessNameVariable { get; set; }


        /// <summary>
        /// this flag is true when output variable has isDreamMakerCreated = true
        /// </summary>
        [DataMember(Name = "IsDynamicProcess", Order = 10, IsRequired = false)] 
        public bool IsDynamicProcess { get; set; }

        #region ICoreModelCovertible Methods
        /// <summary>
        /// Builds a new core node from this object's state.
        /// </summary>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            // NodeType is widened to int and cast to the core NodeType enum, so NodeFactory
            // creates the node class registered for it, bound to the converted owning process.
            DalsaTix.Core.Model.Nodes.Node node = DalsaTix.Core.Model.Factories.NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)(int)this.NodeType, this.Process.ConvertToCoreModel());
            DalsaTix.Core.Model.Activities.CreateSubJobActivity createNewJobActivity = new DalsaTix.Core.Model.Activities.CreateSubJobActivity(this.Process.ConvertToCoreModel());
            // The base ActivityNode conversion fills the shared node data into the factory node,
            // and its result is cast to the core sub-job type. If the factory returned another
            // class for this NodeType, this throws InvalidCastException. Only this cast result is
            // used from here on.
            createNewJobActivity = (DalsaTix.Core.Model.Activities.CreateSubJobActivity)ConvertToCoreModel(node);


            // The settings conversion must yield a core CSJActivitySettings, or the cast throws;
            // when ActivitySettings is null, the core object keeps whatever settings it already
            // has.
            if (ActivitySettings != null)
                createNewJobActivity.ActivitySettings = (DalsaTix.Core.Model.Activities.CSJActivitySettings)(ActivitySettings.ConvertToCoreModel());

            if (this.CreateSubJobProcess != null)
                createNewJobActivity.CreateSubJobProcess = this.CreateSubJobProcess.ConvertToCoreModel();
            // InputMappedVariables is enumerated without a null check, so it must be set. A
            // mapping is copied only if it names a target variable with a non-empty Id or carries
            // a non-empty InlineValue. For example, a mapping with no target and InlineValue "5"
            // is kept, while one with an empty target Id and no inline value is dropped.
            foreach (DalsaTix.Core.Model.Variables.VariableMapping v in this.InputMappedVariables.ConvertToCoreModel())
            {
                if ((v.TargetVariable != null && v.TargetVariable.Identity != null && !string.IsNullOrEmpty(v.TargetVariable.Identity.Id)) || !string.IsNullOrEmpty(v.InlineValue))
                {
                    createNewJobActivity.InputMappedVariables.Add(v);
                }
            }
            // Output mappings are kept only when they name a target variable with a non-empty Id;
            // an inline value alone does not count here.
            foreach (DalsaTix.Core.Model.Variables.VariableMapping v in this.OutputMappedVariables.ConvertToCoreModel())
            {
                if (v.TargetVariable != null && v.TargetVariable.Identity != null && !string.IsNullOrEmpty(v.TargetVariable.Identity.Id))
                {
                    createNewJobActivity.OutputMappedVariables.Add(v);
                }
            }

            // SelectedVariable can be null because no constructor creates it; the core value is
            // then left as built.
            if (this.SelectedVariable != null)
            {
                createNewJobActivity.SelectedVariable = this.SelectedVariable.ConvertToCoreModel();
            }
            if (this.CreateSubJobProcessIdVariable != null)
                createNewJobActivity.CreateSubJobProcessIdVariable = this.CreateSubJobProcessIdVariable.ConvertToCoreModel();
            if (this.CreateSubJobProcessNameVariable != null)
                createNewJobActivity.CreateSubJobProcessNameVariable = this.CreateSubJobProcessNameVariable.ConvertToCoreModel();
            // IsDynamicProcess is copied as a plain flag.
            createNewJobActivity.IsDynamicProcess = IsDynamicProcess;
            // The short is cast straight to the core CreateJobType enum with no range check, so an
            // unknown number passes through as an undefined enum value. ReferenceType and
            // UseAdvancedWorkflowRules copy unchanged.
            createNewJobActivity.CreateJobType = (DalsaTix.Core.Model.Enumerations.CreateJobType)this.CreateJobType;
            createNewJobActivity.ReferenceType = this.ReferenceType;
            createNewJobActivity.UseAdvancedWorkflowRules = this.UseAdvancedWorkflowRules;
            return createNewJobActivity;
        }

        /// <summary>
        /// Reads a core node back into this object, letting the base class read the shared node
        /// data first.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The as cast yields null for any node that is not a core CreateSubJobActivity. The
            // base call below still runs, so shared node data is already overwritten before the
            // first access through the null reference throws NullReferenceException.
            DalsaTix.Core.Model.Activities.CreateSubJobActivity createNewJobActivity = coreModelObject as DalsaTix.Core.Model.Activities.CreateSubJobActivity;
            base.ConvertFromCoreModel(coreModelObject);

            // Converts into the existing CreateSubJobProcess instance, which both constructors
            // create, rather than replacing it.
            this.CreateSubJobProcess.ConvertFromCoreModel(createNewJobActivity.CreateSubJobProcess);

            // Both collections are filled in place through their own ConvertFromCoreModel; the
            // filtering applied in ConvertToCoreModel is not repeated on the way back.
            InputMappedVariables.ConvertFromCoreModel(createNewJobActivity.InputMappedVariables);
            OutputMappedVariables.ConvertFromCoreModel(createNewJobActivity.OutputMappedVariables);
            if (createNewJobActivity.SelectedVariable != null)
            {
                // Created on first use because the constructors leave SelectedVariable null; later
                // calls reuse this instance.
                if (this.SelectedVariable == null)
                    this.SelectedVariable = new VariableIdentity();
                this.SelectedVariable.ConvertFromCoreModel(createNewJobActivity.SelectedVariable);
            }


            // Each created-process variable is replaced with a fresh instance when the core node
            // has one. When the core value is null, the current value, possibly null, is left as
            // it was rather than cleared.
            if (createNewJobActivity.CreateSubJobProcessIdVariable != null)
            {
                CreateSubJobProcessIdVariable = new VariableIdentity();
                CreateSubJobProcessIdVariable.ConvertFromCoreModel(createNewJobActivity.CreateSubJobProcessIdVariable);
            }

            if (createNewJobActivity.CreateSubJobProcessNameVariable != null)
            {
                CreateSubJobProcessNameVariable = new VariableIdentity();
                CreateSubJobProcessNameVariable.ConvertFromCoreModel(createNewJobActivity.CreateSubJobProcessNameVariable);
            }

            this.IsDynamicProcess = createNewJobActivity.IsDynamicProcess;
            // The enum returns to its short form here, the inverse of the cast in
            // ConvertToCoreModel.
            this.CreateJobType = (short)createNewJobActivity.CreateJobType;
            this.ReferenceType = createNewJobActivity.ReferenceType;
            this.UseAdvancedWorkflowRules = createNewJobActivity.UseAdvancedWorkflowRules;

            // copy  Activity Settings
            this.ActivitySettings.ConvertFromCoreModel(createNewJobActivity.ActivitySettings);
        }
        #endregion



    }






}

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Follows the same conversion pattern as CreateSubJobActivity, with these differences: there
    /// is no UseAdvancedWorkflowRules, both constructors create SelectedVariable, every input
    /// mapping is copied unfiltered, and ActivitySettings is converted first when reading back.
    /// </summary>
    [DataContract(Name = "CreateNewJobActivity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CreateNewJobActivity : ActivityNode, ICoreModelConvertible<DalsaTix.Core.Model.Nodes.Node>
    {

        /// <summary>
        /// Backing fields for the notifying properties; InputMappedVariables and
        /// OutputMappedVariables are auto-properties in this class and raise no change
        /// notification.
        /// </summary>
        private short createJobType;
        private short referenceType;
        private VariableIdentity selectedVariable;
        private ProcessIdentity createJobProcess;



        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public CreateNewJobActivity()
        {
            // Only this constructor creates the two created-job variable identities. Both
            // constructors create SelectedVariable, which ConvertToCoreModel relies on because it
            // converts SelectedVariable without a null check.
            this.CreateJobProcess = new ProcessIdentity();
            this.CreateJobProcessIdVariable = new VariableIdentity();
            this.CreateJobProcessNameVariable = new VariableIdentity();
            this.InputMappedVariables = new VariableMappingCollection();
            this.OutputMappedVariables = new VariableMappingCollection();
            this.SelectedVariable = new VariableIdentity();
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.CreateNewJobActivity;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.Production;
            // CNJActivitySettings matches the cast in ConvertToCoreModel; ConvertFromCoreModel
            // converts into this instance without a null check.
            this.ActivitySettings = new CNJActivitySettings();
        }

        /// <summary>
        /// Constructor where the Process to which this node belongs has to be passed as the parameter
        /// </summary>
        /// <param name="process"> Process to which this node belongs to</param>
        public CreateNewJobActivity(ProcessSummary process)
            : base(process)
        {
            // CreateJobProcessIdVariable and CreateJobProcessNameVariable stay null on this path;
            // both conversions check them before use.
            this.CreateJobProcess = new ProcessIdentity();
            this.InputMappedVariables = new VariableMappingCollection();
            this.OutputMappedVariables = new VariableMappingCollection();
            this.SelectedVariable = new VariableIdentity();
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.CreateNewJobActivity;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.Production;
            this.ActivitySettings = new CNJActivitySettings();
        }

        #region IMappable<Node> Members

        /// <summary>
        ///This method is used to map properties of the CreateNewJobActivity with the Given Node Object
        /// </summary>
        /// <param name="nodeToMap">Node object to which the properties are needed to be mapped</param>
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            base.MapProperties(nodeToMap);
        }

        #endregion

        /// <summary>
        /// Process details of an created process
        /// </summary>
        [DataMember(Name = "CreateJobProcess", Order = 1, IsRequired = false)]
        public ProcessIdentity CreateJobProcess
        {
            get
            {
                return this.createJobProcess;
            }
            set
            {
                // Unlike CreateSubJobProcess in the sub-job class, this setter raises the
                // notification on every assignment, not only on change.
                this.createJobProcess = value;
                this.OnPropertyChanged("CreateJobProcess");
            }
        }

        /// <summary>
        /// Input Variables
        /// </summary>
        [DataMember(Name = "InputMappedVariables", Order = 2, IsRequired = false)]
        public VariableMappingCollection InputMappedVariables { get; set; }

        /// <summary>
        /// Output Variable 
        /// </summary>
        [DataMember(Name = "OutputMappedVariables", Order = 3, IsRequired = false)]
        public VariableMappingCollection OutputMappedVariables { get; set; }

        /// <summary>
        /// Selected variable
        /// </summary>
        [DataMember(Name = "SelectedVariable", Order = 4, IsRequired = false)]
        public VariableIdentity SelectedVariable
        {
            get
            {
                return this.selectedVariable;
            }
            set
            {
                this.selectedVariable = value;
                this.OnPropertyChanged("SelectedVariable");
            }
        }
        /// <summary>
        /// Create Job Type (From Agility Enumerations.CreateJobType)
        /// </summary>
        [DataMember(Name = "CreateJobType", Order = 5, IsRequired = false)]
        public short CreateJobType
        {
            get
            {
                return this.createJobType;
            }
            set
            {
                this.createJobType = value;
                this.OnPropertyChanged("CreateJobType");
            }
        }

        /// <summary>
        /// Reference Type(Lookup - LLStudio/SKFB/CMIS -localizationId 7665550, 7665551, 7665552)
        /// </summary>
        [DataMember(Name = "ReferenceType", Order = 6, IsRequired = false)]
        public short ReferenceType
        {
            get
            {
                return this.referenceType;
            }
            set
            {
                this.referenceType = value;
                this.OnPropertyChanged("ReferenceType");
            }
        }

        /// <summary>
        /// Created Job Variable
        /// </summary>
        [DataMember(Name = "CreateJobProcessIdVariable", Order = 7, IsRequired = false)]
        public VariableIdentity CreateJobProcessIdVariable { get; set; }

        /// <summary>
        /// Created Job Variable
        /// </summary>
        [DataMember(Name = "CreateJobProcessNameVariable", Order = 8, IsRequired = false)]
        public VariableIdentity CreateJobProcessNameVariable { get; set; }


        /// <summary>
        /// this flag is true when output variable has isDreamMakerCreated = true
        /// </summary>
        [DataMember(Name = "IsDynamicProcess", Order = 9, IsRequired = false)]
        public bool IsDynamicProcess { get; set; }

        #region ICoreModelCovertible Methods
        /// <summary>
        /// Builds a new core node from this object's state.
        /// </summary>
        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Nodes.Node node = DalsaTix.Core.Model.Factories.NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)(int)this.NodeType, this.Process.ConvertToCoreModel());
            DalsaTix.Core.Model.Activities.CreateNewJobActivity createNewJobActivity = new DalsaTix.Core.Model.Activities.CreateNewJobActivity(this.Process.ConvertToCoreModel());
            // As in the sub-job class, the base conversion fills the factory node, and the cast to
            // the core CreateNewJobActivity decides the result; a factory node of another class
            // makes this throw InvalidCastException.
            createNewJobActivity = (DalsaTix.Core.Model.Activities.CreateNewJobActivity)ConvertToCoreModel(node);

            
            if (ActivitySettings != null)
                createNewJobActivity.ActivitySettings = (DalsaTix.Core.Model.Activities.CNJActivitySettings)(ActivitySettings.ConvertToCoreModel());

            if (this.CreateJobProcess != null)
                createNewJobActivity.CreateJobProcess = this.CreateJobProcess.ConvertToCoreModel();
            // Every converted input mapping is added, including ones with neither a target Id nor
            // an inline value, unlike the filtered copy in CreateSubJobActivity.
            foreach (DalsaTix.Core.Model.Variables.VariableMapping v in this.InputMappedVariables.ConvertToCoreModel())
            {
                createNewJobActivity.InputMappedVariables.Add(v);
            }
            foreach (DalsaTix.Core.Model.Variables.VariableMapping v in this.OutputMappedVariables.ConvertToCoreModel())
            {
                // Output mappings still need a target variable with a non-empty Id to be kept.
                if (v.TargetVariable != null && v.TargetVariable.Identity != null && !string.IsNullOrEmpty(v.TargetVariable.Identity.Id))
                {
                    createNewJobActivity.OutputMappedVariables.Add(v);
                }
            }

            // Converted without a null check, so SelectedVariable must not be null when this runs.
            createNewJobActivity.SelectedVariable = this.SelectedVariable.ConvertToCoreModel();
            if (this.CreateJobProcessIdVariable != null)
                createNewJobActivity.CreateJobProcessIdVariable = this.CreateJobProcessIdVariable.ConvertToCoreModel();
            if (this.CreateJobProcessNameVariable != null)
                createNewJobActivity.CreateJobProcessNameVariable = this.CreateJobProcessNameVariable.ConvertToCoreModel();
            createNewJobActivity.IsDynamicProcess = IsDynamicProcess;
            // Unchecked cast from short to the core enum; ReferenceType copies as a raw short.
            createNewJobActivity.CreateJobType = (DalsaTix.Core.Model.Enumerations.CreateJobType)this.CreateJobType;
            createNewJobActivity.ReferenceType = this.ReferenceType;
            return createNewJobActivity;
        }

        /// <summary>
        /// Reads a core node back into this object, letting the base class read the shared node
        /// data first.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Nodes.Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A node of another core type gives null here. base.ConvertFromCoreModel still runs,
            // and the settings copy right after it then throws NullReferenceException.
            DalsaTix.Core.Model.Activities.CreateNewJobActivity createNewJobActivity = coreModelObject as DalsaTix.Core.Model.Activities.CreateNewJobActivity;
            base.ConvertFromCoreModel(coreModelObject);

            // copy  Activity Settings
            this.ActivitySettings.ConvertFromCoreModel(createNewJobActivity.ActivitySettings);

            // CreateJobProcess is read only when the core node has one, so a null core process
            // leaves the existing identity unchanged.
            if (createNewJobActivity.CreateJobProcess != null)
                this.CreateJobProcess.ConvertFromCoreModel(createNewJobActivity.CreateJobProcess);
            InputMappedVariables.ConvertFromCoreModel(createNewJobActivity.InputMappedVariables);
            OutputMappedVariables.ConvertFromCoreModel(createNewJobActivity.OutputMappedVariables);
            if (createNewJobActivity.SelectedVariable != null)
            {
                // Converts into the existing SelectedVariable instance rather than replacing it.
                this.SelectedVariable.ConvertFromCoreModel(createNewJobActivity.SelectedVariable);
            }

            // A non-null core value replaces the identity with a fresh instance; a null one leaves
            // the current value in place.
            if (createNewJobActivity.CreateJobProcessIdVariable != null)
            {
                CreateJobProcessIdVariable = new VariableIdentity();
                CreateJobProcessIdVariable.ConvertFromCoreModel(createNewJobActivity.CreateJobProcessIdVariable);
            }

            if (createNewJobActivity.CreateJobProcessNameVariable != null)
            {
                CreateJobProcessNameVariable = new VariableIdentity();
                CreateJobProcessNameVariable.ConvertFromCoreModel(createNewJobActivity.CreateJobProcessNameVariable);
            }

            this.IsDynamicProcess = createNewJobActivity.IsDynamicProcess;
            this.CreateJobType = (short)createNewJobActivity.CreateJobType;
            this.ReferenceType = createNewJobActivity.ReferenceType;
        }
        #endregion
    }
}
