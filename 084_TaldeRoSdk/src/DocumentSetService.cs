using System.Linq;
using System.Security;
using System.Security.Permissions;

using System.ServiceModel.Channels;

using Agility.Sdk.Model;
using Agility.Sdk.Model.DocumentSet;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Interfaces.Services;

using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
	/// <summary>
	/// Client wrapper for job document set operations. Each method asserts permissions, opens a
	/// fresh document set channel factory, calls once, and reverts the assert in finally.
	/// </summary>
	public class DocumentSetService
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
		public DocumentSetService()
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
		public DocumentSetService(System.ServiceModel.Channels.Binding binding)
		{
			// CatchAll for any SSL Issues.
			WcfUtilities.SetSecurityProtocol();

			// Null when built with the parameterless constructor; it is passed unchanged to the
			// factory helper.
			this.binding = binding;
		}

		#endregion

		/// <summary>
		/// Get all of the documents for a job and the control information about the document set.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="jobIdentity">The identity of the job whose document should be retrieved</param>
		/// <returns>The document set for a specified job.</returns>
		[SecuritySafeCriticalAttribute()]
		public JobDocumentSet GetJobDocumentSet(string sessionId, JobIdentity jobIdentity)
		{
			// The try starts before the Assert so RevertAssert in the finally always runs.
			try
			{
				// Unrestricted permissions stay asserted only until the finally block.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentSetServiceChannelFactory(binding))
				{
					// The returned set is a result obtained before the factory is disposed.
					return SdkServiceChannelFactory.CreateChannel().GetJobDocumentSet(sessionId, jobIdentity);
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
		/// Add a new document to a job document set. If this method is being used on an uploaded job, and everything goes well this method should be the last call made. Don't even try to close your connection if the result of this method is JobComplete.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="jobIdentity">The identity of the job that should get the new document</param>
		/// <param name="jobDocument">The job document to insert</param>
		/// <returns>Returns Document set manipulation functions should return the current status of the job so the caller can determine how to proceed.</returns>
		[SecuritySafeCriticalAttribute()]
		public JobDocumentSetStatus AddJobDocument(string sessionId, JobIdentity jobIdentity, JobDocument jobDocument)
		{
			// Same assert, call and revert pattern as GetJobDocumentSet.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentSetServiceChannelFactory(binding))
				{
					// When the returned status is JobComplete, the summary says no further call
					// should be made on the connection, so callers must check it before doing
					// more.
					return SdkServiceChannelFactory.CreateChannel().AddJobDocument(sessionId, jobIdentity, jobDocument);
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
		/// Add a new document to a job, either by using a document that has already been uploaded as a new file attachment, ingested by via a process, or by using a document that already exists as another document in another job.
		/// If this method is being used on an uploaded job, and everything goes well this method should be the last call made. Don't even try to close your connection if the result of this method is JobComplete.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="jobIdentity">The identity of the job that should get the new document</param>
		/// <param name="documentSetDocument">The document to insert</param>
		/// <returns>Returns Document set manipulation functions should return the current status of the job so the caller can determine how to proceed.</returns>
		[SecuritySafeCriticalAttribute()]
		public JobDocumentSetStatus AddDocumentToDocumentSet(string sessionId, JobIdentity jobIdentity, DocumentSetDocument documentSetDocument)
		{
			// Same assert, call and revert pattern as GetJobDocumentSet.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentSetServiceChannelFactory(binding))
				{
					// Returns the job status; the JobComplete rule described for AddJobDocument
					// applies here too.
					return SdkServiceChannelFactory.CreateChannel().AddDocumentToDocumentSet(sessionId, jobIdentity, documentSetDocument);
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
		/// Marks the job for evaluation, which just sets the evaluation flag. If everything goes well this method should be the last call made. Don't even try to close your connection if the result of this method is JobComplete.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="jobIdentity">The identity of the job that should get the new document</param>
		/// <returns>Returns Document set manipulation functions should return the current status of the job so the caller can determine how to proceed.</returns>
		[SecuritySafeCriticalAttribute()]
		public JobDocumentSetStatus EvaluateJobDocumentSet(string sessionId, JobIdentity jobIdentity)
		{
			// Same assert, call and revert pattern as GetJobDocumentSet.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentSetServiceChannelFactory(binding))
				{
					// Per the summary, this only sets the evaluation flag; callers should check
					// the returned status for JobComplete.
					return SdkServiceChannelFactory.CreateChannel().EvaluateJobDocumentSet(sessionId, jobIdentity);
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
		/// Remove a document from a job document set. If everything goes well this method should be the last call made. Don't even try to close your connection if the result of this method is JobComplete.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="jobIdentity">The identity of the job that should get the new document</param>
		/// <param name="jobDocumentIdentity">The identity of the job document that should be removed</param>
		/// <returns>Returns Document set manipulation functions should return the current status of the job so the caller can determine how to proceed.</returns>
		[SecuritySafeCriticalAttribute()]
		public JobDocumentSetStatus RemoveJobDocument(string sessionId, JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity)
		{
			// Same assert, call and revert pattern as GetJobDocumentSet.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentSetServiceChannelFactory(binding))
				{
					// Callers should check the returned status for JobComplete before making
					// further calls.
					return SdkServiceChannelFactory.CreateChannel().RemoveJobDocument(sessionId, jobIdentity, jobDocumentIdentity);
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
		/// Update the fields of a job document. If everything goes well this method should be the last call made. Don't even try to close your connection if the result of this method is JobComplete.
		/// </summary>
		/// <param name="sessionId">An environment session identifier</param>
		/// <param name="jobIdentity">The identity of the job that should get the new document</param>
		/// <param name="jobDocumentIdentity">The identity of the job document that should be removed</param>
		/// <param name="fields">The new fields for the job document.</param>
		/// <returns>Returns Document set manipulation functions should return the current status of the job so the caller can determine how to proceed.</returns>
		[SecuritySafeCriticalAttribute()]
		public JobDocumentSetStatus UpdateJobDocumentFields(string sessionId, JobIdentity jobIdentity, JobDocumentIdentity jobDocumentIdentity, DocumentSetDocTypeFieldCollection fields)
		{
			// Same assert, call and revert pattern as GetJobDocumentSet.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkDocumentSetServiceChannelFactory(binding))
				{
					// fields is forwarded unchanged; the returned status is subject to the same
					// JobComplete rule.
					return SdkServiceChannelFactory.CreateChannel().UpdateJobDocumentFields(sessionId, jobIdentity, jobDocumentIdentity, fields);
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
