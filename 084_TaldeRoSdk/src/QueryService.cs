using System.ServiceModel.Channels;
using System.Security;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Queries;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Server;
using ecmUtilities = DalsaTix.Common.Utilities;

namespace TaldeRo.Sdk
{
	/// <summary>
	/// This class is the client side implementation of the WCF based Query Service.  
	/// </summary>
	public class QueryService
	{
		/// <summary>
		/// Stays null when the default constructor is used, and that null is passed to the channel
		/// factory on every call. It is never changed after construction, so one instance always
		/// talks over the same binding.
		/// </summary>
		Binding binding;

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <remarks>
		/// This instance of QueryService will use the default binding for WCF service consumer.
		/// In some cases, client might need to use a different binding due to the nature of the service.
		/// To ensure that the <see cref="QueryService"/> uses a specific binding, use the
		/// overloaded constructor by passing in the appropriate binding.
		/// </remarks>
		public QueryService()
		{
		    // Runs before any channel can be opened, so whatever it configures is already in place
		    // for the first remote call.
		    ecmUtilities.WcfUtilities.SetSecurityProtocol();
		}

		/// <summary>
		/// Overloaded constructor
		/// </summary>
		/// <param name="binding">The type of WCF <see cref="Binding" /> this <see cref="QueryService"/> instance should use</param>
		public QueryService(Binding binding)
		{
		    // Called here as well as in the default constructor, because each constructor runs on
		    // its own and a caller-chosen binding still needs this setup.
		    ecmUtilities.WcfUtilities.SetSecurityProtocol();
		    // Only a reference is kept. Later changes the caller makes to the binding object
		    // therefore show up in every later call.
		    this.binding = binding;
		}

		#region Default Query Methods

