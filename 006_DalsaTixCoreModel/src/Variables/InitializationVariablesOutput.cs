/*
 * Serializable bundle of a variable collection with two strings, FormSection and Form, written in
 * that order.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Variables
{
    [DataContract(Namespace = Constants.Namespace)]
    public class InitializationVariablesOutput
    {
        public InitializationVariablesOutput()
        {
           
        }

        /// <summary>
        /// Stores each argument directly with no null checks; the plural parameter formSections
        /// fills the singular FormSection property.
        /// </summary>
        public InitializationVariablesOutput(VariableCollection variableCollection, string formSections, string form)
        {
            this.Variables = variableCollection;
            FormSection = formSections;
            Form = form;

        }

        [DataMember(Order = 1)]
        public VariableCollection Variables { get; set; }
      
        [DataMember(Order = 2)]
        public string FormSection { get; set; }

        [DataMember(Order = 3)]
        public string Form { get; set; }

    }
}
