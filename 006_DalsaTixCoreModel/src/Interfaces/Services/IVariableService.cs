using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common.ErrorHandling;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Defines the service interface for Variables
    /// </summary>
    [ServiceContract]
    public interface IVariableService
    {
        /// <summary>
        /// Gets the variable collection
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="processSummary">process Summary</param>
        /// <param name="dataFormat">data format</param>
        /// <returns>Returns VariableCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableCollection GetProcessVariables(string sessionId, ProcessSummary processSummary, DataFormat dataFormat);

        /// <summary>
        /// Checks if the skin variable is used in a process.
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="varId">variable Id</param>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>Returns boolean</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        bool CheckSkinVariableInUse(string sessionId, string varId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the initialization variable mappings.
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="processIdentity">processIdentity</param>
        /// <returns>Returns VariableMappingCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableMappingCollection GetProcessInitializationVariableMappings(string sessionId, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the variable display name.
        /// </summary>
        /// <param name="sessionId">session id</param>
        /// <param name="variableIdentity">variable Identity</param>
        /// <returns>Returns display name of the variable</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetVariableDisplayName(string sessionId, VariableIdentity variableIdentity);

        /// <summary>
        /// Updates the checklist variable value.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="checklistVariable">The checklist variable.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateChecklistVariableValue(string sessionId, VariableSummary checklistVariable);

        /// <summary>
        /// Deletes the skin variables.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="skinVarCollection">Skin variable collection</param>
        /// <param name="processIdentity">process identity</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteSkinVariables(string sessionId, SkinVariableCollection skinVarCollection, ProcessIdentity processIdentity);

        /// <summary>
        /// Gets the variables Collection
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="ownerIdCollection">owner identity collection</param>
        /// <param name="complexVariableProcess">complex process</param>
        /// <returns>Returns VariableCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableCollection GetVariables(string sessionId, VariableIdentityCollection ownerIdCollection, ProcessIdentity complexVariableProcess);

        /// <summary>
        /// Gets the xml expression variable.
        /// </summary>
        /// <param name="sessionId">session Identity</param>
        /// <param name="processIdentity">process Identity</param>
        /// <param name="variableIdentity">variable identity</param>
        /// <param name="evaluateExpression">evaluate expression</param>
        /// <returns>Returns XmlExpressionVariable</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        XmlExpressionVariable GetXmlExpressionVariableDetails(string sessionId, ProcessIdentity processIdentity, VariableIdentity variableIdentity, bool evaluateExpression);

        /// <summary>
        /// Gets the xml expression variables.
        /// </summary>
        /// <param name="sessionId">session identity</param>
        /// <param name="processIdentity">process identity</param>
        /// <param name="variables">variables</param>
        /// <param name="evaluateExpression">evaluate expression</param>
        /// <returns>Returns XmlExpressionVariableCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        XmlExpressionVariableCollection GetXmlExpressionVariables(string sessionId, ProcessIdentity processIdentity, VariableIdentityCollection variables, bool evaluateExpression);

        /// <summary>
        /// Gets the variables value
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="variableFilter">variable filter</param>
        /// <param name="variables">variable collection</param>
        /// <param name="getComplexVariables">get complex variables</param>
        /// <param name="abortOnError">abort on error</param>
        /// <param name="getXmlVariablePathValue">Get XML variable path value</param>
        /// <param name="getJsonExpressionVariableValue">Get json expression variable value</param>
        /// <returns>Returns VariableCollection</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        VariableCollection GetVariablesValue(string sessionId, VariableFilter variableFilter, VariableCollection variables, bool getComplexVariables, bool abortOnError, bool getXmlVariablePathValue, bool getJsonExpressionVariableValue);

        /// <summary>
        /// Updates the variables value.
        /// </summary>
        /// <param name="sessionId">session Id</param>
        /// <param name="variableFilter">variable filter</param>
        /// <param name="variables">variable collection</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateVariablesValue(string sessionId, VariableFilter variableFilter, VariableCollection variables);
    }
}
