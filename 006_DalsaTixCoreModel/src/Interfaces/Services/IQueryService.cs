/*
 * Declares the WCF service contract for stored queries: creating, copying, updating, deleting,
 * listing and reading them. It also sets the default query per resource and lists the node types
 * and forms tied to queries. All but one operation take a session id first, and every operation
 * declares CustomExceptionDetail as its typed fault.
 */
using System.ServiceModel;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Integration.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Interfaces.Services;

[ServiceContract]
public interface IQueryService
{
	/// <summary>
	/// Add and update carry the same ignoreWorkTypeDetails flag, so a caller should pass the same
	/// value on both paths for a query to be handled consistently.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void AddQuery( string sessionId, Query query, bool ignoreWorkTypeDetails );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	Query GetQuery( string sessionId, QueryIdentity queryIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QueryIdentity CopyQuery( string sessionId, QueryIdentity queryIdentity );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void UpdateQuery( string sessionId, Query query, bool ignoreWorkTypeDetails );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void DeleteQuery( string sessionId, QueryIdentity query );

	/// <summary>
	/// The plain listing is scoped by category and QueryType. GetAllQueries instead uses a
	/// QuerySearchFilter and returns a different collection type.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QuerySummaryCollection GetQueries( string sessionId, CategoryIdentity category, QueryType queryType );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	QueryInfoCollection GetAllQueries( string sessionId, QuerySearchFilter querySearchFilter );

	/// <summary>
	/// Setting the default takes no QueryType, but reading it back requires one. The stored default
	/// is therefore found by resource together with the query's type.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	void UpdateDefaultQuery( string sessionId, ResourceIdentity resource, QueryIdentity query );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	Query GetDefaultQuery( string sessionId, ResourceIdentity resource, QueryType queryType );

	/// <summary>
	/// This is the only operation here that takes no session id, so a caller can resolve a name
	/// from a bare query id string.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	string GetQueryName( string queryId );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	NodeTypeCollection GetAllowedNodeTypes( string sessionId, DynamicResourceFilterType dynamicResourceFilterType );

	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	FormIdentityCollection GetAssociatedForms( string sessionId, QueryIdentity queryIdentity );

	/// <summary>
	/// This takes the same filter as GetAllowedNodeTypes but returns NodeTypeInfoCollection instead
	/// of NodeTypeCollection. Both remain on the contract, so clients of either can call it.
	/// </summary>
	[OperationContract]
	[FaultContract( typeof( CustomExceptionDetail ) )]
	NodeTypeInfoCollection GetAllowedNodeTypes2( string sessionId, DynamicResourceFilterType dynamicResourceFilterType );
}
