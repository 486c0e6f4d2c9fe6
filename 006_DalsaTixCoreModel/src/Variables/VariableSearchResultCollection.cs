#region Using directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.XPath;

using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;

#endregion

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Represents a collection of VariableSearchResult.
    /// </summary>
    [System.Runtime.Serialization.CollectionDataContract(ItemName = "VariableSearchResult", IsReference = true, Namespace = Constants.DalsaTixDataContractWebNamespace)]
    public class VariableSearchResultCollection : BaseCollection<VariableSearchResult>
    {
        /// <summary>
        /// Returns a Job Variable collection from VariableSearchResult collection.
        /// </summary>
        /// <returns>Job Variable collection.</returns>
        public JobVariableCollection RetrieveVariables()
        {
            // Builds a new collection each call; every JobVariable wraps the result's variable and
            // keeps the category recorded for that result, so a not-found result comes back with
            // VariableCategory.VariableNotFound.
            JobVariableCollection jobVarCollection = new JobVariableCollection();

            foreach (VariableSearchResult variableResult in this)
            {
                JobVariable currentVariable = new JobVariable(variableResult.Variable);
                currentVariable.VariableCategory = variableResult.VariableCategory;
                jobVarCollection.Add(currentVariable);
            }

            return jobVarCollection;
        }

        /// <summary>
        /// Adds a new result to the collection.
        /// </summary>
        /// <param name="variableSummary">The variable summary.</param>
        /// <param name="variableCategory">The variable category of the result.</param>
        /// <param name="isDOFieldVariable">Indicating whether the variable is a Data Object field variable.</param>
        /// <param name="variable">The variable to add.</param>
        /// <remarks>
        /// <para>This method uses the variable definition (VariableSummary) to initialize the variable that will be returned so
        /// any server-based initialization done by the variable definition (like security) will be passed through to the client.</para>
        /// <para>The variable passed in will be modified as well so that the variable and the entry added to the collection contain
        /// the same variable definition information.</para>
        /// </remarks> 
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "With search result, variable properties are also updated. Its an existing logic.")]
        public void AddSearchResult(VariableSummary variableSummary, VariableCategory variableCategory, bool isDOFieldVariable, ref Variable variable)
        {
            ArgumentValidator.ValidateForNotNull("variable", variable);

            // A null summary means the variable was not found: the variable is added unchanged
            // with category VariableNotFound and Found is left as it was.
            if (variableSummary != null)
            {
                variable.IsSecure = variableSummary.IsSecure;
                variable.Found = true;

                // For Data Object field variables the caller's type and value are kept; only
                // security, the found flag and the owner come from the summary.
                if (!isDOFieldVariable)
                {
                    variable.VariableType = variableSummary.VariableType;
                    variable.Value = variableSummary.Value;
                }

                // Identity fields are copied only when both sides carry an identity; otherwise the
                // identity is left untouched and the result is still added.
                if (variable.Identity != null && variableSummary.Identity != null)
                {
                    variable.Identity.OwnerId = variableSummary.Identity.OwnerId;
                    if (!isDOFieldVariable)
                    {
                        variable.Identity.DisplayName = variableSummary.Identity.DisplayName;
                    }

                }

                // The result holds the same instance the caller passed by reference, so later
                // changes to the caller's variable also show in this entry.
                Add(new VariableSearchResult(variable, variableCategory));
            }
            else
            {
                Add(new VariableSearchResult(variable, VariableCategory.VariableNotFound));
            }
        }
    }
}
