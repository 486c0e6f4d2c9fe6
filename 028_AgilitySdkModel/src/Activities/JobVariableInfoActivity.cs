/*
 * Models an activity node that carries a job id variable, a process identity and a set of variable
 * mappings, and converts it to and from the core node model. The constructors create every nested
 * object so that ConvertFromCoreModel can fill them in place. Going to the core model, each
 * mapping is written into both the input and the output mapping lists. Going back, only the output
 * list is read into InputMappingVariables, so the two directions agree only while the core lists
 * match.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Activities

{
    [DataContract(Name = "JobVariableInfoActivity",
                   Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobVariableInfoActivity : Nodes.ActivityNode, ICoreModelConvertible<CoreModel.Nodes.Node>
    {
        #region private members
        private Variable jobIdVariable;

        private ProcessIdentity jobVariableProcess;

        private VariableMappingCollection inputMappingVariables; 
        #endregion

        public JobVariableInfoActivity()
            : base()
        {
            this.InputMappingVariables = new VariableMappingCollection();
            this.JobIdVariable = new Variable();
            this.JobVariableProcess = new ProcessIdentity();

            this.NodeType = (Int16)CoreModel.Enumerations.NodeType.GetJobVariableActivity;
            this.NodeColorGroup = (int)CoreModel.Enumerations.NodeColorGroup.Miscellaneous;
        }

        public JobVariableInfoActivity(ProcessSummary process)
            : base(process)
        {
            this.InputMappingVariables = new VariableMappingCollection();
            this.JobIdVariable = new Variable();
            this.JobVariableProcess = new ProcessIdentity();

            this.NodeType = (Int16)CoreModel.Enumerations.NodeType.GetJobVariableActivity;
            this.NodeColorGroup = (int)CoreModel.Enumerations.NodeColorGroup.Miscellaneous;
        }

        [DataMember(Name = "InputMappingVariables", Order = 1, IsRequired = false)]
        public VariableMappingCollection InputMappingVariables
        {
            get
            {
                return inputMappingVariables;
            }
            set
            {
                inputMappingVariables = value;
                OnPropertyChanged("InputMappingVariables");
            }
        }

        [DataMember(Name = "JobIdVariable", Order = 2, IsRequired = false)]
        public Variable JobIdVariable
        {
            get
            {
                return jobIdVariable;
            }
            set
            {
                jobIdVariable = value;
                OnPropertyChanged("JobIdVariable");
            }
        }

        [DataMember(Name = "JobVariableProcess", Order = 3, IsRequired = false)]
        public ProcessIdentity JobVariableProcess
        {
            get
            {
                return jobVariableProcess;
            }
            set
            {
                jobVariableProcess = value;
                OnPropertyChanged("JobVariableProcess");
            }
        }

        /// <summary>
        /// Copies only inherited node data; the mappings, job id variable and process of nodeToMap
        /// are not taken over.
        /// </summary>
        public void MapProperties(Agility.Sdk.Model.Nodes.Node nodeToMap)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            base.MapProperties(nodeToMap);
        }

        #region ICoreModelConvertible<Node> Members

        public override CoreModel.Nodes.Node ConvertToCoreModel()
        {
            CoreModel.Nodes.Node node = CoreModel.Factories.NodeFactory.CreateNode((CoreModel.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);

            CoreModel.Activities.JobVariableInfoActivity activitynode = new CoreModel.Activities.JobVariableInfoActivity(this.Process.ConvertToCoreModel());

            // The explicit cast throws InvalidCastException unless the node overload returns a
            // core JobVariableInfoActivity.
            activitynode = (CoreModel.Activities.JobVariableInfoActivity)this.ConvertToCoreModel(node);

            // Each converted mapping instance is added to both core lists, so with two mappings
            // each list grows by the same two objects. The additions go after whatever the lists
            // already hold once the node overload has run.
            foreach (CoreModel.Variables.VariableMapping variable in this.InputMappingVariables.ConvertToCoreModel())
            {
                activitynode.InputMappedVariables.Add(variable);
                activitynode.OutputMappingVariables.Add(variable);
            }

            activitynode.JobIdVariable = this.JobIdVariable.ConvertToCoreModel();
            activitynode.JobVariableProcess = this.JobVariableProcess.ConvertToCoreModel();

            return activitynode;
        }

        public override void ConvertFromCoreModel(CoreModel.Nodes.Node coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Any core node other than a JobVariableInfoActivity gives null here, and the first
            // member read below then throws.
            CoreModel.Activities.JobVariableInfoActivity jobvariableinfoactivity = coreModelObject as CoreModel.Activities.JobVariableInfoActivity;

            base.ConvertFromCoreModel(coreModelObject);
            // Reads OutputMappingVariables, not InputMappedVariables, into the SDK's single
            // mapping collection, filling the existing instance.
            this.InputMappingVariables.ConvertFromCoreModel(jobvariableinfoactivity.OutputMappingVariables);
            // A core node without a job id variable leaves the SDK variable as it was, usually the
            // empty one from the constructor; JobVariableProcess below is converted without such a
            // check.
            if (jobvariableinfoactivity.JobIdVariable != null)
            {
                this.JobIdVariable.ConvertFromCoreModel(jobvariableinfoactivity.JobIdVariable);
            }
            this.JobVariableProcess.ConvertFromCoreModel(jobvariableinfoactivity.JobVariableProcess);

        }

        #endregion
    }
}
