using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Server;
using DalsaTix.Integration;
using DalsaTix.Integration.Common.ErrorHandling;

namespace Agility.Sdk.Model.Interfaces.Services
{
	/// <summary>
	/// It is responsible for creating, saving, retrieving, locking, deleting and analysing data models as well as updating data object form variables.
	/// </summary>
	[ServiceContract(Namespace = "http://www.galtarix.com/agility/services/sdk",
		Name = "IDataModelService")]
	public interface IDataModelService
	{
		/// <summary>
		/// This operation creates a data model from a sample up to ten records encoded as a JSON array.
		/// </summary>
		/// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
		/// <param name="sampleJSON">JSON file to create data model.</param>
		/// <returns>Returns a data model.</returns>
		[OperationContract]
		[FaultContract(typeof (CustomExceptionDetail))]
		DataModel CreateDataModelFromJSON(string sessionId, string sampleJSON);

		/// <summary>
		/// This operation is used to save a data model.
		/// </summary>
		/// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
		/// <param name="dataModel">Data Model to save.</param>
		/// <param name="release">Whether SERVER should release the Data Model with saving or not.</param>
		/// <returns>Returns saved data model identity.</returns>
		[OperationContract]
		[FaultContract(typeof (CustomExceptionDetail))]
		DataModelIdentity SaveDataModel(string sessionId, DataModel dataModel, bool release);

		/// <summary>
		/// This operation is used to get an existing data model.
		/// </summary>
		/// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
		/// <param name="dataModelIdentity">Identifier of datamodel to retrive.</param>
		/// <returns>Returns a saved datamodel.</returns>
		[OperationContract]
		[FaultContract(typeof (CustomExceptionDetail))]
		DataModel GetDataModel(string sessionId, DataModelIdentity dataModelIdentity);
        
		/// <summary>
		/// This operation is used to lock a data model.
		/// </summary>
		/// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
		/// <param name="dataModelIdentity">Identifier of datamodel to lock.</param>
		[OperationContract]
		[FaultContract(typeof (CustomExceptionDetail))]
		void LockDataModel(string sessionId, DataModelIdentity dataModelIdentity);

		/// <summary>
		/// This operation is used to unlock a data model.
		/// </summary>
		/// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
		/// <param name="dataModelIdentity">Identifier of datamodel to unlock.</param>
		/// <param name="force">if this flag is set SERVER will unlock the datamodel used by some other user also.</param>
		[OperationContract]
		[FaultContract(typeof (CustomExceptionDetail))]
		void UnlockDataModel(string sessionId, DataModelIdentity dataModelIdentity, bool force);

		/// <summary>
		/// This operation is used to get a list of matching existing data models.
		/// </summary>
		/// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
		/// <param name="dataModelFilter">Filter criteria to be set on data model for retrieving.</param>
		/// <returns>Returns a list of matching data models.</returns>
		[OperationContract]
		[FaultContract(typeof (CustomExceptionDetail))]
		DataModelSummaryCollection GetDataModels(string sessionId, DataModelFilter dataModelFilter);

		/// <summary>
		/// This operation is used to get a list of versions for an existing data model.
		/// </summary>
		/// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
		/// <param name="dataModelIdentity">Identifier of datamodel to retrive.</param>
		/// <returns>Returns a list of matching data model versions.</returns>
		[OperationContract]
		[FaultContract(typeof (CustomExceptionDetail))]
		DataModelVersionCollection GetDataModelVersions(string sessionId, DataModelIdentity dataModelIdentity);

		/// <summary>
		/// This operation is used to delete a data model.
		/// </summary>
		/// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
		/// <param name="dataModelIdentity">Identifier of datamodel to delete.</param>
		[OperationContract]
		[FaultContract(typeof (CustomExceptionDetail))]
		void DeleteDataModel(string sessionId, DataModelIdentity dataModelIdentity);

		/// <summary>
		/// This operation is used to list the artifacts that refers to the data object maintained by data model.
		/// </summary>
		/// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
		/// <param name="dataModelIdentity">Identifier of datamodel that contains the data object to analyze</param>
		/// <param name="dataModelAssociationsFilter">A bitfield enumeration for with value 0 meaning all.</param>
		[OperationContract]
		[FaultContract(typeof (CustomExceptionDetail))]
		DataModelAssociationCollection GetDataModelAssociations(string sessionId, DataModelIdentity dataModelIdentity, short dataModelAssociationsFilter);

		/// <summary>
		/// This operation is used to update data object form variables.
		/// </summary>
		/// <param name="sessionId">The identifier for the session whose user has the required permissions.</param>
		/// <param name="dataObjectFormVarsUpdate">Parameter that holds the formId and variableValue info.</param>
		/// <returns>Updated data object form Variables.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		NameValuePairCollection UpdateDataObjectFormVariables(string sessionId, DataObjectFormVarsUpdate dataObjectFormVarsUpdate);
	
        /// <summary>
		/// This operation is used to update data object form variables without a session identifier.
		/// </summary>
		/// <param name="dataObjectFormVarsUpdate">Parameter that holds the formId and variableValue info.</param>
		/// <returns>Updated data object form Variables.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
        NameValuePairCollection UpdateDataObjectFormVariables2(DataObjectFormVarsUpdate dataObjectFormVarsUpdate);
    }
}
