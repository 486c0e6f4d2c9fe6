/*
 * Models a scripting activity node that holds script text, a scripting-language identity and a
 * preload flag, and converts it to and from the core node model. Script and the flag are copied by
 * value in both directions. The language identity is converted on the way out and filled in place
 * on the way back. Conversion to the core model first builds a node through the core factory and
 * lets the inherited node overload map the shared data, then sets the script members.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Nodes;
using Agility.Sdk.Model.Processes;
using CoreModel = DalsaTix.Core.Model;

namespace Agility.Sdk.Model.Activities

{
    [DataContract(Name = "ScriptActivity",
                   Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScriptActivity : ActivityNode, ICoreModelConvertible<CoreModel.Nodes.Node>
    {
        #region private members

        private bool preloadRunDataExchangeFunction;

        private ScriptingLanguageIdentity scriptingLanguage;

        private string script; 
        #endregion

        public ScriptActivity()
            : base()
        {
            // ScriptingLanguage must exist before ConvertFromCoreModel, which fills it rather than
            // replacing it. Script stays null and the flag false until they are set.
            this.ScriptingLanguage = new ScriptingLanguageIdentity();
            this.NodeType = (Int16)CoreModel.Enumerations.NodeType.ScriptActivity;
            this.NodeColorGroup = (int)CoreModel.Enumerations.NodeColorGroup.Miscellaneous;
        }

        public ScriptActivity(ProcessSummary process)
            : base(process)
        {
            this.NodeType = (Int16)CoreModel.Enumerations.NodeType.ScriptActivity;
            this.ScriptingLanguage = new ScriptingLanguageIdentity();
            this.NodeColorGroup = (int)CoreModel.Enumerations.NodeColorGroup.Miscellaneous;
        }

        /// <summary>
        /// Stored and passed to the core model as given, including null; nothing here parses or
        /// checks the script.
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
                OnPropertyChanged("Script");
            }
        }

        [DataMember(Name = "ScriptingLanguage", Order = 2, IsRequired = false)]
        public ScriptingLanguageIdentity ScriptingLanguage
        {
            get
            {
                return scriptingLanguage;
            }
            set
            {
                scriptingLanguage = value;
                OnPropertyChanged("ScriptingLanguage");
            }
        }

        [DataMember(Name = "PreloadRunDataExchangeFunction", Order = 3, IsRequired = false)]
        public bool PreloadRunDataExchangeFunction
        {
            get
            {
                return preloadRunDataExchangeFunction;
            }
            set
            {
                preloadRunDataExchangeFunction = value;
                OnPropertyChanged("PreloadRunDataExchangeFunction");
            }
        }

        /// <summary>
        /// Maps the properties.
        /// </summary>
        /// <param name="nodeToMap">The node to map.</param>
        public void MapProperties(Agility.Sdk.Model.Nodes.Node nodeToMap)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("nodeToMap", nodeToMap);
            // Only the inherited node data is copied; the Script, ScriptingLanguage and preload
            // flag of nodeToMap are not.
            base.MapProperties(nodeToMap);
        }

        #region ICoreModelConvertible<Node> Members

        public override DalsaTix.Core.Model.Nodes.Node ConvertToCoreModel()
        {
            CoreModel.Nodes.Node node = CoreModel.Factories.NodeFactory.CreateNode((CoreModel.Enumerations.NodeType)this.NodeType, this.Process.ConvertToCoreModel(), null);

            CoreModel.Activities.ScriptActivity activitynode = new CoreModel.Activities.ScriptActivity(this.Process.ConvertToCoreModel());

            // The cast throws InvalidCastException unless the node overload returns a core
            // ScriptActivity.
            activitynode = (CoreModel.Activities.ScriptActivity)this.ConvertToCoreModel(node);

            activitynode.Script = this.Script;
            activitynode.ScriptingLanguage = this.ScriptingLanguage.ConvertToCoreModel();
            activitynode.PreloadRunDataExchangeFunction = this.PreloadRunDataExchangeFunction;

            return activitynode;
        }

        public override void ConvertFromCoreModel(CoreModel.Nodes.Node coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // For any other core node type this is null and the Script read below throws, so
            // callers must pass a core ScriptActivity.
            CoreModel.Activities.ScriptActivity scriptactivity = coreModelObject as CoreModel.Activities.ScriptActivity;

            base.ConvertFromCoreModel(coreModelObject);
            this.Script = scriptactivity.Script;
            // Fills the existing identity in place, so it relies on the instance the constructors
            // create.
            this.ScriptingLanguage.ConvertFromCoreModel(scriptactivity.ScriptingLanguage);
            this.PreloadRunDataExchangeFunction = scriptactivity.PreloadRunDataExchangeFunction;
        }

        #endregion
    }
}