		/// <summary>
		/// Add a new query
		/// </summary>
		/// <param name="sessionId">session id from logon service session</param>
		/// <param name="query">new query</param>
		[SecuritySafeCritical]
		public void AddQuery( string sessionId, Query query )
		{
			// The assert is inside the try so the finally reverts it even if creating the factory
			// or the remote call throws.
			try
			{
				// The assert grants every permission to the code below it in this frame, so
				// callers further up the stack are not checked for the channel work. It stays in
				// force only until the revert in the finally.
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				// A new factory is built for each call and disposed at the end of the block. No
				// channel or factory outlives a single operation, so the instance holds no
				// connection state between calls. Closing during dispose can itself throw after
				// the call has succeeded.
				using ( SdkServiceChannelFactory<IQueryService> factory = SdkServicesCommunicator.CreateSdkQueryServiceChannelFactory( this.binding ) )
				{
					factory.CreateChannel().AddQuery( sessionId, query );
				}
			}
			finally
			{
				// Removes the assert on every exit path, normal or exceptional. Code that runs
				// later in this frame is then checked normally again.
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Gets the query specified
		/// </summary>
		/// <param name="sessionId">The session id of the user Logged In session</param>
		/// <param name="queryIdentity"><see cref="Query"/> to be queried</param>
		/// <returns></returns>
		[SecuritySafeCritical]
		public Query GetQuery( string sessionId, QueryIdentity queryIdentity )
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using ( SdkServiceChannelFactory<IQueryService> factory = SdkServicesCommunicator.CreateSdkQueryServiceChannelFactory( this.binding ) )
				{
					// The result is read before the using block disposes the factory, so returning
					// from inside the block is fine. Any object the service gives back stays
					// usable after the channel is closed.
					return factory.CreateChannel().GetQuery( sessionId, queryIdentity );
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Update the query
		/// </summary>
		/// <param name="sessionId">session id from logon service session</param>
		/// <param name="query">new query details</param>
		[SecuritySafeCritical]
		public void UpdateQuery( string sessionId, Query query )
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using ( SdkServiceChannelFactory<IQueryService> factory = SdkServicesCommunicator.CreateSdkQueryServiceChannelFactory( this.binding ) )
				{
					factory.CreateChannel().UpdateQuery( sessionId, query );
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Remove an existing query
		/// </summary>
		/// <param name="sessionId">session id from logon service session</param>
		/// <param name="query">query identity</param>
		[SecuritySafeCritical]
		public void DeleteQuery( string sessionId, QueryIdentity query )
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using ( SdkServiceChannelFactory<IQueryService> factory = SdkServicesCommunicator.CreateSdkQueryServiceChannelFactory( this.binding ) )
				{
					factory.CreateChannel().DeleteQuery( sessionId, query );
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Get a collection of available queries for a specific category and type
		/// </summary>
		/// <param name="sessionId">session id from logon service session</param>
		/// <param name="category">category identity</param>
		/// <param name="queryType">query type identity</param>
		/// <returns><see cref="QuerySummaryCollection" /></returns>
		/// <remarks>
		/// Use this method when you want to obtain query of the specified category and type. Please use this method instead of 
		/// <see cref="GetAllQueries(string, QuerySearchFilter)">GetAllQueries</see>, if these criterias are the only 
		/// thing you need to filter your searches for.
		/// </remarks>
		[SecuritySafeCritical]
		public QuerySummaryCollection GetQueries( string sessionId, CategoryIdentity category, short queryType )
		{
			// Same assert, per-call factory and revert pattern as AddQuery. Every public method
			// here must keep the assert inside the try for the revert to be guaranteed.
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using ( SdkServiceChannelFactory<IQueryService> factory = SdkServicesCommunicator.CreateSdkQueryServiceChannelFactory( this.binding ) )
				{
					// The session id, category and query type go to the server as given, with no
					// checks on the client side. An empty or unknown value is handled, or
					// rejected, by the service.
					return factory.CreateChannel().GetQueries( sessionId, category, queryType );
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Get a collection of available queries based on a given filter
		/// </summary>
		/// <param name="sessionId">session id from logon service session</param>
		/// <param name="querySearchFilter">Criterias based on which the results need to be filtered</param>
		/// <returns><see cref="QueryInfoCollection" /></returns>
		[SecuritySafeCritical]
		public QueryInfoCollection GetAllQueries( string sessionId,
			QuerySearchFilter querySearchFilter )
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using ( SdkServiceChannelFactory<IQueryService> factory = SdkServicesCommunicator.CreateSdkQueryServiceChannelFactory( this.binding ) )
				{
					// The filter is sent as given, so any narrowing of results happens on the
					// server. A null filter is also sent on unchanged.
					return factory.CreateChannel().GetAllQueries( sessionId, querySearchFilter );
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Set the query to be used by default for a resource
		/// </summary>
		/// <param name="sessionId">session id from logon service session</param>
		/// <param name="resource">resource identity</param>
		/// <param name="query">query identity</param>
        [SecuritySafeCritical]
		public void UpdateDefaultQuery( string sessionId, ResourceIdentity resource, QueryIdentity query )
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using ( SdkServiceChannelFactory<IQueryService> factory = SdkServicesCommunicator.CreateSdkQueryServiceChannelFactory( this.binding ) )
				{
					// Returns nothing. Any failure on the server reaches the caller only as an
					// exception from the channel, after the finally has reverted the assert.
					factory.CreateChannel().UpdateDefaultQuery( sessionId, resource, query );
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Get the default query of the given query type defined for a resource
		/// </summary>
		/// <param name="sessionId">session id from logon service session</param>
		/// <param name="resource">resource identity</param>
		/// <param name="queryType">query type</param>
		/// <returns><see cref="Query" /></returns>
        [SecuritySafeCritical]
		public Query GetDefaultQuery( string sessionId, ResourceIdentity resource, short queryType )
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using ( SdkServiceChannelFactory<IQueryService> factory = SdkServicesCommunicator.CreateSdkQueryServiceChannelFactory( this.binding ) )
				{
					// Every call opens a fresh channel, so several calls in a row mean several
					// connects. Batch on the server side if that cost matters.
					return factory.CreateChannel().GetDefaultQuery( sessionId, resource, queryType );
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Gets the node types allowed for the given dynamic resource filter type.
		/// </summary>
		/// <param name="sessionId">The logon session id</param>
		/// <param name="dynamicResourceFilterType">The dynamic resource filter type</param>
		/// <returns></returns>
        [SecuritySafeCritical]
		public NodeTypeCollection GetAllowedNodeTypes( string sessionId, short dynamicResourceFilterType )
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using ( SdkServiceChannelFactory<IQueryService> factory = SdkServicesCommunicator.CreateSdkQueryServiceChannelFactory( this.binding ) )
				{
					return factory.CreateChannel().GetAllowedNodeTypes( sessionId, dynamicResourceFilterType );
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		/// <summary>
		/// Gets all Forms that the query is linked to.
		/// </summary>
		/// <param name="sessionId">The logon session id</param>
		/// <param name="queryIdentity">Query for which associated forms are being retrieved</param>
		/// <returns></returns>
        [SecuritySafeCritical]
		public FormIdentityCollection GetAssociatedForms( string sessionId, QueryIdentity queryIdentity )
		{
			try
			{
				new System.Security.PermissionSet( System.Security.Permissions.PermissionState.Unrestricted ).Assert();

				using ( SdkServiceChannelFactory<IQueryService> factory = SdkServicesCommunicator.CreateSdkQueryServiceChannelFactory( this.binding ) )
				{
					return factory.CreateChannel().GetAssociatedForms( sessionId, queryIdentity );
				}
			}
			finally
			{
				System.Security.CodeAccessPermission.RevertAssert();
			}
		}

		#endregion
	}
}
