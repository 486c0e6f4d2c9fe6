/*
 * Packages two variable collections, a CreateNewJobActivity and a skin id in one data contract.
 * The constructors differ only in whether InitVariables is supplied.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Activities;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class ProcessSubJobVariables
    {
        /// <summary>
        /// Used when the properties are assigned one by one; all four start null.
        /// </summary>
        public ProcessSubJobVariables()
        {
        }

        /// <summary>
        /// Sets InitVariables to null explicitly, so this overload matches the four-argument one
        /// called with null for initVariables. Code reading InitVariables must handle null.
        /// </summary>
        public ProcessSubJobVariables(VariableCollection variables, CreateNewJobActivity newJobActivity, string skinId)
        {
            Variables = variables;
            InitVariables = null;
            NewJobActivity = newJobActivity;
            SkinId = skinId;
        }

        public ProcessSubJobVariables(VariableCollection variables, VariableCollection initVariables, CreateNewJobActivity newJobActivity, string skinId)
        {
            Variables = variables;
            InitVariables = initVariables;
            NewJobActivity = newJobActivity;
            SkinId = skinId;
        }

        [DataMember]
        public VariableCollection Variables { get; set; }

        [DataMember]
        public VariableCollection InitVariables { get; set; }

        [DataMember]
        public CreateNewJobActivity NewJobActivity { get; set; }

        [DataMember]
        public string SkinId { get; set; }


    }
}
