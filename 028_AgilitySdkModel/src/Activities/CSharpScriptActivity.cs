using System.Runtime.Serialization;

using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Enumerations;
using Agility.Common.Validation;

using Node = DalsaTix.Core.Model.Nodes.Node;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Represents a CSharp script activity node
    /// </summary>
    [DataContract(Name = "CSharpScriptActivity", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CSharpScriptActivity : ActivityNode
    {
        /// <summary>
        /// Backing fields for the script text, its entry method and the class that contains it.
        /// </summary>
        private string classNamespace;
        private string startMethod;
        private string script;

        /// <summary>
        /// Constructor
        /// </summary>
        public CSharpScriptActivity()
        {
            // NodeType is the CSharpScriptNode member. NodeFactory needs it to build the core
            // CSharpScriptActivity that ConvertToCoreModel casts to.
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.CSharpScriptNode;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.CSharpScriptNode;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="process">Parent process</param>
        public CSharpScriptActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = (short)DalsaTix.Core.Model.Enumerations.NodeType.CSharpScriptNode;
            this.NodeColorGroup = (short)DalsaTix.Core.Model.Enumerations.NodeColorGroup.CSharpScriptNode;
        }

        /// <summary>
        /// Csharp script containing the C# code for the script.
        /// </summary>
        [DataMember(Name = "Script", Order = 1, IsRequired = false)]
        public string Script
        {
            get
            {
                return this.script;
            }
            set
            {
                this.script = value;
                this.OnPropertyChanged("Script");
            }
        }

        /// <summary>
        /// Name of the method to be executed as an entry point to the C# code.
        /// </summary>
        [DataMember(Name = "StartMethod", Order = 2, IsRequired = false)]
        public string StartMethod
        {
            get
            {
                return this.startMethod;
            }
            set
            {
                this.startMethod = value;
                this.OnPropertyChanged("StartMethod");
            }
        }

        /// <summary>
        /// The namespace and class name where the code executes; namespace.classname.
        /// </summary>
        [DataMember(Name = "ClassNamespace", Order = 3, IsRequired = false)]
        public string ClassNamespace
        {
            get
            {
                return this.classNamespace;
            }
            set
            {
                this.classNamespace = value;
                this.OnPropertyChanged("ClassNamespace");
            }
        }

        /// <summary>
        /// Maps node properties from the specified node to the current.
        /// </summary>
        /// <param name="nodeToMap">Node to map</param>
        public void MapProperties(Nodes.Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);

            base.MapProperties(nodeToMap);
            var scriptNode = nodeToMap as CSharpScriptActivity;
            if (scriptNode != null)
            {
                this.Script = scriptNode.Script;
                this.StartMethod = scriptNode.StartMethod;
                this.ClassNamespace = scriptNode.ClassNamespace;
            }
        }

        /// <summary>
        /// Converts the model object to the core model equivalent
        /// </summary>
        /// <returns>Returns the converted core object</returns>
        public override Node ConvertToCoreModel()
        {
            // The base conversion fills the common node fields. The three script properties are
            // then copied as plain strings, with no rewriting.
            Node node = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel());

            DalsaTix.Core.Model.Activities.CSharpScriptActivity cSharpScript = new DalsaTix.Core.Model.Activities.CSharpScriptActivity(this.Process.ConvertToCoreModel());

            cSharpScript = (DalsaTix.Core.Model.Activities.CSharpScriptActivity)this.ConvertToCoreModel(node);

            cSharpScript.Script = this.Script;
            cSharpScript.StartMethod = this.StartMethod;
            cSharpScript.ClassNamespace = this.ClassNamespace;

            return cSharpScript;
        }

        /// <summary>
        /// Converts core model object to the model equivalent
        /// </summary>
        /// <param name="coreModelObject">Core model object to convert</param>
        public override void ConvertFromCoreModel(Node coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            DalsaTix.Core.Model.Activities.CSharpScriptActivity cSharpScript = coreModelObject as DalsaTix.Core.Model.Activities.CSharpScriptActivity;

            // Base fields first. The cast above gives null if coreModelObject is not a core
            // CSharpScriptActivity.
            base.ConvertFromCoreModel(coreModelObject);

            this.Script = cSharpScript.Script;
            this.StartMethod = cSharpScript.StartMethod;
            this.ClassNamespace = cSharpScript.ClassNamespace;
        }
    }
}
