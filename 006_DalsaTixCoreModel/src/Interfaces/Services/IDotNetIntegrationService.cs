using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Component;
using DalsaTix.Core.Model.DotNetController;
using DalsaTix.Core.Model.DotNet;
using DalsaTix.Core.Model.Server;
using System;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Exposes operation contracts for the .Net Integration related functionality for the DalsaTix.
    /// </summary>
    [ServiceContract]
    public interface IDotNetIntegrationService
    {
        /// <summary>
        /// Interrogates a CLR component. The component must exist on the DalsaTix host
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="component">Defines the integration component</param>
        /// <returns>Returns the interrogated assembly.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ClrComponent InterrogateClrComponent(string sessionId, ClrComponent component);

        /// <summary>
        /// Interrogates the components method attributes
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="componentMethod">Component method - will not be null.</param>
        /// <returns>Returns the updated method with Enumerations</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ClrComponentMethod InterrogateClrComponentMethod(string sessionId, ClrComponentMethod componentMethod);

        /// <summary>
        /// Interrogates .Net Class.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dotNetClassIdentity">Identity for .Net class.</param>
        /// <returns>Descibes the details of .Net class.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DotNetClass InterrogateDotNetClass(string sessionId, DotNetClassIdentity dotNetClassIdentity);

        /// <summary>
        /// Verifies Clr Component.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="component">Defines the integration component</param>
        /// <returns>Defines the clr component with errors if any.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        ClrComponent VerifyClrRComponent(string sessionId, ClrComponent component);


        /// <summary>
        /// Validates the VB Net script.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="script">Dot net script definition.</param>
        /// <returns>Validation results</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DotNetScriptValidationResult ValidateDotNetScript(string sessionId, DotNetScript script);


        /// <summary>
        /// Gets the basic details of the given dot net method.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="assembly">addIn defination object</param>
        /// <param name="clrMethodId">Assembly name of the method in question</param>
        /// <param name="duplicateMethodNumber"> duplicate the method number given in the cls file</param>
        /// <returns>Basic .Net method details.</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        MethodInfo GetDotNetMethodInfo(string sessionId, AddIn assembly, string clrMethodId, short duplicateMethodNumber);

        /// <summary>
        /// Gets the loaded types of the provided assembly if not null otherwise return the list of System.object
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="clrComponent">Component method - will not be null.</param>
        /// <returns>Returns the updated method with Enumerations</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        [SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "we need to port Old code as it is, hence we need object types here instead generics")]
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        StringCollection GetClrComponentClasses(string sessionId, ClrComponent clrComponent);

        /// <summary>
        /// Gets the type and method information of the .Net assembly.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="assemblyType">Specifies the assemby type</param>
        /// <param name="clrMethodId">Assembly name of the method in question</param>
        /// <param name="duplicateMethodNumber">duplicate the method number given in the cls file</param>
        /// <param name="methodInfo">Specifies the details of the method</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1045:Does Not Require ReferenceParameter", Justification = "Mathed should return two return types")]
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void GetTypeMethod(string sessionId, Type assemblyType, string clrMethodId, short duplicateMethodNumber, ref System.Reflection.MethodInfo methodInfo);

        /// <summary>
        ///  Validates the VB Script.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="script">VB Script definition.</param>
        /// <returns>Validation results</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        VBScriptValidationResult ValidateVBScript(string sessionId, string script);
    }
}
