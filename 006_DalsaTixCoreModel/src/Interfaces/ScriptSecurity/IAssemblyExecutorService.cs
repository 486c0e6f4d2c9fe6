namespace DalsaTix.Core.Model.Interfaces.ScriptSecurity
{
    using System.Collections.Generic;
    using System.Security.Policy;

    using DalsaTix.Integration.Common.ErrorHandling;

    #region IAssemblyExecutionService

    /// <summary>
    /// The assembly execution contract interface.
    /// </summary>
    [System.ServiceModel.ServiceContract]
    public interface IAssemblyExecutorService
    {
        #region Methods

        /// <summary>
        /// This operational method is used to execute a method in a specified assembly at the location on disk.
        /// </summary>
        /// <param name="tenantCode">
        /// The tenant code.
        /// </param>
        /// <param name="serializedCaptureContext">
        /// The serialized capture context.
        /// </param>
        /// <param name="serializedParameters">
        /// The serialized parameters.
        /// </param>
        /// <param name="environmentName">
        /// The environment name.
        /// </param>
        /// <param name="outputFolderPath">
        /// The output folder path.
        /// </param>
        /// <param name="scriptAssembly">
        /// The script assembly.
        /// </param>
        /// <param name="trustedAssemblies">
        /// The trusted Assemblies.
        /// </param>
        /// <returns>
        /// Assembly Response Serialized Object of Type DataObjectCollection.
        /// </returns>
        [System.ServiceModel.OperationContract]
        [System.ServiceModel.FaultContract(typeof(CustomExceptionDetail))]
        [System.ServiceModel.FaultContract(typeof(AssemblyExecutionFault))]
        string ExecuteMethod(string tenantCode, string serializedCaptureContext, string serializedParameters, string environmentName, string outputFolderPath, bool scriptAssembly, List<StrongName> trustedAssemblies);
        #endregion Methods
    }
    #endregion IAssemblyExecutionService

}
