using DalsaTix.Integration.Common.ErrorHandling; 
using System.ServiceModel;
using System.ServiceModel.Web;
using Agility.Sdk.Model.Forms;

namespace Agility.Sdk.Model.Interfaces.Services
{
    /// <summary>
    /// Lists insight views and charts for the session. Both operations return the same
    /// InsightIdentityCollection type, so the caller has to know from which method the identities
    /// came.
    /// </summary>
    [ServiceContract(Name = "IBusinessIntelligenceService", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public interface IBusinessIntelligenceService
    {
        #region Operations

        /// <summary>
        /// gets a collection of insight view identities
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        InsightIdentityCollection GetViews(string sessionId);

        /// <summary>
        /// gets a collection of insight chart identities
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        InsightIdentityCollection GetCharts(string sessionId);
        #endregion
    }
}
