namespace DalsaTix.Core.Model.Interfaces.Services
{
	using System.ServiceModel;
	using System.IO;
	using DalsaTix.Core.Model.Assets;
	using DalsaTix.Core.Model.Categories;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Integration.Common.ErrorHandling;

	/// <summary>
	/// Service Interface to access the Asset Data (BPM Repository styles, supporting files, images, xml) for the Materialized Process Server Components
	/// </summary>
	[ServiceContract()]
	public interface IAssetService
	{
		/// <summary>
		/// Adds one asset and returns the identity the server assigned to it. Failures reach the
		/// client as a fault carrying CustomExceptionDetail, as with the other operations declared
		/// with that fault contract.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AssetIdentity AddAsset(string sessionId, Asset asset);
		/// <summary>
		/// Retrieves the details of an asset.
		/// </summary>
		/// <param name="sessionId">The System generated session id associated with the request.</param>
		/// <param name="assetIdentity">An AssetIdentity that identifies the asset to be retrieved. The Id property of the assetIdentity 
		/// must be set; the Name and Version properties are optional.</param>
		/// <returns>An Asset containing the details of the retrieved asset, including its corresponding byte array.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		Asset GetAsset(string sessionId, AssetIdentity assetIdentity);
		/// <summary>
		/// Retrieves summaries of the assets matching the specified asset type.
		/// </summary>
		/// <param name="sessionId">The System generated session id associated with the request.</param>
		/// <param name="category">The category from which to retrieve the asset summaries. If this value is null or has
		/// a null or empty Id, all assets will be retrieved regardless of their associated category.</param>
		/// <param name="assetType">The asset type to retrieve.  If this value is AssetType.AllTypes, all assets will be retrieved 
		/// regardless of their type.</param>
		/// <returns>An AssetSummaryCollection containing the summaries of the retrieved assets.</returns>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AssetSummaryCollection GetAssetSummaries(string sessionId, CategoryIdentity category, AssetType assetType);

		/// <summary>
		/// Replaces the stored details of an existing asset with those in the given Asset.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void UpdateAsset(string sessionId, Asset asset);

		/// <summary>
		/// Removes the asset named by the given identity.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		void DeleteAsset(string sessionId, AssetIdentity asset);

		/// <summary>
		/// Returns only the Id of the asset matched by the given identity, for callers that need
		/// the key rather than the full asset.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		string GetAssetId(string sessionId, AssetIdentity asset);
		
		/// <summary>
		/// Adds a whole collection in one call and returns the resulting collection. The isImport
		/// flag is passed to the server to mark the call as part of an import.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AssetCollection AddAssets(string sessionId, AssetCollection assets, bool isImport);

		/// <summary>
		/// Unlike GetAssetSummaries, returns full Asset objects for the category and type, so the
		/// response can be much larger.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AssetCollection GetAssets(string sessionId, CategoryIdentity category, AssetType assetType);

		/// <summary>
		/// Returns the full identity of an asset from a partial one supplied by the caller.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		AssetIdentity GetAssetIdentity(string sessionId, AssetIdentity assetIdentity);
		/// <summary>
		/// Returns when the asset was last changed, so a client can compare it with a copy it
		/// already holds before fetching the asset again.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(CustomExceptionDetail))]
		System.DateTime GetAssetLastUpdatedTime(string sessionId, AssetIdentity asset);
		/// <summary>
		/// This operation declares no FaultContract, so a server error reaches the client as a
		/// general fault rather than one carrying CustomExceptionDetail. The image comes back as a
		/// Stream built from the requested MIME type, height, width and pixel format.
		/// </summary>
		[OperationContract]
		Stream GetAssetImage(string sessionId, AssetIdentity assetIdentity, string mimeType, int desiredHeight, int desiredWidth, ImagePixelFormat imagePixelFormat);		
	}
}
