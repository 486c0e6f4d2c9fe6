using System.Linq;
using System.Security;
using System.Security.Permissions;

using System.ServiceModel.Channels;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Model.Interfaces.Services;

using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
	/// <summary>
	/// Thin client wrapper over the data model service. Each public method follows the same shape:
	/// assert unrestricted permissions, build a channel factory from the stored binding, make one
	/// call, dispose the factory, then revert the assert in finally.
	/// </summary>
	public class DataModelService
    {
		#region Class variables and constructors

		/// <summary>
		/// The binding used at service method invocation; set upon construction.
		/// </summary>
		private Binding binding;

		/// <summary>
		/// Constructor of Service Class.
		/// 
		/// Use the overload taking a Binding to set the binding upon construction.
		/// <remarks>This handles cases when a web service connection (for .Net 3.5 or above) or
		/// a WCF connection (for .Net 4.0 or above) is built.</remarks>
		/// </summary>
		public DataModelService()
        {
			// CatchAll for any SSL Issues.
			WcfUtilities.SetSecurityProtocol();
		}

		/// <summary>
		/// Constructor of Service Class overloading binding assignment.
		/// 
		/// Use this method for early binding.
		/// <remarks>This handles cases when a web service connection (for .Net 3.5 or above) or
		/// a WCF connection (for .Net 4.0 or above) is built.</remarks>
		/// </summary>
		/// <param name="binding">WCF Binding type variable to use as connection when building connections.</param>
		public DataModelService(System.ServiceModel.Channels.Binding binding)
		{
			// CatchAll for any SSL Issues.
			WcfUtilities.SetSecurityProtocol();

			// May be null when the parameterless constructor is used; the field is then passed as
			// null to every channel factory call, so the factory helper decides what binding
			// applies.
			this.binding = binding;
		}

		#endregion

		/// <summary>
		/// Create a Data Model from the provided JSON fragment.
		/// </summary>
		/// <param name="sessionId">The session identifier.</param>
		/// <param name="sampleJSON">JSON that should be used to create the data model.</param>
		/// <returns>A data model containing the matching fields.</returns>
		[SecuritySafeCriticalAttribute()]
		public DataModel CreateDataModelFromJSON(string sessionId, string sampleJSON)
		{
			// The try must open before the Assert so the finally always runs RevertAssert, even if
			// the Assert itself or the channel call throws.
			try
			{
				// The assert covers only this stack frame and lasts until RevertAssert in the
				// finally; code added between here and the finally runs with every permission
				// asserted.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDataModelServiceChannelFactory(binding))
				{
					// The return value is computed before the using block disposes the factory, so
					// the result is handed back after the factory is closed. A fresh factory per
					// call means no channel state survives between calls.
					return SdkServiceChannelFactory.CreateChannel().CreateDataModelFromJSON(sessionId, sampleJSON);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Save a data model to the database.
		/// </summary>
		/// <param name="sessionId">The session identifier</param>
		/// <param name="dataModel">The data model version to save.</param>
		/// <param name="release">If true, release any existing locks that are part of this session.  This is used when saving a the data model at the end of capture.</param>
		/// <returns>The latest version of this data model after saving.</returns>
		[SecuritySafeCriticalAttribute()]
		public DataModelIdentity SaveDataModel(string sessionId, DataModel dataModel, bool release)
		{
			// Same assert, call and revert pattern as CreateDataModelFromJSON; keep the try ahead
			// of the Assert.
			try
			{
				// Asserted only for the duration of this call; reverted in the finally.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDataModelServiceChannelFactory(binding))
				{
					// Passing release as true asks the server to release this session's locks as
					// part of the save, so a later UnlockDataModel call may find nothing to
					// release.
					return SdkServiceChannelFactory.CreateChannel().SaveDataModel(sessionId, dataModel, release);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Get a data model from the database.
		/// </summary>
		/// <param name="sessionId">The session identifier</param>
		/// <param name="dataModelIdentity">The identity of the data model to get.</param>
		/// <returns>A DataModel object containing the specified data model.</returns>
		[SecuritySafeCriticalAttribute()]
		public DataModel GetDataModel(string sessionId, DataModelIdentity dataModelIdentity)
		{
			// Same assert, call and revert pattern; the finally reverts even when the call faults.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDataModelServiceChannelFactory(binding))
				{
					// The factory is disposed after the return value is taken, so the returned
					// model does not depend on the channel staying open.
					return SdkServiceChannelFactory.CreateChannel().GetDataModel(sessionId, dataModelIdentity);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Lock a data model in the database.
		/// </summary>
		/// <param name="sessionId">The session identifier</param>
		/// <param name="dataModelIdentity">The identity of the data model to get.</param>
		[SecuritySafeCriticalAttribute()]
		public void LockDataModel(string sessionId, DataModelIdentity dataModelIdentity)
		{
			// Same assert, call and revert pattern as the other methods in this class.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDataModelServiceChannelFactory(binding))
				{
					// No value comes back; failures reach the caller only as exceptions from the
					// channel.
					SdkServiceChannelFactory.CreateChannel().LockDataModel(sessionId, dataModelIdentity);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Unlock a data model in the database.
		/// </summary>
		/// <param name="sessionId">The session identifier</param>
		/// <param name="dataModelIdentity">The identity of the data model to get.</param>
		/// <param name="force">If set to true, break out of a deadlock situation by forcibly releasing a lock that has been abandoned by a client that has died.
		/// However, if there is any valid edits in the lock, that will be saved in the data model.</param>
		[SecuritySafeCriticalAttribute()]
		public void UnlockDataModel(string sessionId, DataModelIdentity dataModelIdentity, bool force)
		{
			// Same assert, call and revert pattern as the other methods in this class.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDataModelServiceChannelFactory(binding))
				{
					// force is passed through as given; per the summary, forcing still keeps valid
					// edits held in the lock.
					SdkServiceChannelFactory.CreateChannel().UnlockDataModel(sessionId, dataModelIdentity, force);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Update existing values in a data object form or add new values to the form based on the values that are on the provided data object form update.
		/// It is possible that the provided update will cause updates to the form parameters. In this case, the updated parameters will be returned in a name value pair list.
		/// </summary>
		/// <param name="sessionId">The session identifier</param>
		/// <param name="dataObjectFormVarsUpdate">The data form variable update.</param>
		/// <returns>A name value pair list containing form parameter name - value pairs that have been updated by this method. May return NULL.</returns>
		[SecuritySafeCriticalAttribute()]
		public NameValuePairCollection UpdateDataObjectFormVariables(string sessionId, DataObjectFormVarsUpdate dataObjectFormVarsUpdate)
		{
			// Same assert, call and revert pattern as the other methods in this class.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDataModelServiceChannelFactory(binding))
				{
					// The result may be null, so callers must check it before enumerating.
					return SdkServiceChannelFactory.CreateChannel().UpdateDataObjectFormVariables(sessionId, dataObjectFormVarsUpdate);
				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}


		/// <summary>
		/// Update existing values in a data object form or add new values to the form based on the values that are on the provided data object form update.
		/// It is possible that the provided update will cause updates to the form parameters. In this case, the updated parameters will be returned in a name value pair list.
		/// This function creates a session without the need to provide a session id.
		/// </summary>
		/// <param name="dataObjectFormVarsUpdate">The data form variable update.</param>
		/// <returns>A name value pair list containing form parameter name - value pairs that have been updated by this method. May return NULL.</returns>
		[SecuritySafeCriticalAttribute()]
		public NameValuePairCollection UpdateDataObjectFormVariables2(DataObjectFormVarsUpdate dataObjectFormVarsUpdate)
		{
			// Same assert, call and revert pattern, but with no session id; per the summary, the
			// server creates the session itself.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDataModelServiceChannelFactory(binding))
				{
					
					// May return null, like UpdateDataObjectFormVariables.
					return SdkServiceChannelFactory.CreateChannel().UpdateDataObjectFormVariables2(dataObjectFormVarsUpdate);

				}

			}
			finally
			{
				// Stop asserting any security permissions to prevent combining 
				// security checks from different security contexts!
				CodeAccessPermission.RevertAssert();
			}
		}



    }


}
