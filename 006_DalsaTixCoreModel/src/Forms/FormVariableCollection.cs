using System;
using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Forms
{   
    /// <summary>
    /// Represents a collection of <see cref="FormVariable"/>
    /// </summary>
    [CollectionDataContractAttribute(IsReference = true, Namespace = APPCONSTANTS.EFORMDEF_ASSEMBLY_URL)]
    public class FormVariableCollection : BaseCollection<FormVariable>
    {

        /// <summary>
        /// Finds the form variable.
        /// </summary>
        /// <param name="varName">Name of the var.</param>
        /// <returns>form variable.</returns>
        public FormVariable FindFormVariable(string varName)
        {
            // The name match ignores case, so "Zip" and "zip" find the same variable; the first
            // match wins.
            return this.Find(delegate(FormVariable x) { return string.Compare(x.Identity.Name, varName, StringComparison.OrdinalIgnoreCase) == 0; });
        }

        /// <summary>
        /// Add OR Update FormVariable
        /// </summary>
        /// <remarks>
        /// Once collection updated the collection will not contain any duplicate FormVariable.
        /// If the FormVariable passed as parameter already exist in the FormVariable collection then it will update the 
        /// existing FormVariable instance with that supplied by the passed parameter.
        /// </remarks>
        /// <param name="formVariable">form variable value from user - session.</param>
        public void AddOrUpdateFormVariable(FormVariable formVariable)
        {
            if (formVariable != null)
            {
                // The formVariable must have an Identity, or this call throws.
                FormVariable existingFormVariable = FindFormVariable(formVariable.Identity.Name);
                if (null == existingFormVariable)
                {
                    this.Add(formVariable);
                }
                else
                {
                    // Only Value is copied; the existing item keeps its own identity name and
                    // VariableType.
                    existingFormVariable.Value = formVariable.Value;
                }
            }
        }
    }
}
