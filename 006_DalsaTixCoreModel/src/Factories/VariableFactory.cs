/*
 * Builds Variable objects of the class that matches a VariableType and ties each one to a
 * ProcessSummary. Both CreateVariable overloads go through InternalCreateVariable, which picks the
 * class and sets the summary. The second overload then copies an identity's Id, Name and
 * DisplayName onto the new variable.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Model.Factories
{
    [DataContract]
    public static class VariableFactory
    {
        /// <summary>
        /// processSummary is not checked, so a null summary ends up on the returned variable.
        /// </summary>
        public static Variable CreateVariable(VariableType variableType, ProcessSummary processSummary)
        {
            Variable var = InternalCreateVariable(variableType, processSummary);
            if (var != null)
            {
                var.ProcessSummary = processSummary;
            }

            return var;
        }

        /// <summary>
        /// Only variableIdentity is validated, and this happens before any object is built. Its Id,
        /// Name and DisplayName are copied onto the new variable's own Identity object, which is
        /// kept, so any other members of the passed identity are not carried over.
        /// </summary>
        public static Variable CreateVariable(VariableType variableType, VariableIdentity variableIdentity, ProcessSummary processSummary)
        {
            ArgumentValidator.ValidateForNotNull("variableIdentity", variableIdentity);

            Variable var = InternalCreateVariable(variableType, processSummary);
            if (var != null)
            {
                var.ProcessSummary = processSummary;
            }

            var.Identity.Id = variableIdentity.Id;
            var.Identity.Name = variableIdentity.Name;
            var.Identity.DisplayName = variableIdentity.DisplayName;

            return var;
        }


        public static Variable InternalCreateVariable(VariableType variableType, ProcessSummary processSummary)
        {
            Variable var = null;

            // Six types get their own class. Every other VariableType, including String, Bool,
            // Double and Date, falls to SimpleVariable, which receives the type. Each branch
            // constructs an object, so the result is never null.
            switch (variableType)
            {
                case VariableType.Checklist:
                    var =  new ChecklistVariable();
                    break;
                case VariableType.Complex:
                    var = new ComplexVariable();
                    break;
                case VariableType.Entity:
                    var = new EntityVariable();
                    break;
                case VariableType.Xml:
                    var = new XmlVariable();
                    break;
                case VariableType.XmlExpression:
                    var = new XmlExpressionVariable();
                    break;
                case VariableType.JsonExpression:
                    var = new JsonExpressionVariable();
                    break;
                // For example, VariableType.Double gives new SimpleVariable(VariableType.Double),
                // which is the type that number fields in DocumentSetDocTypeFieldCollection are
                // converted to.
                default:
                    var = new SimpleVariable(variableType);
                    break;
            }

            if (var != null)
            {
                var.ProcessSummary = processSummary;
            }

            return var;
        }
    }
}
