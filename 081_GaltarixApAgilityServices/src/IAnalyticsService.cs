/*
 * Declares the analytics operations as a JSON web contract. Test is a GET whose message comes from
 * the URL path. The four workflow actions are POSTs that read a parameter object from the JSON
 * body and answer with a CallStatus.
 */
namespace Galtarix.ApAgility.Services
{
    using System.ServiceModel;
    using System.ServiceModel.Web;

    using Galtarix.ApAgility.Services.ServiceParameters;

    [ServiceContract]
    public interface IAnalyticsService
    {
        [OperationContract]
        [WebGet(UriTemplate = "/Test/{message}", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json)]
        CallStatus Test(string message);

        /// <summary>
        /// Without a UriTemplate, WCF addresses each POST operation by its method name, such as
        /// /Reassign.
        /// </summary>
        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        CallStatus SelectUsersForReassign(GetUsersParameters parameters);

        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        CallStatus Reassign(ReassignParameters parameters);

        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        CallStatus Escalate(EscalateParameters parameters);

        [OperationContract]
        [WebInvoke(RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, Method = "POST")]
        CallStatus IncreasePriority(IncreasePriorityParameters parameters);
    }
}
