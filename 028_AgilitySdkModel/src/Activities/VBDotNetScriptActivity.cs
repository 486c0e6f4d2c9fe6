/*
 * Represents an activity node that carries a script as three strings: the script text, the method
 * to start and the class namespace, each raising a change notification when set. MapProperties
 * copies the base node properties from another node and, when that node is of this same type, its
 * three script strings as well. ConvertToCoreModel gets a core node of the matching type from the
 * node factory, lets the base class fill the common fields, and then sets the three strings.
 * ConvertFromCoreModel fills the common fields through the base class and reads the strings back.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;

using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Variables;
using CoreNode = DalsaTix.Core.Model.Nodes.Node;
using CoreVBDotNetScriptActivity = DalsaTix.Core.Model.Activities.VBDotNetScriptActivity;

namespace Agility.Sdk.Model.Activities
{
    /// <summary>
    /// Contains the VBDotNetScriptActivity properties
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VBDotNetScriptActivity : ActivityNode, ICoreModelConvertible<CoreNode>
    {
        /// <summary>
        /// The three backing fields are not set by either constructor, so a new node converts with
        /// null strings until they are assigned.
        /// </summary>
        private String classNamespace;
        private String startMethod;
        private String script;

        /// <summary>
        /// Constructor
        /// </summary>
        public VBDotNetScriptActivity()
        {
            // NodeType tells the factory in ConvertToCoreModel which core node kind to build.
            this.NodeType = (Int16)DalsaTix.Core.Model.Enumerations.NodeType.VBDotNetScriptActivity;
            base.NodeColorGroup = 3;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="process">Process Instance</param>
        public VBDotNetScriptActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = (Int16)DalsaTix.Core.Model.Enumerations.NodeType.VBDotNetScriptActivity;
            base.NodeColorGroup = 3;
        }

        /// <summary>
        /// Set or get Script
        /// To set your custom script
        /// </summary>
        [DataMember(Name = "Script", Order = 1, IsRequired = false)]
        public string Script
        {
            get
            {
                return script;
            }
            set
            {
                script = value;
                // The notification follows the store, so listeners read the new script text.
                OnPropertyChanged("Script");
            }
        }

        /// <summary>
        /// Set or get StartMethod
        /// Custom method to run
        /// </summary>
        [DataMember(Name = "StartMethod", Order = 2, IsRequired = false)]
        public string StartMethod
        {
            get
            {
                return startMethod;
            }
            set
            {
                startMethod = value;
                OnPropertyChanged("StartMethod");
            }
        }

        /// <summary>
        /// Set or get ClassNamespace
        /// Namespace of the class
        /// </summary>
        [DataMember(Name = "ClassNamespace", Order = 3, IsRequired = false)]
        public string ClassNamespace
        {
            get
            {
                return classNamespace;
            }
            set
            {
                classNamespace = value;
                OnPropertyChanged("ClassNamespace");
            }
        }

        /// <summary>
        /// Maps node properties.
        /// </summary>
        /// <param name="nodeToMap">Node to map properties</param>
        public void MapProperties(Node nodeToMap)
        {
            ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            // Base properties are mapped first, then the script strings are overlaid.
            base.MapProperties(nodeToMap);
            var scriptNode = nodeToMap as VBDotNetScriptActivity;
            // For a node of any other type only the base properties are copied and no error is
            // raised.
            if (scriptNode != null)
            {
                this.Script = scriptNode.Script;
                this.StartMethod = scriptNode.StartMethod;
                this.ClassNamespace = scriptNode.ClassNamespace;
            }
        }

        /// <summary>
        /// Converts SDK objects to Core objects
        /// </summary>
        /// <returns>CoreModel object</returns>
        public override CoreNode ConvertToCoreModel()
        {
            // The process is converted to its core form so the core node belongs to that process.
            CoreNode coreNode = NodeFactory.CreateNode((DalsaTix.Core.Model.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);
            var returnObject = new CoreVBDotNetScriptActivity(this.Process.ConvertToCoreModel());
            // The base conversion fills the common node fields; the cast throws
            // InvalidCastException if the factory returns another node type.
            returnObject = (CoreVBDotNetScriptActivity)this.ConvertToCoreModel(coreNode);
            returnObject.Script = this.Script;
            returnObject.StartMethod = this.StartMethod;
            returnObject.ClassNamespace = this.ClassNamespace;

            return returnObject;
        }

        /// <summary>
        /// Convert core model properties to sdk instance
        /// </summary>
        /// <param name="coreModelObject">Core object</param>
        public override void ConvertFromCoreModel(CoreNode coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The as cast yields null for any other core node type, so callers must pass a core
            // script activity or the reads below throw.
            var coreVBDotNetScriptActivity = coreModelObject as CoreVBDotNetScriptActivity;
            // Common fields are filled before the three script strings are read.
            base.ConvertFromCoreModel(coreModelObject);
            this.Script = coreVBDotNetScriptActivity.Script;
            this.StartMethod = coreVBDotNetScriptActivity.StartMethod;
            this.ClassNamespace = coreVBDotNetScriptActivity.ClassNamespace;
        }

    }
}
