using System.ServiceModel;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    ///  Service implementation to expose Data Model specific operations.
    /// </summary>
    [ServiceContract]
    public interface IDataModelService
    {
        /// <summary>
        ///  Creates data model from the sample json.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="sampleJSON">data model details</param>
        /// <returns>Data Model with structure only</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.DataModel CreateDataModelFromJSON(string sessionId, string sampleJSON);


        /// <summary>
        ///  Saves data model.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dataModel">data model details</param>
        /// <param name="release">A flag indicating whether to release the data defination or not</param>
        /// <returns>Data Model identity</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DataModelIdentity SaveDataModel(string sessionId, DalsaTix.Core.Model.Server.DataModel dataModel, bool release);

        /// <summary>
        ///  Loads the data model with the provided identity.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dataModelIdentity">data model identity</param>
        /// <returns>Data Model</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DalsaTix.Core.Model.Server.DataModel GetDataModel(string sessionId, DataModelIdentity dataModelIdentity);

        /// <summary>
        ///  Updates the required data object form varibales with provided values for a job.
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dataObjectFormVarsUpdate">Deascribes the data object form variables to be updated.</param>
        /// <param name="formTargetDevice">Describes the target device for the form.</param>
        /// <param name="skipSessionValidation">Skip the check on validation of the session sent.</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        NameValuePairCollection UpdateDataObjectFormVariables(string sessionId, DataObjectFormVarsUpdate dataObjectFormVarsUpdate, FormTargetDevice formTargetDevice, bool skipSessionValidation = false);

        /// <summary>
        /// Locks the Given Data Model and sets locking flag to true 
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dataModelIdentity">Data Model identity</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void LockDataModel(string sessionId, DataModelIdentity dataModelIdentity);


        /// <summary>
        /// Unlocks the Given Data Model 
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dataModelIdentity">Data Model identity</param>
        /// <param name="force">To force unlock irrespective of who has taken the lock</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void UnlockDataModel(string sessionId, DataModelIdentity dataModelIdentity, bool force);

        /// <summary>
        /// Loads the DataModel Summary details 
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dataModelFilter">DataModelFilter object containing filter parameters</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DataModelSummaryCollection GetDataModels(string sessionId, DataModelFilter dataModelFilter);

        /// <summary>
        /// Loads the DataModel versions 
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dataModelIdentity">Data Model identity</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DataModelVersionCollection GetDataModelVersions(string sessionId, DataModelIdentity dataModelIdentity);

        /// <summary>
        /// Deletes the given Data Model
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dataModelIdentity">Data Model identity</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        void DeleteDataModel(string sessionId, DataModelIdentity dataModelIdentity);

        /// <summary>
        /// Gets the associated resources for the given Data Model
        /// </summary>
        /// <param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="dataModelIdentity">Data Model identity</param>
        /// <param name="dataModelAssociationsFilter">data model associations filter</param>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DataModelAssociationCollection GetDataModelAssociations(string sessionId, DataModelIdentity dataModelIdentity, DataModelAssociationsFilter dataModelAssociationsFilter);

        /// <summary>
        ///  Gets the correct data model identity based on the provided unique id
        /// </summary>
        ///<param name="sessionId">A valid session id for the session to work with.</param>
        /// <param name="uniqueId">data model identity</param>
        /// <returns>Data Model identity</returns>
        /// <exception cref="CustomExceptionDetail">
        /// If there is an exception due to the input provided or internal error from the operation.
        /// </exception>
        [OperationContract]
        [FaultContract(typeof(DalsaTix.Integration.Common.ErrorHandling.CustomExceptionDetail))]
        DataModelIdentity GetDataModelToDelete(string sessionId, string uniqueId);
    }
}
