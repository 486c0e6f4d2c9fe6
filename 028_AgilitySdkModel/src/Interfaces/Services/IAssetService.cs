using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Categories;
using DalsaTix.Integration.Common.ErrorHandling; 

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// Wire contract for asset operations. The contract Name and Namespace set the SOAP action and
    /// message names that clients are bound to, so changing either breaks existing proxies even if
    /// the C# interface stays the same. Every operation takes the caller's session id first.
    /// Operations marked with the fault contract report failures as
    /// FaultException&lt;CustomExceptionDetail&gt;.
    /// </summary>
    [ServiceContract(Name = "IAssetService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IAssetService
    {

        #region Operations

        /// <summary>
        /// add a new asset
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="asset"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AssetIdentity AddAsset(string sessionId, Asset asset);

        /// <summary>
        /// gets the specified asset
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="assetIdentity"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        Asset GetAsset(string sessionId, AssetIdentity assetIdentity);

        /// <summary>
        /// Takes the same category and short asset type filter as GetAssets but returns summaries
        /// rather than full assets. Keep the two parameter lists matched so callers can switch
        /// between them.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AssetSummaryCollection GetAssetSummaries(string sessionId, CategoryIdentity category, short assetType);

        /// <summary>
        /// update an existing asset
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="asset"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAsset(string sessionId, Asset asset);

        /// <summary>
        /// deletes an existing asset
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="asset"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAsset(string sessionId, AssetIdentity asset);

        /// <summary>
        /// gets the id of the supplied asset
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="asset"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GetAssetId(string sessionId, AssetIdentity asset);

        /// <summary>
        /// batch adds a collection of new assets
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="assets"></param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void AddAssets(string sessionId, AssetCollection assets);

        /// <summary>
        /// gets a collection of assets
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="category"></param>
        /// <param name="assetType"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        AssetCollection GetAssets(string sessionId, CategoryIdentity category, short assetType);

        /// <summary>
        /// gets the content of a specific file in the asset as an image
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="assetIdentity"></param>
        /// <param name="mimeType"></param>
        /// <param name="desiredHeight"></param>
        /// <param name="desiredWidth"></param>
        /// <param name="imagePixelFormat"></param>
        /// <returns></returns>
        [OperationContract]
        Stream GetAssetImage(string sessionId, AssetIdentity assetIdentity, string mimeType, int desiredHeight, int desiredWidth, short imagePixelFormat);

        #endregion
    }
}
