using System.Runtime.Serialization;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class SyncJob
    {
        [DataMember]
        public VariableValueCollection ReturnedVariables { get; set; }

        [DataMember]
        public JobIdentity JobIdentity { get; set; }

        /// <summary>
        /// Gets or sets the error of the synchronous run, when it failed; it is raised to the caller, not sent.
        /// </summary>
        [IgnoreDataMember]
        public System.Exception Error { get; set; }

        /// <summary>
        /// Adds a job variable's value to the returned variables under the given id; a variable that was not found
        /// is returned as not found.
        /// </summary>
        public void PopulateVariables(JobVariable variable, string variableId)
        {
            if (this.ReturnedVariables == null)
            {
                this.ReturnedVariables = new VariableValueCollection();
            }

            if (variable == null)
            {
                this.ReturnedVariables.Add(new VariableValue(null, variableId, false));
                return;
            }

            VariableValue value = new VariableValue(variable.Value, variableId, true);
            value.VariableType = variable.VariableType;
            value.DisplayName = variable.DisplayName;
            this.ReturnedVariables.Add(value);
        }
    }
}
