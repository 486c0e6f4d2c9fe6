/*
 * Converts variables described by a generative-AI result into typed process Variables. Each public
 * method walks a list and calls BuildVariable. BuildVariable makes an identity from the
 * upper-cased id, then swaps in a VariableFactory-created variable whose type comes from the AI
 * type string, with a default value, a fixed category and display properties set. The methods
 * differ in where the results go: a returned collection, the process's own Variables, or existing
 * process variables that take the place of newly built ones with the same id. Collections are
 * filled through their AddUnique methods.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using System;
using System.Collections.Generic;

namespace DalsaTix.Core.GenerativeAI
{
    public class VariableBuilder
    {
        /// <summary>
        /// Each built variable is both registered on the process and reported by identity, so
        /// callers get the ids of the initial variables. The process summary is passed on to the
        /// factory.
        /// </summary>
        public VariableIdentityCollection BuildInitVariables(List<AIVariable> variables, Process process)
        {
            ArgumentValidator.ValidateForNotNull(nameof(variables), variables);
            ArgumentValidator.ValidateForNotNull(nameof(process), process);

            VariableIdentityCollection variableIdentities = new();

            foreach (AIVariable varData in variables)
            {
                Variable variable = BuildVariable(varData, process.ProcessSummary);
                variableIdentities.AddUnique(variable.Identity);
                process.Variables.AddUniqueVariable(variable);
            }

            return variableIdentities;
        }

        /// <summary>
        /// processSummary is not validated here. It is only handed to VariableFactory.
        /// </summary>
        public VariableCollection BuildVariables(List<AIVariable> returnedVariables, ProcessSummary processSummary)
        {
            ArgumentValidator.ValidateForNotNull(nameof(returnedVariables), returnedVariables);

            VariableCollection buildVariables = new();

            foreach (AIVariable returnedVar in returnedVariables)
            {                
                buildVariables.AddUniqueVariable(BuildVariable(returnedVar, processSummary));
            }

            return buildVariables;
        }

        /// <summary>
        /// processSummary is validated here because the expression-variable path reads
        /// processSummary.Identity.Name when converting a supplied value.
        /// </summary>
        public VariableCollection BuildVariables(List<AIExpressionVariable> returnedVariables, ProcessSummary processSummary)
        {
            ArgumentValidator.ValidateForNotNull(nameof(returnedVariables), returnedVariables);
            ArgumentValidator.ValidateForNotNull(nameof(processSummary), processSummary);

            VariableCollection buildVariables = new();

            foreach (AIExpressionVariable returnedVar in returnedVariables)
            {                
                buildVariables.AddUniqueVariable(BuildVariable(returnedVar, processSummary));
            }

            return buildVariables;
        }

        /// <summary>
        /// Passing null means no existing variables are consulted, so every freshly built variable
        /// is kept.
        /// </summary>
        public VariableCollection BuildInputOutputVariables(List<AIVariable> returnedVariables, ProcessSummary processSummary)
        {
            return BuildInputOutputVariables(returnedVariables, processSummary, null);
        }

        /// <summary>
        /// When processVariables is given, an existing variable with the same upper-cased id is
        /// used instead of the new one, keeping its type and value. For example, AI id "total"
        /// looks up "TOTAL". A new variable is still built first because its identity supplies that
        /// id.
        /// </summary>
        public VariableCollection BuildInputOutputVariables(List<AIVariable> returnedVariables, ProcessSummary processSummary, VariableCollection processVariables)
        {
            ArgumentValidator.ValidateForNotNull(nameof(returnedVariables), returnedVariables);

            VariableCollection buildVariables = new();

            foreach (AIVariable returnedVar in returnedVariables)
            {                
                var newVariable = BuildVariable(returnedVar, processSummary);             
                
                if (processVariables != null)
                {
                    Variable var = processVariables.FindVariable(newVariable.Identity.Id);
                    if (var is not null)
                    {
                        buildVariables.AddUniqueVariable(var);
                    }
                    else
                    {
                        buildVariables.AddUniqueVariable(newVariable);
                    }
                }
                else
                {
                    buildVariables.AddUniqueVariable(newVariable);
                }
            }

            return buildVariables;
        }

        /// <summary>
        /// For every step, both input and output variables are built without consulting existing
        /// ones and merged into process.Variables. Each step's variable lists must be non-null, or
        /// validation in BuildInputOutputVariables throws.
        /// </summary>
        public void AddInputOutputVariablesToProcessVariables(List<AIStep> steps, Process process)
        {
            ArgumentValidator.ValidateForNotNull(nameof(steps), steps);
            ArgumentValidator.ValidateForNotNull(nameof(process), process);

            foreach (AIStep returnedStep in steps)
            {
                process.Variables.AddUniqueRange(BuildInputOutputVariables(returnedStep.InputVariables, process.ProcessSummary));
                process.Variables.AddUniqueRange(BuildInputOutputVariables(returnedStep.OutputVariables, process.ProcessSummary));
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "already refactored")]
        private Variable BuildVariable(AIVariable returnedVar, ProcessSummary processSummary)
        {
            // The identity is set first because SetVariableSettings reads it and returns a
            // different, factory-created instance. This first object only carries the identity.
            Variable variable = new();
            variable.Identity = BuildVariableIdentity(returnedVar);
            variable = SetVariableSettings(variable, returnedVar.VariableType, processSummary);
            
            return variable;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "already refactored")]
        private Variable BuildVariable(AIExpressionVariable returnedVar, ProcessSummary processSummary)
        {
            Variable variable = new();
            variable.Identity = BuildVariableIdentity(returnedVar);
            variable = SetVariableSettings(variable, returnedVar.VariableType, processSummary);

            // Expression and value are applied after the type is settled, so the value is
            // converted to the mapped type. Null or empty inputs keep the defaults.
            if (!string.IsNullOrEmpty(returnedVar.Expression))
            {
                variable.DerivedExpression = returnedVar.Expression;
            }

            if (!string.IsNullOrEmpty(returnedVar.Value))
            {
                variable.Value = VariableConverter.ConvertVariableValue(returnedVar.Value, variable.VariableType, processSummary.Identity.Name, variable.Identity.Name);
            }
            
            return variable;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        private Variable SetVariableSettings(Variable variable, string aiVariableType, ProcessSummary processSummary)
        {
            // Matching is exact and case-sensitive. "Number", an unknown word or null falls to
            // String with no value assigned. For example, "long" maps to Integer with 0, "short"
            // to Int16 with 0, and "date" to DateTime with the current UTC time.
            switch (aiVariableType)
            {
                case "number":
                case "double":
                case "numeric":
                    variable = VariableFactory.CreateVariable(VariableType.Double, variable.Identity, processSummary);
                    variable.Value = 0;
                    break;
                case "float":
                    variable = VariableFactory.CreateVariable(VariableType.Float, variable.Identity, processSummary);
                    variable.Value = 0;
                    break;
                case "integer":
                case "int":
                case "long":
                    variable = VariableFactory.CreateVariable(VariableType.Integer, variable.Identity, processSummary);
                    variable.Value = 0;
                    break;
                case "boolean":
                case "bool":
                    variable = VariableFactory.CreateVariable(VariableType.Boolean, variable.Identity, processSummary);
                    variable.Value = false;
                    break;
                case "short":
                    variable = VariableFactory.CreateVariable(VariableType.Int16, variable.Identity, processSummary);
                    variable.Value = 0;
                    break;
                case "date":
                    variable = VariableFactory.CreateVariable(VariableType.DateTime, variable.Identity, processSummary);
                    variable.Value = DateTime.UtcNow;
                    break;
                case "decimal":
                    variable = VariableFactory.CreateVariable(VariableType.Decimal, variable.Identity, processSummary);
                    variable.Value = 0;
                    break;
                case "currency":
                    variable = VariableFactory.CreateVariable(VariableType.Currency, variable.Identity, processSummary);
                    variable.Value = 0;
                    break;
                default:
                    variable = VariableFactory.CreateVariable(VariableType.String, variable.Identity, processSummary);
                    break;
            };

            //Set all new variable category to Generative AI
            variable.Category = new CategoryIdentity { Id = "201F370CA5164F76ADDD8EEEFF666AF7" };

            variable.SetDisplayProperties();
            return variable;
        }

        private VariableIdentity BuildVariableIdentity(AIVariable returnedVar)
        {
            // Id and Name are the upper-cased AI id, while DisplayName keeps its original casing.
            // For example, "orderTotal" gives Id and Name "ORDERTOTAL" and DisplayName
            // "orderTotal". A null Id throws here.
            return new VariableIdentity()
            {
                Id = returnedVar.Id.ToUpperInvariant(),
                Name = returnedVar.Id.ToUpperInvariant(),
                DisplayName = returnedVar.Id
            };
        }

        private VariableIdentity BuildVariableIdentity(AIExpressionVariable returnedVar)
        {
            // Same identity rule as for plain AI variables, so an expression variable and a plain
            // one with the same id get equal Id values.
            return new VariableIdentity()
            {
                Id = returnedVar.Id.ToUpperInvariant(),
                Name = returnedVar.Id.ToUpperInvariant(),
                DisplayName = returnedVar.Id
            };
        }
    }
}
