using System.Linq;
using System.Security;
using System.Security.Permissions;

using System.ServiceModel.Channels;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Client;
using Agility.Sdk.Model.Users;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Interfaces.Services;

using DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
	/// <summary>
	/// Client wrapper for logon and resource lookups. Each method asserts permissions, opens a
	/// fresh client channel factory, calls once, and reverts the assert in finally.
	/// </summary>
	public class NgClientService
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
		public NgClientService()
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
		public NgClientService(System.ServiceModel.Channels.Binding binding)
		{
			// CatchAll for any SSL Issues.
			WcfUtilities.SetSecurityProtocol();

			// Null when built with the parameterless constructor; it is passed unchanged to the
			// factory helper.
			this.binding = binding;
		}

		#endregion

		/// <summary>
		/// Logon with if a user name and password is valid.
		/// </summary>
		/// <param name="userIdentityWithPassword">A user identity with password that contains a user name and password field.</param>
		/// <returns>An NgClientSession object</returns>
		[SecuritySafeCriticalAttribute()]
		public NgClientSession LogOnWithPassword(UserIdentityWithPassword userIdentityWithPassword)
		{
			// The try starts before the Assert so RevertAssert in the finally always runs.
			try
			{
				// Asserted only for this call. The credentials are sent through the channel built
				// from the stored binding.
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkNgClientServiceChannelFactory(binding))
				{
					// The returned session is the caller's to keep; disposing the factory here
					// does not end the server session.
					return SdkServiceChannelFactory.CreateChannel().LogOnWithPassword(userIdentityWithPassword);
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
		/// Logon with specified user.
		/// </summary>
		/// <param name="logOnProtocol">The protocol with which to log on (WS or WCF)</param>
		/// <param name="unconditionalLogOn">If set to false, only log on if there is not already a valid session with the specified user, ignoring forced option. If there is no valid session, logon using Windows Authentication and return the existing session.</param>
		/// <param name="checkForSecureSession">A session might have been started over http, set this to true to establish a new secure session</param>
		/// <returns>An NgClientSession object</returns>
		[SecuritySafeCriticalAttribute()]
		public NgClientSession LogOnUsingWindowsAuthentication(short logOnProtocol, bool unconditionalLogOn, bool checkForSecureSession)
		{
			// Same assert, call and revert pattern as LogOnWithPassword.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkNgClientServiceChannelFactory(binding))
				{
					// logOnProtocol is a short passed straight through; this wrapper checks no
					// range.
					return SdkServiceChannelFactory.CreateChannel().LogOnUsingWindowsAuthentication(logOnProtocol, unconditionalLogOn, checkForSecureSession);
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
		/// Retrieve Worker resource information.
		/// </summary>
		/// <param name="resourceIdentity">The identity of the resource to retrieve</param>
		/// <returns>A ClientWorker that contains the resource information, or null if no information is found.</returns>
		[SecuritySafeCriticalAttribute()]
		public ClientWorkerResource GetClientWorkerResource(ResourceIdentity resourceIdentity)
		{
			// Same assert, call and revert pattern as LogOnWithPassword; this call takes no
			// session id.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkNgClientServiceChannelFactory(binding))
				{
					// The result can be null when the server finds no matching resource.
					return SdkServiceChannelFactory.CreateChannel().GetClientWorkerResource(resourceIdentity);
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
		/// Retrieve a list of resources.
		/// </summary>
		/// <param name="sessionId">The session identifier</param>
		/// <param name="resourceFilter">Filter parameters to use to retrieve resources</param>
		/// <param name="resourceIconSettings">Settings on how icons should be retrieved - small, medium and large are available</param>
		/// <param name="maxNumberToRetrieve">The maximum number of resources to retrieve</param>
		/// <returns>A collection of resource summaries that match the provided filter</returns>
		[SecuritySafeCriticalAttribute()]
		public ResourceSummaryCollection GetResources(string sessionId, ResourceFilter2 resourceFilter, ResourceIconSettings resourceIconSettings, int maxNumberToRetrieve)
		{
			// Same assert, call and revert pattern as LogOnWithPassword.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkNgClientServiceChannelFactory(binding))
				{
					// maxNumberToRetrieve is forwarded unchecked, so zero or negative values are
					// left to the server to interpret.
					return SdkServiceChannelFactory.CreateChannel().GetResources(sessionId, resourceFilter, resourceIconSettings, maxNumberToRetrieve);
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
		/// Retrieve a list of child resources for a group resource.
		/// </summary>
		/// <param name="sessionId">The session identifier</param>
		/// <param name="resourceIdentity">The resource (group) whose members should be retrieved</param>
		/// <param name="maxNumberToRetrieve">The maximum number of resource bindings to retrieve</param>
		/// <returns>A resource summary collection that contains the resource IDs</returns>
		[SecuritySafeCriticalAttribute()]
		public ResourceSummaryCollection GetGroupResourceMembers(string sessionId, ResourceIdentity resourceIdentity, int maxNumberToRetrieve)
		{
			// Same assert, call and revert pattern as LogOnWithPassword.
			try
			{
				new PermissionSet(PermissionState.Unrestricted).Assert();
				
				// Use the custom service channel factory created on a different thread to build a channel 
				// without causing WCF to throw a [System.Security.SecurityException].
				using (var SdkServiceChannelFactory = SdkServicesCommunicator.CreateSdkNgClientServiceChannelFactory(binding))
				{
					// maxNumberToRetrieve is forwarded unchecked, as in GetResources.
					return SdkServiceChannelFactory.CreateChannel().GetGroupResourceMembers(sessionId, resourceIdentity, maxNumberToRetrieve);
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
