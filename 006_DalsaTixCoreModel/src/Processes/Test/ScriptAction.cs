/*
 * Base data contract for the action a test step performs, holding the script node identity, action
 * type, description and parent process list. Each KnownType and XmlInclude pair lets both the data
 * contract serializer and XmlSerializer handle one of the four derived action types through a
 * ScriptAction-typed member. Initialize defaults only ScriptNodeIdentity, so ParentProcesses and
 * Description start null.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Processes.Test
{
    /// <summary>
    /// Represents an action to be executed for each test data of a test case.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ScriptAssertionAction))]
    [XmlInclude(typeof(ScriptAssertionAction))]
    [KnownType(typeof(EventScriptAction))]
    [XmlInclude(typeof(EventScriptAction))]
    [KnownType(typeof(StateScriptAction))]
    [XmlInclude(typeof(StateScriptAction))]
    [KnownType(typeof(VariableValueAction))]
    [XmlInclude(typeof(VariableValueAction))]
    public class ScriptAction
    {
        public ScriptAction()
        {
            Initialize();
        }
        #region Public Properties
        [DataMember]
        public ScriptIdentity ScriptNodeIdentity { get; set; }

        [DataMember]
        public TestActionType ActionType { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public ProcessIdentityCollection ParentProcesses { get; set; }
        #endregion
        #region Private Methods
        private void Initialize()
        {
            ScriptNodeIdentity = new ScriptIdentity();
        }
        #endregion
    }
}
